// The console host: it does the Unity engine's part for the game's scripts. It builds the scene, runs the
// frames on a game clock of its own, turns typed lines into touches and prints the screen after each one.
// Standard input may be a file of commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using weldatix.qmaze;

/// <summary>
/// Drives the game's scripts from the console. The constructor builds the scene and clears running
/// when Application.quitting fires. Main prints the screen, then echoes each line read from
/// standard input, hands it to Execute and prints the screen again while running stays true.
/// Execute turns a line into a button handler call, a level choice, a tap or drag on the game
/// panel, a slider change, a dialog press or a wait, then advances the game clock through
/// SceneRunner. PrintScreen walks the canvas and, during a level, adds the view and a text map that
/// Map builds with Cell's world-to-cell mapping.
/// </summary>
public class Host
{
    /// <summary>
    /// Shown for help and after any line that matches no available command.
    /// </summary>
    const string Commands = "BUTTON [times] (a button shown on screen), level N, tap X Y, drag forward|back|left|right [seconds], zoom HEIGHT, dialog N, closevideo, wait SECONDS, help, exit";
    public readonly Scene scene;
    /// <summary>
    /// Cleared by exit or by Application.quitting. Main stops reading once it is false and skips
    /// the screen print for the line that cleared it.
    /// </summary>
    public bool running = true;

    public Host()
    {
        Console.OutputEncoding = Encoding.UTF8;
        scene = Scene.Build();
        // Whatever raises Application.quitting ends Main's loop after the current line.
        Application.quitting += () => running = false;
    }

    public static void Main()
    {
        Host host = new Host();
        host.PrintScreen();
        string line;
        // ReadLine returns null at the end of input, so a piped command file ends the loop without
        // needing exit.
        while (host.running && (line = Console.ReadLine()) != null)
        {
            // Echoes the command so a transcript of piped input shows each line before its result.
            Console.WriteLine("> " + line);
            host.Execute(line);
            if (host.running)
            {
                host.PrintScreen();
            }
        }
    }

