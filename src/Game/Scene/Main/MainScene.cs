/*
 * Runs the main firefly scene. Start loads the first saved parameter repository, applies growth
 * earned while the app was away, wires the footer buttons and hands control to a three-state FSM
 * that starts in Init. Each frame, Update ticks the FSM, checks whether an interstitial ad is due,
 * and turns touch releases into extra time plus a star or firework. UpdateParamDisp turns the
 * repository's accumulated time into the firefly count (one firefly per BONE_UNIT), spawns dust
 * and routes milestone dialogs and fireworks through StepAchievement. Pausing saves the character
 * actors and may schedule a reminder; resuming applies the away-time gains again.
 */
using Client.Framework;
using Client.Framework.Ad;
using Client.Framework.Actor;
using Client.Framework.Core;
using Client.Framework.Dao;
using Client.Framework.InputDevice;
using Client.Framework.Native;
using Client.Framework.Resource;
using Client.Framework.Scene;
using Client.Framework.Sounds;
using Client.Framework.Vender;
using Client.Framework.View;
using Client.Game;
using Client.Game.Actor;
using Client.Game.Common;
using Client.Game.Dialog;
using Client.Game.Model;
using Client.Game.Scene.Main.State;
using Client.Game.Service;
using Client.Game.View;
using Client.Game.View.Dialog;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Logger = Client.Framework.Core.Logger;

namespace Client.Game.Scene.Main
{
    /// <summary>
    /// シーン制御
    /// </summary>
    public class MainScene : SceneBase
    {
        [SerializeField]
        public Transform sceneGraphRoot;

        [SerializeField]
        public RectTransform canvasRoot;

        //ParticleSystem参照
        [SerializeField]
        public ParticleSystem firefly;

        //花火生成
        [SerializeField]
        public ObjectPool objectPool;

        [SerializeField]
        public GameObject starPrefab;

        //花火リスト
        [SerializeField]
        public List<GameObject> hanabiPrefabList = new List<GameObject>();

        //メニューダイアログ
        [SerializeField]
        public MenuDialog menuDialog;

        //名前入力ダイアログ
        [SerializeField]
        public InputTextDialog inputTextDialog;

        //はい/いいえダイアログ
        [SerializeField]
        public YesNoDialog yesNoDialog;

        //OKダイアログ
        [SerializeField]
        public TextDialog okDialog;

        //フッターシーン
        [SerializeField]
        public FooterView footerView;

        //ゴミ
        [SerializeField]
        List<GameObject> dustPrefabList = new List<GameObject>();

        /// <summary>
        /// Dust objects spawned by UpdateParamDisp, oldest first; OnClickedDustButton plays and
        /// removes entry 0.
        /// </summary>
        List<Dust> dustObjectList = new List<Dust>();
        /// <summary>
        /// Number of dust objects on screen. UpdateParamDisp compares it with the target
        /// ceil(dustPer / 5) and only ever adds, while each dust button click subtracts one.
        /// </summary>
        int currentDustCount = 0;

        /// <summary>
        /// Repository of the first loaded model. Start assigns it before anything that reads height
        /// or hungry runs.
        /// </summary>
        [HideInInspector]
        public ParamRepository paramRepository;

        /// <summary>
        /// Firefly count shown on screen. UpdateParamDisp advances it from the repository's
        /// accumulated time, so it can lag the stored value until that method runs.
        /// </summary>
        [HideInInspector]
        public int currentCount;


        /// <summary>
        /// Days since the saved start day, with the first day counted as 1; set by CalcTotalDays.
        /// </summary>
        int totalDays;

        /// <summary>
        /// Touch releases left before the next one spawns a firework instead of a star; refilled
        /// from AMath.Rand(10, 30).
        /// </summary>
        int touchCount;

        /// <summary>
        /// Seconds, summed from Time.deltaTime inside UpdateParamDisp, since dust was last present;
        /// any dust resets it to zero.
        /// </summary>
        float adVideoTimer;

        /// <summary>
        /// Unix time of the last completed rewarded video, kept under the MovieTime save key and
        /// compared with AdMovieInterval.
        /// </summary>
        int adMoviedTime;


        //以下状態管理

        [HideInInspector]
        public SceneFSMController<MainScene> fsmController;

        /// <summary>
        /// Unix second last handled by InterstitialShow, so its cooldown check runs at most once
        /// per second; zero lets the next call through.
        /// </summary>
        int currentAdTime;

        /// <summary>
        /// The names of these values, through ToString, are the keys the FSM registers and switches
        /// on.
        /// </summary>
        public enum State
        {
            Init,
            Idle,
            Tutorial
        }

        /// <summary>
        /// The names of these values, through ToString, are the UserData keys for the interstitial
        /// cooldown.
        /// </summary>
        private enum AdSaveType
        {
            InterstitialCount,
            InterstitialTime
        }

