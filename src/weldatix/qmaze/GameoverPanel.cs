/*
 * Shows the end-of-round screen for both outcomes and routes its buttons back into the game flow.
 * ShowGameoverPanel sets the game state to GameEnd, copies the game panel's elapsed time for
 * display, and picks buttons and localized labels by GameManager.isWin: a win offers the next
 * level, a loss offers Continue. A radial fill on the Continue button runs as a coroutine, and
 * every button handler stops it before acting. Continue asks AdController for a rewarded video,
 * and on completion restarts the game panel's countdown without rebuilding the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace weldatix.qmaze
{
    //游戏结束Panel类
    public class GameoverPanel : MonoBehaviour
    {   
        //游戏结束展示的总用时
        public Text costTimeText;
        //游戏结束提示
        public Text gameResultText;
        //重新挑战按钮Go
        public GameObject restartButtonGo;
        //下一关按钮Go
        public GameObject nextLevelButtonGo;
        //主页按钮Go
        public GameObject homeButtonGo;
        //选择关卡按钮Go
        public GameObject choseLevelButtonGo;
        //继续按钮Go
        public GameObject continueButtonGo;
        //继续按钮图片
        public Image continueButtonImage;
        //转圈协程
        private Coroutine zhuanQuanCor;

        //重新挑战Text
        public Text retartButtonText;
        //下一关Text
        public Text nextLevelButtonText;
        //主页Text
        public Text homeButtonText;
        //选择关卡Text
        public Text choseLevelButtonText;
        //继续Text
        public Text continueButtonText;

        void Start() {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 显示死亡界面
        /// </summary>
        public void ShowGameoverPanel()
        {
            // Only the start and settings panels are hidden; the game panel stays active behind
            // this one.
            GameManager.gameManagerInstace.startPanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.settingPanel.gameObject.SetActive(false);
            // GameEnd makes GamePanel ignore further taps and drags.
            GameManager.gameManagerInstace.gameState = enGameStatus.GameEnd;
            GameManager.gameManagerInstace.gameCostTime = GameManager.gameManagerInstace.gamePanel.useTime;
            if (CommonDefine.isChinese)
            {
                // Elapsed seconds are cast to int for display, e.g. 37 shows as "37s".
                costTimeText.text = "用时：" + (int)GameManager.gameManagerInstace.gameCostTime + "s";
            }
            else
            {
                costTimeText.text = "UseTime：" + (int)GameManager.gameManagerInstace.gameCostTime + "s";
            }

            // A win shows Next Level and hides Continue, and a loss does the reverse. Restart,
            // Home and level choice appear in both cases.
            if (GameManager.gameManagerInstace.isWin)
            {
                restartButtonGo.SetActive(true);
                nextLevelButtonGo.SetActive(true);
                homeButtonGo.SetActive(true);
                choseLevelButtonGo.SetActive(true);
                continueButtonGo.SetActive(false);
                if (CommonDefine.isChinese)
                {
                    gameResultText.text = "挑战成功！";
                    retartButtonText.text = "重新挑战";
                    nextLevelButtonText.text = "下一关";
                    homeButtonText.text = "主 页";
                    choseLevelButtonText.text = "选择关卡";
                }
                else
                {
                    gameResultText.text = "Pass!";
                    retartButtonText.text = "Restart";
                    nextLevelButtonText.text = "Next Level";
                    homeButtonText.text = "Home";
                    choseLevelButtonText.text = "Chose Level";
                }
            }
            else
            {
                restartButtonGo.SetActive(true);
                nextLevelButtonGo.SetActive(false);
                homeButtonGo.SetActive(true);
                choseLevelButtonGo.SetActive(true);
                continueButtonGo.SetActive(true);

                if (CommonDefine.isChinese)
                {
                    gameResultText.text = "挑战失败！";
                    retartButtonText.text = "重新挑战";
                    homeButtonText.text = "主 页";
                    choseLevelButtonText.text = "选择关卡";
                    continueButtonText.text = "继 续";
                }
                else
                {
                    gameResultText.text = "Fail!";
                    retartButtonText.text = "Restart";
                    homeButtonText.text = "Home";
                    choseLevelButtonText.text = "Chose Level";
                    continueButtonText.text = "Continue";
                }
            }

            // The panel is activated before the fill coroutine starts, because StartCoroutine
            // needs an active object.
            this.gameObject.SetActive(true);
            ShowZhuanQuanAni();
        }

        /// <summary>
        /// 展示扇形转圈倒计时
        /// </summary>
        public void ShowZhuanQuanAni()
        {
            // Any earlier fill is stopped so only one coroutine drives the image.
            StopZhuanQuanAni();
            zhuanQuanCor = StartCoroutine(zhuanQuanAni());
        }

        /// <summary>
        /// 停止扇形倒计时
        /// </summary>
        public void StopZhuanQuanAni()
        {
            if (zhuanQuanCor != null)
            {
                StopCoroutine(zhuanQuanCor);
            }
        }

        /// <summary>
        /// 扇形转圈动画倒计时
        /// </summary>
        /// <returns></returns>
        IEnumerator zhuanQuanAni()
        {
            // The fill climbs 0.01 every 0.1 s from empty, so it takes about 100 steps, roughly
            // ten seconds, to fill. Reaching full only ends the loop. It also runs after a win,
            // when the Continue button is hidden.
            continueButtonImage.fillAmount = 0f;
            while (true) {
                yield return new WaitForSeconds(0.1f);
                continueButtonImage.fillAmount += 0.01f;
                if (continueButtonImage.fillAmount >= 1f)
                {
                    break;
                }
            }
        }
        
        /// <summary>
        /// 重新开始按钮点击
        /// </summary>
        public void OnRestartButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            StopZhuanQuanAni();
            // Restart replays the same level, because playLevelCount is untouched here.
            GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
        }

        /// <summary>
        /// 继续按钮点击
        /// </summary>
        public void OnContinueButtonClick()
        {   
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            StopZhuanQuanAni();
            // Three callbacks are handed over: DoReward, NotFinishAd and NoAds. None of them
            // restarts the fill animation stopped just above.
            AdController.adControllerInsta.ShowRewardBasedVideoAd(DoReward, NotFinishAd, NoAds);
        }
        
        /// <summary>
        /// 奖励视频完成，重开倒计时
        /// </summary>
        void DoReward()
        {
            // ShowTimeGoOnAni reloads the full level time and sets the state back to Game. The
            // player resumes the same maze with a fresh clock and elapsed time back at zero.
            GameManager.gameManagerInstace.lastShowAdTime = Time.time;
            GameManager.gameManagerInstace.gamePanel.ShowTimeGoOnAni();
            this.gameObject.SetActive(false);
        }
        
        /// <summary>
        /// 奖励视频未完成
        /// </summary>
        void NotFinishAd()
        {
            // The panel stays open after this message, so the player can pick another button.
            if (CommonDefine.isChinese)
            {
                GameManager.gameManagerInstace.ShowPromptMessage("未完成，获取奖励失败", true);
                return;
            }
            GameManager.gameManagerInstace.ShowPromptMessage("Failed to get reward due to incomplete advertisement", true);
        }

        /// <summary>
        /// 没有获取到广告
        /// </summary>
        void NoAds()
        {
            if (CommonDefine.isChinese)
            {
                GameManager.gameManagerInstace.ShowPromptMessage("广告不见了~", true);
                return;
            }
            GameManager.gameManagerInstace.ShowPromptMessage("Advertisement not obtained", true);
        }

        /// <summary>
        /// 主页按钮点击
        /// </summary>
        public void OnHomeButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            StopZhuanQuanAni();
            GameManager.gameManagerInstace.startPanel.ShowStartPanel();
        }

        /// <summary>
        /// 下一关按钮
        /// </summary>
        public void OnNextLevelButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            StopZhuanQuanAni();
            // The level number is advanced before ShowGamePanel, which reads it for the level
            // label.
            CommonDefine.playLevelCount++;
            GameManager.gameManagerInstace.gamePanel.ShowGamePanel();
        }

        /// <summary>
        /// 关卡选择界面按钮点击
        /// </summary>
        public void OnOpenLevelPanelButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            StopZhuanQuanAni();
            GameManager.gameManagerInstace.levelChosePanel.ShowLevelChosePanel();
        }
    }
}
