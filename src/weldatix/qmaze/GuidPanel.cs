/*
 * Fills four help lines in Chinese or English according to CommonDefine.isChinese and then shows
 * the panel; the return button hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace weldatix.qmaze
{   
    //引导界面类
    public class GuidPanel : MonoBehaviour
    {   
        public Text goalText;
        public Text playerText;
        public Text moveScreenText;
        public Text childMazeText;
        
        void Start() {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// 展示引导界面
        /// </summary>
        public void ShowGuidPanel()
        {
            if (CommonDefine.isChinese)
            {
                goalText.text = "2.当小光球拾到足够数量的豆子，进入终点的光圈即过关";
                playerText.text = "1.点击方向按钮控制的小光球前后左右移动";
                moveScreenText.text = "3.手指滑动屏幕，可控制视野上下左右移动";
                childMazeText.text = "4.分别单击两个小迷宫，可将两个小迷宫交换位置";
            }
            else
            {
                goalText.text = "2. When the small light ball picks up enough beans, it will pass through the aperture at the end";
                playerText.text = "1. Click the direction button to control the small light ball to move back and forth";
                moveScreenText.text = "3. The finger slides the screen, can control the vision to move up and down, left and right";
                childMazeText.text = "4. Click two small mazes respectively to switch the positions of the two small mazes";
            }

            // The text is rewritten on every show, so a language change takes effect the next time
            // the guide opens.
            this.gameObject.SetActive(true);
        }

        /// <summary>
        /// 返回按钮点击
        /// </summary>
        public void OnReturnButtonClick()
        {
            this.gameObject.SetActive(false);
        }



    }
}