    /// <summary>Carries out one typed line, then runs the frames that follow it.</summary>
    public void Execute(string line)
    {
        // Runs of spaces collapse, and an empty or all-space line returns before any frames run.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string command = words[0].ToLower();
        // The second word is read as a number, defaulting to 1 when it is absent or unparsable. So
        // 'wait' alone waits 1 second, and 'level x' picks level 1.
        float number = words.Length > 1 && float.TryParse(words[1], out float n) ? n : 1f;
        GamePanel gamePanel = scene.gameManager.gamePanel;
        // Keys are lower-cased handler names. Only a button whose object is active in the
        // hierarchy matches, so the name of a hidden button falls through to the other branches or
        // to the help text.
        Scene.Button button = scene.buttons.FirstOrDefault(b => b.key == command && b.go.activeInHierarchy);
        if (button != null)
        {
            // Stops early once a press makes the button's object inactive. Because i is compared
            // with the float, 'forward 2.5' presses three times (i = 0, 1, 2).
            for (int i = 0; i < number && button.go.activeInHierarchy; i++)
            {
                SceneRunner.Guard(button.click);
            }
        }
        else if (command == "level" && scene.gameManager.levelChosePanel.gameObject.activeInHierarchy && number >= 1 && number <= scene.gameManager.levelChosePanel.listLevelChoseButton.Count)
        {
            // Level numbers are 1-based and checked against the list size. 'level 2.7' passes the
            // check and truncates to index 1, the second button.
            SceneRunner.Guard(scene.gameManager.levelChosePanel.listLevelChoseButton[(int)number - 1].OnLevelChoseButtonClick);
        }
        else if (command == "tap" && words.Length == 3 && gamePanel.gameObject.activeInHierarchy)
        {
            // Cell X Y is base-maze local (X, 0, -Y), the inverse of Cell. The main camera
            // projects that point to a screen position for the panel's pointer handlers to read
            // through Input.mousePosition.
            Vector3 cell = scene.gameManager.gameController.baseMazeEngine.transform.TransformPoint(new Vector3(int.Parse(words[1]), 0, -int.Parse(words[2])));
            Input.mousePosition = Camera.main.WorldToScreenPoint(cell);
            // A press followed at once by a release, with no frames between, makes the tap.
            SceneRunner.Guard(() => gamePanel.OnPointerDown(new PointerEventData()));
            SceneRunner.Guard(() => gamePanel.OnPointerUp(new PointerEventData()));
        }
        else if (command == "drag" && words.Length >= 2 && gamePanel.gameObject.activeInHierarchy)
        {
            // Drags start at the screen centre; the halves are integer divisions.
            Vector3 centre = new Vector3(Screen.width / 2, Screen.height / 2, 0);
            // Each offset is 100 pixels, with forward up the screen. Any word other than forward,
            // back or left drags right.
            Vector3 move = words[1] == "forward" ? new Vector3(0, 100, 0) : words[1] == "back" ? new Vector3(0, -100, 0) : words[1] == "left" ? new Vector3(-100, 0, 0) : new Vector3(100, 0, 0);
            Input.mousePosition = centre;
            SceneRunner.Guard(() => gamePanel.OnPointerDown(new PointerEventData()));
            SceneRunner.Guard(() => gamePanel.OnBeginDrag(new PointerEventData()));
            Input.mousePosition = centre + move;
            SceneRunner.Guard(() => gamePanel.OnDrag(new PointerEventData()));
            // Frames run with the pointer held at the offset, for the given seconds or 0.5 by
            // default, before the drag ends.
            SceneRunner.Run(words.Length > 2 ? float.Parse(words[2]) : 0.5f);
            SceneRunner.Guard(() => gamePanel.OnEndDrag(new PointerEventData()));
            SceneRunner.Guard(() => gamePanel.OnPointerUp(new PointerEventData()));
        }
        else if (command == "zoom" && words.Length == 2 && gamePanel.gameObject.activeInHierarchy)
        {
            // Sets the slider value directly and then calls the handler that a slider drag would
            // call.
            gamePanel.viewSlider.value = number;
            SceneRunner.Guard(gamePanel.OnViewSliderDrag);
        }
        else if (command == "dialog" && DialogController.isShowing)
        {
            // Without a number the first button, 1, is pressed.
            SceneRunner.Guard(() => DialogController.PressButton((int)number));
        }
        else if (command == "closevideo")
        {
            // Only sets a flag read by the ad activity and prints a note. The usual 0.2 seconds of
            // frames still follow.
            CSJAdActivity.closeNextVideoEarly = true;
            Console.WriteLine("the next rewarded video will be closed before its end");
        }
        else if (command == "wait")
        {
            // Returns before the extra 0.2 seconds, so 'wait 3' runs exactly 3 seconds of game
            // time.
            SceneRunner.Run(number);
            return;
        }
        else if (command == "exit")
        {
            running = false;
            // Returns without running frames, and Main then stops without printing.
            return;
        }
        else
        {
            // help gets just the list. Anything else gets the message plus the list, including a
            // known command whose panel is hidden or whose word count is wrong.
            Console.WriteLine((command == "help" ? "" : "unknown or unavailable command '" + line.Trim() + "'. ") + "Commands: " + Commands);
        }
        // Each handled command except wait and exit is followed by 0.2 seconds of frames, so
        // changes made over those frames appear in the next print.
        SceneRunner.Run(0.2f);
    }

