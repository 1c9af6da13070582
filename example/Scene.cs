// The console host's scene: it builds and wires the objects that the Unity scene holds (the canvas with
// every panel and the fields they use, the level-button and bean templates, the player, the goal, the main
// camera, the base maze and 36 child maze engines), then activates them so that Awake and Start run as in
// Unity. Placeholder sprites, clips and materials stand in for the art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using weldatix.qmaze;

public class Scene
{
    public class Button
    {
        public string key;
        public GameObject go;
        public Action click;
    }

    public GameManager gameManager;
    public GameObject canvas;
    public readonly List<Button> buttons = new List<Button>();

    // Fields that sit on a button or group, and the buttons of another name than their handler.
    static readonly Dictionary<string, string> onButton = new Dictionary<string, string>
    {
        { "retartButtonText", "restartButtonGo" }, { "nextLevelButtonText", "nextLevelButtonGo" }, { "homeButtonText", "homeButtonGo" },
        { "choseLevelButtonText", "choseLevelButtonGo" }, { "continueButtonText", "continueButtonGo" }, { "continueButtonImage", "continueButtonGo" },
        { "rankText", "rankButtonGo" }, { "pingLunText", "pinLunButtonGo" }, { "remainTimeText", "remainTimeGo" }, { "timeIconTra", "remainTimeGo" },
        { "openlevelpanel", "choseLevelButtonGo" }, { "ranking", "rankButtonGo" }, { "pinglun", "pinLunButtonGo" }
    };

    public static Scene Build()
    {
        Scene scene = new Scene();
        GameObject root = new GameObject("Scene");
        root.SetActive(false);
        scene.canvas = Child(root.transform, "Canvas");
        scene.canvas.AddComponent<RectTransform>();
        scene.canvas.AddComponent<Canvas>();

        GameManager gm = Child(root.transform, "GameManager").AddComponent<GameManager>();
        scene.gameManager = gm;
        gm.gameCenterController = gm.gameObject.AddComponent<GameCenterController>();
        // The guide is drawn over the start panel, the setting panel over the others.
        gm.startPanel = Panel<StartPanel>(scene);
        gm.levelChosePanel = Panel<LevelChosePanel>(scene);
        gm.gamePanel = Panel<GamePanel>(scene);
        gm.gameoverPanel = Panel<GameoverPanel>(scene);
        gm.settingPanel = Panel<SettingPanel>(scene);
        gm.guidPanel = Panel<GuidPanel>(scene);
        gm.guidPanel.gameObject.SetActive(false);
        Fill(gm, scene.canvas.transform);
        gm.promptText.gameObject.SetActive(false);

        // Entry 0 of the position lists is the screen's left, entry 1 its right.
        foreach (List<Transform> sides in new[] { gm.gamePanel.listControleButtonPos, gm.gamePanel.listViewSliderPos })
        {
            sides[0].gameObject.name = "left";
            sides[1].gameObject.name = "right";
        }
        GameObject viewSliderHolder = Child(gm.gamePanel.transform, "viewSliderHolder");
        gm.gamePanel.viewSlider.transform.parent = viewSliderHolder.transform;

        LevelChosePanel levelChosePanel = gm.levelChosePanel;
        GameObject templates = Child(root.transform, "Templates");
        templates.SetActive(false);
        levelChosePanel.levelChoseButtonPrefab = Child(templates.transform, "LevelChoseButton").AddComponent<LevelChoseButtonPrefab>();
        Fill(levelChosePanel.levelChoseButtonPrefab, null);

        gm.audioManager = Child(root.transform, "AudioManager").AddComponent<AudioManager>();
        gm.audioManager.audioSource = gm.audioManager.gameObject.AddComponent<AudioSource>();
        gm.audioManager.musicSource = Child(gm.audioManager.transform, "Music").AddComponent<AudioSource>();
        foreach (FieldInfo field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            field.SetValue(gm.audioManager, new AudioClip { name = field.Name.Replace("Clip", "") });
        }

        GameController gc = Child(root.transform, "GameController").AddComponent<GameController>();
        gm.gameController = gc;
        gc.baseMazeMaterialPrefab = new Material { name = "baseMaze" };
        gc.childMazeMaterialPrefab = new Material { name = "childMaze" };
        gc.huangDouPrefab = Child(templates.transform, "HuangDou").AddComponent<HuangDouPrefab>();
        gc.huangDouHolderTra = Child(root.transform, "HuangDouHolder").transform;
        gc.player = Model(root, "Player").AddComponent<QPuzzleGamePlayer>();
        gc.player.gameObject.tag = "Player";
        gc.playerAlpha = gc.player.gameObject.AddComponent<QMaterialAlpha>();
        gc.finishTransform = Model(root, "Goal").transform;
        gc.finishAlpha = gc.finishTransform.gameObject.AddComponent<QMaterialAlpha>();
        GameObject cameraGo = Child(root.transform, "Main Camera");
        cameraGo.tag = "MainCamera";
        cameraGo.AddComponent<Camera>();
        gc.mazeCamera = cameraGo.AddComponent<QPuzzleMazeCamera>();

        GameObject mazes = Child(root.transform, "Mazes");
        gc.baseMazeEngine = Engine(mazes, "BaseMaze", "BaseMazeEngine");
        gc.baseMazeEngine.mazePieceGenerateEvent += gc.baseMazePieceHandler;
        gc.baseMazeEngine.mazeGenerateCompleteEvent += gc.baseMazeGenerateCompleteHandler;
        for (int i = 0; i < 36; i++)
        {
            QMazeEngine engine = Engine(mazes, "ChildMaze" + i, "MazeEngine");
            engine.mazePieceGenerateEvent += gc.childMazePieceHandler;
            gc.listChildMazeEnginPrefab.Add(engine);
        }

        foreach (MonoBehaviour panel in new MonoBehaviour[] { gm.guidPanel, gm.settingPanel, gm.gameoverPanel, gm.levelChosePanel, gm.gamePanel, gm.startPanel })
        {
            scene.AddButtons(panel, panel.gameObject);
        }
        scene.AddButtons(gc.player, gm.gamePanel.playButtonsGo);

        root.SetActive(true);
        SceneRunner.Frame(SceneRunner.FrameTime);
        return scene;
    }

