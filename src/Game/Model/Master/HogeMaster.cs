/*
 * Declares a master table of HogeModel rows, each a float Param and a bool Value, built from a raw
 * IList through MasterBase.
 */
using System.Collections;
using Client.Framework.Dao.Master;

namespace Client.Game.Model.Master
{
    public class HogeMaster : MasterBase<HogeModel>
    {
        public HogeMaster(IList list)
            : base(list)
        {
        }
    }

    public class HogeModel : ModelBase
    {
        public float Param { get; set; }
        public bool Value { get; set; }
    }
}