    /// <summary>The texts of the active Texts, the sprites and fills of the active Images, the buttons that can be pressed
    /// and, while a level is on, the sides of the direction buttons and the view slider, the view and the map.</summary>
    public void PrintScreen()
    {
        StringBuilder screen = new StringBuilder("----------------------------------------\n");
        PrintTexts(scene.canvas.transform, screen);
        LevelChosePanel levelChosePanel = scene.gameManager.levelChosePanel;
        if (levelChosePanel.gameObject.activeInHierarchy)
        {
            // Level buttons are skipped by PrintTexts and listed here instead. '1 2 3x' means
            // level 3's lock image is set active on its own.
            screen.Append("levels (x = locked): " + string.Join(" ", levelChosePanel.listLevelChoseButton.Select(b => b.thisLevelCount + (b.lockImage.gameObject.activeSelf ? "x" : ""))) + "\n");
        }
        // Distinct keeps one entry when buttons on different panels share a key; Execute presses
        // the first active one.
        screen.Append("buttons: " + string.Join(" ", scene.buttons.Where(b => b.go.activeInHierarchy).Select(b => b.key).Distinct()) + "\n");
        GamePanel gamePanel = scene.gameManager.gamePanel;
        GameController gc = scene.gameManager.gameController;
        if (gamePanel.gameObject.activeInHierarchy)
        {
            // Names the side holders that the direction buttons and the view slider sit under,
            // taken from their parent and grandparent objects.
            screen.Append("direction buttons: " + gamePanel.playButtonsGo.transform.parent.gameObject.name + ", view slider: " + gamePanel.viewSlider.transform.parent.parent.gameObject.name + "\n");
            Vector3 view = gc.mazeCamera.transform.position;
            (int x, int y) = Cell(gc, view);
            // Height is measured from the ball, not the maze floor, and rounded to one decimal.
            // While the camera follows the ball at zoom 5, it prints 5.
            screen.Append("view: above cell " + x + " " + y + ", height " + Math.Round(view.y - gc.player.transform.position.y, 1) + "\n");
            screen.Append(Map(gc));
        }
        Console.Write(screen);
    }

    /// <summary>
    /// Depth-first in child order. An inactive node ends its whole branch, and level-button
    /// subtrees are left to PrintScreen's compact list.
    /// </summary>
    void PrintTexts(Transform node, StringBuilder screen)
    {
        if (!node.gameObject.activeInHierarchy || node.GetComponent<LevelChoseButtonPrefab>() != null)
        {
            return;
        }
        // Direct children of the canvas that carry a script are treated as panels and get a [name]
        // header before their contents.
        if (node.parent == scene.canvas.transform && node.GetComponent<MonoBehaviour>() != null)
        {
            screen.Append("[" + node.gameObject.name + "]\n");
        }
        Text text = node.GetComponent<Text>();
        if (text != null && text.text != "")
        {
            screen.Append(node.gameObject.name + ": " + text.text.Replace("\n", " ") + "\n");
        }
        Image image = node.GetComponent<Image>();
        // An image prints if it has a sprite or is partly filled: a fill of 0.333 prints as 'fill
        // 0.33'. A spriteless image at full fill is skipped.
        if (image != null && (image.sprite != null || image.fillAmount < 1f))
        {
            // Null parts are dropped, so a fill-only image prints just its fill.
            screen.Append(node.gameObject.name + ": " + string.Join(" ", new[] { image.sprite?.name, image.fillAmount < 1f ? "fill " + Math.Round(image.fillAmount, 2) : null }.Where(part => part != null)) + "\n");
        }
        for (int i = 0; i < node.childCount; i++)
        {
            PrintTexts(node.GetChild(i), screen);
        }
    }