        //BGMリスト
        public class AchivementBGM
        {
            public string file;
            public string name;
            public AchivementBGM(string file, string name) { this.file = file; this.name = name; }
        }
        /// <summary>
        /// A track's position in this list is the BGM index used by PlayBGM, _changeBGM and BGM
        /// achievements, so the order must stay in step with the saved AchievementBGM and
        /// MenuSelectedBGM values.
        /// </summary>
        public List<AchivementBGM> achivementBGMList = new List<AchivementBGM>()
        {
            new AchivementBGM("morionagarerukawa","森を流れる川"),
            new AchivementBGM("am200","AM2:00"),
            new AchivementBGM("moon","Moon"),
            new AchivementBGM("minamijujisei","南十字星"),
            new AchivementBGM("furusato","故郷"),
            new AchivementBGM("aruharetahinoumi","ある晴れた日の海"),
            new AchivementBGM("gozennijinofunsui","午前2時の噴水"),
            new AchivementBGM("todokanaiomoi","届かない想い"),
            new AchivementBGM("flare","フレア"),
            new AchivementBGM("tenshinoyume","天使の夢"),
            new AchivementBGM("saishudensha","最終電車"),
            new AchivementBGM("yumemirukujira","夢見るクジラ"),
        };


        /// <summary>
        /// Delay passed to a firework's PlaySE component, looked up with the same index as
        /// hanabiPrefabList. CreateHanabi therefore needs an entry here for every firework index
        /// whose prefab has PlaySE.
        /// </summary>
        List<float> hanabiSETimeList = new List<float>()
        {
            2f,
            2f,
            1.3f,
            2f,
            2f,
            2f,
            1.0f,
            2f,
            2f,
            2f,
            0.85f,
            2f,
            3.2f,
        };


        /// <summary>
        /// Start
        /// </summary>
        private void Start()
        {
            base.Start();

            //ビデオ広告初期化
            GameSingleton<AdVideoController>.Instance.Initialize();
            GameSingleton<AdMob>.Instance.ShowTextPopup();
            GameSingleton<AdMob>.Instance.ShowBanner(true);



            // The first firework comes once this random count of touch releases runs out; Update
            // refills it the same way.
            touchCount = AMath.Rand(10, 30);
            adMoviedTime = UserData.Instance.GetInt(GameConfig.SaveKey.MovieTime.ToString(), 0);

            // Restarts the interstitial cooldown from now, so no interstitial can appear until
            // AdInterstisialInterval seconds into the session.
            InterstitialInitialze();

            CalcTotalDays();

            //名前
            string playerName = UserData.Instance.GetString(GameConfig.SaveKey.Name.ToString());
            if (!string.IsNullOrEmpty(playerName))
            {
                footerView.SetName(playerName);
            }

            //リポジトリを初期化、保存したデータがあれば読み込む
            if( ParamService.Instance.Initalize(1, "ホタルの里") )
            {
                //ステージ
            }


            // Only the first repository is used. It has to be assigned before _UpdateResumeData
            // compares saved and current height, and before currentCount is read from it.
            List<ParamRepository> repositoryList = ParamService.Instance.LoadModel();

            //ホタルの里
            paramRepository = repositoryList[0];
            //帰ってきた時の増加分を加算する
            _UpdateResumeData();
            //画面表示に使う現在の匹数
            currentCount = paramRepository.GetCurrentCount();

            Debug.Log("Dust current:" + paramRepository.GetCurrentHungry() + " / before:" + paramRepository.model.hungry + "time:" + Utility.GetUnixTime() + " / before time:" + paramRepository.timeModel.lastUpdateTime);

            // StepAchievement must be ready before UpdateParamDisp and WakeupAchievementCheck ask
            // whether currentCount has reached the current milestone.
            StepAchievement.Instance.Initialize();

            //画面反映
            UpdateParamDisp();

            // Reseeds Unity's random generator from the current tick count, cast to int.
            UnityEngine.Random.seed = (int)DateTime.Now.Ticks;

            //フッターボタン
            footerView.onClickedDustButton = this.OnClickedDustButton;
            footerView.onClickedMovieButton = this.OnClickedMovieButton;
            footerView.onClickedMenuButton = this.OnClickedMenuButton;
            footerView.onClickedTwitterButton = this.OnClickedTwitterButton;

            //達成画面ウエイクアップ
            WakeupAchievementCheck();

            //メニューの達成数
            menuDialog.SetAhivement(hanabiPrefabList.Count, achivementBGMList.Count);

            //シーン３ステートFSM生成

            fsmController = new SceneFSMController<MainScene>(this);

            // The FSM is built last, once the repository and footer are ready. Unity runs Start
            // before the first Update, so fsmController is already set when Update calls OnUpdate.
            fsmController.RegisterState(State.Init.ToString(), new SceneInit());
            fsmController.RegisterState(State.Idle.ToString(), new SceneIdle());
            fsmController.RegisterState(State.Tutorial.ToString(), new SceneTutorial());

            //初期状態
            fsmController.ChangeState(State.Init.ToString());
        }

        /// <summary>
        /// Update
        /// </summary>
        private void Update()
        {
            base.Update();

            // シーンの状態を管理するFSMをアップデートする
            fsmController.OnUpdate();

            // 指定時間空いていたらインタースティシャル広告を表示
            InterstitialShow();

            // Each touch release adds HEIGHT_UNIT, one second's worth of time, to the accumulated
            // height, then uses up one touch from touchCount.
            if (GameSingleton<InputManager>.Instance.phase == InputManager.Touch.Ended)
            {
                //タッチした時に減る時間
                DecTime(1 * GameConfig.HEIGHT_UNIT);

                touchCount--;
                if (touchCount <= 0)
                {
                    touchCount = AMath.Rand(10, 30);
                    // The firework index is drawn from zero up to the saved count of unlocked
                    // fireworks, so each new achievement widens the pool.
                    int hanabiCount = UserData.Instance.GetInt(GameConfig.SaveKey.AchievementHanabi.ToString(), 0);
                    CreateHanabi(AMath.Rand(0,hanabiCount));
                }
                else
                {
                    CreateStar();
                }
            }
        }

