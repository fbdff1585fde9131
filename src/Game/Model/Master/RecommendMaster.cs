/*
 * Declares a master table of RecommendModel rows, built from a raw IList through MasterBase. Each
 * row has a bundle id, per-platform store URLs, text, an image URL and an integer lot.
 */
using System.Collections;
using Client.Framework.Dao.Master;

namespace Client.Game.Model.Master
{
    public class RecommendMaster : MasterBase<RecommendModel>
    {
        public RecommendMaster(IList list)
            : base(list)
        {
        }
    }

    public class RecommendModel : ModelBase
    {
        public string bundle_id { get; set; }
        public string ios_url { get; set; }
        public string android_url { get; set; }
        public string text { get; set; }
        public string image_url { get; set; }
        public int lot { get; set; }
    }
}