    /// <summary>A top-down map of all mazes in the base maze's cells, drawn from the engines' maze data.</summary>
    public static string Map(GameController gc)
    {
        // Data is indexed [x][y]. Until the base maze has data there is no map.
        QMazePieceData[][] baseData = gc.baseMazeEngine.getMazeData();
        if (baseData == null)
        {
            return "";
        }
        // Width comes from the outer array and height from the first column.
        int width = baseData.Length, height = baseData[0].Length;
        Dictionary<(int, int), QMazePieceData> cells = new Dictionary<(int, int), QMazePieceData>();
        // The base engine comes first, then the child engines. Pieces are keyed by base cell, so a
        // child piece replaces the base piece at the same cell.
        foreach (QMazeEngine engine in gc.listChildMazeEnginPrefab.Prepend(gc.baseMazeEngine).Where(e => e.getMazeData() != null))
        {
            foreach (QMazePieceData piece in engine.getMazeData().SelectMany(column => column).Where(p => p != null))
            {
                cells[Cell(gc, piece.geometry.transform.position)] = piece;
            }
        }
        // Cell (x, y) sits at grid (2x+1, 2y+1), with walls or passages on the even rows and
        // columns between. A 3 by 2 maze gives a 7 by 5 grid.
        char[,] grid = new char[2 * width + 1, 2 * height + 1];
        for (int x = 0; x <= 2 * width; x++)
        {
            for (int y = 0; y <= 2 * height; y++)
            {
                // Everything starts as wall; cells and open sides are carved out below.
                grid[x, y] = '#';
            }
        }
        // Marks only cell centres inside the base maze's rectangle and ignores positions outside
        // it.
        void Mark(Vector3 position, char mark)
        {
            (int x, int y) = Cell(gc, position);
            if (x >= 0 && y >= 0 && x < width && y < height)
            {
                grid[2 * x + 1, 2 * y + 1] = mark;
            }
        }
        // Pieces that land outside the base maze's rectangle are left off the map.
        foreach (KeyValuePair<(int, int), QMazePieceData> cell in cells.Where(c => c.Key.Item1 >= 0 && c.Key.Item2 >= 0 && c.Key.Item1 < width && c.Key.Item2 < height))
        {
            (int x, int y) = cell.Key;
            // Hidden geometry prints ~. A piece parented directly to the base engine prints a
            // space, and any other piece prints a dot.
            grid[2 * x + 1, 2 * y + 1] = !cell.Value.geometry.activeInHierarchy ? '~' : cell.Value.geometry.transform.parent == gc.baseMazeEngine.transform ? ' ' : '.';
            // For each open side, the slot toward the neighbour opens only when the neighbour's
            // facing side is open too. Otherwise it shows *.
            foreach (QMazeOutputDirection dir in QMazeOutput.dx.Keys.Where(d => cell.Value.open[(int)d]))
            {
                cells.TryGetValue((x + QMazeOutput.dx[dir], y + QMazeOutput.dy[dir]), out QMazePieceData next);
                grid[2 * x + 1 + QMazeOutput.dx[dir], 2 * y + 1 + QMazeOutput.dy[dir]] = next != null && next.open[(int)QMazeOutput.opposite[dir]] ? ' ' : '*';
            }
        }
        // Beans are drawn first, then the goal, then the ball, so the ball hides the goal and the
        // goal hides a bean on the same cell.
        foreach (HuangDouPrefab bean in gc.listHuangDou.Where(b => b != null && b.gameObject.activeInHierarchy))
        {
            Mark(bean.transform.position, 'o');
        }
        Mark(gc.finishTransform.position, 'G');
        Mark(gc.player.transform.position, '@');

        StringBuilder map = new StringBuilder("map (@ ball, o bean, G goal, # wall, * exit that meets no exit, . small maze, ~ hidden small maze; tap X Y):\n");
        // With more than 10 columns a tens row comes first, then the units row. Width 12 shows
        // tens digits only over columns 10 and 11.
        for (int digit = width > 10 ? 10 : 1; digit >= 1; digit /= 10)
        {
            map.Append("    ");
            for (int x = 0; x <= 2 * width; x++)
            {
                map.Append(x % 2 == 1 && (digit == 1 || x / 2 >= 10) ? (char)('0' + x / 2 / digit % 10) : ' ');
            }
            map.Append('\n');
        }
        for (int y = 0; y <= 2 * height; y++)
        {
            // Odd rows carry their cell number right-aligned in three characters; wall rows get
            // blanks.
            map.Append(y % 2 == 1 ? (y / 2).ToString().PadLeft(3) + " " : "    ");
            for (int x = 0; x <= 2 * width; x++)
            {
                map.Append(grid[x, y]);
            }
            map.Append('\n');
        }
        return map.ToString();
    }

    /// <summary>
    /// Local x is the column and local -z the row, each rounded to the nearest cell, so local (2.4,
    /// 0, -3.6) is cell (2, 4). The result can fall outside the maze, so callers check the bounds.
    /// </summary>
    public static (int, int) Cell(GameController gc, Vector3 position)
    {
        Vector3 local = gc.baseMazeEngine.transform.InverseTransformPoint(position);
        return (Mathf.RoundToInt(local.x), Mathf.RoundToInt(-local.z));
    }
}
