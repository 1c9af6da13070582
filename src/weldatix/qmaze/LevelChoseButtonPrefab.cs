/*
 * A level-select button: a click on an unlocked button stores its level number and starts the
 * game.
 */
using UnityEngine;
using UnityEngine.UI;

namespace weldatix.qmaze
{
    //关卡选择按钮
    public class LevelChoseButtonPrefab : MonoBehaviour
    {
        //该按钮的关卡数
        [HideInInspector]
        public int thisLevelCount;
        //关卡数Text
        public Text thisLevelText;
        //锁图片
        public Image lockImage;

        /// <summary>
        /// 关卡按钮点击，没有解锁的关卡不能进入
        /// </summary>
        public void OnLevelChoseButtonClick()
        {
            // Uses the lock's own active flag, so the lock counts even while the button's parent
            // is hidden.
            if (lockImage.gameObject.activeSelf)
            {
                return;
            }
            GameManager.gameManagerInstace.audioManager.PlaybuttonAudio();
            CommonDefine.playLevelCount = thisLevelCount;
            GameManager.gameManagerInstace.DoGameStart();
        }
    }
}
