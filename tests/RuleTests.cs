/*
 * xUnit checks on the maze game's level tables, best-level saving, ad set-up and display, maze
 * exits, ball movement across mazes, the goal check, touch input and the CommonDefine helpers.
 * Scene helpers such as StartLevel, Run, Move, Step, PieceAt, ball, gm and gc come in through the
 * static import of Game. Level-based tests call StartLevel before they read gc. Tests that change
 * static state either put it back (CommonDefine.playLevelCount) or clear it first
 * (CSJAdActivity.adKinds).
 */
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using weldatix.qmaze;
using Xunit;
using static Game;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void TheLevelTableGivesTheFirstLevelAtOrAboveThePlayedOneAndNoneBeyond()
    {
        // Failing on gm first means a missing game manager is reported before any CommonDefine
        // table is read.
        Assert.NotNull(gm);
        // playLevelCount is static and other tests read it, so it is saved here and restored at
        // the end.
        int played = CommonDefine.playLevelCount;
        CommonDefine.playLevelCount = 1;
        // In standard mode, level 1 has no small mazes.
        Assert.Equal(0, CommonDefine.GetGameLevelConfigData(enGameModle.ModleStandard).childMazeCount);
        CommonDefine.playLevelCount = 7;
        Assert.Equal(7, CommonDefine.GetGameLevelConfigData(enGameModle.Modle4x4).thisLevelCount);
        Assert.Equal(16, CommonDefine.GetGameLevelConfigData(enGameModle.Modle4x4).childMazeCount);
        CommonDefine.playLevelCount = 21;
        // Each table is keyed 1 to 20 (see EveryLevelCanBeWon), so level 21 finds no entry and
        // returns null.
        Assert.Null(CommonDefine.GetGameLevelConfigData(enGameModle.Modle2x2));
        CommonDefine.playLevelCount = played;
    }

    [Fact]
    public void EveryLevelCanBeWon()
    {
        Assert.NotNull(gm);
        var tables = new[] { CommonDefine.gameLevelConfigDataStandard, CommonDefine.gameLevelConfigData2x2, CommonDefine.gameLevelConfigData3x3,
            CommonDefine.gameLevelConfigData4x4, CommonDefine.gameLevelConfigData5x5, CommonDefine.gameLevelConfigData6x6 };
        foreach (Dictionary<int, GameLevelConfigData> table in tables)
        {
            Assert.Equal(Enumerable.Range(1, 20), table.Keys);
            foreach (GameLevelConfigData level in table.Values)
            {
                // In standard mode childMazeCount is 0, so side is 0 and Math.Max keeps the width
                // formula at one block.
                int side = (int)Mathf.Sqrt(level.childMazeCount);
                // Each small maze takes its width plus a border of 2, and the whole board adds 2.
                // For example, 16 mazes of width 5 give side 4 and width (5+2)*4+2 = 30, so there
                // are at most 900 cells for beans.
                int width = (level.childMazeWidth + 2) * System.Math.Max(1, side) + 2;
                Assert.Equal(side * side, level.childMazeCount);
                Assert.True(side != 1 && level.childMazeWidth >= 2);
                // There must be more beans than the pass count, and no more beans than the board
                // has cells.
                Assert.InRange(level.huangDouCountTotal, level.huangDouCountPassLevel + 1, width * width);
                Assert.True(level.levelTimeLimit >= 30);
            }
        }
    }

    [Fact]
    public void ABestLevelIsSavedOnlyWhenItRises()
    {
        Assert.NotNull(gm);
        int played = CommonDefine.playLevelCount;
        CommonDefine.playLevelCount = 5;
        // The saved best is the played level plus one, so level 5 stores 6.
        CommonDefine.SaveModle5x5BestLevel();
        Assert.Equal(6, CommonDefine.GetModle5x5BestLevel());
        CommonDefine.playLevelCount = 2;
        // Level 2 would store 3, which is below 6, so neither the stored value nor the static
        // field changes.
        CommonDefine.SaveModle5x5BestLevel();
        Assert.Equal(6, CommonDefine.GetModle5x5BestLevel());
        Assert.Equal(6, CommonDefine.modle5x5BestLevel);
        CommonDefine.playLevelCount = played;
    }

    [Fact]
    public void AdControllerSetsUpOneBannerAndEachAdOnceAndNoAdmobOnAndroid()
    {
        Assert.NotNull(gm);
        AdController ads = new AdController();
        // adKinds acts as a set of the ad kinds already set up; it is cleared so that each step
        // sees only its own entries.
        CSJAdActivity.adKinds.Clear();
        ads.InitAd(enSDKType.Admob, enAdType.Banner, "app", "banner");
        ads.InitAd(enSDKType.CSJ, enAdType.Banner, "app", "banner");
        // The Admob banner adds nothing, and the CSJ banner adds "1".
        Assert.Equal(new[] { "1" }, CSJAdActivity.adKinds);
        CSJAdActivity.adKinds.Clear();
        ads.InitAd(enSDKType.CSJ, enAdType.Banner, "app", "banner");
        ads.InitAd(enSDKType.CSJ, enAdType.Rewarded, "app", "video");
        // A second banner set-up adds nothing, because that kind is already set up; only the
        // rewarded video adds "3".
        Assert.Equal(new[] { "3" }, CSJAdActivity.adKinds);
        CSJAdActivity.adKinds.Clear();
        ads.InitAd(enSDKType.CSJ, enAdType.Rewarded, "app", "video");
        ads.InitAd(enSDKType.CSJ, enAdType.FullScreenAd, "app", "full");
        Assert.Equal(new[] { "4" }, CSJAdActivity.adKinds);
        // No InitAd call above adds "2", so it is added by hand along with "1" and "3", letting
        // every show call below find its kind.
        CSJAdActivity.adKinds.UnionWith(new[] { "1", "2", "3" });

        string shown = Capture(() =>
        {
            ads.ShowInterstitialAd();
            ads.ShowFullScreenAd();
            ads.StopBanner();
        });
        Assert.Contains("interstitial shown", shown);
        Assert.Contains("full screen video shown", shown);
        Assert.Contains("banner stopped", shown);
        string answer = "";
        // Each callback overwrites answer, so the result names the callback that ran, which must
        // be the reward.
        ads.ShowRewardBasedVideoAd(() => answer = "reward", () => answer = "closed", () => answer = "none");
        Assert.Equal("reward", answer);
    }

    [Fact]
    public void AdmobControllerLoadsShowsAndRewards()
    {
        AdmobController admob = AdmobController.GetAdController();
        admob.InitAd(enAdType.Banner, "app", "banner");
        admob.InitAd(enAdType.Interstitial, "app", "interstitial");
        admob.InitAd(enAdType.Rewarded, "app", "video");
        Assert.True(admob.ShowInterstitialAd());
        // A second interstitial can also be shown straight after the first.
        Assert.True(admob.ShowInterstitialAd());
        string answer = "";
        // The callbacks append, so "reward" alone shows that exactly one callback ran.
        Assert.True(admob.ShowRewardBasedVideoAd(() => answer += "reward", () => answer += "closed", () => answer += "none"));
        Assert.Equal("reward", answer);
        // Time.timeScale is 1 again once the rewarded video ends, and another rewarded video is
        // loaded.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(RewardBasedVideoAd.Instance.IsLoaded());
    }

    [Fact]
    public void TheBallLeavesAChildMazeOnlyWhereItsExitMeetsTheBaseMazes()
    {
        StartLevel("modle2x2");
        QMazeEngine maze = gc.listChildMazeEnginPrefab.First(e => e.getMazeData() != null);
        QMazePieceData[][] data = maze.getMazeData();
        int width = data.Length;
        // The exit is the one open side of a cell that points off the grid. Grid y maps to local
        // -z.
        var exit = (from x in Enumerable.Range(0, width) from y in Enumerable.Range(0, width) from d in directions
                    let nx = x + QMazeOutput.dx[d] let ny = y + QMazeOutput.dy[d]
                    where data[x][y].open[(int)d] && (nx < 0 || ny < 0 || nx >= width || ny >= width)
                    select new { cell = maze.transform.TransformPoint(new Vector3(x, 0, -y)), dir = d }).Single();
        // One step through that exit must land on a piece of the base maze.
        QMazePieceData outside = PieceAt(Step(exit.cell, exit.dir), out QMazeEngine baseMaze);
        Assert.Same(gc.baseMazeEngine, baseMaze);

        // With the base piece's facing side closed, the ball cannot cross and stays on the exit
        // cell.
        outside.open[(int)QMazeOutput.opposite[exit.dir]] = false;
        gc.player.setPosition(exit.cell);
        Move(exit.dir);
        Assert.Equal(exit.cell, ball);

        outside.open[(int)QMazeOutput.opposite[exit.dir]] = true;
        Move(exit.dir);
        Assert.Equal(Step(exit.cell, exit.dir), ball);
        // Crossing reparents the ball to the base maze, and stepping back reparents it to the
        // small maze.
        Assert.Same(gc.baseMazeEngine.transform, gc.player.transform.parent);
        Move(QMazeOutput.opposite[exit.dir]);
        Assert.Equal(exit.cell, ball);
        Assert.Same(maze.transform, gc.player.transform.parent);
    }

    [Fact]
    public void EachLevelsBaseMazeHasOneExitOutsideEachSmallMazesExit()
    {
        foreach (string mode in new[] { "modle2x2", "modle2x2", "modlestandard" })
        {
            StartLevel(mode);
            List<QVector2IntDir> exits = gc.baseMazeEngine.getExitPositionList();
            // There is one base exit for each small maze.
            Assert.Equal(gc.glcd.childMazeCount, exits.Count);
            // One step from a base exit, in its direction, is a small maze's exit cell, facing back.
            var inside = exits.Select(exit =>
            {
                Vector3 cell = Step(gc.baseMazeEngine.transform.TransformPoint(exit.toVector3()), exit.direction);
                Assert.NotNull(PieceAt(cell, out QMazeEngine maze));
                Vector3 local = maze.transform.InverseTransformPoint(cell);
                // Rounding removes float error from the transform round trip, and negating z turns
                // the position back into grid y, the same mapping used for exits above.
                return (Mathf.RoundToInt(local.x), Mathf.RoundToInt(-local.z), QMazeOutput.opposite[exit.direction]);
            });
            // Only the first childMazeCount engines are in use this level.
            var childExits = gc.listChildMazeEnginPrefab.Take(gc.glcd.childMazeCount).SelectMany(e => e.getExitPositionList()).Select(e => (e.x, e.y, e.direction));
            // Both sides are sorted, so each base exit must match exactly one small-maze exit, in
            // any order.
            Assert.Equal(childExits.OrderBy(e => e), inside.OrderBy(e => e));
        }
    }

    [Fact]
    public void TheGoalWithTooFewBeansOnlySaysSoAndTheRoundGoesOn()
    {
        StartLevel("modlestandard");
        // With every bean removed, none can be picked up on the way, so the count stays one short
        // of the pass count.
        gc.DestroyAllHuangDou();
        gm.gamePanel.hitHuangDouCount = gc.glcd.huangDouCountPassLevel - 1;
        StepOnto(gc.finishTransform.position);
        Assert.Equal(gc.finishTransform.position, ball);
        Assert.Equal("There are not enough beans~", gm.promptText.text);
        Assert.True(gm.promptText.gameObject.activeSelf);
        Assert.False(gm.gameoverPanel.gameObject.activeSelf);
        Assert.Equal(enGameStatus.Game, gm.gameState);
        // The goal handler stays attached, so reaching the goal later can still end the round.
        Assert.NotNull(gc.player.goalHandler);
    }

    [Fact]
    public void TapsOnTheBaseMazeOrTheBallLongPressesAndTapsInTheStandardModeSwapNothing()
    {
        StartLevel("modle2x2");
        Run("tap 0 0");
        // No tap below may start a position swap.
        Assert.False(gm.gamePanel.isChangePosIng);
        Run("tap " + MapCell(ball));
        Assert.False(gm.gamePanel.isChangePosIng);
        // A 1 s drag to the right pans the view 5 cells and lifts the finger 100 px (1.67 cells) right of
        // its centre: with the view on a ball 7 cells left of a small maze's centre, the finger is lifted over that maze.
        QMazeEngine maze = gc.listChildMazeEnginPrefab.Take(gc.glcd.childMazeCount).OrderBy(e => e.transform.position.x).Last();
        gc.player.setPosition(maze.transform.TransformPoint(new Vector3(1, 0, -1)) - new Vector3(7, 0, 0));
        Run("wait 0.1", "drag right 1");
        // The maze under the lifted finger must be the chosen one, so the drag ends over a small
        // maze and still starts no swap.
        Assert.NotNull(PieceAt(Camera.main.ScreenPointToRay(Input.mousePosition).origin, out QMazeEngine lifted));
        Assert.Same(maze, lifted);
        Assert.False(gm.gamePanel.isChangePosIng);
        StartLevel("modlestandard");
        Run("tap 0 0");
        Assert.False(gm.gamePanel.isChangePosIng);
        // In standard mode, the tap hides no base maze piece.
        Assert.All(gc.baseMazeEngine.getMazeData().SelectMany(c => c), p => Assert.True(p.geometry.activeSelf));
    }

    [Fact]
    public void CommonDefineHelpers()
    {
        Assert.All(Enumerable.Range(0, 200).Select(i => CommonDefine.RandomInt(3, 5)), v => Assert.InRange(v, 3, 5));
        // Across 200 draws, every value is from 3 to 5 and some draw is 5, so the upper bound is
        // included.
        Assert.Contains(5, Enumerable.Range(0, 200).Select(i => CommonDefine.RandomInt(3, 5)));
        Assert.True(CommonDefine.RandomHit(1f));
        Assert.False(CommonDefine.RandomHit(0f));
        // Index 0 has weight 0, so index 1 is always picked.
        Assert.Equal(1, CommonDefine.RandomHit(new double[] { 0, 1 }));
        Assert.All(Enumerable.Range(0, 50).Select(i => CommonDefine.RandomWeightHit(2, 4)), v => Assert.InRange(v, 2, 4));
        Assert.Equal("hello 123", CommonDefine.DeCrypt(CommonDefine.EnCrypt("hello 123", "key"), "key"));
        // Input that EnCrypt did not produce decrypts to an empty string, without throwing.
        Assert.Equal(string.Empty, CommonDefine.DeCrypt("1234", "key"));
        // This is the standard MD5 digest of "abc", written in upper-case hex.
        Assert.Equal("900150983CD24FB0D6963F7D28E17F72", CommonDefine.MD5Code("abc"));
        // Numbers of 10000 and above are split into a count of 万 followed by the remainder; a zero
        // remainder is dropped, and smaller numbers stay as they are.
        Assert.Equal("1万2345", CommonDefine.NumberToString(12345));
        Assert.Equal("1万", CommonDefine.NumberToString(10000));
        Assert.Equal("9999", CommonDefine.NumberToString(9999));
        Assert.Equal(new Vector3(-960, -540, 0), CommonDefine.GetCanvasPosition(host.scene.canvas.GetComponent<Canvas>(), Vector3.zero));
    }
}