        private enum Hanabi
        {
            RandomTouch,
            Normal1,
            Normal2,
        }


        //アプリがバックグラウンドに言ったり、フォアグラウンドに戻ってきた時
        private void OnApplicationPause(bool pauseStatus)
        {
            Logger.Log("OnApplicationPause");

            // Pending notifications are cleared on both pause and resume; a new one can only be
            // scheduled when going to the background.
            GameSingleton<NativeManager>.Instance.ClearLocalNitification();

            //インタースティシャルの初期化
            InterstitialInitialze();

            // True means the app is moving to the background; false means it is returning.
            if (pauseStatus)
            {
                //バックグラウンド
                Logger.Log("applicationWillResignActive or onPause");
                // Stores each actor's current height and hungry, with a timestamp, before the app
                // may be suspended.
                this.SaveModel();

                //DOTweenのアニメをポーズ
                DOTween.PauseAll();

                //広告コンテンツ中だとコールバックが戻ってこないので、完了時点での時間から加算する
                if (GameSingleton<AdMob>.Instance.interstitialShow == false && GameSingleton<AdMob>.Instance.adMobInter == false)
                {
                    // The reminder is scheduled only when neither AdMob interstitial flag is set.
                    _SetLocalNitification();
                }
            }
            else
            {
                //フォアグラウンド
                Logger.Log("applicationDidBecomeActive or onResume");

                // Read again from the save so the movie-button cooldown in UpdateParamDisp uses
                // the stored time.
                adMoviedTime = UserData.Instance.GetInt(GameConfig.SaveKey.MovieTime.ToString(), 0);

                // Returning from an interstitial: only reload the ad and resume the tweens; skip the resume gain,
                // review popup and day count, since the ad callback handles its own return.
                if (GameSingleton<AdMob>.Instance.interstitialShow && GameSingleton<AdMob>.Instance.adMobInter)
                {
                    //広告中だったらコールバックを戻してもらえないのでここから戻ってくる
                    GameSingleton<AdMob>.Instance.ReLoadAdMobInterstitial();
                    DOTween.PlayAll();
                    return;
                }

                //増加分反映
                _UpdateResumeData();

                //レビューダイアログ or テキストポップアップ
                if (!ReviewDialog.Resume("はい", "いいえ", "レビューのお願い", "いつもご利用いただきありがとうございます！ゲームの評価にご協力いただけると開発者の励みになります。もしよければご協力お願いいたします！"))
                {
                    // When ReviewDialog.Resume returns false, the text popup is shown instead, so
                    // at most one of the two appears per resume.
                    GameSingleton<AdMob>.Instance.ShowTextPopup();
                }



                //経過日数
                CalcTotalDays();

                //ウエイクアップでもあるか
                WakeupAchievementCheck();

                //DOTweenのアニメを再開
                DOTween.PlayAll();
            }
        }

        /// <summary>
        /// ローカル通知
        /// </summary>
        private void _SetLocalNitification()
        {
            // Headroom left before hungry reaches 90 HUNGRY_UNITs. For example, with a unit of 100
            // and a current hungry of 3000, the headroom is 9000 - 3000 = 6000.
            int maxHungry = 90 * GameConfig.HUNGRY_UNIT - paramRepository.GetCurrentHungry();
            if( maxHungry > 2 * GameConfig.HUNGRY_UNIT )
            {
                string message = "蛍の里がゴミで溢れています!ゴミを拾ってあげてください!";
                // The delay is the headroom divided by HUNGRY_DEC_PARAM, times
                // HUNGRY_ADD_INTREVAL, computed in double and then truncated. No notification is
                // set when 2 units or less remain.
                int setTime = (int)(((double)maxHungry / GameConfig.HUNGRY_DEC_PARAM) * GameConfig.HUNGRY_ADD_INTREVAL);

                GameSingleton<NativeManager>.Instance.SetLocalNitificationAddTime(message, setTime);               
            }
        }

        /// <summary>
        /// ウエイクアップ時チェック
        /// </summary>
        private void WakeupAchievementCheck()
        {
            //次に達成できる数が来たら達成画面を下のキューに追加

            //前回分全て表示
            while (_AchievementCheck( () => {

                //ゲーム画面表示前は画面更新が来ないのでここでチェック
                if (StepAchievement.Instance.IsAchieved(currentCount) == false)
                {
                    // Runs when a milestone dialog is closed. Each loop pass shows one dialog and
                    // advances StepAchievement, so the loop ends once currentCount is below the
                    // next milestone. Fireworks follow only when no further milestone is pending,
                    // and because achieved is true they appear whether or not a multiple of ten
                    // was crossed.
                    _HanabiCheck(currentCount, currentCount, true);
                }
            } ) == true)
            {

            }
        }

        /// <summary>
        /// 内部花火の生成
        /// </summary>
        /// <param name="index"></param>
        public void CreateHanabi(int index)
        {
            // Takes a pooled object for the chosen prefab; index must be valid for
            // hanabiPrefabList.
            var obj = objectPool.CreateGameObject<ActiveOFFTimer>(hanabiPrefabList[index]);
            // Random x between -4 and 0, fixed height 1 and depth -30.
            obj.transform.localPosition = new Vector3(AMath.FRand(-4, 0,1000), 1f, -30f);

            obj.Start();

            // The generic launch sound plays at once. A PlaySE component, when present, plays its
            // burst sound after the delay listed for this index.
            GameSingleton<SoundManager>.Instance.PlaySE("hanabi0");

            var se = obj.GetComponent<PlaySE>();

            if (se != null)
            {
                se.Play(hanabiSETimeList[index]);
            }

            // Expects a ParticleSystem somewhere in the prefab's hierarchy and calls Play on it
            // directly.
            var particle = obj.GetComponentInChildren<ParticleSystem>();
            particle.Play();

        }

