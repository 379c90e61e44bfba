// The engine's part, which the engine stand-in leaves to its caller: makes in code the scene that the
// game's scripts look up, feeds the device's input from typed lines, and runs frames of 1/60 s.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Example
{
    const string Help = "commands: tilt X | point X Y | fire | click NAME | run N";
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

    public static void Main(string[] args)
    {
        // Width and height are read only when at least two arguments come, so one argument alone
        // still builds 1920x1080, while "1024 768" builds a 1024x768 screen.
        Build(args.Length > 1 ? int.Parse(args[0]) : 1920, args.Length > 1 ? int.Parse(args[1]) : 1080);
        Console.WriteLine(Status());
        string line;
        // Application.Quit sets Engine.quit, which is checked before the next read. With the input
        // "click Quit" then "run 1", two lines print (the first status and the click's status),
        // and "run 1" is never read.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Command(line));
        }
    }

    /// <summary>The scene on a screen of the given size, after its first frame.</summary>
    public static void Build(int width, int height)
    {
        // float.Parse and the status formatting both use the current culture, so the invariant
        // culture makes "0.5" parse and dots print on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Every GameObject constructor adds itself to Engine.scene, so the scene, time and input
        // are reset before anything is made; the tests rebuild this way before each test.
        Engine.Clear();
        Screen.width = width;
        Screen.height = height;

        var camera = Make("Main Camera", "MainCamera", 0f, 0f, false);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CamAspect>();

        // The platform is 6 by 1 at (-5, -3), so it spans x -8 to -2 with its top at -2.5. It has
        // no body, so the engine never moves it. The player, 2 high at y -1.5, starts with its
        // bottom on that top. Status reports this AudioSource's volume as the music volume.
        var platform = Make("Platform", null, -5f, -3f, false);
        Box(platform, 6f, 1f);
        platform.AddComponent<AudioSource>();

        // Prefabs leave the scene, so the physics step, Start and Update skip them, and only their
        // instantiated copies take part.
        var blood = Make("Blood", "Particle", 0f, 0f, true);
        blood.AddComponent<BloodParct>();
        blood.AddComponent<SpriteRenderer>();
        Body(blood, 0.001f);
        Box(blood, 0.1f, 0.1f);

        var spawn = Make("AlienSpawn", null, 4f, 2f, false).AddComponent<ObjectDuplicate>();
        spawn.Alien = Alien("Alien", blood);
        spawn.Alien2 = Alien("Alien2", blood);
        spawn.AlienDetails = spawn.transform;
        // Curves here are straight lines. For example, spawncurve at 2.5 gives 3 + (0.5 - 3) × 2.5
        // / 5 = 1.75, and both curves hold their last value past 5.
        spawn.alscurve = new AnimationCurve(new Keyframe(0f, 0.3f), new Keyframe(5f, 1f));
        spawn.spawncurve = new AnimationCurve(new Keyframe(0f, 3f), new Keyframe(5f, 0.5f));

        var settings = Make("SettingsUI", null, 0f, 0f, false);
        // The settings canvas starts disabled, which Status reports as hidden.
        settings.AddComponent<Canvas>().enabled = false;
        var ops = settings.AddComponent<SettingsOps>();

        var bullet = Make("Bullet", "bullet", 0f, 0f, true);
        bullet.AddComponent<ShotBehaviour>().force = 120f;
        Body(bullet, 0.1f);
        Box(bullet, 0.5f, 0.5f);
        bullet.AddComponent<TrailRenderer>();

        var player = Make("Player", "Player", -6f, -1.5f, true);
        var move = player.AddComponent<ActionMove>();
        move.bullet = bullet;
        move.Xmin = -7.5f;
        move.Xmax = -2.5f;
        move.speed = 4f;
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>().size = new Vector2(1.6f, 2f);
        player.AddComponent<AudioSource>();
        Box(player, 1f, 2f);
        Body(player, 1f);
        // The scene holds only this copy; player and move still name the prefab, which stays
        // outside the scene. The copy's components are memberwise clones, so its ActionMove refers
        // to the same bullet prefab.
        UnityEngine.Object.Instantiate(player, player.transform.position, player.transform.rotation);

        Make("Cursor", "CursorTag", 0f, 0f, false).AddComponent<CursorScript>().xmaxk = 8f;
        var score = Make("Score", null, 0f, 5f, false);
        score.AddComponent<Text>();
        score.AddComponent<ScorTText>();
        var text = Make("Text", "Couldgetads", 0f, 4f, false);
        text.AddComponent<Text>();
        text.AddComponent<ScorTText>().adtimer = 3f;

        // Each item shows at ymax while it slides by its dirnp2 > 0, and hides at ymin.
        var menu = new Dictionary<string, TextUIBehave>();
        foreach (var (name, dirnp2) in new[] { ("Play", 10), ("PlayAgain", -10), ("Settings", 10), ("Quit", 10) })
        {
            var item = Make(name, null, 0f, 0f, false);
            // Adding a RectTransform replaces the Transform, so this position is the item's own: 3
            // for items that slide by +10, and -3 for PlayAgain.
            item.AddComponent<RectTransform>().position = new Vector3(0f, dirnp2 > 0 ? 3f : -3f);
            var ui = menu[name] = item.AddComponent<TextUIBehave>();
            ui.dirnp1 = -dirnp2;
            ui.dirnp2 = dirnp2;
            ui.ymin = -3f;
            ui.ymax = 3f;
            // Action is the player prefab, not the copy in the scene.
            ui.Action = player;
        }

        foreach (var (name, across, high) in new[] { ("Boundary", 24f, 14f), ("1stlayerboundary", 18f, 10f) })
        {
            var boundary = Make(name, null, 0f, 0f, false);
            // Both boxes are centred on (0, 0): the outer one spans x ±12 and y ±7, the inner one
            // x ±9 and y ±5. As triggers they push nothing, and having no body they are tested
            // only against objects that have one.
            Box(boundary, across, high).isTrigger = true;
            boundary.AddComponent<Boundarydestroy>();
        }
        foreach (var name in new[] { "AirParticule Stimuli", "AirParticule" })
        {
            var air = Make(name, null, 0f, 0f, false);
            air.AddComponent<ParticleSystem>();
            air.AddComponent<AirParticuleSpeed>();
        }

        // The dictionary is static and outlives a Build; clearing it drops handlers bound to the
        // previous scene's components.
        buttons.Clear();
        buttons["Play"] = menu["Play"].OnClick1;
        buttons["PlayAgain"] = menu["PlayAgain"].OnClickAgain;
        buttons["Settings"] = menu["Settings"].OnCLickSettings;
        buttons["Quit"] = menu["Quit"].Quit;
        buttons["Blood"] = ops.ChangeBlood;
        buttons["Wind"] = ops.ChangeWind;
        buttons["Music"] = ops.ChangeMusic;
        buttons["SFX"] = ops.ChangeSFX;
        buttons["Exit"] = ops.OnClickExit;
        // This frame runs Start on every behaviour in the scene, so the first command finds them
        // set up.
        Engine.Frame(1f / 60f);
    }

    /// <summary>Carries out one typed line and tells what a player sees after it.</summary>
    public static string Command(string line)
    {
        // Runs of spaces count as one gap. An empty line has no first word, falls to the default
        // case and returns Help.
        var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "tilt":
                    // Input is static, so the tilt holds until the next tilt command; only x is
                    // set.
                    Input.acceleration = new Vector3(float.Parse(words[1]), 0f);
                    break;
                case "point":
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]));
                    break;
                case "fire":
                    // Engine.Frame clears fire1 at its end, so each fire command is one press,
                    // seen for one frame.
                    Input.fire1 = true;
                    Engine.Frame(1f / 60f);
                    break;
                // The filter reads words[1] inside the try, so a bare "click" is caught and
                // returns Help, just like an unknown name.
                case "click" when buttons.ContainsKey(words[1]):
                    buttons[words[1]]();
                    break;
                case "run":
                    // Each frame is 1/60 s, so "run 60" moves Time.time on by 1. A zero or
                    // negative count runs nothing but still reports the status.
                    for (int frames = int.Parse(words[1]); frames > 0; frames--)
                    {
                        Engine.Frame(1f / 60f);
                    }
                    break;
                default:
                    return Help;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return Help;
        }
        return Status();
    }

    static string Status()
    {
        var player = GameObject.FindGameObjectWithTag("Player");
        // An alien counts as alive while its collider is solid; Mob objects whose collider has
        // become a trigger are reported as dead.
        var aliens = Tagged("Mob").Where(a => !a.GetComponent<Collider2D>().isTrigger).ToList();
        var settings = GameObject.Find("SettingsUI");
        var flags = settings.GetComponent<SettingsOps>();
        var air = GameObject.Find("AirParticule Stimuli").GetComponent<ParticleSystem>().main;
        var view = Camera.main.rect;
        return string.Join(" | ",
            $"t {Time.time:0.00}",
            player == null ? "player gone" : $"player {At(player)} {(player.GetComponent<Animator>().GetInteger("IsWalking?") == 1 ? "walking" : "standing")} facing {(player.GetComponent<SpriteRenderer>().flipX ? "left" : "right")}",
            $"cursor {At(GameObject.FindGameObjectWithTag("CursorTag"))}",
            $"aliens {aliens.Count} {string.Join(" ", aliens.Select(At))} dead {Tagged("Mob").Count - aliens.Count}",
            $"bullets {Tagged("bullet").Count}",
            $"blood {Tagged("Particle").Count}",
            $"Score \"{GameObject.Find("Score").GetComponent<Text>().text}\" Text \"{GameObject.Find("Text").GetComponent<Text>().text}\"",
            $"settings {(settings.GetComponent<Canvas>().enabled ? "shown" : "hidden")} blood {flags.isblood} wind {flags.iswind} music {flags.ismusic} sfx {flags.issfx}",
            $"music volume {GameObject.Find("Platform").GetComponent<AudioSource>().volume}",
            $"air speed {air.startSpeed:0.00} lifetime {air.startLifetime}",
            $"viewport {view.x:0.###} {view.y:0.###} {view.width:0.###} {view.height:0.###}",
            $"PlayAgain y {GameObject.Find("PlayAgain").transform.position.y:0.00}");
    }

    /// <summary>
    /// Only Engine.scene is searched, so prefabs are never counted.
    /// </summary>
    static List<GameObject> Tagged(string tag)
    {
        return Engine.scene.Where(o => o.tag == tag).ToList();
    }

    static string At(GameObject o)
    {
        return $"({o.transform.position.x:0.00}, {o.transform.position.y:0.00})";
    }

    /// <summary>A prefab stays out of the scene until it is instantiated.</summary>
    static GameObject Make(string name, string tag, float x, float y, bool prefab)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.position = new Vector3(x, y);
        if (prefab)
        {
            Engine.scene.Remove(o);
        }
        return o;
    }

    static GameObject Alien(string name, GameObject blood)
    {
        // Alien prefabs are tagged Mob, have mass 1 and take a capsule as their only collider,
        // which is the one GetComponent<Collider2D> finds.
        var alien = Make(name, "Mob", 0f, 0f, true);
        alien.AddComponent<AlienBehaviour>().blood = blood;
        Body(alien, 1f);
        alien.AddComponent<CapsuleCollider2D>();
        return alien;
    }

    static BoxCollider2D Box(GameObject o, float width, float height)
    {
        // The collider is returned so that a caller can make it a trigger.
        var collider = o.AddComponent<BoxCollider2D>();
        collider.size = new Vector2(width, height);
        return collider;
    }

    static void Body(GameObject o, float mass)
    {
        // gravityScale stays at its default of 1.
        o.AddComponent<Rigidbody2D>().mass = mass;
    }
}
