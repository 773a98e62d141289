// The host's part of "SampleScene": builds in code, as the engine would load it, the objects,
// components and references that the scripts in src/ use, with blank placeholders for the art.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of one play of the game and drives them for the console program and the
/// tests. Load registers the constructor with SceneManager and then loads it. LoadScene empties
/// Host.objects before each build, so every load, including one the scripts start, drops the old
/// objects and leaves a fresh SampleScene in Current. The constructor makes each object through
/// Part, so each joins Host.objects, and then sets the references between components that an editor
/// would set. Click and Frames act for the player: a click fires a button's listeners and runs one
/// frame, and Frames runs frames with keys held through Input.held.
/// </summary>
public class SampleScene
{
    /// <summary>The build now loaded; a reload by the scripts makes a new one.</summary>
    public static SampleScene Current;
    /// <summary>
    /// The root of the UI tree; the CanvasGroup panels below it are shown or hidden by their alpha,
    /// and Program's display skips any part whose alpha is 0 or less, together with its children.
    /// </summary>
    public readonly Transform canvas;
    public readonly CanvasGroup inGame, menu, intro, tutorial, end;
    public readonly IntroManager introManager;
    public readonly TutManager tutManager;
    public readonly PlayerMovement player;
    public readonly DogMovement dog;
    public readonly WaypointController[] waypoints;
    public readonly PowerUpController[] slots;
    public readonly PowerUpManager powerUps;
    public readonly SFX sfx;
    public readonly Timer timer;
    public readonly AdaptiveMusic music;
    public readonly EndGame endGame;

    /// <summary>Registers the build with the scene manager and loads it; its Starts run in the next frame.</summary>
    public static void Load()
    {
        // Registering on every load overwrites the same entry, so Current is set to the build that
        // the lambda has just made.
        SceneManager.Register("SampleScene", () => Current = new SampleScene());
        SceneManager.LoadScene("SampleScene");
    }