        /// <summary>
        /// スターの生成
        /// </summary>
        public void CreateStar()
        {
            // Stars always spawn at the same point, unlike fireworks.
            var obj = objectPool.CreateGameObject<ActiveOFFTimer>(starPrefab);
            obj.transform.localPosition = new Vector3(0, 5, 0);

            obj.Start();


            var particle = obj.GetComponentInChildren<ParticleSystem>();
            particle.Play();
        }


        /// <summary>
        /// インタースティシャル広告の初期化
        /// </summary>
        public void InterstitialInitialze()
        {
            // Zeroing currentAdTime lets the next InterstitialShow call pass its once-per-second
            // check right away.
            currentAdTime = 0;
            // Saving now as the last interstitial time restarts the cooldown; the counter key goes
            // back to 0.
            UserData.Instance.SetInt(AdSaveType.InterstitialTime.ToString(), (int)Utility.GetUnixTime());
            UserData.Instance.SetInt(AdSaveType.InterstitialCount.ToString(), 0);
        }

        /// <summary>
        /// インタースティシャル広告を表示
        /// </summary>
        void InterstitialShow()
        {
            //メニューダイアログ表示中は表示しない
            if (SceneSingleton<DialogController>.Instance.IsActive())
            {
                return;
            }

            //広告が再生中の場合は表示しない
            if (GameSingleton<AdVideoController>.Instance.playing)
            {
                return;
            }

            //インタースティシャル広告再生中の場合は表示しない
            if (GameSingleton<AdMob>.Instance.interstitialShow)
            {
                return;
            }

            
            //時間を取得
            int time = (int)Utility.GetUnixTime();
            // Update calls this every frame; everything below runs at most once per Unix second.
            if (currentAdTime == time)
            {
                return;
            }
            currentAdTime = time;

            //前回クールダウン時間
            int lastInterstitialTime = UserData.Instance.GetInt(AdSaveType.InterstitialTime.ToString(), 0);
            // More than AdInterstisialInterval seconds must have passed since the last completed
            // interstitial or the last reset.
            if (time - lastInterstitialTime > GameConfig.AdInterstisialInterval)
            {
                UserData.Instance.SetInt(AdSaveType.InterstitialCount.ToString(), 1);

                // The saved time moves forward only in the completion callback, so the cooldown
                // counts from when the ad finished. The time reduction is applied only when the
                // player confirms the OK dialog.
                GameSingleton<AdMob>.Instance.ShowInterstitial(() => {
                    //インタースティシャル広告再生完了
                    int newTime = (int)Utility.GetUnixTime();

                    UserData.Instance.SetInt(AdSaveType.InterstitialTime.ToString(), newTime);

                    // HEIGHT_UNIT is the amount per second, so 60 * HEIGHT_UNIT is one minute, and
                    // integer division drops partial minutes. For example, with a unit of 10 a
                    // reduction of 1900 reads as 3 minutes.
                    string message = string.Format("時間を{0}分短縮しました!", GameConfig.AdInterstisialDecTime / (60 * GameConfig.HEIGHT_UNIT));
                    SceneSingleton<DialogController>.Instance.ShowOkDialog(string.Empty, message, () => { DecTime(GameConfig.AdInterstisialDecTime); });

                });
            }
        }

        /// <summary>
        /// 時間を減らす
        /// </summary>
        /// <param name="decTime"></param>
        public void DecTime(int decTime)
        {
            // Adds to the stored height. A larger height means more accumulated time, so
            // UpdateParamDisp counts more fireflies and shows less time remaining.
            paramRepository.UpdateHeight(paramRepository.GetCurrentHeight() + decTime);
        }

        /// <summary>
        /// BGM再生
        /// </summary>
        /// <param name="index"></param>
        public int PlayBGM(int index)
        {
            string file = string.Empty;
            string name = string.Empty;

            //最大数
            var maxIndex = UserData.Instance.GetInt(GameConfig.SaveKey.AchievementBGM.ToString(), 0) + 1;
            // maxIndex is the unlocked BGM count plus one. Picks from 0 to maxIndex - 1 are played
            // directly; anything at or above maxIndex means AUTO. For example, with 2 unlocked,
            // maxIndex is 3, and index 3 plays a track drawn with AMath.Rand(0, 2) and titled
            // "AUTO".
            if (index >= maxIndex)
            {
                index = AMath.Rand(0, maxIndex  - 1);

                file = achivementBGMList[index].file;
                name = "AUTO";
            }
            else
            {
                file = achivementBGMList[index].file;
                name = achivementBGMList[index].name;
            }

            Debug.Log("PlayBGM index:" + index + " / file:" + file + " / title:" + name);

            GameSingleton<SoundManager>.Instance.PlayBGM(file,false);
            
            // The menu title comes from the branch taken: the track name, or "AUTO".
            menuDialog.SetBGMTitle(name);

            // Returns the index actually played, which differs from the argument in the AUTO case.
            return index;
        }

