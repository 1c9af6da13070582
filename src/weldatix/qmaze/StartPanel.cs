/*
 * The start screen. ShowStartPanel hides the level-select, game, game-over and setting panels and
 * shows itself, leaving the guide panel as it is. Each mode button stores its mode on GameManager
 * before opening level select, so the level picked there runs in that mode. The setting and guide
 * buttons open their panels, and the quit button calls Application.Quit. Every handler plays the
 * button sound first.
 */
using UnityEngine;

namespace weldatix.qmaze
{
    //开始界面类
    public class StartPanel : MonoBehaviour
    {
        //退出按钮Go
        public GameObject quiteButtonGo;

        /// <summary>
        /// 显示开始界面
        /// </summary>
        public void ShowStartPanel()
        {
            GameManager.gameManagerInstace.levelChosePanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.gamePanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.gameoverPanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.settingPanel.gameObject.SetActive(false);
            // Activated last, after the other panels are hidden.
            this.gameObject.SetActive(true);
        }

        public void OnModleStandardButtonClick() { ChoseGameModle(enGameModle.ModleStandard); }
        public void OnModle2x2ButtonClick() { ChoseGameModle(enGameModle.Modle2x2); }
        public void OnModle3x3ButtonClick() { ChoseGameModle(enGameModle.Modle3x3); }
        public void OnModle4x4ButtonClick() { ChoseGameModle(enGameModle.Modle4x4); }
        public void OnModle5x5ButtonClick() { ChoseGameModle(enGameModle.Modle5x5); }
        public void OnModle6x6ButtonClick() { ChoseGameModle(enGameModle.Modle6x6); }

        /// <summary>
        /// 选择游戏模式，打开关卡选择界面
        /// </summary>
        void ChoseGameModle(enGameModle gameModle)
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            // The mode is stored before the level-select panel is shown, so it is in place when
            // that panel opens.
            GameManager.gameManagerInstace.gameModle = gameModle;
            GameManager.gameManagerInstace.levelChosePanel.ShowLevelChosePanel();
        }

        public void OnSettingButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            GameManager.gameManagerInstace.settingPanel.ShowSettingPanel();
        }

        public void OnGuidButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            GameManager.gameManagerInstace.guidPanel.ShowGuidPanel();
        }

        public void OnQuiteButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            Application.Quit();
        }
    }
}
