/*
 * Declares a master table of TestModel rows, each an int Data1 and a string Data2, built from a
 * raw IList through MasterBase.
 */
using System.Collections;
using Client.Framework.Dao.Master;

namespace Client.Game.Model.Master
{
    public class TestMaster : MasterBase<TestModel>
    {
        public TestMaster(IList list)
            : base(list)
        {
        }
    }

    public class TestModel : ModelBase
    {
        public int Data1 { get; set; }
        public string Data2 { get; set; }
    }
}