        /// <summary>
        /// 内部情報
        /// </summary>
        public void UpdateParamDisp()
        {
            //ゴミと匹数更新
            int changeCount = ParamService.Instance.UpdateHungry(paramRepository);

            // Zero here means no dust. The same value drives the footer gauge, the dust objects,
            // the dust button and the movie button below.
            int dustPer = paramRepository.GetDustPer();

            //ゴミ表示
            footerView.UpdateDust(dustPer);

            //ゴミを生成
            int maxDust= Mathf.CeilToInt(dustPer / 5f);

            //増加している場合
            if (currentDustCount < maxDust)
            {
                // The target is one dust object for every 5 of dustPer, rounded up: 12 gives
                // ceil(2.4) = 3, and 0 gives 0. Only the shortfall is spawned; extra objects are
                // not removed here.
                int addDust = maxDust - currentDustCount;
                for (int i = 0; i < addDust; i++)
                {
                    currentDustCount++;
                    // Picks a random prefab, using AMath.Rand(0, Count - 1) as the index, so the
                    // list must not be empty.
                    var obj = SceneSingleton<ObjectPool>.Instance.CreateGameObject<Dust>(dustPrefabList[AMath.Rand(0, dustPrefabList.Count-1)]);
                    //位置をランダムで再配置
                    obj.SetAutoPosition();

                    //リストに保存
                    dustObjectList.Add(obj);
                }
            }

            //ゴミを取るボタン
            footerView.SetDustButton((dustPer == 0) ? false : true);


            //貯まっている時間
            var currentTime = paramRepository.GetCurrentHeight();

            //現在の数量による時間
            var countTime = currentCount * GameConfig.BONE_UNIT;

            // Time beyond what the current count already accounts for; each whole BONE_UNIT in it
            // is one new firefly. For example, with BONE_UNIT 100, height 1250 and 10 fireflies:
            // countTime is 1000, remainTime 250 and addCount 2.
            var remainTime = currentTime - countTime;

            int addCount = remainTime / GameConfig.BONE_UNIT;


            // A litter loss takes priority: when changeCount is negative, time-based growth in
            // the same frame is skipped and the count drops by the loss instead.
            if (changeCount < 0)
            {
                //ゴミ増加で減る場合
                currentCount += changeCount;

                // Recomputes the leftover time against the reduced count so the footer timer
                // matches the new count.
                countTime = currentCount * GameConfig.BONE_UNIT;

                remainTime = currentTime - countTime;

            }
            else if (addCount > 0)
            {
                // Continuing the example, currentCount becomes 12 and remainTime 50, and the
                // footer later shows 100 - 50 = 50 left until the next firefly.
                currentCount += addCount;

                countTime = currentCount * GameConfig.BONE_UNIT;

                remainTime = currentTime - countTime;


                //徐々にホタルが増えていっているように演出する
                float time = 0f;
                for (int i = 0; i < addCount; i++)
                {
                    // Queues one delayed firework per new firefly, each at a running total of
                    // random gaps of up to 1 second. After that, a reached milestone shows its
                    // dialog first and the firework check waits until it closes; otherwise
                    // _HanabiCheck runs at once over the before and after counts.
                    CoroutineCommon.CallWaitForSeconds(time, () => {
                        int hanabiCount = UserData.Instance.GetInt(GameConfig.SaveKey.AchievementHanabi.ToString(), 0);
                        CreateHanabi(AMath.Rand(0, hanabiCount));
                    });

                    time += AMath.FRand(0, 1, 1000);
                }


                //達成チェック
                if (_AchievementCheck( () => {

                    //達成表示された後で花火チェック
                    _HanabiCheck(currentCount - addCount, currentCount, true); //Repositoryを先に更新してしていたから
                } ) == false)
                {
                    //現在感謝画面出ていないなら花火
                    _HanabiCheck(currentCount - addCount, currentCount);
                }

            }



            // Grows on every call but is reset whenever dust exists, so it measures how long the
            // scene has been free of dust.
            adVideoTimer += Time.deltaTime;

            if (dustPer != 0)
            {
                adVideoTimer = 0f;
            }


            // The movie button shows only when all of these hold: no dust, AdMovieInterval seconds
            // since the last video, a video ready, at least 10 fireflies, and more than 5 seconds
            // without dust.
            if (dustPer == 0 && (Utility.GetUnixTime() - adMoviedTime >= GameConfig.AdMovieInterval && GameSingleton<AdVideoController>.Instance.IsReady() && currentCount >= 10 && adVideoTimer > 5f))
            {
                footerView.SetMovieButton(true);
            }
            else
            {
                footerView.SetMovieButton(false);
            }


            //時間表示
            footerView.UpdateTime(GameConfig.BONE_UNIT - remainTime);

            //蛍の量
            SetFireflyCount(currentCount);

            //エフェクトがかかる
            footerView.UpdateCountEffect(currentCount, addCount, changeCount);


        }


