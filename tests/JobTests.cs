/*
 * These tests play the game through the console host built once in Game, typing the same commands
 * a player would and then checking panels, controller state, printed output and the PlayerPrefs
 * file. All the facts share one static scene, so each one first brings the game to a known point
 * with Home or StartLevel. Any global it changes (ad kinds, isShowAd, the language, host.running,
 * the settings) is set back before it ends, so later tests see the defaults.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using weldatix.qmaze;
using Xunit;
using static Game;

/// <summary>One test a job, played through the console host.</summary>
public class JobTests
{
    [Fact]
    public void BootShowsTheStartPanelWithItsButtonsAndSetsUpTheAds()
    {
        // The static Game constructor has already built the scene, so boot has finished before any
        // command is typed.
        Assert.True(GameManager.isGameInit);
        Assert.Equal(20, CommonDefine.gameLevelConfigData6x6.Count);
        Assert.True(gm.startPanel.quiteButtonGo.activeSelf);
        Assert.False(gm.settingPanel.pinLunButtonGo.activeSelf);
        Home();
        string screen = Capture(host.PrintScreen);
        Assert.Contains("[StartPanel]", screen);
        // The printed start panel lists its buttons in one row, by the same names the host accepts
        // as commands.
        Assert.Contains("modle6x6 setting guid quite", screen);
        Assert.Contains("forward", Run("help"));
        Assert.Contains("unknown", Run("jump"));
    }

    [Fact]
    public void AModeOpensItsLevelListWithLocksPastTheBestLevel()
    {
        Home();
        Run("modle3x3");
        Assert.Equal(enGameModle.Modle3x3, gm.gameModle);
        Assert.True(gm.levelChosePanel.gameObject.activeSelf);
        Assert.False(gm.startPanel.gameObject.activeSelf);
        Assert.Equal(Enumerable.Range(1, 20), gm.levelChosePanel.listLevelChoseButton.Select(b => b.thisLevelCount));
        // A button's lock shows exactly when its level number is above the saved best level of the
        // 3x3 mode.
        Assert.All(gm.levelChosePanel.listLevelChoseButton, b => Assert.Equal(b.thisLevelCount > CommonDefine.GetModle3x3BestLevel(), b.lockImage.gameObject.activeSelf));
        // Level 20 is locked on fresh PlayerPrefs, so the command leaves the game panel closed.
        Run("level 20");
        Assert.False(gm.gamePanel.gameObject.activeSelf);
        Run("level 1");
        Assert.True(gm.gamePanel.gameObject.activeSelf);
        Assert.Equal(1, CommonDefine.playLevelCount);
        Assert.Equal("Level: 1", gm.gamePanel.levelText.text);
    }

    [Fact]
    public void AStandardLevelIsOneMazeWithTheBallOnItsStartAndBeansOnDistinctPieces()
    {
        StartLevel("modlestandard");
        QMazePieceData[][] maze = gc.baseMazeEngine.getMazeData();
        // getMazeData is indexed [x][y], so Length counts columns; a standard maze is
        // childMazeWidth + 4 columns wide and has no empty pieces.
        Assert.Equal(gc.glcd.childMazeWidth + 4, maze.Length);
        Assert.All(maze.SelectMany(c => c), p => Assert.NotNull(p));
        Assert.All(gc.listChildMazeEnginPrefab, e => Assert.Null(e.getMazeData()));
        // The ball stands on the first start position, moved by the position of the base maze.
        Assert.Equal(gc.baseMazeEngine.getStartPositionList()[0].toVector3() + gc.baseMazeEngine.transform.position, ball);
        Assert.Equal(gc.glcd.huangDouCountTotal, gc.listHuangDou.Count);
        // Each bean is parented to a maze piece, so as many distinct parents as beans means no
        // piece holds two.
        Assert.Equal(gc.listHuangDou.Count, gc.listHuangDou.Select(b => b.transform.parent).Distinct().Count());
        Assert.All(gc.listHuangDou, b => Assert.True(b.gameObject.activeInHierarchy));
        Assert.Contains("map (", Capture(host.PrintScreen));
    }

    [Fact]
    public void AChildMazeLevelStartsTheBallInTheStartMazeAndWinsOnTheGoalDrawn()
    {
        // Both fields are non-public, so they are read by reflection.
        FieldInfo startField = typeof(GameController).GetField("startMazeEngine", BindingFlags.NonPublic | BindingFlags.Instance);
        FieldInfo endField = typeof(GameController).GetField("endMazeEngine", BindingFlags.NonPublic | BindingFlags.Instance);
        // The shuffle is random: over several starts it moves the start and the end maze.
        for (int i = 0; i < 8; i++)
        {
            StartLevel("modle2x2");
            // In 2x2 mode exactly four child engines have maze data; the rest of the list has
            // none.
            Assert.Equal(4, gc.listChildMazeEnginPrefab.Count(e => e.getMazeData() != null));
            QMazeEngine start = (QMazeEngine)startField.GetValue(gc), end = (QMazeEngine)endField.GetValue(gc);
            PieceAt(ball, out QMazeEngine under);
            Assert.Same(start, under);
            // Local (1,0,-1) is cell x 1, y 1, because PieceAt reads y from -z.
            Assert.Equal(start.transform.TransformPoint(new Vector3(1, 0, -1)), ball);
            Assert.Same(start.transform, gc.player.transform.parent);
            Assert.Equal(end.transform.TransformPoint(new Vector3(1, 0, -1)), gc.finishTransform.position);

            // Setting the count to the pass count lets reaching the goal win without eating beans.
            gm.gamePanel.hitHuangDouCount = gc.glcd.huangDouCountPassLevel;
            StepOnto(gc.finishTransform.position);
            Assert.True(gm.isWin);
            Assert.Equal(enGameStatus.GameEnd, gm.gameState);
        }
        // These checks see the state left by the last of the eight wins.
        Assert.True(gm.gameoverPanel.nextLevelButtonGo.activeSelf);
        Assert.False(gm.gameoverPanel.continueButtonGo.activeSelf);
        Assert.Equal("Pass!", gm.gameoverPanel.gameResultText.text);
        Assert.Null(gc.player.goalHandler);
        // Winning level 1 raises the best 2x2 level to 2, and the value is written to the
        // PlayerPrefs file at once.
        Assert.Equal(2, CommonDefine.GetModle2x2BestLevel());
        Assert.Contains("Modle2x2BestLevelKey=2", File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));

        Run("nextlevel");
        Assert.Equal(2, CommonDefine.playLevelCount);
        Assert.Equal("Level: 2", gm.gamePanel.levelText.text);
        Run("openlevelpanel");
        // Button index 1 is level 2, unlocked by the win.
        Assert.False(gm.levelChosePanel.listLevelChoseButton[1].lockImage.gameObject.activeSelf);
    }

    [Fact]
    public void TheBallMovesOneCellThroughOpenSidesOnlyAndEatsABeanOnce()
    {
        StartLevel("modlestandard");
        Vector3 from = ball;
        QMazePieceData piece = PieceAt(from, out QMazeEngine engine);
        foreach (QMazeOutputDirection dir in directions)
        {
            // The ball is put back before each direction, so every move starts from the same cell;
            // it may pass only where both facing sides are open.
            gc.player.setPosition(from);
            Move(dir);
            QMazePieceData next = PieceAt(Step(from, dir), out engine);
            bool through = piece.open[(int)dir] && next != null && next.open[(int)QMazeOutput.opposite[dir]];
            Assert.Equal(through ? Step(from, dir) : from, ball);
        }

        // The != null test uses the stub's equality, under which a destroyed bean equals null, so
        // beans already eaten by earlier tests are skipped.
        HuangDouPrefab bean = gc.listHuangDou.First(b => b != null);
        Vector3 beanCell = bean.transform.parent.position;
        int eaten = gm.gamePanel.hitHuangDouCount;
        StepOnto(beanCell);
        Assert.Equal(beanCell, ball);
        Assert.Equal(eaten + 1, gm.gamePanel.hitHuangDouCount);
        // An eaten bean is destroyed, so it now compares equal to null.
        Assert.True(bean == null);
        Assert.StartsWith(eaten + 1 + " / ", gm.gamePanel.hitHuangDouCountText.text);
        // Stepping onto the same cell again must not count a second bean.
        StepOnto(beanCell);
        Assert.Equal(eaten + 1, gm.gamePanel.hitHuangDouCount);
    }

    [Fact]
    public void TappingTwoChildMazesSwapsThem()
    {
        StartLevel("modle2x2");
        QMazeEngine[] mazes = gc.listChildMazeEnginPrefab.Where(e => e.getMazeData() != null).Take(2).ToArray();
        Vector3 first = mazes[0].transform.position, second = mazes[1].transform.position;
        // MapCell turns a world position into the cell numbers the tap command takes. The first
        // tap starts a swap and hides the first maze's geometry.
        Run("tap " + MapCell(first));
        Assert.True(gm.gamePanel.isChangePosIng);
        Assert.False(mazes[0].getMazeData()[0][0].geometry.activeSelf);
        // The wait lets the swap finish moving both mazes.
        Run("tap " + MapCell(second), "wait 1.5");
        Assert.Equal(second, mazes[0].transform.position);
        Assert.Equal(first, mazes[1].transform.position);
        Assert.True(mazes[0].getMazeData()[0][0].geometry.activeSelf);
        Assert.False(gm.gamePanel.isChangePosIng);

        // The goal's collider sits under a piece of its small maze: a tap on it is a tap on that maze.
        QMazeEngine goalMaze = gc.listChildMazeEnginPrefab.Single(e => e.transform == gc.finishTransform.parent.parent);
        QMazeEngine other = gc.listChildMazeEnginPrefab.First(e => e.getMazeData() != null && e != goalMaze);
        Vector3 otherAt = other.transform.position, goalMazeAt = goalMaze.transform.position;
        // The second tap lands on the goal's cell, which counts as a tap on the small maze that
        // holds the goal.
        Run("tap " + MapCell(otherAt), "tap " + MapCell(gc.finishTransform.position), "wait 1.5");
        Assert.Equal(goalMazeAt, other.transform.position);
        Assert.Equal(otherAt, goalMaze.transform.position);
        Assert.False(gm.gamePanel.isChangePosIng);
    }

    [Fact]
    public void DraggingPansTheViewAndTheSliderSetsItsHeight()
    {
        StartLevel("modlestandard");
        Transform view = gc.mazeCamera.transform;
        Assert.Equal(ball.x, view.position.x);
        // Dragging moves the view by more than one unit, and the camera is left in no follow mode.
        Run("drag right 1");
        Assert.True(view.position.x > ball.x + 1);
        Assert.Equal(enCameraMoveModle.Null, gc.mazeCamera.cameraMoveModle);
        float z = view.position.z;
        Run("drag forward 1");
        Assert.True(view.position.z > z + 1);
        Run("zoom 9");
        // Zoom 9 puts the camera 9 units above the ball, compared to 3 decimal places.
        Assert.Equal(ball.y + 9, view.position.y, 3);
    }

    [Fact]
    public void TheClockRunningOutLosesAndContinueAnswersEachWayOfTheVideo()
    {
        StartLevel("modlestandard");
        // One second past the time limit ends the level as a loss.
        Run("wait " + (gc.glcd.levelTimeLimit + 1));
        Assert.False(gm.isWin);
        Assert.True(gm.gameoverPanel.gameObject.activeSelf);
        Assert.Equal("Fail!", gm.gameoverPanel.gameResultText.text);
        Assert.False(gm.gameoverPanel.nextLevelButtonGo.activeSelf);
        Assert.False(gm.gamePanel.playButtonsGo.activeSelf);

        // After closevideo, continue reports an incomplete video and the game over panel stays
        // open.
        Run("closevideo", "continue");
        Assert.Equal("Failed to get reward due to incomplete advertisement", gm.promptText.text);
        Assert.True(gm.gameoverPanel.gameObject.activeSelf);

        // With the kind "3" missing, no video can be had. The kind is added back at once, so the
        // next continue and later tests see it.
        CSJAdActivity.adKinds.Remove("3");
        Run("continue");
        CSJAdActivity.adKinds.Add("3");
        Assert.Equal("Advertisement not obtained", gm.promptText.text);
        Assert.True(gm.gameoverPanel.gameObject.activeSelf);

        // A full video resumes play and restores the whole time limit.
        Run("continue");
        Assert.False(gm.gameoverPanel.gameObject.activeSelf);
        Assert.Equal(enGameStatus.Game, gm.gameState);
        Assert.True(gm.gamePanel.playButtonsGo.activeSelf);
        Assert.Equal(gc.glcd.levelTimeLimit.ToString(), gm.gamePanel.remainTimeText.text);
    }

    [Fact]
    public void GameOverButtonsRestartOpenTheLevelListAndGoHome()
    {
        StartLevel("modlestandard");
        // The game is ended as a loss directly, without playing it out.
        gm.isWin = false;
        gm.DoGameOver();
        Run("restart");
        Assert.False(gm.gameoverPanel.gameObject.activeSelf);
        Assert.True(gm.gamePanel.gameObject.activeSelf);
        Assert.Equal(0, gm.gamePanel.hitHuangDouCount);
        gm.DoGameOver();
        Run("openlevelpanel");
        Assert.True(gm.levelChosePanel.gameObject.activeSelf);
        Assert.False(gm.gameoverPanel.gameObject.activeSelf);
        // This goes back into level 1 past the start animation, as StartLevel does.
        Run("level 1", "wait 4");
        gm.DoGameOver();
        Run("home");
        Assert.True(gm.startPanel.gameObject.activeSelf);
        Assert.False(gm.gamePanel.gameObject.activeSelf);
    }

    [Fact]
    public void EachSettingIsKeptInPlayerPrefs()
    {
        Home();
        Run("setting");
        Assert.Equal("Audio: ", gm.settingPanel.audioText.text);
        // Fresh PlayerPrefs have audio, vibration and right hand on, so one press of each turns it
        // off.
        Run("audio", "vibrate", "lefthand");
        Assert.False(CommonDefine.IsOpenAudio());
        Assert.Same(gm.settingPanel.audioSpriteList[1], gm.settingPanel.audioImg.sprite);
        Assert.False(CommonDefine.IsOpenVibrate());
        Assert.False(CommonDefine.IsXiGuanRight());
        Assert.True(gm.settingPanel.rightHandBlackGo.activeSelf);
        Assert.Contains("[sound] bgMusic stopped", Run("music"));
        Assert.False(CommonDefine.IsOpenMusic());
        Assert.False(gm.audioManager.musicSource.isPlaying);
        // Leaving the settings panel plays no sound, since audio is now off.
        Assert.DoesNotContain("[sound]", Run("return"));
        string prefs = File.ReadAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"));
        Assert.Contains("AudioKey=0", prefs);
        Assert.Contains("isXiGuanRightHandKey=0", prefs);

        // A restart, the host run again on the same PlayerPrefs, shows the music off and plays none.
        Process restart = Process.Start(new ProcessStartInfo("dotnet", "Example.dll") { WorkingDirectory = System.AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true });
        // Closing the input gives the host an end of input after exit.
        restart.StandardInput.Write("setting\nexit\n");
        restart.StandardInput.Close();
        string screen = restart.StandardOutput.ReadToEnd();
        // The sprite name comes from this process's panel and is compared with the line the child
        // printed.
        Assert.Contains("musicImg: " + gm.settingPanel.musicSpriteList[1].name, screen);
        Assert.DoesNotContain("bgMusic", screen);

        Run("modlestandard", "level 1");
        // With left hand chosen, the play buttons sit under the first of the control button
        // positions.
        Assert.Same(gm.gamePanel.listControleButtonPos[0], gm.gamePanel.playButtonsGo.transform.parent);
        Home();
        // Every setting is turned back on, so later tests start from the defaults.
        Run("setting", "audio", "music", "vibrate", "righthand", "return");
        Assert.True(CommonDefine.IsOpenAudio() && CommonDefine.IsOpenMusic() && CommonDefine.IsOpenVibrate() && CommonDefine.IsXiGuanRight());
        Assert.True(gm.audioManager.musicSource.isPlaying);
    }

    [Fact]
    public void TheGuideOpensWithItsTextsAndCloses()
    {
        Home();
        Run("guid");
        Assert.True(gm.guidPanel.gameObject.activeSelf);
        Assert.StartsWith("1. Click the direction button", gm.guidPanel.playerText.text);
        Run("return");
        Assert.False(gm.guidPanel.gameObject.activeSelf);
    }

    [Fact]
    public void TextsAreChineseWhenTheSystemLanguageIs()
    {
        try
        {
            // InitCurrentLauguage reads LANG again. The finally block restores English, so the
            // other tests keep their English texts.
            System.Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
            CommonDefine.InitCurrentLauguage();
            Home();
            Run("guid");
            Assert.StartsWith("1.点击方向按钮", gm.guidPanel.playerText.text);
            Run("return", "setting");
            Assert.Equal("音效: ", gm.settingPanel.audioText.text);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
            CommonDefine.InitCurrentLauguage();
        }
    }

    [Fact]
    public void TheRatingPromptComesOnTheTenthGame()
    {
        StartLevel("modlestandard");
        // With the count at 8, the first game over shows no dialog and the second, the tenth game,
        // asks for a rating.
        PlayerPrefs.SetInt("GameCountKey", 8);
        Assert.DoesNotContain("[dialog]", Capture(gm.DoGameOver));
        Assert.Contains("[dialog] Rate this game", Capture(gm.DoGameOver));
        // Pressing dialog button 0 records the rating, and no prompt follows at a count of 19.
        Run("dialog 0");
        Assert.True(CommonDefine.IsHaoPing());
        PlayerPrefs.SetInt("GameCountKey", 19);
        Assert.DoesNotContain("[dialog]", Capture(gm.DoGameOver));
    }

    [Fact]
    public void InterstitialsAreAtLeastTwentySecondsApart()
    {
        Home();
        // Marking an ad as shown just now keeps the next one back.
        gm.lastShowAdTime = Time.time;
        Assert.DoesNotContain("interstitial", Capture(gm.ShowChayeAds));
        Run("wait 21");
        Assert.Contains("[ad] interstitial shown", Capture(gm.ShowChayeAds));
        // Showing an interstitial stamps its time for the next check.
        Assert.Equal(Time.time, gm.lastShowAdTime);
        // With isShowAd off, no interstitial shows even past the gap; the flag is set back
        // afterwards.
        CommonDefine.isShowAd = false;
        Run("wait 20");
        Assert.DoesNotContain("interstitial", Capture(gm.ShowChayeAds));
        CommonDefine.isShowAd = true;
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Home();
        Assert.Contains("[application] quit", Run("quite"));
        // Quitting clears running. The test sets it back so the shared host keeps serving later
        // tests.
        Assert.False(host.running);
        host.running = true;
    }
}
