// 游戏里用到的枚举和委托

//广告SDK类型
public enum enSDKType
{
    /// <summary>
    /// The ad SDKs the game can choose between.
    /// </summary>
    CSJ,        //穿山甲
    Admob
}

//广告类型
public enum enAdType
{
    Banner,
    Interstitial,
    Rewarded,
    FullScreenAd
}

//渠道
public enum enChannelId
{
    a4399
}

//游戏模式
public enum enGameModle
{
    ModleStandard,
    Modle2x2,
    Modle3x3,
    Modle4x4,
    Modle5x5,
    Modle6x6
}

//游戏状态
public enum enGameStatus
{
    /// <summary>
    /// Idel is the state outside a level; the ball moves only in Game.
    /// </summary>
    Idel,
    Game,
    GameEnd
}

//摄像机移动模式
public enum enCameraMoveModle
{
    /// <summary>
    /// Null leaves the camera where it is every frame.
    /// </summary>
    Null,
    FollowPlayer,
    MoveLeft,
    MoveRight,
    MoveForward,
    MoveBack,
    MoveUpAndDown
}

//广告回调
public delegate void AdCallBack();