        /// <summary>
        /// ホームに帰ってきた時の更新
        /// </summary>
        void _UpdateResumeData()
        {
            // model.height is the last saved value and GetCurrentHeight the value now, so the
            // difference divided by BONE_UNIT is the fireflies gained while away. For example,
            // with BONE_UNIT 100, a saved 900 and a current 1250, the gain is 350 / 100 = 3.
            var beforeTime = paramRepository.model.height;
            var nowTime = paramRepository.GetCurrentHeight();

            //戻ってきた時の増加分
            var resultCount = (nowTime - beforeTime) / GameConfig.BONE_UNIT;

            // A negative change means fireflies were lost, and that dialog replaces the gain
            // message, so only one of the two appears. currentCount is not updated here.
            int changeCount = ParamService.Instance.UpdateHungry(paramRepository);

            if (changeCount < 0)
            {
                //ゴミ増加で減る場合
                SceneSingleton<DialogController>.Instance.ShowOkDialog("【環境悪化】", string.Format("環境が悪化したためホタルが{0}匹減ってしまいました…", Mathf.Abs(changeCount)), null);
            }
            else
            {
                Debug.Log("beforeCount:" + beforeTime + " / nowCount:" + nowTime + " / addCount:" + resultCount);
                if (resultCount > 0)
                {
                    SceneSingleton<DialogController>.Instance.ShowOkDialog("【おかえりなさい！】", string.Format("前回からホタルが{0}匹増えました！", resultCount), null);
                }
            }
        }

        /// <summary>
        /// FireflyCount
        /// </summary>
        public void SetFireflyCount(int count)
        {
            // The firefly effect's particle cap follows the count, giving one particle per
            // firefly.
            firefly.maxParticles = count;
        }


        /// <summary>
        /// 達成画像チェック
        /// </summary>
        /// <returns></returns>
        bool _AchievementCheck(System.Action onClicked)
        {
            // Returns false, and shows no dialog, while currentCount is below the current
            // milestone.
            if (StepAchievement.Instance.IsAchieved(currentCount) == false)
            {
                return false;
            }

            //アチーブメントが取れた!
            AchievementList achievement = StepAchievement.Instance.GetCurrentAchievement();
            // Increment moves to the next milestone, so the next call checks that one;
            // WakeupAchievementCheck relies on this to end its loop.
            StepAchievement.Instance.Increment();

            // Firework milestones show achievement.index directly; BGM milestones look up the
            // track name in achivementBGMList by that index.
            AchievementList nextAchievement = StepAchievement.Instance.GetCurrentAchievement();
            string message = string.Empty;
            if (achievement.type == AchievementList.AchievementType.Hanabi)
            {
                // If Increment returns the same achievement, it is treated as the last milestone
                // and the "next goal" line is left out.
                if(achievement == nextAchievement)
                {
                    message = string.Format("ホタルが{0}匹になりました！\n新しい花火{1}を獲得しました！", achievement.count, achievement.index);
                }
                else
                {
                    message = string.Format("ホタルが{0}匹になりました！\n新しい花火{1}を獲得しました！\n次は{2}匹を目指しましょう！", achievement.count, achievement.index, nextAchievement.count);
                }
            }
            else
            {
                if (achievement == nextAchievement)
                {
                    message = string.Format("ホタルが{0}匹になりました！\n新しいBGM\n「{1}」\nを選択できるようになりました！", achievement.count, achivementBGMList[achievement.index].name);
                }
                else
                {
                    message = string.Format("ホタルが{0}匹になりました！\n新しいBGM\n「{1}」\nを選択できるようになりました！\n次は{2}匹を目指しましょう！", achievement.count, achivementBGMList[achievement.index].name, nextAchievement.count);
                }
            }

            // onClicked runs when the player closes the dialog; callers use this to hold fireworks
            // until after the message.
            SceneSingleton<DialogController>.Instance.ShowOkDialog(string.Empty, message, onClicked);

            return true;
        }


        /// <summary>
        /// 次に達成できる数が来たか
        /// </summary>
        /// <param name="beforeCount"></param>
        /// <param name="afterCount"></param>
        void _HanabiCheck(int beforeCount, int afterCount, bool achieved = false)
        {            
            // Shows one burst per full ten fireflies of the new count, and only when the count
            // crossed a multiple of ten. For example, 18 to 23 gives 1 versus 2, so 2 bursts; 23
            // to 27 gives none.
            int show = afterCount / 10;
            if ((beforeCount/10 == show) && !achieved )
            {
                //表示回数が変わっていなければ終了
                return;
            }
            

            // After a milestone dialog, the burst count is instead 10 per unlocked firework,
            // capped at 30: 2 unlocked gives 20 and 4 gives 30.
            if (achieved)
            {
                //達成画像が出ている場合、前回までの総数だけ数を表示
                show = Mathf.Min(10 * UserData.Instance.GetInt(GameConfig.SaveKey.AchievementHanabi.ToString(), 0), 30);
            }

            //花火表示
            float time = 0f;
            // Reached only with more than 50 bursts, a count of 510 or more, since the milestone
            // path is capped at 30; bursts then start at most 0.5 s apart.
            float interval = ( show > 50 ) ? 0.5f : 1f ;
            
            for (int i = 0; i < show; i++)
            {
                CoroutineCommon.CallWaitForSeconds(time, () => {
                    int hanabiCount = UserData.Instance.GetInt(GameConfig.SaveKey.AchievementHanabi.ToString(), 0);
                    CreateHanabi(AMath.Rand(0, hanabiCount));
                });

                // Each burst is queued at a running total of random gaps, each up to interval
                // seconds.
                time += AMath.FRand(0f, interval, 1000);
            }
        }


        #region COMMON


