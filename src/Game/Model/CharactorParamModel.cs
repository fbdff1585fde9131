/*
 * Holds one character's hunger, height, bone and stress values and persists them to UserData. Each
 * key is a SaveKey name plus the id, such as ActorModelHungry3 for id 3. Save compares each field
 * with a private copy of the value it last wrote, writes only the changed ones, then flushes once.
 * Load rebuilds a model from those keys. New and loaded models start with those copies at
 * placeholder values, so their first Save writes each field unless it equals the placeholder.
 */
using Client.Game.Model;
using Client.Framework.Dao;
using Client.Framework.Core;

namespace Client.Game.Model
{
    /// <summary>
    /// リスのパラメータを保持
    /// </summary>
    public class CharactorParamModel
    {
        public int id;
        public string name;

        /// <summary>
        /// 空腹度
        /// </summary>
        public int hungry;

        /// <summary>
        /// 背筋度
        /// </summary>
        public int height;

        /// <summary>
        /// 保有する骨数
        /// </summary>
        public int bone;

        /// <summary>
        /// ストレス度
        /// </summary>
        public int stress;

        // UserData保存判定
        string nameLog;
        /// <summary>
        /// -1 marks these int copies as unwritten, as the fixed string in nameLog does for the
        /// name. A field that holds exactly -1 is therefore skipped on the first Save.
        /// </summary>
        int hungryLog;
        int heightLog;
        public int boneLog;
        int stressLog;
        /// <summary>
        /// データ保存用キー
        /// </summary>
        public enum SaveKey
        {
            // リスパラメータ
            ActorModelName,
            ActorModelHungry,
            ActorModelHeight,
            ActorModelBone,
            ActorModelStress,
        }

        /// <summary>
        /// １匹分のリスのパラメータを定義
        /// </summary>
        public CharactorParamModel(int id, string name, int hungry, int height, int bone = 0, int stress = 0)
        {
            this.id = id;
            this.name = name;
            this.nameLog = "diarydiarydiary";
            this.hungry = hungry;
            this.hungryLog = -1;
            this.height = height;
            this.heightLog = -1;
            this.bone = bone;
            this.boneLog = -1;
            this.stress = stress;
            this.stressLog = -1;
        }

        /// <summary>
        /// UserDataへ保存
        /// </summary>
        public void Save()
        {
            bool isSave = false;

            if (name != nameLog)
            {
                isSave = true;
                nameLog = name;
                // The copy is updated as the value is written, so a second Save with no changes
                // writes nothing.
                UserData.Instance.SetString(SaveKey.ActorModelName.ToString() + id.ToString(), name, false);
            }

            if (hungry != hungryLog)
            {
                isSave = true;
                hungryLog = hungry;
                UserData.Instance.SetInt(SaveKey.ActorModelHungry.ToString() + id.ToString(), hungry, false);
            }

            if (height != heightLog)
            {
                isSave = true;
                heightLog = height;
                UserData.Instance.SetInt(SaveKey.ActorModelHeight.ToString() + id.ToString(), height, false);
            }

            if (bone != boneLog)
            {
                isSave = true;
                boneLog = bone;
                UserData.Instance.SetInt(SaveKey.ActorModelBone.ToString() + id.ToString(), bone, false);
            }

            if (stress != stressLog)
            {
                isSave = true;
                stressLog = stress;
                UserData.Instance.SetInt(SaveKey.ActorModelStress.ToString() + id.ToString(), stress, false);
            }

            // One flush covers all changed fields. When nothing changed, UserData.Instance.Save is
            // not called.
            if (isSave == true)
            {
                UserData.Instance.Save();
            }
        }

        /// <summary>
        /// UserDataから取得
        /// </summary>
        static public CharactorParamModel Load(int id)
        {
            // Only the hunger key decides whether the model exists. Missing height, bone or stress
            // keys fall back to 0 through GetInt's default.
            if (UserData.Instance.HasKey(SaveKey.ActorModelHungry.ToString() + id.ToString()) == false)
            {
                Debug.Log("CharactorParamModel[" + id.ToString() + "] がありません");
                // Callers must handle null. ParamService.LoadModel skips such ids.
                return null;
            }

            // The loaded model's copies are back at their placeholders, so the next Save rewrites
            // every int field even if nothing changed.
            return new CharactorParamModel(
                id,
                UserData.Instance.GetString(SaveKey.ActorModelName.ToString() + id.ToString()),
                UserData.Instance.GetInt(SaveKey.ActorModelHungry.ToString() + id.ToString(), 0),
                UserData.Instance.GetInt(SaveKey.ActorModelHeight.ToString() + id.ToString(), 0),
                UserData.Instance.GetInt(SaveKey.ActorModelBone.ToString() + id.ToString(), 0),
                UserData.Instance.GetInt(SaveKey.ActorModelStress.ToString() + id.ToString(), 0));
        }
    }
}
