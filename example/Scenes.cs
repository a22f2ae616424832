// The host's scenes, built in code as the scene files would hold them: scenes are engine assets
// and are not written; textures, sprites and clips are blank placeholders.
using System;
using System.Reflection;
using Assets.Scripts;
using Assets.Scripts.Logic;
using Playblack.Csp;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
    /// <summary>The enemy's sight ray passes layer 9: the player's detector and the trigger zones are on it.</summary>
    public const int HookLayer = 8, SightlessLayer = 9, PlayerLayer = 10;
    /// <summary>
    /// Shared by every UIRenderer through AddText and by Program.ShownTexts, which expects each
    /// next line of a text 8 + 4 = 12 px below the one above.
    /// </summary>
    public const float LineVerticalDistance = 4;
    /// <summary>
    /// The font of every UIRenderer. ShownTexts tells glyphs apart from other draws by this very
    /// instance, and 128 px across gives 16 cells of 8 px.
    /// </summary>
    public static readonly Texture2D Font = new Texture2D(128, 128) { name = "font" };

    public static void Register()
    {
        // The 320 by 240 screen matches the cameras' orthographicSize of 120, which is half the
        // height, and Program centres the mouse from it.
        Screen.width = 320;
        Screen.height = 240;
        // Hooks on layer 8 pass through the player on layer 10.
        Physics2D.IgnoreLayerCollision(HookLayer, PlayerLayer);
        // Scenes are registered as builders for LoadScene. Credits and TheEnd share BuildTitles
        // and differ only in the background and the isCredits flag; only the Credits build adds a
        // camera.
        SceneManager.AddScene("Credits", () => BuildTitles(true, "title_screen_1"));
        SceneManager.AddScene("TheEnd", () => BuildTitles(false, "end_screen"));
        SceneManager.AddScene("Main", BuildMain);
    }

    /// <summary>Sets a serialized field, public or private, as a scene file would.</summary>
    public static T With<T>(this T component, string field, object value) where T : Component
    {
        // Walking up the base types with DeclaredOnly reaches private fields declared in base
        // classes, which one GetField on the derived type does not return. The most derived field
        // of that name wins.
        for (Type type = component.GetType(); type != null; type = type.BaseType)
        {
            FieldInfo info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (info != null)
            {
                // SetValue does no numeric conversion, so a double given for a float field throws;
                // that is why speeds are written as 60f and 1f.
                info.SetValue(component, value);
                return component;
            }
        }
        // A misspelt field name fails here, naming the component's type, at the moment the scene
        // is built.
        throw new MissingFieldException(component.GetType().Name, field);
    }

    /// <summary>
    /// The parent is set before the position, and SetParent keeps the world position, so x and y
    /// are world coordinates even for children: the flashlight's parts at (8, 3) sit on it.
    /// </summary>
    public static GameObject Make(string name, float x, float y, Transform parent = null, string tag = "Untagged", int layer = 0)
    {
        var gameObject = new GameObject(name) { tag = tag, layer = layer };
        gameObject.transform.SetParent(parent);
        gameObject.transform.position = new Vector3(x, y, 0);
        return gameObject;
    }

    public static Collider2D Collider(GameObject gameObject, float radius, bool isTrigger)
    {
        var collider = gameObject.AddComponent<Collider2D>();
        collider.radius = radius;
        collider.isTrigger = isTrigger;
        return collider;
    }

    public static UIRenderer AddText(GameObject gameObject) =>
        gameObject.AddComponent<UIRenderer>().With("fontSprite", Font).With("lineVerticalDistance", LineVerticalDistance);

    public static AudioClip Clip(string name) => new AudioClip { name = name };

    public static Sprite Sprite(string name) => new Sprite { name = name };

    static void BuildTitles(bool isCredits, string background)
    {
        if (isCredits)
            Make("Game Camera", 0, 0).AddComponent<Camera>().orthographicSize = 120;
        Make(background, 0, 0).AddComponent<SpriteRenderer>();
        var progress = Make("Progress", 0, 0);
        AddText(progress);
        progress.AddComponent<ProgressManager>().isCredits = isCredits;
    }

    static void BuildMain()
    {
        // The player is tagged Player on layer 10. Its Interaction Detector child is also tagged
        // Player but sits on layer 9, which the enemy's sight ray passes, and is a trigger of
        // radius 20.
        var player = Make("Player", 0, 0, null, "Player", PlayerLayer);
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>();
        Collider(player, 6, false);
        Make("Death Sound", 0, 0, player.transform).AddComponent<AudioSource>().clip = Clip("death");
        var detector = Make("Interaction Detector", 0, 0, player.transform, "Player", SightlessLayer);
        Collider(detector, 20, true);
        // A new hook prefab, kept out of the scene, is built each time Main is built. The Hook
        // Sound child is handed over as a GameObject.
        player.AddComponent<PlayerController>().With("hookPrefab", HookPrefab()).With("movementSpeed", 60f).With("turnSpeed", 10f)
            .With("interactor", detector.AddComponent<InteractionDetector>()).With("hookSoundHelper", Make("Hook Sound", 0, 0, player.transform));

        // The flashlight starts loose at (8, 3), beside the player at the origin, and is not the
        // player's child.
        var flashlight = Make("Flashlight", 8, 3);
        flashlight.AddComponent<AudioSource>();
        Make("Flashlight Sprite", 8, 3, flashlight.transform).AddComponent<SpriteRenderer>();
        Make("Light Cone", 8, 3, flashlight.transform).AddComponent<SpriteRenderer>();
        flashlight.AddComponent<FlashlightController>().With("normalSprite", Sprite("flashlight")).With("hightlighedSprite", Sprite("flashlight highlighted"))
            .With("flickerSoundFX", new[] { Clip("flicker 1"), Clip("flicker 2") })
            .With("minimalTimeOn", 0.5f).With("maximalTimeOn", 3f).With("minimalTimeOff", 0.05f).With("maximalTimeOff", 0.2f);

        var gameCamera = Make("Game Camera", 0, 0);
        gameCamera.AddComponent<Camera>().orthographicSize = 120;
        gameCamera.AddComponent<CameraController>().target = player.transform;

        // The chamber title is a trigger of radius 16 on layer 9, so the enemy's sight ray passes
        // it.
        var title = Make("Chamber 1 Title", 0, 0, null, "Untagged", SightlessLayer);
        Collider(title, 16, true);
        AddText(title);
        title.AddComponent<ChamberTitleRenderer>().With("number", 1).With("backgroundSprite", new Texture2D(320, 64));

        var door = Make("Door", 100, 0);
        Collider(door, 8, false);
        door.AddComponent<FuncVisibleDoor>().With("visualRepresentation", door.AddComponent<SpriteRenderer>())
            .With("doorOpenSprite", Sprite("door open")).With("doorClosedSprite", Sprite("door closed"))
            .With("openSound", Clip("door open")).With("closeSound", Clip("door close"));

        var button = Make("Button", 40, 16);
        Collider(button, 4, false);
        button.AddComponent<FuncInteractableButton>().With("visualRepresentation", button.AddComponent<SpriteRenderer>())
            .With("glowRepresentation", Make("Button Glow", 40, 16, button.transform).AddComponent<SpriteRenderer>())
            .With("buttonActiveSprite", Sprite("button on")).With("buttonInactiveSprite", Sprite("button off"))
            .With("glowActiveSprite", Sprite("glow on")).With("glowInactiveSprite", Sprite("glow off"))
            .With("turnOnSound", Clip("button on")).With("turnOffSound", Clip("button off"));
        // The links sit on the button because FireOutput looks for a SignalProcessor on the firing
        // object. The button's OnTurnOn output calls the door's OpenDoor input, and OnTurnOff
        // calls CloseDoor.
        var signals = button.AddComponent<SignalProcessor>();
        signals.links.Add(new SignalLink { output = "OnTurnOn", target = door, input = "OpenDoor" });
        signals.links.Add(new SignalLink { output = "OnTurnOff", target = door, input = "CloseDoor" });

        Collider(Make("Wall", 0, 100, null, "Hookable"), 10, false);
        var crate = Make("Crate", -100, 0, null, "Pullable");
        Collider(crate, 6, false);
        crate.AddComponent<FuncMoveable>().With("pullSpeed", 1f);

        var enemy = Make("Enemy", 200, 150);
        enemy.AddComponent<Animator>();
        Collider(enemy, 6, false);
        enemy.AddComponent<EnemyController>().With("movementSpeed", 30f).With("chargingSpeed", 40f);

        var pit = Make("Pit", 0, -60, null, "Untagged", SightlessLayer);
        Collider(pit, 10, true);
        pit.AddComponent<ContactPlayerKiller>();

        var exit = Make("Exit", 160, 0, null, "Untagged", SightlessLayer);
        Collider(exit, 10, true);
        exit.AddComponent<SceneWarper>();
    }

    /// <summary>
    /// The chain link is made an asset first, while the arguments are evaluated, and the hook after
    /// its components are set. KeepAsAsset takes each out of the scene list, and the hook's layer 8
    /// keeps it from colliding with the player.
    /// </summary>
    static GameObject HookPrefab()
    {
        var chainLink = new GameObject("Chain Link");
        chainLink.AddComponent<SpriteRenderer>();
        var hook = new GameObject("Hook") { layer = HookLayer };
        hook.AddComponent<Rigidbody2D>();
        Collider(hook, 2, false);
        hook.AddComponent<HookController>().With("chainElementPrefab", chainLink.KeepAsAsset()).With("movementSpeed", 5f).With("numChainElements", 8)
            .With("range", 200f).With("hookingSpeed", 10f).With("pullingSpeed", 1f)
            .With("hookHitSound", Clip("hook hit")).With("hookBreakSound", Clip("hook break"))
            .With("hookExtendingSound", hook.AddComponent<AudioSource>()).With("hookRetractingSound", hook.AddComponent<AudioSource>());
        return hook.KeepAsAsset();
    }
}
