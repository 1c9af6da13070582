using UnityEngine;

public class GameCenterController : MonoBehaviour
{
    private bool GameCenterState;

    private string userInfo;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 当玩家登陆时的处理函数
    /// </summary>
    /// <param name="success"></param>
    void HandleAuthenticated(bool success)
    {
    }

    /// <summary>
    /// 打开排行榜
    /// </summary>
    /// <returns></returns>
    public bool OpenPaiHang()
    {
        return false;
    }

    /// <summary>
    /// 上报分数
    /// </summary>
    /// <param name="score"></param>
    /// <param name="board"></param>
    /// <returns></returns>
    public bool ReportScore(long score, string board)
    {
        return false;
    }

    /// <summary>
    /// 当分数存储成功时的处理函数
    /// </summary>
    /// <param name="success"></param>
    void HandleScoreReported(bool success)
    {
        Debug.Log("*** HandleScoreReported: success = " + success);
    }
}
