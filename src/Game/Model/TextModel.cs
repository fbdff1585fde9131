using Client.Game.Model;
using Client.Framework.Dao;
using Client.Framework.Core;

namespace Client.Game.Model
{
    /// <summary>
    /// 文字列陣のモデル情報を保持
    /// </summary>
    public class TextModel
    {
        // テキストID
        public string id { get; set; }
        // 日本語
        public string jp { get; set; }
        // 英語
        public string en { get; set; }
    }
}
