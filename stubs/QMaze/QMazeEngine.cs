// Stand-in for the maze-generation asset that the game uses (QMazeEngine and its helpers), written from
// its callers in GameController. generateMaze carves a perfect maze (every cell reached, no loops) over
// the cells that are not obstacles, opens each exit towards its direction, picks the random start and
// finish cells asked for, and makes one piece object per cell at local (x, 0, -y).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace weldatix.qmaze
{
    public enum QMazeOutputDirection
    {
        N,
        E,
        S,
        W,
        NotSpecified
    }

    public static class QMazeOutput
    {
        public static readonly Dictionary<QMazeOutputDirection, int> dx = new Dictionary<QMazeOutputDirection, int>
        {
            { QMazeOutputDirection.N, 0 }, { QMazeOutputDirection.E, 1 }, { QMazeOutputDirection.S, 0 }, { QMazeOutputDirection.W, -1 }
        };

        public static readonly Dictionary<QMazeOutputDirection, int> dy = new Dictionary<QMazeOutputDirection, int>
        {
            { QMazeOutputDirection.N, -1 }, { QMazeOutputDirection.E, 0 }, { QMazeOutputDirection.S, 1 }, { QMazeOutputDirection.W, 0 }
        };

        public static readonly Dictionary<QMazeOutputDirection, QMazeOutputDirection> opposite = new Dictionary<QMazeOutputDirection, QMazeOutputDirection>
        {
            { QMazeOutputDirection.N, QMazeOutputDirection.S }, { QMazeOutputDirection.E, QMazeOutputDirection.W },
            { QMazeOutputDirection.S, QMazeOutputDirection.N }, { QMazeOutputDirection.W, QMazeOutputDirection.E }
        };
    }

    public class QVector2Int
    {
        public int x;
        public int y;

        public QVector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public class QVector2IntDir : QVector2Int
    {
        public QMazeOutputDirection direction;

        public QVector2IntDir(int x, int y, QMazeOutputDirection direction) : base(x, y)
        {
            this.direction = direction;
        }

        public Vector3 toVector3()
        {
            return new Vector3(x, 0, -y);
        }
    }

    public static class QMath
    {
        // MAZE_SEED makes the mazes repeat, so that a file of commands can play one through.
        static readonly System.Random random = int.TryParse(Environment.GetEnvironmentVariable("MAZE_SEED"), out int seed) ? new System.Random(seed) : new System.Random();

        /// <summary>min included, max excluded.</summary>
        public static int getRandom(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float getRandom()
        {
            return (float)random.NextDouble();
        }
    }

    public class QMazePieceData
    {
        public GameObject geometry;
        /// <summary>Open sides, indexed by QMazeOutputDirection.</summary>
        public bool[] open = new bool[4];
    }

    public class QMazeEngine : MonoBehaviour
    {
        int mazeWidth = 10;
        int mazeHeight = 10;
        List<QVector2Int> obstaclePositionList = new List<QVector2Int>();
        List<QVector2IntDir> exitPositionList = new List<QVector2IntDir>();
        List<QVector2IntDir> startPositionList = new List<QVector2IntDir>();
        List<QVector2IntDir> finishPositionList = new List<QVector2IntDir>();
        int startRandomPositionCount;
        int finishRandomPositionCount;
        QMazePieceData[][] mazeData;

        /// <summary>Once for every piece made.</summary>
        public event Action<QMazePieceData> mazePieceGenerateEvent;
        /// <summary>After the last piece.</summary>
        public event Action<QMazeEngine> mazeGenerateCompleteEvent;

        public void setMazeWidth(int width) { mazeWidth = width; }
        public void setMazeHeight(int height) { mazeHeight = height; }
        public void setObstaclePositionList(List<QVector2Int> list) { obstaclePositionList = list; }
        public List<QVector2IntDir> getExitPositionList() { return exitPositionList; }
        public void setExitPositionList(List<QVector2IntDir> list) { exitPositionList = list; }
        public List<QVector2IntDir> getFinishPositionList() { return finishPositionList; }
        public void setFinishPositionList(List<QVector2IntDir> list) { finishPositionList = list; }
        public List<QVector2IntDir> getStartPositionList() { return startPositionList; }
        public void setStartRandomPositionCount(int count) { startRandomPositionCount = count; }
        public void setFinishRandomPositionCount(int count) { finishRandomPositionCount = count; }

        /// <summary>[x][y]; null on obstacles. Null when no maze is made.</summary>
        public QMazePieceData[][] getMazeData() { return mazeData; }

        public void generateMaze(bool withGeometry)
        {
            destroyImmediateMazeGeometry();
            mazeData = new QMazePieceData[mazeWidth][];
            List<QVector2Int> cells = new List<QVector2Int>();
            HashSet<(int, int)> obstacles = new HashSet<(int, int)>();
            obstaclePositionList.ForEach(o => obstacles.Add((o.x, o.y)));
            for (int x = 0; x < mazeWidth; x++)
            {
                mazeData[x] = new QMazePieceData[mazeHeight];
                for (int y = 0; y < mazeHeight; y++)
                {
                    if (!obstacles.Contains((x, y)))
                    {
                        mazeData[x][y] = new QMazePieceData();
                        cells.Add(new QVector2Int(x, y));
                    }
                }
            }

            // Randomized depth-first carving, one tree for each part that obstacles cut off.
            bool[,] visited = new bool[mazeWidth, mazeHeight];
            foreach (QVector2Int first in cells)
            {
                if (visited[first.x, first.y])
                {
                    continue;
                }
                visited[first.x, first.y] = true;
                Stack<QVector2Int> stack = new Stack<QVector2Int>();
                stack.Push(first);
                while (stack.Count > 0)
                {
                    QVector2Int cell = stack.Peek();
                    List<QMazeOutputDirection> ways = new List<QMazeOutputDirection>();
                    foreach (QMazeOutputDirection dir in QMazeOutput.dx.Keys)
                    {
                        int nx = cell.x + QMazeOutput.dx[dir], ny = cell.y + QMazeOutput.dy[dir];
                        if (getPiece(nx, ny) != null && !visited[nx, ny])
                        {
                            ways.Add(dir);
                        }
                    }
                    if (ways.Count == 0)
                    {
                        stack.Pop();
                        continue;
                    }
                    QMazeOutputDirection way = ways[QMath.getRandom(0, ways.Count)];
                    QVector2Int next = new QVector2Int(cell.x + QMazeOutput.dx[way], cell.y + QMazeOutput.dy[way]);
                    mazeData[cell.x][cell.y].open[(int)way] = true;
                    mazeData[next.x][next.y].open[(int)QMazeOutput.opposite[way]] = true;
                    visited[next.x, next.y] = true;
                    stack.Push(next);
                }
            }

            foreach (QVector2IntDir exit in exitPositionList)
            {
                if (getPiece(exit.x, exit.y) != null && exit.direction != QMazeOutputDirection.NotSpecified)
                {
                    mazeData[exit.x][exit.y].open[(int)exit.direction] = true;
                }
            }

            List<QVector2Int> free = new List<QVector2Int>(cells);
            if (finishRandomPositionCount > 0)
            {
                finishPositionList = takeRandom(free, finishRandomPositionCount);
            }
            if (startRandomPositionCount > 0)
            {
                startPositionList = takeRandom(free, startRandomPositionCount);
            }

            if (withGeometry)
            {
                foreach (QVector2Int cell in cells)
                {
                    // Each piece here is a bare object with an empty MeshRenderer and a
                    // BoxCollider, unlike QMaze, which builds each piece from its piece pack's
                    // prefab chosen to match the cell's open sides.
                    GameObject piece = new GameObject("piece " + cell.x + "," + cell.y);
                    piece.transform.SetParent(transform, false);
                    piece.transform.localPosition = new Vector3(cell.x, 0, -cell.y);
                    piece.AddComponent<MeshRenderer>();
                    piece.AddComponent<BoxCollider>();
                    mazeData[cell.x][cell.y].geometry = piece;
                    mazePieceGenerateEvent?.Invoke(mazeData[cell.x][cell.y]);
                }
            }
            mazeGenerateCompleteEvent?.Invoke(this);
        }

        QMazePieceData getPiece(int x, int y)
        {
            return x >= 0 && y >= 0 && x < mazeWidth && y < mazeHeight ? mazeData[x][y] : null;
        }

        static List<QVector2IntDir> takeRandom(List<QVector2Int> free, int count)
        {
            List<QVector2IntDir> taken = new List<QVector2IntDir>();
            for (int i = 0; i < count && free.Count > 0; i++)
            {
                int index = QMath.getRandom(0, free.Count);
                taken.Add(new QVector2IntDir(free[index].x, free[index].y, QMazeOutputDirection.NotSpecified));
                free.RemoveAt(index);
            }
            return taken;
        }

        public void destroyImmediateMazeGeometry()
        {
            if (mazeData == null)
            {
                return;
            }
            foreach (QMazePieceData[] column in mazeData)
            {
                foreach (QMazePieceData piece in column)
                {
                    if (piece != null && piece.geometry != null)
                    {
                        DestroyImmediate(piece.geometry);
                    }
                }
            }
            mazeData = null;
        }
    }

    /// <summary>Shows or hides its maze's pieces after a delay, then runs the callback.</summary>
    public class QMazeMover : MonoBehaviour
    {
        public void show(float delay, Action callback) { StartCoroutine(move(true, delay, callback)); }
        public void hide(float delay, Action callback) { StartCoroutine(move(false, delay, callback)); }
        public void show() { setVisible(true); }
        public void hide() { setVisible(false); }

        IEnumerator move(bool visible, float delay, Action callback)
        {
            if (delay > 0)
            {
                yield return new WaitForSeconds(delay);
            }
            setVisible(visible);
            callback?.Invoke();
        }

        void setVisible(bool visible)
        {
            QMazePieceData[][] data = GetComponent<QMazeEngine>().getMazeData();
            if (data == null)
            {
                return;
            }
            foreach (QMazePieceData[] column in data)
            {
                foreach (QMazePieceData piece in column)
                {
                    piece?.geometry.SetActive(visible);
                }
            }
        }
    }

    /// <summary>Sets the alpha of its object's material.</summary>
    public class QMaterialAlpha : MonoBehaviour
    {
        public void setAlpha(float alpha)
        {
            Material material = GetComponent<MeshRenderer>().material;
            Color color = material.color;
            color.a = alpha;
            material.color = color;
        }
    }
}
