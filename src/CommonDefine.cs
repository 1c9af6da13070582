/*
 * Holds game-wide static state and helpers. InitGameData must run first: it fills six level tables
 * from Resources text files, reads each mode's best level and the ad flag from PlayerPrefs, and
 * sets the language flag. playLevelCount is shared state that the level lookup and every
 * Save*BestLevel read. Settings, play count and rating flags are read from and written to
 * PlayerPrefs. Separate helpers provide random draws, a reversible XOR-and-decimal string
 * encoding, MD5 hashing and number formatting.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/*
 *扩展类 
 */
public class CommonDefine
{
    //当前渠道
    public const enChannelId channelId = enChannelId.a4399;

    //保存游戏时使用分割符
    public const string splitChar = ",";

    /// <summary>
    /// Read by the IsOpen* and Save* methods below. A missing key counts as on, a stored 1 as on,
    /// and any other value as off.
    /// </summary>
    public const string AudioKey = "AudioKey";
    public const string MusicKey = "MusicKey";
    public const string VibrateKey = "VibrateKey";
    
    /// <summary>
    /// Only the presence of HaoPingKey matters. GameCountKey holds an integer counter.
    /// </summary>
    private const string HaoPingKey = "HaoPingKey";
    private const string GameCountKey = "GameCountKey";
    
    // IOS的AppId
    public const string AppId = "YOUR_IOS_APP_ID";
    // 是否是中文简体
    public static bool isChinese = false;

    //是否显示广告的Key
    public const string isShowAdKey = "isShowAdKey";
    /// <summary>
    /// True until isShowAdKey exists in PlayerPrefs. InitGameData sets it from that key.
    /// </summary>
    public static bool isShowAd = true;
    
    //	是否是希冠右手
    public const string isXiGuanRightHandKey = "isXiGuanRightHandKey";

    //表示玩到第几关了
    public static int playLevelCount;
    
    //------标准模式------
    //  Standard下的最好记录Key
    private const string ModleStandardBestLevelKey = "ModleStandardBestLevelKey";
    //  Standard下的最好纪录
    public static int modleStandardBestLevel;
    
    //  L1-L20
    public static Dictionary<int, GameLevelConfigData> gameLevelConfigDataStandard = new Dictionary<int, GameLevelConfigData>();

    //------2x2模式------
    //  2x2下的最好记录Key
    private const string Modle2x2BestLevelKey = "Modle2x2BestLevelKey";
    //  2x2下的最好纪录
    public static int modle2x2BestLevel;
    
    //  L1-L20
    public static Dictionary<int, GameLevelConfigData> gameLevelConfigData2x2 = new Dictionary<int, GameLevelConfigData>();
    
    //------3x3模式------
    //  3x3下的最好记录Key
    private const string Modle3x3BestLevelKey = "Modle3x3BestLevelKey";
    //  3x3下的最好纪录
    public static int modle3x3BestLevel;

    //  L1-L20
    public static Dictionary<int, GameLevelConfigData> gameLevelConfigData3x3 = new Dictionary<int, GameLevelConfigData>();
    
    //------4x4模式------
    //  4x4下的最好记录Key
    private const string Modle4x4BestLevelKey = "Modle4x4BestLevelKey";
    //  4x4下的最好纪录
    public static int modle4x4BestLevel;
    
    //  L1-L20
    public static Dictionary<int, GameLevelConfigData> gameLevelConfigData4x4 = new Dictionary<int, GameLevelConfigData>();
    
    //------5x5模式------
    //  5x5下的最好记录Key
    private const string Modle5x5BestLevelKey = "Modle5x5BestLevelKey";
    //  5x5下的最好纪录
    public static int modle5x5BestLevel;
    
    //  L1-L20
    public static Dictionary<int, GameLevelConfigData> gameLevelConfigData5x5 = new Dictionary<int, GameLevelConfigData>();
    
    //------6x6模式------
    //  6x6下的最好记录Key
    private const string Modle6x6BestLevelKey = "Modle6x6BestLevelKey";
    //  6x6下的最好纪录
    public static int modle6x6BestLevel;
    
    //  L1-L20
    public static Dictionary<int, GameLevelConfigData> gameLevelConfigData6x6 = new Dictionary<int, GameLevelConfigData>();

