/*
 * A plain data record with an id and three typed values.
 */
namespace Client.Game.Model
{
    public class TestModel
    {
        public int id { get; set; }
        public string value0 { get; set; }
        public float value1 { get; set; }
        public bool value2 { get; set; }
    }
}
