/*
 * Builds each scene and resource of the game as code for Host to run later; Register only maps
 * indexes and names to builders. A scene builder runs when that scene loads, and its objects join
 * the scene. A resource builder runs as a prefab on the first Resources.Load, and Instantiate runs
 * it again for each copy. The builders create objects through Make and its wrappers, then wire
 * them into the controllers' public fields.
 */
using UnityEngine;

/// <summary>
/// The game's two scenes and its resources, built as code in place of the editor's files: plain
/// objects with the scripts' components and the fields the editor sets. No art: sprites are names
/// and clips are named empty clips.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Index 0 is the scene Start loads first. The names are what LoadLevel by name looks up
        // and what loadedLevelName reports.
        Host.Scene(0, "Title", Title);
        Host.Scene(1, "Game", Game);
        // Each key is a Resources.Load path. The builder runs on the first load and the result is
        // cached, so later loads return the same prefab.
        Host.Resource("Map", Map);
        Host.Resource("Hero", Hero);
        Host.Resource("Control", Control);
        Host.Resource("Help", Help);
        Host.Resource("AdditivedGround", () => new GameObject("AdditivedGround").AddComponent<AdditivedController>().gameObject);
        Host.Resource("Bubble", Bubble);
        Host.Resource("Other", () => Sprite("Other", "main_bone_1", null, 0, 0).AddComponent<OtherController>().gameObject);
        Host.Resource("Cloud", () => Sprite("Cloud", "main_cloud_1", null, -6.5f, 0, -1.7f).AddComponent<CloudController>().gameObject);
        Host.Resource("Ending", Ending);
        Host.Resource("button_click", () => Clip("button_click"));
    }

    static void Title()
    {
        // Each scene brings its own camera, because a load destroys every root object not kept by
        // DontDestroyOnLoad.
        Camera();
        var title = Make("Title", null, 0, 0).AddComponent<TitleController>();
        var go = title.gameObject;
        // The buttons are children of the Title object, so their positions are offsets from it;
        // with Title at the origin, the offsets equal world positions.
        title.StartBtn = Button("StartBtn", go, -1.55f, -3);
        title.WorldRankBtn = Button("WorldRankBtn", go, 0, -3);
        title.SoundBtn = Button("SoundBtn", go, -1.5f, -4.5f);
        title.ShareBtn = Button("ShareBtn", go, 0.9f, -4.5f);
        title.FeedBackBtn = Button("FeedBackBtn", go, 1.5f, -3);
        title.HelpBtn = Button("HelpBtn", go, 1.5f, -4.5f);
        // A child of SoundBtn at offset zero, so it sits on the button and goes inactive along
        // with it.
        title.gSoundImg = Make("SoundImg", title.SoundBtn.gameObject, 0, 0);
        title.gSoundImg.AddComponent<tk2dSlicedSprite>().SetSprite("speaker_1");
        title.gHighScore = Text("HighScore", go, 0, 1.5f, "");
        title.gHelp = Sprite("HelpPanel", "title_help", null, -8.5f, 0, -2);
        title.gHelp.AddComponent<HelpTitleController>();
        title.acBGM_Title = Clip("BGM_Title");
        var bg = Make("BG", null, 0, 0, 5).AddComponent<BGController>();
        bg.gBg = Sprite("Background", "title_bg", bg.gameObject, 0, 0);
        Make("Umeng", null, 0, 0).AddComponent<UmengController>();
    }

    static void Game()
    {
        Camera();
        var middleGround = Make("MiddleGround", null, 0, 0);
        // Step calls Start and Update in creation order, and Find and FindObjectOfType also return
        // the earliest match, so the order of these lines matters.
        var game = Make("Game", null, 0, 0).AddComponent<GameController>();
        game.gMiddleGround = middleGround;
        game.gNum = Text("Num", null, 0, 4.5f, "0m", -6);
        var pause = Make("PauseDialog", null, 0, 0, -9).AddComponent<PauseController>();
        pause.BackGameBtn = Button("BackGameBtn", pause.gameObject, -1, 0);
        pause.BackTitleBtn = Button("BackTitleBtn", pause.gameObject, 1, 0);
        // The dialog is deactivated inside the scene build. Host wakes a build's components only
        // when the build ends and skips inactive objects, so the dialog's scripts get no Awake or
        // OnEnable until it is shown.
        pause.gameObject.SetActive(false);
        game.gPauseDialog = pause.gameObject;
        game.gReviveDialog = Make("ReviveDialog", null, 0, 0, -9);
        game.gReviveDialog.SetActive(false);
        game.acBGM_InGame = Clip("BGM_InGame");
    }

    static void Camera()
    {
        // Tagged so that FindGameObjectWithTag("MainCamera") finds it.
        var camera = Make("Main Camera", null, 0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<tk2dCamera>().resolutionOverride = new[] { new tk2dCameraResolutionOverride() };
        camera.AddComponent<CameraController>();
    }

    static Object Map()
    {
        var map = new GameObject("Map").AddComponent<MapController>();
        // Prefab keeps Stage's objects out of the scene. Instantiate on gStagePrefab reruns Stage
        // for each copy, and each copy is named Stage(Clone).
        map.gStagePrefab = (GameObject)Host.Prefab(Stage);
        return map.gameObject;
    }

    static Object Stage()
    {
        var stage = Sprite("Stage", "main_stage_1", null, 0, 0);
        stage.AddComponent<tk2dSpriteAnimator>();
        var controller = stage.AddComponent<StageController>();
        controller.acSE_StoneBreak = Clip("SE_StoneBreak");
        controller.acSE_StoneMake = Clip("SE_StoneMake");
        return stage;
    }

    static Object Hero()
    {
        var hero = Sprite("Hero", "main_hero", null, 0, 0);
        hero.AddComponent<tk2dSpriteAnimator>().Play("Move");
        var controller = hero.AddComponent<HeroController>();
        // A child of the hero, so its world position follows the hero's.
        controller.gEffect = Sprite("Effect", "main_effect_1", hero, 0, 0);
        controller.acSE_Fall = Clip("SE_Fall");
        controller.acSE_Magma = Clip("SE_Magma");
        return hero;
    }

    static Object Control()
    {
        var control = new GameObject("Control").AddComponent<CtController>();
        var go = control.gameObject;
        control.LeftButton = Button("LeftButton", go, -2, -4);
        control.UpButton = Button("UpButton", go, 0, -4);
        control.RightButton = Button("RightButton", go, 2, -4);
        control.PauseButton = Button("PauseButton", go, 2.5f, 4.5f);
        control.acSE_Foot_L = Clip("SE_Foot_L");
        control.acSE_Foot_R = Clip("SE_Foot_R");
        control.acSE_Foot_Run = Clip("SE_Foot_Run");
        return go;
    }

    static Object Help()
    {
        var help = Sprite("Help", "help_bg", null, 0, 0).AddComponent<HelpController>();
        help.gHelpLabel = Sprite("HelpLabel", "help_label", help.gameObject, 0, -2);
        return help.gameObject;
    }

    static Object Bubble()
    {
        var bubble = new GameObject("Bubble");
        bubble.AddComponent<tk2dSpriteAnimator>();
        bubble.AddComponent<BubbleController>();
        return bubble;
    }

    static Object Ending()
    {
        // Ending sits at (0, 12, -8), and its children's offsets add to that, so Result at local
        // (0, 2.5) ends up at world y 14.5.
        var ending = Make("Ending", null, 0, 12, -8).AddComponent<EndingController>();
        var go = ending.gameObject;
        ending.ReStartGameBtn = Button("ReStartGameBtn", go, -1.5f, -3);
        ending.BackTitleBtn = Button("BackTitleBtn", go, 0, -3);
        ending.ShareBtn = Button("ShareBtn", go, 1.5f, -3);
        ending.gResult = Text("Result", go, 0, 2.5f, "");
        ending.gHigh = Text("High", go, 0, 1.5f, "");
        // Num1 to Num3 step down by 0.7 each: 0.5, -0.2, -0.9.
        ending.gNum1 = Text("Num1", go, 0, 0.5f, "");
        ending.gNum2 = Text("Num2", go, 0, -0.2f, "");
        ending.gNum3 = Text("Num3", go, 0, -0.9f, "");
        ending.gNewRecordSprite = Sprite("NewRecord", "new_record", go, 1.5f, 2.5f);
        ending.gNewRecordParticle = Make("NewRecordParticle", go, 1.5f, 2.5f);
        ending.gNewRecordParticle.AddComponent<ParticleSystem>();
        ending.acBGM_Result = Clip("BGM_Result");
        return go;
    }

    /// <summary>
    /// A null parent leaves a root object. The parent is set before the position because setting a
    /// parent keeps the world position. Set the other way round, x, y and z would end up as world
    /// coordinates instead of offsets from the parent.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float x, float y, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static GameObject Sprite(string name, string sprite, GameObject parent, float x, float y, float z = 0)
    {
        var go = Make(name, parent, x, y, z);
        go.AddComponent<tk2dSprite>().SetSprite(sprite);
        return go;
    }

    static GameObject Text(string name, GameObject parent, float x, float y, string text, float z = 0)
    {
        var go = Make(name, parent, x, y, z);
        go.AddComponent<tk2dTextMesh>().text = text;
        return go;
    }

    /// <summary>
    /// The click command looks up this component on the named object.
    /// </summary>
    static tk2dUIItem Button(string name, GameObject parent, float x, float y) => Make(name, parent, x, y).AddComponent<tk2dUIItem>();

    /// <summary>
    /// The clip carries only a name, which is what an AudioSource prints when it plays.
    /// </summary>
    static AudioClip Clip(string name) => new AudioClip { name = name };
}
