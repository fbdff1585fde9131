/*
 * Pairs a character's stored values with its last-update time and derives the live values, since
 * height and hunger grow linearly with the seconds elapsed since that time. Each public Update
 * method first writes the live values back into the model. It then sets its new value, saves, and
 * only then resets the timestamp to now. This keeps growth already earned and never counts it
 * twice. Both model and timeModel must be set before any call.
 */
using System.Linq;
using UnityEngine;
using Client.Game.Model;
using Client.Framework.Dao;
using Client.Framework.Core;

namespace Client.Game.Model
{
    /// <summary>
    /// モデルからバリューを参照するのに利用するクラス
    /// </summary>
    public class ParamRepository
    {
        public CharactorParamModel model;
        public GrowthTimeModel timeModel;

        public ParamRepository()
        {
        }

        /// <summary>
        /// 現在の骨数を算出
        /// </summary>
        public int GetCurrentCount()
        {
            // Integer division drops the partial bone: the default height 179640 gives 9 bones.
            return GetCurrentHeight() / GameConfig.BONE_UNIT;
        }

        /// <summary>
        /// 現在の汚れ度合（％）を算出
        /// </summary>
        public int GetDustPer()
        {
            // Hunger counted in HUNGRY_UNIT steps gives 0 to 100; for example, 3,000,000 gives 30.
            return GetCurrentHungry() / GameConfig.HUNGRY_UNIT;
        }

        /// <summary>
        /// 現在の背筋値を算出
        /// </summary>
        public int GetCurrentHeight()
        {
            // Adds ten units per elapsed second, capped at MAX_HEIGHT. After 3600 seconds, a model
            // at 180000 reads 216000, two bones more.
            return Mathf.Min(GameConfig.MAX_HEIGHT, model.height + (int)(Utility.GetUnixTime() - timeModel.lastUpdateTime) / GameConfig.HEIGHT_ADD_INTREVAL * GameConfig.HEIGHT_ADD_PARAM);
        }

        /// <summary>
        /// 空腹値の算出
        /// </summary>
        public int GetCurrentHungry()
        {
            // Adds 38 per second and clamps to 0..HUNGRY_MAX_GAUGE. From the default 3,000,000,
            // the gauge fills after about 184,211 seconds.
            return Mathf.Clamp(model.hungry + (int)(Utility.GetUnixTime() - timeModel.lastUpdateTime) / GameConfig.HUNGRY_ADD_INTREVAL * GameConfig.HUNGRY_DEC_PARAM, 0, GameConfig.HUNGRY_MAX_GAUGE);
        }

        /// <summary>
        /// 背筋値の更新
        /// </summary>
        public void UpdateHeight(int newHeight)
        {
            _UpdateBone(newHeight);
            // Hunger must be read before _UpdateTime moves the timestamp, or its elapsed growth
            // would be lost.
            _UpdateHungry(GetCurrentHungry());
            _UpdateHeight(newHeight);
            model.Save();
            _UpdateTime();
        }

        /// <summary>
        /// 空腹値の更新
        /// </summary>
        public void UpdateHungry(int newHungry)
        {
            _UpdateHeight(GetCurrentHeight());
            _UpdateHungry(newHungry);
            model.Save();
            _UpdateTime();
        }

        public void UpdateStress(int newStress)
        {
            _UpdateHeight(GetCurrentHeight());
            _UpdateHungry(GetCurrentHungry());
            _UpdateStress(newStress);
            model.Save();
            _UpdateTime();
        }

        void _UpdateBone(int nowHeight)
        {
        }

        /// <summary>
        /// 背筋値の更新
        /// </summary>
        void _UpdateHeight(int nowHeight)
        {
            model.height = Mathf.Min(GameConfig.MAX_HEIGHT, nowHeight);
        }

        /// <summary>
        /// 空腹値の更新
        /// </summary>
        void _UpdateHungry(int nowHungry)
        {
            model.hungry = Mathf.Clamp(nowHungry, 0, GameConfig.HUNGRY_MAX_GAUGE);
        }

        /// <summary>
        /// ストレス値の更新
        /// </summary>
        void _UpdateStress(int nowStress)
        {
            model.stress = Mathf.Clamp(nowStress, 0, GameConfig.HUNGRY_MAX_GAUGE);
        }

        void _UpdateTime()
        {
            timeModel.lastUpdateTime = (int)Utility.GetUnixTime();
            timeModel.Save();
        }
    }
}
