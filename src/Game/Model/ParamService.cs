/*
 * Sets up and loads character data and applies the bone cut when hunger fills. Initalize must run
 * before LoadModel, because it loads the id list that LoadModel walks. On a first launch it
 * creates default characters with ids from 0 and records each id. UpdateHungry compares live
 * hunger with stored hunger to detect a fill, then changes height by whole bones through the
 * repository.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Game.Model;
using Client.Framework.Dao;
using Client.Framework.Core;

namespace Client.Game.Model
{
    /// <summary>
    /// データ処理集
    /// </summary>
    public class ParamService : Singleton<ParamService>
    {
        private IdListModel idListModel;
        private int currentCount;

        public ParamService()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public bool Initalize(int firstCreateCount = 1, string defaultName = "ホタルの里")
        {
            this.idListModel = IdListModel.Load();
            int currentModelNum = idListModel.idList.Count;
            Debug.Log("currentModelNum:" + currentModelNum);
            if (currentModelNum > 0)
            {
                // Existing data is kept, and false tells the caller that nothing was created.
                return false;
            }

            // SaveData初期化
            idListModel.idList.Clear();
            idListModel.Save();

            // 未作成なら初期作成
            for (int i = 0; i < firstCreateCount; ++i)
            {
                // リスモデル
                var model = new CharactorParamModel(i, defaultName, GameConfig.DEFAULT_HUNGRY, GameConfig.DEFAULT_HEIGHT, 0, 0);
                // Each character gets the default hunger 3,000,000 and height 179640. Its clock
                // starts now, so no growth is counted before creation.
                model.Save();

                // 時間モデル
                var timeModel = new GrowthTimeModel(i, (int)Utility.GetUnixTime());
                timeModel.Save();

                // AddId saves the id list after each character, so the ids created so far stay
                // listed.
                idListModel.AddId(i);
                Debug.Log("Model[" + i + "] を生成");
            }

            return true;
        }

        /// <summary>
        /// データの読み込み
        /// </summary>
        public List<ParamRepository> LoadModel()
        {
            var repositoies = new List<ParamRepository>();

            foreach (var id in idListModel.idList)
            {
                Debug.Log("Load model id:" + id);
                ParamRepository repository = new ParamRepository();

                repository.model = CharactorParamModel.Load(id);

                // バグ対策
                if (repository.model == null)
                {
                    // An id with no stored hunger key is left out of the result.
                    continue;
                }

                Debug.Log(" => height:" + repository.model.height + "/hungry:" + repository.model.hungry);

                repository.timeModel = GrowthTimeModel.Load(id);

                repositoies.Add(repository);
            }

            return repositoies;
        }

        /// <summary>
        /// 餌を与えたときに骨が減少する処理
        /// </summary>
        public int UpdateHungry(ParamRepository paramRepository)
        {
            // 空腹が全回復した。
            int changeCount = 0;
            var hungryValue = paramRepository.GetCurrentHungry();
            // Live hunger at the cap while the stored value is still below it marks a fill.
            // Setting the stored value below the cap again lets a later fill trigger the cut once
            // more.
            if ((hungryValue >= GameConfig.HUNGRY_MAX_GAUGE) && (paramRepository.model.hungry < GameConfig.HUNGRY_MAX_GAUGE))
            {
                paramRepository.UpdateHungry(100);
                // 骨を２０％減らす
                int currentCount = paramRepository.GetCurrentCount();
                // Counting at most 200 bones caps the cut at 40: 50 bones lose 10, and 300 bones
                // lose 40.
                int tmpCount = UnityEngine.Mathf.Min(currentCount, 200);
                changeCount = -tmpCount * GameConfig.DEC_BONE_PER / 100;
                // The cut stops at the minimum. For example, 11 bones would lose 2, reaching 9, so
                // it loses 1 and keeps 10; 9 bones are raised to 10.
                if ((currentCount + changeCount) < GameConfig.MIN_BONE_COUNT)
                {
                    // 最低数より下がらない。
                    changeCount = GameConfig.MIN_BONE_COUNT - currentCount;
                }

                // The bone change is applied as height, one BONE_UNIT per bone, on top of the live
                // height.
                paramRepository.UpdateHeight(paramRepository.GetCurrentHeight() + changeCount * GameConfig.BONE_UNIT);
            }

            // The bone change applied: negative for a cut, positive when a count below the minimum
            // is raised to it.
            return changeCount;
        }
    }
}
