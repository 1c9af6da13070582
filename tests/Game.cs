using System;
using System.IO;
using System.Linq;
using UnityEngine;
using weldatix.qmaze;
using Xunit;

// The game keeps static state: one scene for the whole test run, and no test classes in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The scene built once, as the console host builds it, with fresh PlayerPrefs and English.</summary>
static class Game
{
    public static readonly Host host;

    static Game()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "maze-tests-" + Guid.NewGuid()));
        Environment.SetEnvironmentVariable("LC_ALL", null);
        Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
        host = new Host();
    }

    public static GameManager gm
    {
        get { return host.scene.gameManager; }
    }

    public static GameController gc
    {
        get { return gm.gameController; }
    }

    public static Vector3 ball
    {
        get { return gc.player.transform.position; }
    }

    /// <summary>Types the lines into the host and returns what they printed.</summary>
    public static string Run(params string[] lines)
    {
        return Capture(() => lines.ToList().ForEach(host.Execute));
    }

    public static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static void Home()
    {
        DialogController.PressButton(1);
        gm.gamePanel.StopTimeGoOnAni();
        gm.guidPanel.gameObject.SetActive(false);
        gm.startPanel.ShowStartPanel();
    }

    /// <summary>From the start panel into level 1 of the mode, past the start animation.</summary>
    public static void StartLevel(string modeButton)
    {
        Home();
        Run(modeButton, "level 1", "wait 4");
        Assert.Equal(enGameStatus.Game, gm.gameState);
    }

    public static QMazePieceData PieceAt(Vector3 position, out QMazeEngine engine)
    {
        foreach (QMazeEngine e in gc.listChildMazeEnginPrefab.Prepend(gc.baseMazeEngine).Where(e => e.getMazeData() != null))
        {
            Vector3 local = e.transform.InverseTransformPoint(position);
            int x = Mathf.RoundToInt(local.x), y = Mathf.RoundToInt(-local.z);
            if (x >= 0 && y >= 0 && x < e.getMazeData().Length && y < e.getMazeData()[x].Length && e.getMazeData()[x][y] != null)
            {
                engine = e;
                return e.getMazeData()[x][y];
            }
        }
        engine = null;
        return null;
    }

    public static Vector3 Step(Vector3 position, QMazeOutputDirection dir)
    {
        return position + new Vector3(QMazeOutput.dx[dir], 0, -QMazeOutput.dy[dir]);
    }

    public static readonly QMazeOutputDirection[] directions = { QMazeOutputDirection.N, QMazeOutputDirection.E, QMazeOutputDirection.S, QMazeOutputDirection.W };

    /// <summary>Presses the direction button of dir.</summary>
    public static void Move(QMazeOutputDirection dir)
    {
        Run(new[] { "forward", "right", "back", "left" }[(int)dir]);
    }

    /// <summary>Puts the ball on an open neighbour of the cell at target, in the same maze, and steps onto target.</summary>
    public static void StepOnto(Vector3 target)
    {
        QMazePieceData piece = PieceAt(target, out QMazeEngine engine);
        QMazeOutputDirection dir = directions.First(d => piece.open[(int)d] && PieceAt(Step(target, d), out QMazeEngine e) is QMazePieceData next
            && e == engine && next.open[(int)QMazeOutput.opposite[d]]);
        gc.player.setPosition(Step(target, dir));
        Move(QMazeOutput.opposite[dir]);
    }

    public static string MapCell(Vector3 position)
    {
        (int x, int y) = Host.Cell(gc, position);
        return x + " " + y;
    }
}
