// The host's part, standing in for the Unity player: each scene's objects and the prefabs, built in
// code as the engine would load them from the project, with the names, components, serialized
// fields and Button listeners that the scripts look up.
using System;
using System.Reflection;
using GodTouches;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects in code, keyed by scene name; Player calls these builders when a
/// scene loads.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The keys must match the names the scripts load exactly; the game scene is "game" in
        // lower case.
        Player.Scenes["Splash"] = Splash;
        Player.Scenes["Title"] = Title;
        Player.Scenes["Difficult"] = Difficult;
        Player.Scenes["StageSelect"] = StageSelect;
        Player.Scenes["game"] = Game;
        Player.Scenes["Result"] = Result;
        Player.Scenes["GodTouchesDemo"] = GodTouchesDemo;
        // Prefab builds the one button prefab and the numbered blocks, and gives null for any
        // other path.
        Player.PrefabMaker = Prefab;
    }

    static GameObject Obj(string name, float x = 0, float y = 0, Transform parent = null)
    {
        // Every object gets a RectTransform, including the camera and the sound objects.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent);
        // The position is local, so x and y are relative to the parent when one is given.
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static T With<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component, new() =>
        Obj(name, x, y, parent).AddComponent<T>();

    static GameObject Button(string name, UnityAction onClick, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject go = Obj(name, x, y, parent);
        go.AddComponent<Image>();
        // The listener is a fixed delegate, such as a manager's method, bound when the object is
        // made.
        go.AddComponent<Button>().onClick.AddListener(onClick);
        return go;
    }

    /// <summary>
    /// Unlike the overload above, this adds a component T first and asks onClick for the listener
    /// on that new instance, so each button calls its own component.
    /// </summary>
    static GameObject Button<T>(string name, Func<T, UnityAction> onClick, float x = 0, float y = 0) where T : Component, new()
    {
        GameObject go = Obj(name, x, y);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick(go.AddComponent<T>()));
        return go;
    }

    // What the scene file sets in the inspector, private [SerializeField] fields included.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    static Camera MainCamera()
    {
        var camera = With<Camera>("Main Camera", 0, 0);
        // z = -10 puts the camera in front of the objects at z = 0.
        camera.transform.position = new Vector3(0, 0, -10);
        return camera;
    }

    static CanvasScaler Canvas() => With<CanvasScaler>("Canvas");

    // The scene's camera and canvas, and its manager script with both set as the scene file sets them.
    static T Managed<T>(string name) where T : Component, new()
    {
        // The camera and canvas are created before the manager. Set then writes them into its
        // fields named mainCamera and canvasScaler, so T must declare both names.
        Camera camera = MainCamera();
        CanvasScaler scaler = Canvas();
        T manager = With<T>(name);
        Set(manager, "mainCamera", camera);
        Set(manager, "canvasScaler", scaler);
        return manager;
    }

    static AudioSource Audio(GameObject go, string clip)
    {
        var audio = go.AddComponent<AudioSource>();
        audio.clip = Clip(clip);
        return audio;
    }

    /// <summary>
    /// The as cast gives null when nothing loads under "Sound/" plus the name.
    /// </summary>
    static AudioClip Clip(string name) => Resources.Load("Sound/" + name, typeof(AudioClip)) as AudioClip;

    static void Hidden(SpriteRenderer r, string sprite = null)
    {
        // The renderer is both disabled and fully transparent; a sprite is loaded only when a path
        // is given.
        r.enabled = false;
        r.color = new Color(1, 1, 1, 0);
        if (sprite != null) r.sprite = Resources.Load<Sprite>(sprite);
    }

    static void Splash()
    {
        // Splash wires only canvasScaler, so it does not use Managed, which also sets mainCamera.
        MainCamera();
        CanvasScaler scaler = Canvas();
        Set(With<SplashManager>("SplashManager"), "canvasScaler", scaler);
        With<admob>("admob");
    }

    static void Title()
    {
        var manager = Managed<TitleManager>("TitleManager");
        float y = 0;
        // y grows before each use: Object1 is at 0.2, Object2 at 0.4, and so on, up to Logo at 2.2
        // for the eleventh name.
        foreach (string name in new[] { "Object1", "Object2", "Object3", "Object4", "Object5", "Tsu", "Mi", "Ki", "Tsu2", "Mu", "Logo" })
            Obj(name, 0, y += 0.2f);
        With<Image>("rank_image");
        With<Image>("rank_kurai_image");
        With<Text>("stagerankText");
        Button("DebugCenterButton", manager.DebugButtonTouched);
        // The start button is kept so BannerButton below can call CreateBanner on its StartButton
        // component.
        GameObject start = Button<StartButton>("StartButton", b => b.OnClick, 0, -300);
        Button<SoundButton>("SoundButton", b => b.OnClick, 300, -600);
        Button<GameCenterButton>("GameCenterButton", b => b.OnClick, -300, -600);
        GameObject sound = Obj("SoundObject");
        Audio(sound, "bgm_title");
        sound.AddComponent<TitleSoundObject>();
        With<Text>("DebugText");
        With<Text>("DebugText3");
        // The sliders start at 0, 0, 320 and 50.
        foreach (var (name, value) in new[] { ("SliderX", 0f), ("SliderY", 0f), ("SliderW", 320f), ("SliderH", 50f) })
            With<Slider>(name).value = value;
        Button("BannerButton", start.GetComponent<StartButton>().CreateBanner);
    }

    static void Difficult()
    {
        MainCamera();
        Canvas();
        for (int level = 1; level <= 7; level++)
            Button<DifficultButton>("LevelButton" + level, b => b.OnClick, 0, 600 - level * 200).GetComponent<DifficultButton>().level = level;
    }

    static void StageSelect()
    {
        var manager = Managed<StageSelectManager>("StageSelectManager");
        // GameObject.Find("Canvas") gets the canvas that Managed made just above, so StageBase and
        // StageNumberText sit under it.
        manager.baseObject = Obj("StageBase", 0, 0, GameObject.Find("Canvas").transform);
        // Prefab handles this path and builds the button with its child images and text.
        manager.StageButton = Resources.Load("Prefabs/StageButton") as GameObject;
        With<CanvasRenderer>("StageNumberText", 0, 500, GameObject.Find("Canvas").transform).gameObject.AddComponent<Text>();
        // The three buttons each get their own StageSelectButton instance but call different
        // methods of it.
        Button<StageSelectButton>("StageNextButton", b => b.NextButtonClick, 250, 500).AddComponent<CanvasRenderer>();
        Button<StageSelectButton>("StageBackButton", b => b.PreviousButtonClick, -250, 500).AddComponent<CanvasRenderer>();
        Button<StageSelectButton>("BackButton", b => b.BackButtonClick, -400, 800);
    }

    static void Game()
    {
        var create = Managed<createBlock>("createBlock");
        // The AudioSource added here is the one the two clips below are meant for.
        create.gameObject.AddComponent<AudioSource>();
        create.SoundTimer = Clip("se_timer");
        create.SoundStar = Clip("se_star");
        With<Text>("StageNumberText", 0, 800);
        With<Text>("TimerText", 300, 800);
        // Eight rolls give 16 images, from icon_roll_0_normal to icon_roll_7_mirror.
        for (int i = 0; i < 8; i++)
        {
            With<Image>("icon_roll_" + i + "_normal");
            With<Image>("icon_roll_" + i + "_mirror");
        }
        With<Image>("StarImage2", -100, 700);
        With<Image>("StarImage3", 0, 700);
        foreach (string name in new[] { "timer", "timer_center", "timer_hand", "icon_star_off_1", "icon_star_off_2", "icon_star_off_3", "base_popup", "img_popup", "screenshot" })
            Hidden(With<SpriteRenderer>(name));
        Hidden(With<SpriteRenderer>("frame_screenshot"), "Textures/Game/frame_screenshot");
        // The lit stars sit at x = -1, 0 and 1 with y = 2, and start at zero scale.
        for (int i = 1; i <= 3; i++) Obj("icon_star_on_" + i, i - 2, 2).transform.localScale = Vector3.zero;
        Text clear = With<Text>("clear_text");
        clear.enabled = false;
        clear.color = new Color(1, 1, 1, 0);
        // CloseButton starts with an x scale of 0 and a y scale of 1.
        Button("CloseButton", create.CloseButtonTouched, 0, -1).transform.localScale = new Vector3(0, 1);
        Button<RetryButton>("RetryButton", b => b.OnClick, 400, 800);
        GameObject bgm = Obj("GameBGMObject");
        Audio(bgm, "bgm_game");
        bgm.AddComponent<GameBGM>();
    }

    static void Result()
    {
        var manager = Managed<ResultManager>("ResultManager");
        With<Image>("rank_image");
        With<Text>("stagerankText");
        With<Image>("rank_kurai_image");
        With<Image>("result_image", 0, 300);
        Button<NextButton>("NextButton", b => b.OnClick, 0, -300);
        Button<ShareButton>("ShareButton", b => b.OnClick, 0, -500);
        With<Text>("StageNumberText", 0, 700);
        foreach (string name in new[] { "base_popup", "img_popup", "img_popup_star" })
            With<Image>(name).enabled = false;
        foreach (string name in new[] { "popup_text1", "popup_text2" })
            With<Text>(name).enabled = false;
        // Both release buttons start with their Image and Button disabled, so Host's click skips
        // their listeners until a script enables the Button.
        foreach (var (name, onClick) in new (string, UnityAction)[] { ("ReleaseNoButton", manager.NoButtonTouched), ("ReleaseYesButton", manager.YesButtonTouched) })
        {
            GameObject button = Button(name, onClick);
            button.GetComponent<Image>().enabled = false;
            button.GetComponent<Button>().enabled = false;
        }
        GameObject bgm = Obj("ResultBGM");
        Audio(bgm, "bgm_result");
        bgm.AddComponent<ResultBGM>();
    }

    // Its objects stand in screen pixels, the raw units that Demo moves them in.
    static void GodTouchesDemo()
    {
        MainCamera();
        GameObject move = Obj("Move", 540, 400);
        // Scale 300 makes ClickLongPressDrag accept a press within 150 of the centre, so x from
        // 390 to 690 and y from 1250 to 1550 on the 1080x1920 screen.
        var detector = With<ClickLongPressDrag>("ClickLongPressDrag", 540, 1400);
        detector.transform.localScale = new Vector3(300, 300, 1);
        var demo = With<Demo>("Demo");
        // Demo gets its two references here rather than through Set, because they are public.
        demo.Move = move.transform;
        demo.ClickLongPressDrag = detector;
    }

    static GameObject Prefab(string path)
    {
        if (path == "Prefabs/StageButton")
        {
            // The StageButton gets its own children; each call builds a fresh tree.
            GameObject button = Button<StageButton>("StageButton", b => b.OnClick);
            button.AddComponent<CanvasRenderer>();
            foreach (string name in new[] { "LockImage", "IconLockImage", "ClearImage", "Star1", "Star2", "Star3" })
                With<Image>(name, 0, 0, button.transform);
            With<Text>("StageNumberText", 0, 0, button.transform);
            return button;
        }
        // Substring(7) skips "blocks/", so "blocks/12" makes a block named "12"; a path with a
        // non-number after the slash gives null.
        if (path.StartsWith("blocks/") && int.TryParse(path.Substring(7), out int number))
        {
            var block = new GameObject(number.ToString());
            block.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Textures/Game/block");
            block.AddComponent<PolygonCollider2D>();
            // Kinematic, so the body is moved only by scripts and not by gravity.
            block.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            block.AddComponent<blockobject>();
            return block;
        }
        return null;
    }
}