        /// <summary>
        /// 掃除ボタン
        /// </summary>
        public void OnClickedDustButton()
        {
            // Each click takes 5 HUNGRY_UNITs off the current hungry value, clamped at zero.
            var currentHungry = Mathf.Max(0, paramRepository.GetCurrentHungry() - (5 * GameConfig.HUNGRY_UNIT));
            paramRepository.UpdateHungry(currentHungry);

            //リストから削除
            currentDustCount--;
            // Plays and removes the oldest dust object, so the list must hold at least one entry.
            dustObjectList[0].Play();

            dustObjectList.RemoveAt(0);
        }


        /// <summary>
        /// 動画広告ボタン
        /// </summary>
        public void OnClickedMovieButton()
        {
            // The reward is applied only in the completion callback passed to Show.
            GameSingleton<AdVideoController>.Instance.Show(() => { 

                // Saving the time restarts the AdMovieInterval cooldown that UpdateParamDisp
                // checks, and through the MovieTime key this carries across launches.
                adMoviedTime = (int)Utility.GetUnixTime();

                UserData.Instance.SetInt(GameConfig.SaveKey.MovieTime.ToString(), adMoviedTime);

                // Random reduction between AdMovieDecTimeMin and AdMovieDecTimeMax. It is shown in
                // whole minutes, truncated, and applied only when the OK dialog is confirmed.
                int decTime = AMath.Rand(GameConfig.AdMovieDecTimeMin, GameConfig.AdMovieDecTimeMax);
                int decTimeForMinute = decTime / (60 * GameConfig.HEIGHT_UNIT);


                string message = string.Format("時間を{0}分短縮しました！",decTimeForMinute);

                SceneSingleton<DialogController>.Instance.ShowOkDialog("【時間短縮】", message, () => { DecTime(decTime); });
            });

        }


        /// <summary>
        /// メニューボタン
        /// </summary>
        public void OnClickedMenuButton()
        {
            //2重ダイアログチェック
            if (SceneSingleton<DialogController>.Instance.IsActive())
            {
                return;
            }

            // Both checks prevent a second menu, or a menu over another dialog; the menu's close
            // callback does nothing.
            if (menuDialog.IsActive())
            {
                return;
            }

            menuDialog.Show((index) =>
            {
                _MenuSelected(index);

            },()=> {

            });
        }

        /// <summary>
        /// ツイートボタン
        /// </summary>
        private void OnClickedTwitterButton()
        {
            Debug.Log("Wakeup Twitter Dialog");

            //スクリーンショットをとる

            GameSingleton<ScreenShot>.Instance.Capture(GameConfig.ScreenShotFile + ".png", () =>
            {
                // The first callback runs before the capture and hides the banner and footer so
                // they are not in the screenshot; the second restores them and starts the tweet.
                GameSingleton<AdMob>.Instance.ShowBanner(false);

                footerView.SetActive(false);
            },
            file_path =>
            {
                GameSingleton<AdMob>.Instance.ShowBanner(true);

                footerView.SetActive(true);

                StartTwitter();
            });

        }

        /// <summary>
        /// Twitterを開始する
        /// </summary>
        void StartTwitter()
        {
            //現在の数量
            string message = string.Format("蛍が{0}匹まで増えました!", currentCount);
        
            // Same file name the capture was given, resolved under persistentDataPath.
            string path = Path.Combine(Application.persistentDataPath, GameConfig.ScreenShotFile + ".png");
        
            if (!File.Exists(path))
            {
                Texture2D texture =(Texture2D)Resources.Load("Sprites/DefaultTweetImage");
            }

        
            // The tweet carries the count message, the store URL and the screenshot path; the
            // result callback is empty.
            GameSingleton<NativeManager>.Instance.Tweet(message, GameConfig.StoreURL, path , (result) =>
            {
            });
        }


        /// <summary>
        /// 各種操作
        /// </summary>
        /// <param name="index"></param>
        public void _MenuSelected(int index)
        {
            // Menu rows map to actions by position: 0 name, 1 SE volume, 2 BGM volume, 3 BGM
            // track, 4 reset. Any other value does nothing.
            switch (index)
            {
                case 0:
                    _InputNameDialog();
                    break;
                case 1:
                    _changeSEVolume();
                    break;
                case 2:
                    _changeBGMVolume();
                    break;
                case 3:
                    _changeBGM();
                    break;
                case 4:
                    _ResetDialog();
                    break;
            }
        }

        /// <summary>
        /// 名前変更
        /// </summary>
        private void _InputNameDialog()
        {
            if (SceneSingleton<DialogController>.Instance.IsActive())
            {
                return;
            }

            // The previous name is kept so the callback can skip saving when nothing changed.
            var beforeName = UserData.Instance.GetString(GameConfig.SaveKey.Name.ToString());
            SceneSingleton<DialogController>.Instance.ShowInputDialog(string.Empty, beforeName, (result, name) => {

                // Saves only when decided and the name actually changed.
                if (result == 1 && beforeName != name )
                {
                    UserData.Instance.SetString(GameConfig.SaveKey.Name.ToString(), name);

                    footerView.SetName(name);
                }

            });
        }

        /// <summary>
        /// SE
        /// </summary>
        private void _changeSEVolume()
        {
            // Volume cycles in steps of 0.25: 0, 0.25, 0.5, 0.75, 1, then back to 0. Quarters are
            // exact in float, so 1 + 0.25 always exceeds 1.
            float se = GameSingleton<SoundManager>.Instance.volume.SE + 0.25f;
            if (se > 1f)
            {
                se = 0f;
            }

            GameSingleton<SoundManager>.Instance.volume.SE = se;

            menuDialog.UpdateText();

        }

