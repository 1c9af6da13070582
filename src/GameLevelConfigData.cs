/*
 * Holds one row of a level table as public integer fields. CommonDefine.LoadGameDataTool builds it
 * from the first seven columns of a row, in constructor order. thisLevelCount is also the row's
 * dictionary key.
 */
using UnityEngine;

public class GameLevelConfigData
{
    public int  thisLevelCount;
    public int  childMazeWidth;
    public int  childMazeCount;
    public int  changeChildMazePosCount;
    public int  huangDouCountTotal;
    public int  huangDouCountPassLevel;

    public int  levelTimeLimit;

    /// <summary>
    /// Copies the arguments one to one, without checking them.
    /// </summary>
    public GameLevelConfigData(int thisLevelCount, int childMazeWidth, int childMazeCount, int changeChildMazePosCount, int huangDouCountTotal, int huangDouCountPassLevel, int levelTimeLimit)
    {
        this.thisLevelCount          = thisLevelCount;
        this.childMazeWidth          = childMazeWidth;
        this.childMazeCount          = childMazeCount;
        this.changeChildMazePosCount = changeChildMazePosCount;
        this.huangDouCountTotal      = huangDouCountTotal;
        this.huangDouCountPassLevel  = huangDouCountPassLevel;
        this.levelTimeLimit          = levelTimeLimit;
    }
}