    /// <summary>Clicks the button of that name, if there is one, then runs the frame the click happens in.</summary>
    public static bool Click(string name)
    {
        // Only objects now in Host.objects are searched, so buttons of an unloaded scene can't be
        // clicked. GetComponent gives null for an object without a Button, which b?. skips. Where
        // names repeat, the first match in list order wins. An unknown name returns false without
        // running a frame.
        var button = Host.objects.Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b?.gameObject.name == name);
        if (button == null) return false;
        button.onClick.Invoke();
        Frames(1, "");
        return true;
    }

    /// <summary>Runs frames while the player holds the keys, e.g. "WD".</summary>
    public static void Frames(int count, string keys)
    {
        // The keys stay held for every frame of the loop and are cleared afterwards, so a later
        // Click frame runs with no key down. A count of 0 or less runs no frame.
        Input.held = keys;
        for (int i = 0; i < count; i++) Host.Frame();
        Input.held = "";
    }

    SampleScene()
    {
        canvas = new GameObject("Canvas").transform;
        // Alpha 0 hides a panel at the start, so only the main menu shows; the first intro scene
        // and the first tutorial image get alpha 1, but their hidden parents keep them out of
        // view.
        inGame = Panel("In game", 0, canvas);
        var timerText = Part<TextMeshProUGUI>("Time", inGame.transform);
        var bonesText = Part<TextMeshProUGUI>("Bones", inGame.transform);
        menu = Panel("Main menu", 1, canvas);
        var start = Part<Button>("Start", menu.transform);
        // The quit and next buttons of different panels carry different names (Quit and EndQuit,
        // Next and TutorialNext) because Click takes the first button with a given name.
        var quitStart = Part<Button>("Quit", menu.transform);
        var tutButton = Part<Button>("Tutorial", menu.transform);
        intro = Panel("Intro", 0, canvas);
        introManager = Part<IntroManager>("Intro manager");
        introManager.scenes = Enumerable.Range(1, 6).Select(i => Panel("Intro scene " + i, i == 1 ? 1 : 0, intro.transform)).ToArray();
        introManager.introText = Part<TextMeshProUGUI>("Intro text", intro.transform);
        introManager.nextButton = Part<Button>("Next", intro.transform);
        introManager.skipButton = Part<Button>("Skip", intro.transform);
        tutorial = Panel("Tutorial", 0, canvas);
        tutManager = Part<TutManager>("Tutorial manager");
        tutManager.images = Enumerable.Range(1, 6).Select(i => Panel("Tutorial image " + i, i == 1 ? 1 : 0, tutorial.transform)).ToArray();
        tutManager.tutText = Part<TextMeshProUGUI>("Tutorial text", tutorial.transform);
        tutManager.nextButton = Part<Button>("TutorialNext", tutorial.transform);
        end = Panel("End", 0, canvas);
        var endText = Part<TextMeshProUGUI>("End text", end.transform);
        var scoreText = Part<TextMeshProUGUI>("Score text", end.transform);
        var replay = Part<Button>("Replay", end.transform);
        var quitEnd = Part<Button>("EndQuit", end.transform);

        timer = Part<Timer>("Timer");
        timer.timerText = timerText;
        sfx = Part<SFX>("SFX");
        sfx.timer = timer;
        sfx.digSFX = Part<AudioSource>("dig");
        sfx.biteSFX = Part<AudioSource>("bite");
        sfx.potionSFX = Part<AudioSource>("potion");
        sfx.getBoneSFX = Part<AudioSource>("get bone");
        sfx.thunder1SFX = Part<AudioSource>("thunder 1");
        sfx.thunder2SFX = Part<AudioSource>("thunder 2");
        sfx.thunder3SFX = Part<AudioSource>("thunder 3");
        sfx.crow1SFX = Part<AudioSource>("crow 1");
        sfx.crow2SFX = Part<AudioSource>("crow 2");
        sfx.crow3SFX = Part<AudioSource>("crow 3");

        var opaque = new Material("bone");
        var transparent = new Material("bone, transparent");
        var skeleton = Part<CharacterController>("Skeleton");
        // The skeleton's CharacterController is its Collider, of size 1. At height 1.6 above the
        // waypoints and slots, which are at height 0, it touches one only when the distance is
        // under 2, which means within about 1.2 horizontally, since √(2² − 1.6²) = 1.2.
        skeleton.transform.position = new Vector3(0, 1.6f, 0);
        player = skeleton.gameObject.AddComponent<PlayerMovement>();
        player.playerController = skeleton;
        player.animator = skeleton.gameObject.AddComponent<Animator>();
        player.bones = Enumerable.Range(1, 8).Select(i => Bone("Bone " + i, opaque, transparent)).ToArray();
        player.sfx = sfx;
        player.bonesText = bonesText;
        player.timer = timer;

        // One prefab serves every waypoint. It stays out of Host.objects, so only the copies made
        // from it appear as Bone pile objects in the scene.
        var pile = Prefab("Bone pile");
        // The waypoints stand 15 units from the origin, one every 45 degrees: Around(15, 0) is (0,
        // 0, 15) and Around(15, 90) is (15, 0, 0).
        waypoints = Enumerable.Range(0, 8).Select(i => Part<WaypointController>("Waypoint " + (i + 1), Around(15, 45 * i))).ToArray();
        foreach (var waypoint in waypoints)
        {
            waypoint.gameObject.AddComponent<Collider>();
            waypoint.bonepile = pile;
            waypoint.playerMovement = player;
        }
        // The dog is given this same array below, after this line. Replacing player.waypoints
        // before the first frame therefore leaves the dog's list as it was built.
        player.waypoints = waypoints.Select(w => w.transform).ToArray();
        player.waypointControllers = waypoints;

        powerUps = Part<PowerUpManager>("Power-up manager");
        var potion = Prefab("Speed potion");
        // The three slots lie 8 units out and 120 degrees apart, starting at 22.5 degrees, so none
        // of them lies on a waypoint's line from the origin.
        slots = Enumerable.Range(0, 3).Select(i => Part<PowerUpController>("Potion slot " + (i + 1), Around(8, 22.5f + 120 * i))).ToArray();
        foreach (var slot in slots)
        {
            slot.gameObject.AddComponent<Collider>();
            slot.powerupmodel = potion;
            slot.manager = powerUps;
        }
        powerUps.powerupcontrollers = slots;
        powerUps.sfx = sfx;
        powerUps.timer = timer;
        player.powerups = slots.Select(s => s.transform).ToArray();
        player.powerupcontrollers = slots;

        // The dog starts 10 units behind the origin and gets no Collider here, so it takes no part
        // in trigger contacts. Its agent covers 5 units a second, which is 5/60 of a unit per
        // frame at timeScale 1.
        dog = Part<DogMovement>("Dog", new Vector3(0, 0, -10));
        dog.navMeshAgent = dog.gameObject.AddComponent<NavMeshAgent>();
        dog.navMeshAgent.speed = 5;
        dog.navMeshAgent.stoppingDistance = 1.5f;
        dog.animator = dog.gameObject.AddComponent<Animator>();
        dog.bone = Bone("Dog's bone", opaque, transparent);
        dog.waypoints = player.waypoints;
        dog.waypointControllers = waypoints;
        dog.player = skeleton.transform;
        dog.playerMovement = player;
        dog.sfx = sfx;

        music = Part<AdaptiveMusic>("Music");
        music.player = player;
        music.timer = timer;
        tutManager.music = music;

        endGame = Part<EndGame>("Game manager");
        introManager.manager = endGame;
        tutManager.manager = endGame;
        endGame.inGameGroup = inGame;
        endGame.endGameGroup = end;
        endGame.mainMenuGroup = menu;
        endGame.IntroCanvasGroup = intro;
        endGame.TutCanvasGroup = tutorial;
        endGame.endText = endText;
        endGame.endScoreText = scoreText;
        endGame.replayButton = replay;
        endGame.quitButton = quitEnd;
        endGame.startButton = start;
        endGame.quitButtonStart = quitStart;
        endGame.tutButton = tutButton;
        endGame.endTransform = end.transform;
        endGame.introTransform = intro.transform;
        endGame.tutTransform = tutorial.transform;
        endGame.playerMovement = player;
        endGame.dogMovement = dog;
        endGame.music = music;
        endGame.timer = timer;
    }

    static T Part<T>(string name, Transform parent = null) where T : Component, new()
    {
        var obj = new GameObject(name);
        obj.transform.SetParent(parent);
        return obj.AddComponent<T>();
    }

    static T Part<T>(string name, Vector3 position) where T : Component, new()
    {
        var part = Part<T>(name);
        part.transform.position = position;
        return part;
    }

    static CanvasGroup Panel(string name, float alpha, Transform parent)
    {
        var panel = Part<CanvasGroup>(name, parent);
        panel.alpha = alpha;
        return panel;
    }

    static BoneScript Bone(string name, Material opaque, Material transparent)
    {
        var renderer = Part<Renderer>(name);
        renderer.material = opaque;
        var bone = renderer.gameObject.AddComponent<BoneScript>();
        bone.opMat = opaque;
        bone.transMat = transparent;
        return bone;
    }

    /// <summary>A blank placeholder for a prefab: an asset, so not an object of the scene.</summary>
    static GameObject Prefab(string name)
    {
        var asset = new GameObject(name);
        // Taking the prefab out of Host.objects keeps the host from running its components and
        // keeps Click and lookups by name from finding it.
        Host.objects.Remove(asset);
        return asset;
    }

    /// <summary>
    /// Turns (0, 0, radius) about the y axis by the given degrees; positive angles go from +z
    /// toward +x.
    /// </summary>
    static Vector3 Around(float radius, float degrees) => Quaternion.Euler(0, degrees, 0) * new Vector3(0, 0, radius);
}
