using UnityEngine;

namespace weldatix.qmaze
{
    //迷宫小块类
    public class MazePieceControle : MonoBehaviour
    {   
        //是否岔路
        public bool isChaLu;

    }
}