    // Every public On...ButtonClick handler becomes a button, on the panel's ...ButtonGo where it has one.
    void AddButtons(MonoBehaviour panel, GameObject holder)
    {
        foreach (MethodInfo method in panel.GetType().GetMethods().Where(m => m.Name.StartsWith("On") && m.Name.EndsWith("ButtonClick") && m.GetParameters().Length == 0))
        {
            string key = method.Name.Substring(2, method.Name.Length - 13).ToLower();
            string goName = onButton.TryGetValue(key, out string mapped) ? mapped : key + "ButtonGo";
            FieldInfo goField = panel.GetType().GetFields().FirstOrDefault(f => f.FieldType == typeof(GameObject) && f.Name.Equals(goName, StringComparison.OrdinalIgnoreCase));
            GameObject go = goField != null ? (GameObject)goField.GetValue(panel) : Child(holder.transform, key + "Button");
            buttons.Add(new Button { key = key, go = go, click = () => method.Invoke(panel, null) });
        }
    }

    static T Panel<T>(Scene scene) where T : MonoBehaviour, new()
    {
        T panel = Child(scene.canvas.transform, typeof(T).Name).AddComponent<T>();
        Fill(panel, panel.transform);
        return panel;
    }

    static GameObject Child(Transform parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go;
    }

    // A 3D model with its material and, as a Unity primitive has, a collider that taps hit.
    static GameObject Model(GameObject root, string name)
    {
        GameObject go = Child(root.transform, name);
        go.AddComponent<MeshRenderer>().material = new Material { name = name };
        go.AddComponent<BoxCollider>();
        return go;
    }

    static QMazeEngine Engine(GameObject parent, string name, string tag)
    {
        GameObject go = Child(parent.transform, name);
        go.tag = tag;
        go.AddComponent<QMazeMover>();
        return go.AddComponent<QMazeEngine>();
    }

    // Gives every empty UI, GameObject and Transform field of the component an object of its own, named
    // after the field, under parent (or under the button it sits on); sprite lists get an on and an off sprite.
    static void Fill(Component target, Transform parent)
    {
        parent = parent ?? target.transform;
        FieldInfo[] fields = target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).OrderBy(f => f.FieldType != typeof(GameObject)).ToArray();
        foreach (FieldInfo field in fields)
        {
            Type type = field.FieldType;
            Transform under = onButton.TryGetValue(field.Name, out string goName) ? ((GameObject)target.GetType().GetField(goName).GetValue(target)).transform : parent;
            if (type == typeof(List<Sprite>))
            {
                field.SetValue(target, new List<Sprite> { new Sprite { name = field.Name + "On" }, new Sprite { name = field.Name + "Off" } });
            }
            else if (type == typeof(List<Transform>))
            {
                field.SetValue(target, new List<Transform> { Child(under, field.Name + "0").transform, Child(under, field.Name + "1").transform });
            }
            else if (field.GetValue(target) as UnityEngine.Object != null)
            {
                continue;
            }
            else if (type == typeof(GameObject))
            {
                field.SetValue(target, Child(under, field.Name));
            }
            else if (type == typeof(Transform))
            {
                field.SetValue(target, Child(under, field.Name).transform);
            }
            else if (type == typeof(RectTransform) || type.Namespace == "UnityEngine.UI")
            {
                GameObject go = Child(under, field.Name);
                field.SetValue(target, typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(go, null));
            }
        }
    }
}
