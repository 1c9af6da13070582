/*
 * A bean that destroys itself and adds one to the game panel's count when the ball reaches its
 * cell.
 */
using UnityEngine;

namespace weldatix.qmaze
{
    //黄豆
    public class HuangDouPrefab : MonoBehaviour
    {
        /// <summary>
        /// 玩家走到黄豆所在的格子时吃掉黄豆
        /// </summary>
        public void CheckHitPlayer(Vector3 playerPosition)
        {
            Vector3 pos = transform.position;
            // Only x and z are compared, within half a cell, so a difference in height does not
            // matter.
            if (!gameObject.activeInHierarchy || Mathf.Abs(pos.x - playerPosition.x) > 0.5f || Mathf.Abs(pos.z - playerPosition.z) > 0.5f)
            {
                return;
            }
            GameManager.gameManagerInstace.gamePanel.hitHuangDouCount++;
            GameManager.gameManagerInstace.gamePanel.RefreshHitHuangDouCountText();
            Destroy(gameObject);
        }
    }
}
