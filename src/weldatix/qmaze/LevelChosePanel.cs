/*
 * Builds the level-selection grid for the current game mode. ShowLevelChosePanel reads that mode's
 * level count and best reached level from CommonDefine. It then rebuilds one button per level,
 * unlocking those up to the best, hides the other panels, and sizes the scroll content from the
 * button count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace weldatix.qmaze
{
    //选择关卡选择界面
    public class LevelChosePanel : MonoBehaviour
    {   
        //关卡按钮预制
        public LevelChoseButtonPrefab levelChoseButtonPrefab;
        //ScrollView的Rect
        public RectTransform scrollRectTransform;
        //Content的Rect
        public RectTransform contentRectTransform;
        //保存的关卡按钮列表
        [HideInInspector]
        public List<LevelChoseButtonPrefab> listLevelChoseButton = new List<LevelChoseButtonPrefab>();
        //关卡按钮一行多少个
        public GridLayoutGroup contentGridLayoutGroup;
        //最大关卡数
        private int maxButtonCount;
        //最佳关卡数
        private int bestLevelCount = 1;

        /// <summary>
        /// 显示关卡选择界面
        /// </summary>
        public void ShowLevelChosePanel()
        {
            // A mode not listed here keeps both values from the previous call; bestLevelCount
            // starts at 1.
            switch (GameManager.gameManagerInstace.gameModle)
            {
                case enGameModle.ModleStandard:
                    maxButtonCount = CommonDefine.gameLevelConfigDataStandard.Count;
                    bestLevelCount = CommonDefine.GetModleStandardBestLevel();
                    break;
                case enGameModle.Modle2x2:
                    maxButtonCount = CommonDefine.gameLevelConfigData2x2.Count;
                    bestLevelCount = CommonDefine.GetModle2x2BestLevel();
                    break;
                case enGameModle.Modle3x3:
                    maxButtonCount = CommonDefine.gameLevelConfigData3x3.Count;
                    bestLevelCount = CommonDefine.GetModle3x3BestLevel();
                    break;
                case enGameModle.Modle4x4:
                    maxButtonCount = CommonDefine.gameLevelConfigData4x4.Count;
                    bestLevelCount = CommonDefine.GetModle4x4BestLevel();
                    break;
                case enGameModle.Modle5x5:
                    maxButtonCount = CommonDefine.gameLevelConfigData5x5.Count;
                    bestLevelCount = CommonDefine.GetModle5x5BestLevel();
                    break;
                case enGameModle.Modle6x6:
                    maxButtonCount = CommonDefine.gameLevelConfigData6x6.Count;
                    bestLevelCount = CommonDefine.GetModle6x6BestLevel();
                    break;
            }
            
            // Buttons are rebuilt every time the panel opens, so the unlock state follows the
            // latest best level read above.
            CreatLevelChoseButtons();
            GameManager.gameManagerInstace.startPanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.gamePanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.gameoverPanel.gameObject.SetActive(false);
            GameManager.gameManagerInstace.settingPanel.gameObject.SetActive(false);
            this.gameObject.SetActive(true);

            // Integer division groups the buttons three per column. For example, 30 levels on a
            // 1080-wide screen give 10*200 - 1080 + 500 = 1420. The result goes into the content's
            // width, with the height fixed at 800.
            float scrollHeight = ((maxButtonCount / 3) * 200) - GameManager.gameManagerInstace.screenWidth + 500f;
            contentRectTransform.sizeDelta = new Vector2(scrollHeight, 800f);
        }

        /// <summary>
        /// 创建关卡选择按钮
        /// </summary>
        public void CreatLevelChoseButtons()
        {
            // The old buttons are destroyed immediately, before the list is cleared and refilled,
            // so the new set isn't mixed with them.
            if (listLevelChoseButton.Count != 0)
            {
                foreach (LevelChoseButtonPrefab item in listLevelChoseButton)
                {
                    DestroyImmediate(item.gameObject);
                }
                listLevelChoseButton.Clear();
            }

            for (int i = 0; i < maxButtonCount; i++)
            {
                // Buttons are numbered from 1. With best level 4 and 30 levels, buttons 1–4 hide
                // their lock and 5–30 show it.
                LevelChoseButtonPrefab lcbp = Instantiate(levelChoseButtonPrefab, contentRectTransform.transform);
                lcbp.thisLevelCount = i + 1;
                lcbp.thisLevelText.text = lcbp.thisLevelCount.ToString();
                if (lcbp.thisLevelCount <= bestLevelCount)
                {
                    lcbp.lockImage.gameObject.SetActive(false);
                }
                else
                {
                    lcbp.lockImage.gameObject.SetActive(true);
                }
                listLevelChoseButton.Add(lcbp);
            }
        }

        /// <summary>
        /// 首页按钮点击
        /// </summary>
        public void OnHomeButtonClick()
        {
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            GameManager.gameManagerInstace.startPanel.ShowStartPanel();
        }
    }
}