        /// <summary>
        /// BGM
        /// </summary>
        private void _changeBGMVolume()
        {

            // Same quarter-step cycle as the SE volume.
            float bgm = GameSingleton<SoundManager>.Instance.volume.BGM + 0.25f;
            if (bgm > 1f)
            {
                bgm = 0f;
            }

            GameSingleton<SoundManager>.Instance.volume.BGM = bgm;

            menuDialog.UpdateText();
        }

        /// <summary>
        /// BGMの変更
        /// </summary>
        private void _changeBGM()
        {
            // Moves the saved menu selection forward by one. maxIndex is the unlocked count plus
            // one, and the value equal to maxIndex is the AUTO slot.
            int nextIndex = UserData.Instance.GetInt(GameConfig.SaveKey.MenuSelectedBGM.ToString(), 0) + 1;
            var maxIndex = UserData.Instance.GetInt(GameConfig.SaveKey.AchievementBGM.ToString(), 0) + 1;

            Debug.Log("ChangeBGM index:" + nextIndex + " / maxIndex:" + maxIndex);

            // Wraps past AUTO back to 0. For example, with 2 unlocked, maxIndex is 3, so presses
            // from 0 cycle through 1, 2, 3 (AUTO), then 0.
            if (maxIndex < nextIndex)
            {
                //リセット
                nextIndex = 0;
            }

            UserData.Instance.SetInt(GameConfig.SaveKey.MenuSelectedBGM.ToString(), nextIndex);


            string title = (nextIndex == maxIndex) ? "AUTO" : achivementBGMList[nextIndex].name;
            menuDialog.SetBGMTitle(title);
            menuDialog.UpdateText();

            // The AUTO slot is what gets saved, but a random unlocked track is played; PlayBGM
            // then sets the menu title again from the index it receives.
            if (nextIndex == maxIndex)
            {
                nextIndex = AMath.Rand(0, maxIndex - 1);
            }

            PlayBGM(nextIndex);

        }


        /// <summary>
        /// リセット
        /// </summary>
        private void _ResetDialog()
        {
            if (SceneSingleton<DialogController>.Instance.IsActive())
            {
                return;
            }

            // Reset needs two confirmations; a result of 1 means yes.
            SceneSingleton<DialogController>.Instance.ShowYesNoDialog("【ゲームリセット】", "場所に移動して、新しいホタルの里を作りますか？", 
                (result)=> {
                    if (result == 1)
                    { 
                        SceneSingleton<DialogController>.Instance.ShowYesNoDialog("【ゲームリセット】", "今育てているホタルが全て消えてしまいますが、本当にいいですか？", 
                            (result2) => {
                                if (result2 == 1)
                                {
                                    // Clears saved user data and the Heap store, then loads
                                    // MainScene.
                                    UserData.Instance.AllClear();
                                    Heap.Instance.AllClear();

                                    GameSingleton<SceneManager>.Instance.Load("MainScene");
                                }
                        });
                   }
            });
        }
        #endregion



        #region SaveRestore


        void SaveModel()
        {
            //最小値
            int young = GameConfig.HUNGRY_MAX_GAUGE;

            var now = Utility.GetUnixTime();

            // Only actors of type Chara are saved, and each is cast to CatActor.
            var actorList = ObjectManager.Instance.GetActorList(ObjectManager.ActorType.Chara);

            if (actorList != null)
            {
                foreach (var actor in actorList)
                {
                    CatActor cat = (CatActor)actor;

                    // Current height and hungry are written into each actor's model, and all
                    // actors share one lastUpdateTime taken before the loop; the model and the
                    // time model are saved separately.
                    cat.model.height = cat.GetCurrentHeight();
                    cat.model.hungry = cat.GetCurrentHungry();
                    cat.model.Save();

                    //時間
                    cat.timeModel.lastUpdateTime = (int)now;
                    cat.timeModel.Save();


                    //一番若いのを記録
                    if (cat.model.hungry < young)
                    {
                        young = cat.model.hungry;
                    }
                }
            }


        }


        #endregion

        public void ShowArraw(string arrawImage, float x, float y)
        {
        }





        /// <summary>
        /// ゲーム開始日数のカウント
        /// </summary>
        void CalcTotalDays()
        {
            //PlayerPrefsの値を取得

            if (string.IsNullOrEmpty(UserData.Instance.GetString(GameConfig.SaveKey.StartDay.ToString())))
            {
                //セーブされていない場合保存する
                var startDay = System.DateTime.Now;
                // Stored as a short date string and parsed back in the invariant culture, whatever the
                // device's; the day count is whole days plus one, so the first day is 1.
                UserData.Instance.SetString(GameConfig.SaveKey.StartDay.ToString(), startDay.ToString("d", CultureInfo.InvariantCulture));
            }


            //経過日を取得
            DateTime startDate = DateTime.Parse(UserData.Instance.GetString(GameConfig.SaveKey.StartDay.ToString()), CultureInfo.InvariantCulture);
            DateTime now = DateTime.Now;

            // The start date parses to midnight of the start day, so elapsed includes today's
            // hours. For example, starting yesterday and checking at 15:00 today gives about 1.6
            // days, truncated to 1, plus 1 makes day 2.
            TimeSpan elapsed = now - startDate;

            totalDays = (int)elapsed.TotalDays + 1;

            Debug.Log("経過日数: " + totalDays + "日");

        }

        public void BGMToggle()
        {
        }

    }
}