    /// <summary>
    /// 进入游戏时的初始化，主要读表
    /// </summary>
    public static void InitGameData()
    { 
        // Must run only once per session, because LoadGameDataTool adds keys with Dictionary.Add
        // and a second load of the same tables throws on the repeated level keys.
        LoadGameDatas();
        // Each mode's best level is cached in its static field. A mode never saved reads as 1.
        modleStandardBestLevel = GetModleStandardBestLevel();
        modle2x2BestLevel = GetModle2x2BestLevel();
        modle3x3BestLevel = GetModle3x3BestLevel();
        modle4x4BestLevel = GetModle4x4BestLevel();
        modle5x5BestLevel = GetModle5x5BestLevel();
        modle6x6BestLevel = GetModle6x6BestLevel();
        // Only the key's presence turns ads off; its stored value is ignored.
        isShowAd = !PlayerPrefs.HasKey(isShowAdKey);
        InitCurrentLauguage();
    }
    
    /// <summary>
    /// 初始化当前系统语言
    /// </summary>
    public static void InitCurrentLauguage()
    {
        // Traditional and generic Chinese also set isChinese, not only simplified.
        if (Application.systemLanguage == SystemLanguage.Chinese ||
            Application.systemLanguage == SystemLanguage.ChineseSimplified ||
            Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            isChinese = true;
        }
        else
        {
            isChinese = false;
        }
    }
    
    /// <summary>
    /// 获得标准游戏下的最好的记录
    /// </summary>
    /// <returns></returns>
    public static int GetModleStandardBestLevel()
    {
        // A fresh install has no key, so the best level starts at 1 rather than 0.
        if (PlayerPrefs.HasKey(ModleStandardBestLevelKey))
        {
            return PlayerPrefs.GetInt(ModleStandardBestLevelKey);
        }
        return 1;
    }
    
