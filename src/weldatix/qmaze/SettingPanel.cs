/*
 * Settings screen for sound, music, vibration and left- or right-hand layout, plus rating, ranking
 * and ad-related buttons. Each toggle flips a flag on GameManager or its audio manager and calls a
 * Refresh method. That method swaps the icon (sprite 0 for on, 1 for off), saves the value through
 * CommonDefine and gives feedback. The handedness choice is only stored here; GamePanel applies it
 * the next time it lays out its controls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace weldatix.qmaze
{   
    //设置界面类
    public class SettingPanel : MonoBehaviour
    {   
        //声音图片
        public Image audioImg;
        //声音图片列表(开关)
        public List<Sprite> audioSpriteList = new List<Sprite>();
        //音乐图片
        public Image musicImg;
        //音乐图片列表(开关)
        public List<Sprite> musicSpriteList = new List<Sprite>();
        //震动图片
        public Image vibrateImg;
        //震动图片列表(开关)
        public List<Sprite> vibrateSpriteList = new List<Sprite>();
        //音效Text
        public Text audioText;
        //震动Text
        public Text vibrateText;
        //排行榜Text
        public Text rankText;
        //评论Text
        public Text pingLunText;
        //排行榜Go
        public GameObject rankButtonGo;
        //评论Go
        public GameObject pinLunButtonGo;
        //公众号Text
        public Text gongZhongHaoText;

        //习惯用左手黑色底板
        public GameObject leftHandBlackGo;
        //习惯用右手黑色底板
        public GameObject rightHandBlackGo;
        //习惯组Text
        public Text xiGuanGroupText;
        void Start() {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void ShowSettingPanel()
        {
            // Opening the panel runs the audio and vibrate refreshers. These re-save the values,
            // play the button sound, and vibrate when vibration is on. The music icon isn't
            // refreshed here.
            this.gameObject.SetActive(true);
            RefreshAudioButtonShow();
            RefreshVibrateButtonShow();
            RefreshXiGuanButtonShow();

            // Labels are rewritten on every open to follow CommonDefine.isChinese.
            if (CommonDefine.isChinese)
            {
                audioText.text = "音效: ";
                vibrateText.text = "震动:";
                rankText.text = "排行榜";
                pingLunText.text = "评分";
                xiGuanGroupText.text = "操作习惯选择";
                gongZhongHaoText.text = "欢迎关注微信公众号 \n获取更多同款游戏！\n截图后选相册扫一扫或搜索\nLanternPlay";
            }
            else
            {
                audioText.text = "Audio: ";
                vibrateText.text = "Vibrate:";
                rankText.text = "Ranking";
                pingLunText.text = "Appraise";
                xiGuanGroupText.text = "Choose operating habits";
                gongZhongHaoText.text = "Welcome to WeChat official account. \n Get more new information！\n search for photo album after screenshot or search: LanternPlay";
            }
        }

        public void OnReturnButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            this.gameObject.SetActive(false);
        }

        public void OnRankingButtonClick()
        {
            // Only the click sound plays; no ranking view is opened here.
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            
        }

        public void OnPinglunButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            // GameManager.OnPingLunComplete is passed as the callback for the rating dialog.
            DialogController.ShowPingLun("YOUR_APP_ID", GameManager.gameManagerInstace.OnPingLunComplete);
        }

        public void OnAudioButtonClick()
        {
            // There is no click sound here because RefreshAudioButtonShow plays it after the flag
            // flips, so it follows the new setting.
            GameManager.gameManagerInstace.audioManager.isAudioOn = !GameManager.gameManagerInstace.audioManager.isAudioOn;
            RefreshAudioButtonShow();
        }

        public void OnMusicButtonClick()
        {
            // RefreshMusicButtonShow saves and then calls PlayBgMusic, which sees the already
            // flipped flag.
            GameManager.gameManagerInstace.audioManager.isMusicOn = !GameManager.gameManagerInstace.audioManager.isMusicOn;
            RefreshMusicButtonShow();
        }

        public void OnVibrateButtonClick()
        {
            // Turning vibration on gives an immediate vibration from RefreshVibrateButtonShow as
            // feedback.
            GameManager.gameManagerInstace.isVibrateOn = !GameManager.gameManagerInstace.isVibrateOn;
            RefreshVibrateButtonShow();
        }

        /// <summary>
        /// 设置习惯使用左手
        /// </summary>
        public void OnLeftHandButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            // Stored on GameManager and saved in the refresher. GamePanel.InitCaoZuoButtonPos
            // reads it when the game panel is next shown.
            GameManager.gameManagerInstace.isXiGuanRightHand = false;
            RefreshXiGuanButtonShow();
        }

        /// <summary>
        /// 设置习惯使用右手
        /// </summary>
        public void OnRightHandButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            GameManager.gameManagerInstace.isXiGuanRightHand = true;
            RefreshXiGuanButtonShow();
        }

        /// <summary>
        /// 刷新按钮显示
        /// </summary>
        public void RefreshAudioButtonShow()
        {
            if (GameManager.gameManagerInstace.audioManager.isAudioOn)
            {
                // Index 0 is the on sprite and 1 the off sprite, so each sprite list needs two
                // entries.
                audioImg.sprite = audioSpriteList[0];
            }
            else
            {
                audioImg.sprite = audioSpriteList[1];
            }
            // Saving happens on every refresh, including the one done when the panel opens.
            CommonDefine.SaveAudio(GameManager.gameManagerInstace.audioManager.isAudioOn);
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
        }

        /// <summary>
        /// 刷新按钮显示
        /// </summary>
        public void RefreshMusicButtonShow()
        {
            if (GameManager.gameManagerInstace.audioManager.isMusicOn)
            {
                musicImg.sprite = musicSpriteList[0];
            }
            else
            {
                musicImg.sprite = musicSpriteList[1];
            }
            CommonDefine.SaveMusic(GameManager.gameManagerInstace.audioManager.isMusicOn);
            GameManager.gameManagerInstace.audioManager.PlayBgMusic();
        }

        /// <summary>
        /// 刷新按钮显示
        /// </summary>
        public void RefreshVibrateButtonShow()
        {
            if (GameManager.gameManagerInstace.isVibrateOn)
            {
                vibrateImg.sprite = vibrateSpriteList[0];
            }
            else
            {
                vibrateImg.sprite = vibrateSpriteList[1];
            }
            CommonDefine.SaveVibrate(GameManager.gameManagerInstace.isVibrateOn);
            if (GameManager.gameManagerInstace.isVibrateOn)
            {
                Handheld.Vibrate();
            }
        }

        /// <summary>
        /// 刷新按钮显示
        /// </summary>
        public void RefreshXiGuanButtonShow()
        {
            // Right-handed turns leftHandBlackGo on and rightHandBlackGo off; left-handed does the
            // opposite, so exactly one overlay is active.
            if (GameManager.gameManagerInstace.isXiGuanRightHand)
            {
                leftHandBlackGo.SetActive(true);
                rightHandBlackGo.SetActive(false);
            }
            else
            {
                leftHandBlackGo.SetActive(false);
                rightHandBlackGo.SetActive(true);
            }
            CommonDefine.SaveXiGuanRight(GameManager.gameManagerInstace.isXiGuanRightHand);
            Debug.Log("习惯右手：" + GameManager.gameManagerInstace.isXiGuanRightHand);
        }

        public void OnRestoreButtonClick()
        {//恢复广告按钮被点击
            // This only logs and plays the click sound.
            Debug.Log("恢复广告按钮被点击");
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
        }

        public void OnRemoveAdsButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            // The notice text is fixed and not switched by isChinese, and no callback is passed.
            DialogController.ShowDialog("去除广告功能暂时仅在iOS上可用，安卓玩家敬请期待！", "", "确 定", null);
        }
    }
}
