/*
 * Moves the ball one cell per direction press across the base maze and the child mazes laid over
 * it. GetMazeEngine finds which engine has a piece at a world position. Move requires the current
 * piece to be open in the direction and the target piece to be open on the facing side. It then
 * moves and reparents the ball, lets beans check for it, and calls the goal handler on the goal
 * cell. Moves are ignored outside the Game state or while the panel's isChangePosIng is set.
 */
using System.Linq;
using UnityEngine;

namespace weldatix.qmaze
{
    //玩家（小光球）
    public class QPuzzleGamePlayer : MonoBehaviour
    {
        public delegate void GoalHandler();

        //到达终点的回调
        public GoalHandler goalHandler;
        //终点位置
        Vector3 goalPosition;

        public void setPosition(Vector3 position)
        {
            transform.position = position;
        }

        public void setGoal(Vector3 goalPosition, GoalHandler goalHandler)
        {
            this.goalPosition = goalPosition;
            this.goalHandler = goalHandler;
        }

        /// <summary>
        /// 把玩家放到所在的迷宫下，交换迷宫时跟着迷宫走
        /// </summary>
        public void ChangePlayerParent()
        {
            int x, y;
            QMazeEngine engine = GetMazeEngine(transform.position, out x, out y);
            if (engine != null)
            {
                // As a child of the engine's transform, the ball moves along with that maze.
                transform.parent = engine.transform;
            }
        }

        //方向按钮：前后左右
        public void OnForwardButtonClick() { Move(QMazeOutputDirection.N); }
        public void OnBackButtonClick() { Move(QMazeOutputDirection.S); }
        public void OnLeftButtonClick() { Move(QMazeOutputDirection.W); }
        public void OnRightButtonClick() { Move(QMazeOutputDirection.E); }

        /// <summary>
        /// 走一格：当前格子这一边要开着，目标格子朝回的一边也要开着（子迷宫和基地迷宫的出口要对上）
        /// </summary>
        void Move(QMazeOutputDirection dir)
        {
            GameManager gameManager = GameManager.gameManagerInstace;
            if (gameManager.gameState != enGameStatus.Game || gameManager.gamePanel.isChangePosIng)
            {
                return;
            }

            int x, y, targetX, targetY;
            QMazeEngine engine = GetMazeEngine(transform.position, out x, out y);
            if (engine == null || !engine.getMazeData()[x][y].open[(int)dir])
            {
                return;
            }
            // Cell y grows along -z, so dy is negated for world z, matching the mapping
            // GetMazeEngine uses.
            Vector3 target = transform.position + new Vector3(QMazeOutput.dx[dir], 0, -QMazeOutput.dy[dir]);
            QMazeEngine targetEngine = GetMazeEngine(target, out targetX, out targetY);
            if (targetEngine == null || !targetEngine.getMazeData()[targetX][targetY].open[(int)QMazeOutput.opposite[dir]])
            {
                return;
            }

            transform.position = target;
            // Reparents after the move, since the target cell may belong to another engine.
            ChangePlayerParent();

            foreach (HuangDouPrefab item in gameManager.gameController.listHuangDou)
            {
                if (item != null)
                {
                    item.CheckHitPlayer(target);
                }
            }

            // Needs setGoal first. Only x and z are compared, within half a cell.
            if (goalHandler != null && Mathf.Abs(target.x - goalPosition.x) < 0.5f && Mathf.Abs(target.z - goalPosition.z) < 0.5f)
            {
                goalHandler();
            }
        }

        /// <summary>
        /// 找到该位置所在的迷宫和格子
        /// </summary>
        QMazeEngine GetMazeEngine(Vector3 position, out int x, out int y)
        {
            GameController gameController = GameManager.gameManagerInstace.gameController;
            // The base engine is tried first, so where it and a child engine both have a piece,
            // the base engine is returned.
            foreach (QMazeEngine engine in gameController.listChildMazeEnginPrefab.Prepend(gameController.baseMazeEngine))
            {
                QMazePieceData[][] data = engine.getMazeData();
                Vector3 local = engine.transform.InverseTransformPoint(position);
                x = Mathf.RoundToInt(local.x);
                y = Mathf.RoundToInt(-local.z);
                if (data != null && x >= 0 && y >= 0 && x < data.Length && y < data[x].Length && data[x][y] != null)
                {
                    return engine;
                }
            }
            // Both cell indices are -1 when no engine has a piece there.
            x = y = -1;
            return null;
        }
    }
}
