/*
 * Stores the Unix time at which a character's values were last brought up to date, saved under
 * LastUpdateTime plus the id. Save writes only when the time differs from the last value it wrote.
 * That copy starts at -1, so the first call writes any real timestamp. Load returns null when the
 * key is absent.
 */
using Client.Game.Model;
using Client.Framework.Dao;
using Client.Framework.Core;

namespace Client.Game.Model
{
    /// <summary>
    /// リスの属性情報を定義
    /// </summary>
    public class GrowthTimeModel
    {
        public enum SaveKey
        {
            LastUpdateTime,
        }

        public int id;

        public int lastUpdateTime;

        private int dirtyStressTime;
        private int savedLastUpdateTime;

        public GrowthTimeModel(int id, int lastUpdateTime)
        {
            this.id = id;
            this.lastUpdateTime = lastUpdateTime;
            this.savedLastUpdateTime = -1;
        }

        public void Save()
        {
            if (savedLastUpdateTime != lastUpdateTime)
            {
                this.savedLastUpdateTime = lastUpdateTime;
                // Unlike CharactorParamModel, the value is passed with true and no separate flush
                // follows.
                UserData.Instance.SetInt(SaveKey.LastUpdateTime.ToString() + id.ToString(), lastUpdateTime, true);
            }
        }


        static public GrowthTimeModel Load(int id)
        {
            if (UserData.Instance.HasKey(SaveKey.LastUpdateTime.ToString() + id.ToString()) == false)
            {
                return null;
            }

            return new GrowthTimeModel(id, UserData.Instance.GetInt(SaveKey.LastUpdateTime.ToString() + id.ToString(), 0));
        }
    }
}
