/*
 * Builds each maze level from the current mode's level config. In multi-maze modes it makes a
 * square base maze and fills a grid of regions with child mazes, each blocked off as base
 * obstacles and joined to the base by a matching pair of exits. It then picks distinct start and
 * end children, may swap child positions, and places the player and the goal. The generate calls
 * make the maze engines emit piece geometry into listMazePiecesGo through the piece handlers, and
 * CreatHuangDou then draws random pieces from that list. InitMazeSize must run before
 * generateCurrentLevel because it loads glcd, and the QMazeMover show and hide calls drive the
 * reveal animations.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace weldatix.qmaze
{
    public class GameController : MonoBehaviour
    {
        /// <summary>
        /// Geometry of every generated piece, filled by the piece handlers; CreatHuangDou removes
        /// each piece it uses, so no two HuangDou share a piece.
        /// </summary>
        [HideInInspector]
        public List<GameObject> listMazePiecesGo = new List<GameObject>();
        [HideInInspector]
        public List<HuangDouPrefab> listHuangDou = new List<HuangDouPrefab>();
        /// <summary>
        /// Gap in cells left between child regions and around the base maze's edge.
        /// </summary>
        int childMazeSpace = 2;

        public QMazeEngine baseMazeEngine;          //基地迷宫
        public Material baseMazeMaterialPrefab;     //基地迷宫材料
        public Material childMazeMaterialPrefab;    //子迷宫材料

        public List<QMazeEngine> listChildMazeEnginPrefab = new List<QMazeEngine>();            //所有子迷宫
        List<QMazeEngine> listCreatedChildMaze = new List<QMazeEngine>();   //所有子迷宫

        /// <summary>
        /// Grid rectangles of the child regions, in base-maze cell coordinates, indexed in the same
        /// order as listCreatedChildMaze.
        /// </summary>
        List<QRectInt> listRectInt = new List<QRectInt>();

        public QPuzzleGamePlayer player;            //灰太狼
        public Transform finishTransform;           //羊

        public QPuzzleMazeCamera mazeCamera;//摄像机
        public QMaterialAlpha finishAlpha;//终点透明度
        public QMaterialAlpha playerAlpha;//玩家透明度

        QMazeEngine startMazeEngine;        //出生点所在的迷宫
        QMazeEngine endMazeEngine;        //终点所在的迷宫

        QRectInt startRect;
        QRectInt endRect;

        public HuangDouPrefab huangDouPrefab;
        public Transform huangDouHolderTra;

        public GameLevelConfigData glcd;

        /// <summary>
        /// Regions per grid row and column: the floor of the square root of childMazeCount, at
        /// least 1.
        /// </summary>
        int maxLieCount = 1;

        void Start()
        {
            
        }

        /// <summary>
        /// Sizes the base maze to hold a maxLieCount by maxLieCount grid of child regions. For
        /// example, with 9 children of width 5, maxLieCount is 3 and the side is (5+2)*3+2 = 23.
        /// </summary>
        public void InitMazeSize()
        {
            glcd = CommonDefine.GetGameLevelConfigData(GameManager.gameManagerInstace.gameModle);

            maxLieCount = (int)Mathf.Sqrt(glcd.childMazeCount);
            if (maxLieCount < 1)
            {
                maxLieCount = 1;
            }

            baseMazeEngine.setMazeWidth((glcd.childMazeWidth + childMazeSpace) * maxLieCount + childMazeSpace);
            baseMazeEngine.setMazeHeight((glcd.childMazeWidth + childMazeSpace) * maxLieCount + childMazeSpace);
        }

        //根据类型生成关卡场景
        public void generateCurrentLevel()
        {
            //基地迷宫参数设置
            finishTransform.parent = null;
            // Takes player and finish out of the old maze hierarchy so they are no longer children
            // of the geometry destroyed below.
            player.transform.parent = null;

            GameManager.gameManagerInstace.gamePanel.isChangePosIng = false;

            DestroyAllHuangDou();
            // Emptied here because the generate calls below refill it through the piece handlers.
            if (listMazePiecesGo.Count != 0)
            {
                listMazePiecesGo.Clear();
            }

            baseMazeEngine.transform.position = new Vector3(0, -3, 0);

            baseMazeEngine.destroyImmediateMazeGeometry();

            //子迷宫
            listRectInt.Clear();
            // Child engines are reused each level, so only their old geometry is removed, not the
            // engines.
            if (listCreatedChildMaze.Count != 0)
            {
                foreach (QMazeEngine item in listCreatedChildMaze)
                {
                    item.destroyImmediateMazeGeometry();
                }

                listCreatedChildMaze.Clear();
            }
            if (glcd.childMazeCount > 0)
            {
                List<QVector2IntDir> exitPos = baseMazeEngine.getExitPositionList();
                // The exits of the level before are all dropped. Child exits are appended in
                // createChildMaze.
                if (exitPos.Count > 0)
                {
                    exitPos.Clear();
                    baseMazeEngine.setExitPositionList(exitPos);
                }

                baseMazeEngine.setStartRandomPositionCount(0);
                baseMazeEngine.setFinishRandomPositionCount(0);
                List<QVector2Int> allRectInt = new List<QVector2Int>();

                //获得N份小迷宫的区域--目标是每个小迷宫之间都有一个空格的间隔
                for (int i = 0; i < glcd.childMazeCount; i++)
                {
                    // Index i fills the grid column by column: with maxLieCount 3, i=4 gives rectX
                    // 1 and rectY 1, so the region starts at cell (1*7+2, 1*7+2) = (9,9) when the
                    // width is 5.
                    int rectX = i / maxLieCount;
                    int rectY = i % maxLieCount;

                    QRectInt child = new QRectInt(rectX * (glcd.childMazeWidth + childMazeSpace) + childMazeSpace, rectY * (glcd.childMazeWidth + childMazeSpace) + childMazeSpace, glcd.childMazeWidth, glcd.childMazeWidth);
                    allRectInt.AddRange(rectToList(child));
                    listRectInt.Add(child);
                }
                // Every cell of every child region becomes a base obstacle, so the base maze is
                // carved only around the children.
                baseMazeEngine.setObstaclePositionList(allRectInt);

                //生成N个迷宫
                int mIndex = 0;

                //获得开始和结束迷宫
                List<int> listStartRand = new List<int>();
                for (int k = 0; k < listRectInt.Count; k++)
                {
                    listStartRand.Add(k);
                }
                int tempIndex = CommonDefine.RandomInt(0, listStartRand.Count - 1);
                int startIndex = listStartRand[tempIndex];

                // Removing the start index before drawing again makes endIndex differ from
                // startIndex.
                listStartRand.RemoveAt(tempIndex);
                int endIndex = listStartRand[CommonDefine.RandomInt(0, listStartRand.Count - 1)];
                Debug.Log("startIndex = " + startIndex + ", endIndex = " + endIndex);
                startRect = listRectInt[startIndex];
                endRect = listRectInt[endIndex];

                for (int k = 0; k < glcd.childMazeCount; k++)
                {
                    // Entries of listChildMazeEnginPrefab are configured and used directly. The
                    // list needs at least childMazeCount entries, and mIndex always equals k.
                    QMazeEngine engine = createChildMaze(listRectInt[mIndex], listChildMazeEnginPrefab[k]);

                    engine.generateMaze(true);

                    if (mIndex == startIndex)
                    {
                        startMazeEngine = engine;
                    }
                    else if (mIndex == endIndex)
                    {
                        endMazeEngine = engine;
                    }

                    mIndex++;

                    listCreatedChildMaze.Add(engine);
                }

                //子迷宫交换，在取出生点和终点位置之前
                ChangeChildMazePos();

                // The player starts on the start maze's finish cell, which createChildMaze sets to
                // the centre of the region.
                player.setPosition(startMazeEngine.transform.TransformPoint(startMazeEngine.getFinishPositionList()[0].toVector3()));

                Debug.Log("startMazeEngine = " + startMazeEngine.gameObject.name + ", endMazeEngine = " + endMazeEngine.gameObject.name);
                List<QVector2IntDir> finishPosList = endMazeEngine.getFinishPositionList();
                // The finish marker is parented to the goal cell's geometry, so it follows the end
                // maze when positions are swapped.
                finishTransform.parent = endMazeEngine.getMazeData()[finishPosList[0].x][finishPosList[0].y].geometry.transform;
                finishTransform.localPosition = Vector3.zero;
                // RefreshPlayerGoal recomputes this from the end maze's current transform after a swap.
                player.setGoal(endMazeEngine.transform.TransformPoint(finishPosList[0].toVector3()), goalReachedHandler);

                // The base maze is generated last, after createChildMaze has appended one base
                // exit per child.
                baseMazeEngine.generateMaze(true);
                Debug.Log("listMazePiecesGo = " + listMazePiecesGo.Count);
                CreatHuangDou(glcd.huangDouCountTotal);
            }
            else
            {//不需要子迷宫呢
                // Standard mode: a single maze with no obstacles or preset exits, and one random
                // start and one random finish chosen by the engine.
                baseMazeEngine.setObstaclePositionList(new List<QVector2Int>());
                baseMazeEngine.setExitPositionList(new List<QVector2IntDir>());
                baseMazeEngine.setStartRandomPositionCount(1);
                baseMazeEngine.setFinishRandomPositionCount(1);

                startMazeEngine = baseMazeEngine;

                baseMazeEngine.generateMaze(true);

                player.setPosition(baseMazeEngine.transform.TransformPoint(baseMazeEngine.getStartPositionList()[0].toVector3()));

                List<QVector2IntDir> finishPos = baseMazeEngine.getFinishPositionList();

                finishTransform.parent = baseMazeEngine.getMazeData()[finishPos[0].x][finishPos[0].y].geometry.transform;
                finishTransform.localPosition = Vector3.zero;
                player.setGoal(baseMazeEngine.transform.TransformPoint(baseMazeEngine.getFinishPositionList()[0].toVector3()), goalReachedHandler);

                // Standard mode starts its reveal here rather than waiting for
                // baseMazeGenerateCompleteHandler's startAnimation.
                StartCoroutine(standardModleStartAni());
                CreatHuangDou(glcd.huangDouCountTotal);
            }
        }

        /// <summary>
        /// Recomputes the goal as a world point from the end maze's current transform, for use
        /// after child positions change.
        /// </summary>
        public void RefreshPlayerGoal()
        {
            List<QVector2IntDir> finishPosList = endMazeEngine.getFinishPositionList();
            player.setGoal(endMazeEngine.transform.TransformPoint(finishPosList[0].toVector3()), goalReachedHandler);
        }

        //生成黄豆
        void CreatHuangDou(int count)
        {
            for (int k = 0; k < count; k++)
            {
                int index = CommonDefine.RandomInt(0, listMazePiecesGo.Count - 1);
                HuangDouPrefab huangDou = Instantiate(huangDouPrefab, listMazePiecesGo[index].transform);
                huangDou.transform.localScale = new Vector3(0.33f, 0.11f, 0.33f);
                huangDou.transform.localPosition = new Vector3(0, 0.9166667f, 0.0f);
                listMazePiecesGo.RemoveAt(index);
                huangDou.gameObject.SetActive(false);
                listHuangDou.Add(huangDou);
            }
        }

        public void DestroyAllHuangDou()
        {
            // Entries whose object is already gone are skipped; the list is emptied afterwards
            // either way.
            foreach (HuangDouPrefab item in listHuangDou)
            {
                if (item.gameObject != null)
                {
                    DestroyImmediate(item.gameObject);
                }
            }

            listHuangDou.Clear();
        }

        //交换子迷宫的位置
        public void ChangeChildMazePos()
        {
            for (int k = 0; k < glcd.changeChildMazePosCount; k++)
            {
                int index1 = CommonDefine.RandomInt(0, listCreatedChildMaze.Count - 1);
                int index2 = CommonDefine.RandomInt(0, listCreatedChildMaze.Count - 1);
                Debug.Log("调换：" + index1 + "和" + index2);
                Vector3 indexPos = listCreatedChildMaze[index1].transform.position;
                listCreatedChildMaze[index1].transform.position = listCreatedChildMaze[index2].transform.position;
                listCreatedChildMaze[index2].transform.position = indexPos;
            }
        }

        #region 显示和隐藏相关

        //目标达成
        void goalReachedHandler()
        {
            //点错了
            if (GameManager.gameManagerInstace.gameState != enGameStatus.Game)
            {
                return;
            }

            //判定胜利
            if (GameManager.gameManagerInstace.gamePanel.hitHuangDouCount >= glcd.huangDouCountPassLevel)
            {
                GameManager.gameManagerInstace.isWin = true;
                GameManager.gameManagerInstace.DoGameOver();
                player.goalHandler = null;
            }
            else
            {
                // The prompt text is chosen by language.
                if (CommonDefine.isChinese)
                {
                    GameManager.gameManagerInstace.ShowPromptMessage("豆子数量不够~", true);
                }
                else
                {
                    GameManager.gameManagerInstace.ShowPromptMessage("There are not enough beans~", true);
                }
            }
        }

        //显示隐藏相关的
        IEnumerator finishAnimation()
        {
            yield return new WaitForSeconds(0.4f);

            mazeCamera.setCameraMoveMode(enCameraMoveModle.FollowPlayer);

            yield return new WaitForSeconds(1.0f);

            finishAlpha.setAlpha(0);

            if (GameManager.gameManagerInstace.gameModle != enGameModle.ModleStandard)
            {
                baseMazeEngine.GetComponent<QMazeMover>().hide(0, null);
                startMazeEngine.GetComponent<QMazeMover>().hide(0, null);

                foreach (QMazeEngine item in listCreatedChildMaze)
                {
                    if (item != startMazeEngine && item != endMazeEngine)
                    {
                        item.gameObject.GetComponent<QMazeMover>().hide(1.0f, null);
                    }
                }
            }
        }

        void hideCompleteHandler()
        {
            generateCurrentLevel();
        }

        #endregion

        #region 迷宫寻路（子迷宫)

        //创建子迷宫
        QMazeEngine createChildMaze(QRectInt rect, QMazeEngine mazeEngine)
        {
            mazeEngine.setMazeWidth(rect.width);
            mazeEngine.setMazeHeight(rect.height);

            mazeEngine.transform.position = Vector3.zero;
            mazeEngine.transform.position = mazeEngine.transform.TransformPoint(new Vector3(rect.x, -3.0f, -rect.y));

            List<QVector2IntDir> finishList = new List<QVector2IntDir>();
            finishList.Add(new QVector2IntDir(rect.width / 2, rect.height / 2, QMazeOutputDirection.NotSpecified));
            mazeEngine.setFinishPositionList(finishList);

            List<QVector2IntDir> exitList = new List<QVector2IntDir>();
            QVector2IntDir dr = getExitForRect(rect);
            exitList.Add(dr);
            mazeEngine.setExitPositionList(exitList);

            List<QVector2IntDir> baseExit = baseMazeEngine.getExitPositionList();
            baseExit.Add(new QVector2IntDir(rect.x + dr.x + QMazeOutput.dx[dr.direction], rect.y + dr.y + QMazeOutput.dy[dr.direction], QMazeOutput.opposite[dr.direction]));
            baseMazeEngine.setExitPositionList(baseExit);
            return mazeEngine;
        }

        /// <summary>
        /// Picks one border cell for an exit. A first or last column gives a W or E exit on a
        /// random row. Any other column gives, with equal odds, row 0 facing N or the last row
        /// facing S.
        /// </summary>
        QVector2IntDir getExitForRect(QRectInt rect)
        {
            QMazeOutputDirection dir;
            int exitColumn = QMath.getRandom(0, rect.width);
            int exitRow;
            if (exitColumn == 0 || exitColumn == rect.width - 1)
            { // left/right wall, random row
                exitRow = QMath.getRandom(0, rect.height);
                dir = exitColumn == 0 ? QMazeOutputDirection.W : QMazeOutputDirection.E;
            }
            else
            { // bottom/top wall
                if (QMath.getRandom() > 0.5)
                {
                    exitRow = 0;
                    dir = QMazeOutputDirection.N;
                }
                else
                {
                    exitRow = rect.height - 1;
                    dir = QMazeOutputDirection.S;
                }
            }
            QVector2IntDir exit = new QVector2IntDir(exitColumn, exitRow, dir);
            return exit;
        }

        #endregion

        #region 事件相关

        /// <summary>
        /// Gives child pieces their material and records them as places a HuangDou can go.
        /// </summary>
        public void childMazePieceHandler(QMazePieceData pieceData)
        {
            pieceData.geometry.GetComponent<MeshRenderer>().material = childMazeMaterialPrefab;
            listMazePiecesGo.Add(pieceData.geometry);
        }

        public void baseMazePieceHandler(QMazePieceData pieceData)
        {
            pieceData.geometry.GetComponent<MeshRenderer>().material = baseMazeMaterialPrefab;
            listMazePiecesGo.Add(pieceData.geometry);
        }

        /// <summary>
        /// Reveals the mazes in stages: the start maze at once, the end maze and other children
        /// over 1 second, the base over 2 seconds. It then runs startAnimation. Null checks cover
        /// standard mode, where endMazeEngine may be unset.
        /// </summary>
        public void baseMazeGenerateCompleteHandler(QMazeEngine mazeEngine)
        {
            //只显示出生迷宫和终点迷宫
            if (startMazeEngine != null)
            {
                startMazeEngine.gameObject.GetComponent<QMazeMover>().show(0.0f, null);
            }

            if (endMazeEngine != null)
            {
                endMazeEngine.gameObject.GetComponent<QMazeMover>().show(1.0f, null);
            }

            foreach (QMazeEngine item in listCreatedChildMaze)
            {
                if (item != startMazeEngine && item != endMazeEngine)
                {
                    item.gameObject.GetComponent<QMazeMover>().show(1.0f, null);
                }
            }
            baseMazeEngine.GetComponent<QMazeMover>().show(2.0f, null);

            StartCoroutine(startAnimation());
        }

        /// <summary>
        /// Only outside standard mode: after 2.5 seconds it shows the finish and player, after 1
        /// more it follows the player with the camera, activates the beans and starts the timer
        /// animation.
        /// </summary>
        IEnumerator startAnimation()
        {
            if (GameManager.gameManagerInstace.gameModle != enGameModle.ModleStandard)
            {
                yield return new WaitForSeconds(2.5f);

                finishAlpha.setAlpha(1);
                playerAlpha.setAlpha(1);

                yield return new WaitForSeconds(1.0f);
                mazeCamera.setCameraMoveMode(enCameraMoveModle.FollowPlayer);

                foreach (HuangDouPrefab item in listHuangDou)
                {
                    item.gameObject.SetActive(true);
                }

                GameManager.gameManagerInstace.gamePanel.ShowTimeGoOnAni();
            }
        }

        /// <summary>
        /// The standard-mode counterpart: it shows the finish and player immediately and activates
        /// the beans after 3 seconds.
        /// </summary>
        IEnumerator standardModleStartAni()
        {
            finishAlpha.setAlpha(1);
            playerAlpha.setAlpha(1);
            mazeCamera.setCameraMoveMode(enCameraMoveModle.FollowPlayer);
            yield return new WaitForSeconds(3);
            foreach (HuangDouPrefab item in listHuangDou)
            {
                item.gameObject.SetActive(true);
            }
            GameManager.gameManagerInstace.gamePanel.ShowTimeGoOnAni();
        }

        #endregion

        /// <summary>
        /// Lists every cell of the rectangle, width*height entries: a 5x5 region gives 25.
        /// </summary>
        List<QVector2Int> rectToList(QRectInt rect)
        {
            List<QVector2Int> retVal = new List<QVector2Int>();
            for (int x = rect.x; x < rect.x + rect.width; x++)
            {
                for (int y = rect.y; y < rect.y + rect.height; y++)
                {
                    retVal.Add(new QVector2Int(x, y));
                }
            }
            return retVal;
        }

    }

    /// <summary>
    /// Integer rectangle in maze cell units; x and y are the lower corner and width and height are
    /// counts of cells.
    /// </summary>
    public class QRectInt
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public QRectInt(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }
}
