/*
 * Holds the game's static tuning values: hunger and height rates in fixed-point integer units, ad
 * timings, tile size, slot counts and save-key names. ParamRepository turns elapsed seconds into
 * gains with these values. At HEIGHT_ADD_PARAM 10 per second, one bone (BONE_UNIT 18000) grows
 * every 1800 seconds. Hunger rises by 38 per second toward its cap of 10,000,000.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace Client.Game
{
    public static class GameConfig
    {
        public static readonly string ScreenShotFile = "screenshot";
        public static readonly string StoreURL = "https://play.google.com/store/apps/details?id=com.obvotix.Squirrel";
        public static readonly string RankingID = "com.obvotix.Squirrel.scoreboard1";


        /// <summary>
        /// 成長速度調整
        /// </summary>
        static private int _HUNGRY_TIME_SCALE = 1;
        /// <summary>
        /// This field and _HUNGRY_TIME_SCALE multiply HEIGHT_ADD_PARAM and HUNGRY_DEC_PARAM. Static
        /// initializers run in textual order, so both must stay above the fields that use them, or
        /// those products would read 0.
        /// </summary>
        static private int _HEIGHT_TIME_SCALE = 1;

        public static readonly int UPDATE_Z_SKIP_FRAME = 3;

        // 空腹ゲージの単位
        public static readonly int HUNGRY_UNIT = 100000;
        // 空腹が進む基準時間（単位：秒）
        public static readonly int HUNGRY_ADD_INTREVAL = 1;
        // 所持骨ポイント１あたりの、空腹基準時間が進む速度
        public static readonly int HUNGRY_DEC_PARAM = 38 * _HUNGRY_TIME_SCALE;
        // 空腹ゲージ最大値
        public static readonly int HUNGRY_MAX_GAUGE = 100 * HUNGRY_UNIT;
        // デフォルト空腹値
        public static readonly int DEFAULT_HUNGRY = 30 * HUNGRY_UNIT;
        // 骨を食べたときの空腹回復値
        public static readonly int ADD_HUNGRY_GAUGE_BY_EAT = 10 * HUNGRY_UNIT;

        // 背筋の単位
        public static readonly int HEIGHT_UNIT = 10;
        // 骨１つの高さ単位
        public static readonly int BONE_UNIT = 1800 * HEIGHT_UNIT;
        // 背筋が伸びる基準時間（単位：秒）
        public static readonly int HEIGHT_ADD_INTREVAL = 1;
        // 所持骨ポイント１あたりの、背筋基準時間が進む速度
        public static readonly int HEIGHT_ADD_PARAM = 10 * _HEIGHT_TIME_SCALE;
        // 最低保証骨数
        public static readonly int MIN_BONE_COUNT = 10;
        // 最大骨数
        public static readonly int MAX_BONE_COUNT = 2000;
        // デフォルト背筋値
        public static readonly int DEFAULT_HEIGHT = (int)(9.98f * BONE_UNIT);
        // 最大背筋値
        public static readonly int MAX_HEIGHT = MAX_BONE_COUNT * BONE_UNIT;
        // 空腹値がマックスを超えたときに減らす骨の割合（％）
        public static readonly int DEC_BONE_PER = 20;


        // インタースティシャル広告の表示間隔時間（単位：秒）
        public static readonly int AdInterstisialInterval = 3 * 60;
        // 広告再生で減らす骨数
        public static readonly int AdInterstisialDecTime = 120 * HEIGHT_UNIT;
        // べんそうモードで減らす骨数
        public static readonly int DustDecTime = 300 * HEIGHT_UNIT;
        // ビデオ広告の表示間隔時間（単位：秒）
        public static readonly int AdMovieInterval = 60 * 60;
        // ビデオ広告を利用して高さが伸びる時間(骨、最小値、最大値間からランダム）
        public static readonly int AdMovieDecTimeMin = 2 * BONE_UNIT;
        /// <summary>
        /// The range is 36000 to 72000 height units, which is two to four bones.
        /// </summary>
        public static readonly int AdMovieDecTimeMax = 4 * BONE_UNIT;

        // スクエアを構成するタイル
        public static readonly float TileChipSize = 64f;

        /// <summary>
        /// These counts give the slot-list lengths that ItemStateModel.GetMaxIndex returns: 16 for
        /// each trap and uma kind, 8 set-up positions, 6 sale positions and 1 money type.
        /// </summary>
        public static readonly int MaterialTotalNum = 16;
        public static readonly int SetupPositionNum = 8;
        public static readonly int SalingPositionNum = 6;
        public static readonly int MoneyTypeNum = 1;

        /// <summary>
        /// 保存用ユーザーデータのキー
        /// </summary>
        public enum SaveKey
        {
            StartUp,
            StartDay,
            Tutorial,
            MovieTime,
            Name,
            MenuVolumeSE,
            MenuVolumeBGM,
            MenuSelectedBGM,
            AchievementBGM,
            AchievementHanabi,
        }
    }
}
