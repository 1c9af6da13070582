/*
 * Holds the UI panels, settings flags, game state and mode that the rest of the game reaches
 * through the static gameManagerInstace. Awake installs the instance, loads saved settings into
 * the settings panel, adapts the canvas and opens the start panel. Start runs the SDK and ad setup
 * once per process, guarded by the static isGameInit. DoGameStart enters the Game state and starts
 * the clock. DoGameOver, which GameController calls on a win, saves the mode's best level, shows
 * the game-over panel and may ask for a review or show an interstitial ad.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Umeng;

namespace weldatix.qmaze
{
    public class GameManager : MonoBehaviour
    {
        public bool isVibrateOn = true;

        public GameCenterController gameCenterController;

        [HideInInspector]
        public float lastShowAdTime;

        public static bool isGameInit;

        public Text promptText;
        Coroutine promptCoroutine;

        public static GameManager gameManagerInstace;

        public GameController gameController;

        public StartPanel startPanel;       //开始面板
        public GuidPanel guidPanel;         //引导面板
        public LevelChosePanel levelChosePanel;        //关卡选择面板
        public GamePanel gamePanel;         //游戏内面板
        public SettingPanel settingPanel;       //设置面板
        public GameoverPanel gameoverPanel;    //游戏结束面板

        public AudioManager audioManager;   //音效管理
        public bool isXiGuanRightHand;
        public int animationCount;     //玩家运动

        public enGameStatus gameState;  //游戏状态
        public enGameModle gameModle;   //游戏模式

        [HideInInspector]
        public Coroutine timeCutDownCor;

        public CanvasScaler canvasScaler;
        [HideInInspector]
        public float screenWidth;

        //计时相关————游戏内面板————打分面板————结算
        [HideInInspector]
        public float gameStartTime;      //开始时间
        [HideInInspector]
        public float gameCostTime;      //计时相关

        public bool isWin;

        void Awake()
        {
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // A newer manager replaces the existing one, takes over its ad timer and destroys its
            // object, so the static reference always points at the latest scene's instance.
            if (gameManagerInstace == null)
            {
                gameManagerInstace = this;
            }
            else
            {
                lastShowAdTime = gameManagerInstace.lastShowAdTime;
                DestroyImmediate(gameManagerInstace.gameObject);
                gameManagerInstace = this;
            }

            gameState = enGameStatus.Idel;

            isVibrateOn = CommonDefine.IsOpenVibrate();
            settingPanel.RefreshVibrateButtonShow();

            // gameManagerInstace is this object by now, so this sets this manager's own audio
            // flag.
            gameManagerInstace.audioManager.isAudioOn = CommonDefine.IsOpenAudio();
            settingPanel.RefreshAudioButtonShow();

            isXiGuanRightHand = CommonDefine.IsXiGuanRight();
            settingPanel.RefreshXiGuanButtonShow();

            CommonDefine.InitGameData();

            //主界面----适配
            UIAdaptation();

            startPanel.ShowStartPanel();
        }

        void Start()
        {
            // isGameInit is static, so later instances created on scene reload skip this setup.
            if (!isGameInit)
            {
                Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", enChannelId.a4399.ToString());

                AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Banner, "YOUR_AD_APP_ID", "YOUR_BANNER_SLOT_ID");
                AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Interstitial, "YOUR_AD_APP_ID", "YOUR_INTERSTITIAL_SLOT_ID");
                AdController.adControllerInsta.InitAd(enSDKType.CSJ, enAdType.Rewarded, "YOUR_AD_APP_ID", "YOUR_REWARDED_SLOT_ID");

                gameManagerInstace.startPanel.quiteButtonGo.SetActive(true);
                settingPanel.pinLunButtonGo.SetActive(false);
                settingPanel.rankButtonGo.SetActive(false);

                // Starts the interstitial throttle window from launch, so no ad shows in the first
                // 20 seconds.
                lastShowAdTime = Time.time;

                isGameInit = true;
            }
        }



        void Update()
        {
        }

        #region  屏幕适配相关

        public void UIAdaptation()
        {
            // Compares aspect ratios in integers: the screen is narrower than 1920:1080 when
            // width*1080 < 1920*height. At 1440x1080 the canvas matches height and screenWidth is
            // 1440, giving a scroll width of 1240. At 2400x1080 it matches width and screenWidth
            // stays 1920. The integer division truncates.
            if (Screen.width * 1080 < 1920 * Screen.height)
            {
                canvasScaler.matchWidthOrHeight = 1.0f;
                screenWidth = 1080 * Screen.width / Screen.height;
            }
            else
            {
                canvasScaler.matchWidthOrHeight = 0.0f;
                screenWidth = 1920.0f;
            }

            levelChosePanel.scrollRectTransform.sizeDelta = new Vector2(screenWidth - 200, 800);

            levelChosePanel.contentGridLayoutGroup.cellSize = new Vector2(150, 150);
        }

        #endregion

        #region 界面相关

        //开始游戏（从开始界面来，所以需要隐藏开始面板，打开游戏面板）
        public void DoGameStart()
        {
            gamePanel.ShowGamePanel();

            gameStartTime = Time.time;
            // goalReachedHandler ignores goals unless the state is Game.
            gameState = enGameStatus.Game;
        }

        public void DoGameOver()
        {
            // Only a win saves and reports the best level, and only for the mode that was played.
            if (isWin == true)
            {
                gameManagerInstace.audioManager.PlayPassAudio();
                switch (gameModle)
                {
                    case enGameModle.ModleStandard:
                        CommonDefine.SaveModleStandardBestLevel();
                        ReporBestLevel(CommonDefine.modleStandardBestLevel, "phb_ModleStandard");
                        break;
                    case enGameModle.Modle2x2:
                        CommonDefine.SaveModle2x2BestLevel();
                        ReporBestLevel(CommonDefine.modle2x2BestLevel, "phb_Modle2x2");
                        break;
                    case enGameModle.Modle3x3:
                        CommonDefine.SaveModle3x3BestLevel();
                        ReporBestLevel(CommonDefine.modle3x3BestLevel, "phb_Modle3x3");
                        break;
                    case enGameModle.Modle4x4:
                        CommonDefine.SaveModle4x4BestLevel();
                        ReporBestLevel(CommonDefine.modle4x4BestLevel, "phb_Modle4x4");
                        break;
                    case enGameModle.Modle5x5:
                        CommonDefine.SaveModle5x5BestLevel();
                        ReporBestLevel(CommonDefine.modle5x5BestLevel, "phb_Modle5x5");
                        break;
                    case enGameModle.Modle6x6:
                        CommonDefine.SaveModle6x6BestLevel();
                        ReporBestLevel(CommonDefine.modle6x6BestLevel, "phb_Modle6x6");
                        break;
                }
            }
            else
            {
                audioManager.PlayLoseAudio();
                Debug.Log("挑战失败");
            }

            gameManagerInstace.gamePanel.StopTimeGoOnAni();
            gameoverPanel.ShowGameoverPanel();

            CommonDefine.SaveGameCount();

            // The count is read after SaveGameCount, so the review dialog comes up on every tenth
            // game until a review is recorded.
            if (!CommonDefine.IsHaoPing() && (CommonDefine.GetGameCount() % 10 == 0))
            {
                DialogController.ShowPingLun("YOUR_STORE_APP_ID", OnPingLunComplete);
            }


            ShowChayeAds();

        }

        public void ReporBestLevel(long lvCount, string phbName)
        {
        }

        public void OnPingLunComplete(int p)
        {
            // A result of 0 is stored as reviewed, which stops further prompts.
            if (p == 0)
            {
                CommonDefine.SaveHaoPing();
            }
        }

        public void ShowChayeAds()
        {
            if (CommonDefine.isShowAd)
            {
                // Throttles interstitials to one per 20 seconds of Time.time. A game ending 15 s
                // after the last ad shows nothing and leaves the timer alone.
                if ((Time.time - lastShowAdTime) >= 20)
                {
                    AdController.adControllerInsta.ShowInterstitialAd();
                    lastShowAdTime = Time.time;
                }
            }
        }

        public void ShowPromptMessage(string text, bool isError)
        {
            promptText.text = text;
            if (isError)
            {
                promptText.color = new Color(1.0f, 0.0f, 0.0f);
            }
            else
            {
                promptText.color = new Color(0.0f, 1.0f, 0.0f);
            }

            // Stops a running prompt so that a new message restarts from the bottom instead of two
            // coroutines moving the same text.
            if (promptCoroutine != null)
            {
                StopCoroutine(promptCoroutine);
            }

            promptCoroutine = StartCoroutine(ShowPrompt());
        }

        /// <summary>
        /// Moves the text from the origin up 200 units at 100 units per second, about 2 seconds,
        /// then hides it. MoveTowards lands exactly on the target, so the loop ends.
        /// </summary>
        IEnumerator ShowPrompt()
        {
            promptText.gameObject.SetActive(true);

            promptText.transform.localPosition = Vector3.zero;
            float moveSpeed = 100;
            Vector3 targetPosition = new Vector3(0, 200, 0);
            while (promptText.transform.localPosition != targetPosition)
            {
                promptText.transform.localPosition = Vector3.MoveTowards(promptText.transform.localPosition, targetPosition, moveSpeed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }

            promptText.transform.gameObject.SetActive(false);

            //停止协同
            promptCoroutine = null;
        }
        #endregion

    }
}