    /// <summary>
    /// 保存标准游戏下的最好记录
    /// </summary>
    public static void SaveModleStandardBestLevel()
    {
        // The saved record is one past the level just played. With playLevelCount 3 and a stored
        // best of 2, newLevel is 4 and gets saved. With playLevelCount 0, newLevel 1 never beats
        // the default of 1, so nothing is written.
        int newLevel = playLevelCount + 1;
        // The comparison reads PlayerPrefs, not modleStandardBestLevel, so it holds even if the
        // cached field was changed elsewhere.
        if (newLevel <= GetModleStandardBestLevel())
        {
            return;
        }
        modleStandardBestLevel = newLevel;
        // The cached field and the stored value change together, and only when the record
        // improves.
        PlayerPrefs.SetInt(ModleStandardBestLevelKey, modleStandardBestLevel);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// 获得2x2游戏下的最好的记录
    /// </summary>
    /// <returns></returns>
    public static int GetModle2x2BestLevel()
    {
        if (PlayerPrefs.HasKey(Modle2x2BestLevelKey))
        {
            return PlayerPrefs.GetInt(Modle2x2BestLevelKey);
        }
        return 1;
    }
    
    /// <summary>
    /// 保存2x2游戏下的最好记录
    /// </summary>
    public static void SaveModle2x2BestLevel()
    {
        // Same rule as the standard mode, applied to the 2x2 key and field. The 3x3 to 6x6 methods
        // below repeat it for their own keys.
        int newLevel = playLevelCount + 1;
        if (newLevel <= GetModle2x2BestLevel())
        {
            return;
        }
        modle2x2BestLevel = newLevel;
        PlayerPrefs.SetInt(Modle2x2BestLevelKey, modle2x2BestLevel);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// 获得3x3游戏下的最好的记录
    /// </summary>
    /// <returns></returns>
    public static int GetModle3x3BestLevel()
    {
        if (PlayerPrefs.HasKey(Modle3x3BestLevelKey))
        {
            return PlayerPrefs.GetInt(Modle3x3BestLevelKey);
        }
        return 1;
    }
    
    /// <summary>
    /// 保存3x3游戏下的最好记录
    /// </summary>
    public static void SaveModle3x3BestLevel()
    {
        int newLevel = playLevelCount + 1;
        if (newLevel <= GetModle3x3BestLevel())
        {
            return;
        }
        modle3x3BestLevel = newLevel;
        PlayerPrefs.SetInt(Modle3x3BestLevelKey, modle3x3BestLevel);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// 获得4x4游戏下的最好的记录
    /// </summary>
    /// <returns></returns>
    public static int GetModle4x4BestLevel()
    {
        if (PlayerPrefs.HasKey(Modle4x4BestLevelKey))
        {
            return PlayerPrefs.GetInt(Modle4x4BestLevelKey);
        }
        return 1;
    }
    
    /// <summary>
    /// 保存4x4游戏下的最好记录
    /// </summary>
    public static void SaveModle4x4BestLevel()
    {
        int newLevel = playLevelCount + 1;
        if (newLevel <= GetModle4x4BestLevel())
        {
            return;
        }
        modle4x4BestLevel = newLevel;
        PlayerPrefs.SetInt(Modle4x4BestLevelKey, modle4x4BestLevel);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// 获得5x5游戏下的最好的记录
    /// </summary>
    /// <returns></returns>
    public static int GetModle5x5BestLevel()
    {
        if (PlayerPrefs.HasKey(Modle5x5BestLevelKey))
        {
            return PlayerPrefs.GetInt(Modle5x5BestLevelKey);
        }
        return 1;
    }
    
    /// <summary>
    /// 保存5x5游戏下的最好记录
    /// </summary>
    public static void SaveModle5x5BestLevel()
    {
        int newLevel = playLevelCount + 1;
        if (newLevel <= GetModle5x5BestLevel())
        {
            return;
        }
        modle5x5BestLevel = newLevel;
        PlayerPrefs.SetInt(Modle5x5BestLevelKey, modle5x5BestLevel);
        PlayerPrefs.Save();
    }
    
    /// <summary>
    /// 获得6x6游戏下的最好的记录
    /// </summary>
    /// <returns></returns>
    public static int GetModle6x6BestLevel()
    {
        if (PlayerPrefs.HasKey(Modle6x6BestLevelKey))
        {
            return PlayerPrefs.GetInt(Modle6x6BestLevelKey);
        }
        return 1;
    }
    
    /// <summary>
    /// 保存6x6游戏下的最好记录
    /// </summary>
    public static void SaveModle6x6BestLevel()
    {
        int newLevel = playLevelCount + 1;
        if (newLevel <= GetModle6x6BestLevel())
        {
            return;
        }
        modle6x6BestLevel = newLevel;
        PlayerPrefs.SetInt(Modle6x6BestLevelKey, modle6x6BestLevel);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 获得该游戏的数据
    /// </summary>
    /// <param name="gameModle"></param>
    /// <returns></returns>
    public static GameLevelConfigData GetGameLevelConfigData(enGameModle gameModle)
    {
        // Returns the first table entry, in enumeration order, whose level key is at least
        // playLevelCount. With entries keyed 5, 10 and 20 and playLevelCount 7, entry 10 is
        // returned. The other modes repeat this on their own tables.
        if (gameModle == enGameModle.ModleStandard)
        {
            foreach (var glcd in gameLevelConfigDataStandard)
            {
                if (playLevelCount <= glcd.Key)
                {
                    return glcd.Value;
                }
            }
            // Null when playLevelCount is above every key or when the table is empty, so callers
            // must check for it.
            return null;
        }
        else if (gameModle == enGameModle.Modle2x2)
        {
            foreach (var glcd in gameLevelConfigData2x2)
            {
                if (playLevelCount <= glcd.Key)
                {
                    return glcd.Value;
                }
            }
            return null;
        }
        else if (gameModle == enGameModle.Modle3x3)
        {
            foreach (var glcd in gameLevelConfigData3x3)
            {
                if (playLevelCount <= glcd.Key)
                {
                    return glcd.Value;
                }
            }
            return null;
        }
        else if (gameModle == enGameModle.Modle4x4)
        {
            foreach (var glcd in gameLevelConfigData4x4)
            {
                if (playLevelCount <= glcd.Key)
                {
                    return glcd.Value;
                }
            }
            return null;
        }
        else if (gameModle == enGameModle.Modle5x5)
        {
            foreach (var glcd in gameLevelConfigData5x5)
            {
                if (playLevelCount <= glcd.Key)
                {
                    return glcd.Value;
                }
            }
            return null;
        }
        else if (gameModle == enGameModle.Modle6x6)
        {
            foreach (var glcd in gameLevelConfigData6x6)
            {
                if (playLevelCount <= glcd.Key)
                {
                    return glcd.Value;
                }
            }
            return null;
        }
        // Reached only for a mode with no table here.
        return null;
    }

    /// <summary>
    /// 加载游戏里的各种数据
    /// </summary>
    public static void LoadGameDatas()
    {
        // Paths are relative to a Resources folder, given without a file extension.
        LoadGameDataTool("GameDatas/GameLevelConfigDataStandard", gameLevelConfigDataStandard);
        LoadGameDataTool("GameDatas/GameLevelConfigData2x2", gameLevelConfigData2x2);
        LoadGameDataTool("GameDatas/GameLevelConfigData3x3", gameLevelConfigData3x3);
        LoadGameDataTool("GameDatas/GameLevelConfigData4x4", gameLevelConfigData4x4);
        LoadGameDataTool("GameDatas/GameLevelConfigData5x5", gameLevelConfigData5x5);
        LoadGameDataTool("GameDatas/GameLevelConfigData6x6", gameLevelConfigData6x6);
    }
    
    /// <summary>
    /// 加载游戏里的各种数据
    /// </summary>
    public static void LoadGameDataTool(string resourceName, Dictionary<int, GameLevelConfigData> targetGlcd)
    {
        // Each row must hold at least seven integer fields, and a blank row fails in int.Parse, so
        // the file may not end with a line break.
        List<List<string>> gameLevelConfigDataValues = ReadResourcesText(resourceName, CommonDefine.splitChar);
        for (int i = 0; i < gameLevelConfigDataValues.Count; ++i)
        {
            // Column order is fixed: level, child maze width, child maze count, child maze
            // position changes, total count, count to pass, and time limit.
            int thisLevelCount          = int.Parse(gameLevelConfigDataValues[i][0]);
            int childMazeWidth          = int.Parse(gameLevelConfigDataValues[i][1]);
            int childMazeCount          = int.Parse(gameLevelConfigDataValues[i][2]);
            int changeChildMazePosCount = int.Parse(gameLevelConfigDataValues[i][3]);
            int huangDouCountTotal      = int.Parse(gameLevelConfigDataValues[i][4]);
            int huangDouCountPassLevel  = int.Parse(gameLevelConfigDataValues[i][5]);
            int levelTimeLimit          = int.Parse(gameLevelConfigDataValues[i][6]);
            GameLevelConfigData glcd = new GameLevelConfigData(thisLevelCount, childMazeWidth, childMazeCount, changeChildMazePosCount, huangDouCountTotal, huangDouCountPassLevel, levelTimeLimit);
            // The level number becomes the key, so two rows with the same level throw here.
            targetGlcd.Add(thisLevelCount, glcd);
        }
    }

    //  是否是打开音效
    public static bool IsOpenAudio()
    {
        // A missing key counts as on, so sound starts enabled before the player changes anything.
        return !PlayerPrefs.HasKey(AudioKey) || PlayerPrefs.GetInt(AudioKey) == 1;
    }

    //  保存是否打开音效
    public static void SaveAudio(bool isOpen)
    {
        PlayerPrefs.SetInt(AudioKey, isOpen ? 1 : 0);
        PlayerPrefs.Save();
    }

    //  是否打开音乐
    public static bool IsOpenMusic()
    {
        return !PlayerPrefs.HasKey(MusicKey) || PlayerPrefs.GetInt(MusicKey) == 1;
    }

    //  保存是否打开音乐
    public static void SaveMusic(bool isOpen)
    {
        PlayerPrefs.SetInt(MusicKey, isOpen ? 1 : 0);
        PlayerPrefs.Save();
    }

    //  是否开启震动
    public static bool IsOpenVibrate()
    {
        return !PlayerPrefs.HasKey(VibrateKey) || PlayerPrefs.GetInt(VibrateKey) == 1;
    }

    //  保存是否打开震动
    public static void SaveVibrate(bool isOpen)
    {
        PlayerPrefs.SetInt(VibrateKey, isOpen ? 1 : 0);
        PlayerPrefs.Save();
    }

    //  是否保存希冠右手
    public static bool IsXiGuanRight()
    {
        // With no saved choice the right hand is assumed.
        return !PlayerPrefs.HasKey(isXiGuanRightHandKey) || PlayerPrefs.GetInt(isXiGuanRightHandKey) == 1;
    }

    //  保存希冠右手
    public static void SaveXiGuanRight(bool isRight)
    {
        PlayerPrefs.SetInt(isXiGuanRightHandKey, isRight ? 1 : 0);
        PlayerPrefs.Save();
    }

//  获得游戏次数
    public static int GetGameCount()
    {
        // 0 when the counter has never been saved.
        if (PlayerPrefs.HasKey(GameCountKey))
        {
            return PlayerPrefs.GetInt(GameCountKey);
        }

        return 0;
    }
    
//  保存游戏次数
    public static void SaveGameCount()
    {
        // Reads and increments the stored value, so each call adds exactly one.
        PlayerPrefs.SetInt(GameCountKey, GetGameCount() + 1);
        PlayerPrefs.Save();
    }

//  保存已经好评
    public static void SaveHaoPing()
    {
        // IsHaoPing checks only the key's presence, so the stored 0 carries no meaning.
        PlayerPrefs.SetInt(HaoPingKey, 0);
        PlayerPrefs.Save();
    }

//  是否已经好评了
    public static bool IsHaoPing()
    {
        return PlayerPrefs.HasKey(HaoPingKey);
    }

    /// <summary>
    /// 读取Resources文件夹下的内容
    /// </summary>
    /// <param name="path">文件路径，不带后缀，路径用/隔开</param>
    /// <param name="splitChar">用于分割后返回列表的分割符</param>
    /// <returns></returns>
    public static List<List<string>> ReadResourcesText(string path, string splitChar)
    {
        // The cast gives null when no TextAsset exists at the path, and the next line then throws.
        TextAsset ta = Resources.Load(path) as TextAsset;
        List<List<string>> lines = new List<List<string>>();
        // Rows split only on "\r\n". A file with bare "\n" line breaks comes back as a single row.
        string[] tempArr = ta.text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
        for (int i = 0; i < tempArr.Length; i++)
        {
            lines.Add(new List<string>(tempArr[i].Split(new string[] { splitChar }, StringSplitOptions.None)));
        }
        return lines;
    }
    
    /// <summary>
    /// 屏幕坐标转当前canvas中的坐标
    /// </summary>
    /// <param name="canvas"></param>
    /// <param name="screenPosition"></param>
    /// <returns></returns>
    public static Vector3 GetCanvasPosition(Canvas canvas, Vector3 screenPosition)
    {
        Vector2 localPoint = Vector2.one;
        // A null camera is what Unity expects for a Screen Space Overlay canvas. The initial
        // Vector2.one is always overwritten through the out parameter.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, screenPosition, null, out localPoint);
        // The Vector2 is widened to a Vector3 with z set to 0.
        return localPoint;
    }

    /// <summary>
    /// 取得min到max之间的随机整数(包含min,max)
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public static int RandomInt(int min, int max)
    {
        // Each call builds a new generator seeded from a fresh Guid's hash, so calls in quick
        // succession do not share a seed.
        System.Random r = new System.Random(Guid.NewGuid().GetHashCode());
        // Next excludes its upper bound, so max + 1 makes max itself reachable. RandomInt(1, 3)
        // yields 1, 2 or 3.
        return r.Next(min, max + 1);
    }

    /// <summary>
    /// 随机是否命中
    /// </summary>
    /// <param name="rate"></param>
    /// <returns></returns>
    public static bool RandomHit(float rate)
    {
        int number = 1000000;
        // A draw from 1 to 1000000 hits when it is at most rate × 1000000. A rate of 0.3 hits
        // about 30% of the time, a rate of 0 or below never hits, and a rate of 1 or above always
        // hits.
        if (RandomInt(1, number) <= rate * number)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// 指定概率分布随机返回结果,概率分布输入[0.5f,0.5f]即为各50%的概率命中，返回命中的下标
    /// </summary>
    /// <param name="rates"></param>
    /// <returns></returns>
    public static int RandomHit(double[] rates)
    {
        int number = 1000000;
        int randomValue = RandomInt(1, number);
        int temp = 0;
        for (int i = 0; i < rates.Length; i++)
        {
            // temp is the running total of earlier slices, so index i owns the range (temp, temp +
            // rates[i] × 1000000]. For [0.5, 0.5], draws up to 500000 return 0 and the rest return
            // 1.
            if (randomValue <= rates[i]*number+temp)
            {
                return i;
            }
            // The cast truncates the running total at each step. With three rates of 1/3, temp
            // becomes 333333 after the first.
            temp = (int)(temp + rates[i] * number);
        }
        // Reached when the rates sum below 1 and the draw lands past them. With [0.4, 0.4] and a
        // draw of 900000, index 0 comes back.
        return 0;
    }
    
    /// <summary>
    /// 按照带权重的概率分布返回min与max中的随机整数
    /// </summary>
    /// <param name="min"></param>
    /// <param name="max"></param>
    /// <param name="weight"></param>
    /// <returns></returns>
    public static int RandomWeightHit(int min, int max, float weight = 1)
    {
        //min~max间每个数的权重和
        double sum = 0;
        for (int i = min; i <= max; i++)
        {
            sum += Math.Pow(i, weight);
        }
        //权重归一化指定概率分布数组
        double[] rates = new double[max-min+1];
        for (int i = min; i <= max; i++)
        {
            // Weights are stored in reverse order, so a value v gets the weight (min + max −
            // v)^weight. With min 1, max 3 and weight 1, the sum is 6 and value 1 gets 3/6, value
            // 2 gets 2/6 and value 3 gets 1/6. Low values become more likely when weight is
            // positive.
            rates[max-i] = Math.Pow(i, weight) / sum;//数组反转
        }
        // Adding min turns the returned index back into a value in [min, max].
        return RandomHit(rates) + min;//数组恢复
    }
    
    /// <summary>
    /// 异或方法
    /// </summary>
    /// <param name="strSource"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    private static string XOR(string strSource, string key)
    {
        // The key is encoded as UTF-16, so each key character adds two bytes to the repeating
        // cycle, while the source uses Encoding.Default.
        byte[] bytesSplit = Encoding.Unicode.GetBytes(key);
        byte[] bytesSource = Encoding.Default.GetBytes(strSource);
        for (int i = 0; i < bytesSource.Length; ++i)
        {
            // Key bytes repeat by index modulo the key length. Applying the same key twice
            // restores the bytes, which DeCrypt relies on.
            bytesSource[i] ^= bytesSplit[i % bytesSplit.Length];
        }
        return Encoding.Default.GetString(bytesSource);
    }
    
    /// <summary>
    /// 前半段：异或并把每个ascii码前补零为相同长度
    /// 后半段：把相同长度的数字转换为字符
    /// </summary>
    /// <param name="strSource"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string EnCrypt(string strSource, string key)
    {
        string strXOR = XOR(strSource, key);

        byte[] strBytes = Encoding.Default.GetBytes(strXOR);
        string strAnsi = string.Empty;
        foreach (byte b in strBytes)
        {
            // Each byte becomes exactly three decimal digits, so 7 becomes "007" and 255 stays
            // "255". The result is three characters per byte, and DeCrypt depends on that width.
            strAnsi += string.Format("{0:D3}", b);
        }
        return strAnsi;
    }

    /// <summary>
    /// 前半段：把相同长度的字符转换为ascii数字
    /// 后半段：转换得到的ascii码异或
    /// </summary>
    /// <param name="strDest"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string DeCrypt(string strDest, string key)
    {
        // Any length that is not a multiple of three cannot come from EnCrypt, so empty is
        // returned instead of parsing.
        if (strDest.Length % 3 != 0)
        {
            return string.Empty;
        }

        int count = strDest.Length / 3;
        byte[] bytes = new byte[count];
        for (var i = 0; i < count; i++)
        {
            // Convert.ToByte throws on non-digit groups and on values above 255.
            bytes[i] = System.Convert.ToByte(strDest.Substring(i*3, 3));
        }
        return XOR(Encoding.Default.GetString(bytes), key);
    }
    
    /// <summary>
	/// MD5加密
	/// </summary>
	/// <param name="text"></param>
	/// <returns></returns>
    public static string MD5Code(string text)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] result = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
        // BitConverter gives uppercase hex pairs joined by dashes, so removing the dashes leaves
        // 32 uppercase hex characters.
        string md5Str = BitConverter.ToString(result);
        return md5Str.Replace("-", "");
    }
    
    /// <summary>
    /// 数字转换为带“万”的文字
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static String NumberToString(long number)
    {
        string str = number.ToString();
        // Values below 10000, negatives included, are returned as plain digits.
        if (number >= 10000)
        {
            int ten = (int)(number / 10000);
            int one = (int)(number % 10000);
            str = ten.ToString() + "万";
            if (one != 0)
            {
                // The remainder is appended without padding. 123456 gives 12 and 3456, producing
                // "12万3456". 100005 gives 10 and 5, producing "10万5". 50000 has a zero remainder
                // and gives "5万".
                str += one.ToString();
            }
        }
        return str;
    }
}
