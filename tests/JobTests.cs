/*
 * Builds the example's scene before each test and plays it as a player would, through
 * Example.Command's typed lines. Each test then checks positions, animation flags, texts, settings
 * and which objects remain in Engine.scene. Helpers turn seconds into frame counts and world
 * points into screen pixels, and they look objects up by name or tag on every use, since each
 * Build makes new objects. Some tests reach a state sooner by setting the spawner's or the ad
 * script's public fields, instantiating prefabs, or calling Engine.Frame with longer steps.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of ../shared/jobs.md, through the example's scene, its typed commands and frames.
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts from a freshly built
    /// 1920x1080 scene that has already run one frame.
    /// </summary>
    public JobTests()
    {
        Example.Build(1920, 1080);
    }

    static string Do(string line) => Example.Command(line);
    /// <summary>
    /// Seconds become whole frames of 1/60 s: 0.5 runs 30 frames and 1.9 runs 114.
    /// </summary>
    static void Run(float seconds) => Do($"run {Mathf.RoundToInt(seconds * 60f)}");
    // On 1920x1080 the camera shows 108 pixels a unit around (0, 0).
    static void Point(float x, float y) => Do($"point {960f + 108f * x} {540f + 108f * y}");
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    /// <summary>
    /// An Animator value that was never set reads 0, so a player that has never walked counts as
    /// standing.
    /// </summary>
    static bool Walking => Player.GetComponent<Animator>().GetInteger("IsWalking?") == 1;
    static ObjectDuplicate Spawner => GameObject.Find("AlienSpawn").GetComponent<ObjectDuplicate>();
    static ScorTText Ads => GameObject.FindGameObjectWithTag("Couldgetads").GetComponent<ScorTText>();
    static string Shown(string name) => GameObject.Find(name).GetComponent<Text>().text;
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    static GameObject[] Aliens => Tagged("Mob").Where(a => !a.GetComponent<Collider2D>().isTrigger).ToArray();

    /// <summary>
    /// Copies the blood prefab held by the Alien prefab's AlienBehaviour, parented to the camera,
    /// which is in the scene.
    /// </summary>
    static GameObject Blood(float x, float y) => UnityEngine.Object.Instantiate(Spawner.Alien.GetComponent<AlienBehaviour>().blood,
        new Vector3(x, y), new Quaternion(), GameObject.Find("Main Camera").transform);

    static void Die()
    {
        // This is far below the Boundary's bottom at y -7, so the next frame finds the player
        // outside both trigger boxes and sends OnTriggerExit2D.
        Player.transform.position = new Vector3(0f, -20f);
        Do("run 1");
    }

    static GameObject WaitForAlien(float x)
    {
        // The wait lasts at most 900 frames, which is 15 s. If no living alien has reached x by
        // then, First throws and the test fails.
        for (int i = 0; i < 900 && !Aliens.Any(a => a.transform.position.x <= x); i++)
        {
            Do("run 1");
        }
        return Aliens.First(a => a.transform.position.x <= x);
    }

    // Aims at an alien over the platform and fires: the alien, and the points of the frame it died in.
    static (GameObject, int) ShootAnAlien()
    {
        var alien = WaitForAlien(-2.5f);
        Point(alien.transform.position.x, alien.transform.position.y);
        Do("fire");
        int score = Spawner.score;
        // The score is read before each frame, so the difference is the points from the frame in
        // which the alien's collider became a trigger. If 60 frames pass with no kill, it is only
        // one frame's points.
        for (int i = 0; i < 60 && !alien.GetComponent<Collider2D>().isTrigger; i++)
        {
            score = Spawner.score;
            Do("run 1");
        }
        return (alien, Spawner.score - score);
    }

    [Fact]
    public void TiltWalksAtSpeedFacingTheTilt()
    {
        // Starting from x -6, 0.5 s at speed 4 gives -4, so a tilt of 0.5 already walks at full
        // speed.
        Do("tilt 0.5");
        Run(0.5f);
        Assert.Equal(-4f, Player.transform.position.x, 0.01);
        Assert.True(Walking);
        Assert.False(Player.GetComponent<SpriteRenderer>().flipX);
        Do("tilt -0.5");
        Do("run 1");
        Assert.True(Player.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void TiltInTheDeadZoneStandsAndWalkingStopsAtXmax()
    {
        Do("tilt 0.09");
        Run(0.5f);
        // Inside the dead zone the player stays at -6. Tilt 1 for 2 s would carry it to +2, but it
        // stops at Xmax, -2.5.
        Assert.Equal(-6f, Player.transform.position.x, 0.001);
        Assert.False(Walking);
        Do("tilt 1");
        Run(2f);
        Assert.Equal(-2.5f, Player.transform.position.x, 0.001);
    }

    [Fact]
    public void TouchingAnAlienFreezesThePlayerUntil2SecondsAfter()
    {
        Do("click Play");
        Do("tilt 1");
        // An alien kept away stands first in the scene, before the one that touches the player.
        var away = UnityEngine.Object.Instantiate(Spawner.Alien, new Vector3(), new Quaternion());
        // Runs up to 900 frames until some alien touches the player's box, putting the kept alien
        // back at (8, 5) every frame.
        for (int i = 0; i < 900 && !Aliens.Any(a => a.GetComponent<Collider2D>().IsTouching(Player.GetComponent<BoxCollider2D>())); i++)
        {
            away.transform.position = new Vector3(8f, 5f);
            Do("run 1");
        }
        Do("run 1");
        Assert.False(Walking);
        foreach (var alien in Tagged("Mob"))
        {
            UnityEngine.Object.Destroy(alien);
        }
        // With every alien gone, the player is still frozen at 1.9 s and walking again by 2.1 s.
        Run(1.9f);
        Assert.False(Walking);
        Run(0.2f);
        Assert.True(Walking);
    }

    [Fact]
    public void FireShootsABulletTowardTheCursorThatThePlatformStops()
    {
        // This sends pixel (528, 216). It maps back to x = (528 / 1920 × 2 - 1) × 5 × 1920 / 1080
        // = -4 and y = (216 / 1080 × 2 - 1) × 5 = -3, a point on the platform's top.
        Point(-4f, -3f);
        Do("fire");
        Assert.True(Player.GetComponent<AudioSource>().isPlaying);
        Assert.Single(Tagged("bullet"));
        Run(0.2f);
        Assert.Empty(Tagged("bullet"));

        Point(-2f, 1.5f);
        Do("fire");
        var bullet = Tagged("bullet").Single();
        // The bullet starts at x -5, which is 3 left of the aim point, so the 45° heading expected
        // next means it also starts 3 below it.
        Assert.Equal(-5f, bullet.transform.position.x, 0.001);
        Do("run 1");
        Assert.Equal(45f, bullet.transform.rotation.eulerAngles.z, 0.1);
        // The expected speed of 20 equals 120 / 0.1 / 60, the force on the bullet's 0.1 mass over
        // one 1/60 s step; at 45° the x part is 20 / √2.
        Assert.Equal(20f / Mathf.Sqrt(2f), bullet.GetComponent<Rigidbody2D>().velocity.x, 0.05);
    }

    [Fact]
    public void TheCursorFollowsThePointerRightOfThePlayerUpToXmaxk()
    {
        // A pointer x of 1 passes unchanged, -8 is held at -5.75 to the right of the player at -6,
        // and 8.8 is capped at xmaxk, 8. Each time y follows the pointer.
        foreach (var (x, expected) in new[] { (1f, 1f), (-8f, -5.75f), (8.8f, 8f) })
        {
            Point(x, 2f);
            Do("run 1");
            var cursor = GameObject.FindGameObjectWithTag("CursorTag").transform.position;
            Assert.Equal(expected, cursor.x, 0.01);
            Assert.Equal(2f, cursor.y, 0.01);
        }
    }

    [Fact]
    public void PlayStartsARoundWhereAliensComeAtTheCurvesPaceAndSpeed()
    {
        Do("click Play");
        Run(2.9f);
        Assert.Empty(Aliens);
        // 290 points after 174 frames means 100 points for each second of play.
        Assert.Equal(290, Spawner.score);
        Run(0.2f);
        var alien = Aliens.Single();
        Assert.Equal("Alien", alien.name);
        Vector2 from = alien.transform.position;
        Run(0.5f);
        Vector2 moved = alien.transform.position - (Vector3)from;
        // In 30 frames an alien covers alienspeed × 0.5, whatever direction it goes.
        Assert.Equal(Spawner.alienspeed * 0.5f, Mathf.Sqrt(moved.x * moved.x + moved.y * moved.y), 0.01);
    }

    [Fact]
    public void Alien2ComesPast150000PointsAndBothKindsPast250000()
    {
        Do("click Play");
        foreach (var (score, kinds) in new[] { (0, "Alien"), (160000, "Alien2"), (260000, "Alien Alien2") })
        {
            // Each pass sets the score directly, then runs 300 frames of 0.25 s (75 s), destroying
            // every alien as it appears, so only the names that spawn are gathered. The sorted set
            // makes both kinds read "Alien Alien2".
            Spawner.score = score;
            var seen = new System.Collections.Generic.SortedSet<string>();
            for (int i = 0; i < 300; i++)
            {
                Engine.Frame(0.25f);
                foreach (var alien in Tagged("Mob"))
                {
                    seen.Add(alien.name);
                    UnityEngine.Object.Destroy(alien);
                }
            }
            Assert.Equal(kinds, string.Join(" ", seen));
        }
    }

    [Fact]
    public void AnAlienHeadsWhereThePlayerStoodAndAShotKillsIt()
    {
        Do("click Play");
        var alien = WaitForAlien(3.9f);
        var stood = Player.transform.position;
        Do("tilt -1");
        Run(0.5f);
        Do("tilt 0");
        Vector2 from = alien.transform.position;
        Do("run 1");
        Vector2 step = alien.transform.position - (Vector3)from, ahead = stood - (Vector3)from;
        // A zero cross product means the step runs parallel to the line from the alien to where
        // the player stood, even though the player has since walked away.
        Assert.Equal(0f, step.x * ahead.y - step.y * ahead.x, 0.001);

        var (shot, gained) = ShootAnAlien();
        // The range is 1000 for the kill plus the 1 or 2 points that any frame brings.
        Assert.InRange(gained, 1001, 1002);
        Run(1f);
        // As a trigger, the dead alien is no longer pushed by the platform, so it falls past the
        // platform's bottom at -3.5.
        Assert.True(shot.transform.position.y < -3.5f);
        Assert.NotEmpty(Tagged("Particle"));
    }

    [Fact]
    public void OnlyASlowedBulletKills()
    {
        Do("click Play");
        var alien = WaitForAlien(3.5f);
        // The bullet is made at (0, 4) and given one frame for Start before its velocity is set.
        var bullet = UnityEngine.Object.Instantiate(Player.GetComponent<ActionMove>().bullet, new Vector3(0f, 4f), new Quaternion());
        Do("run 1");
        var body = bullet.GetComponent<Rigidbody2D>();
        body.velocity = new Vector2(20f, 0f);
        foreach (var kills in new[] { false, true })
        {
            // Under the alien, just touching it: the push is along y and leaves the bullet's speed along x.
            bullet.transform.position = alien.transform.position - new Vector3(0f, alien.transform.localScale.y / 2f + 0.2f);
            int score = Spawner.score;
            Do("run 1");
            Assert.Equal(kills, alien.GetComponent<Collider2D>().isTrigger);
            Assert.InRange(Spawner.score - score, kills ? 1001 : 1, kills ? 1002 : 2);
            // The first pass leaves the alien alive and the bullet at 0.02 along x. At that speed
            // the second pass kills, and the bullet's x speed becomes 0.
            Assert.Equal(kills ? 0f : 0.02f, body.velocity.x, 0.001);
            // Moving the bullet out of touch for a frame ends the contact, so the next placement
            // counts as a new OnCollisionEnter2D.
            bullet.transform.position += new Vector3(0f, -1f);
            Do("run 1");
        }
    }

    [Fact]
    public void BloodDropsAreGreenPointAlongTheirFlightAndLast180Frames()
    {
        Do("click Play");
        // A 0.1 box at y -2.45 has its bottom on the platform's top at -2.5, so this drop rests
        // there.
        var resting = Blood(-3.75f, -2.45f);
        var flying = Blood(0f, 0f);
        Do("run 1");
        var color = flying.GetComponent<SpriteRenderer>().color;
        Assert.Equal((0f, 255f, 0f, 255f), (color.r, color.g, color.b, color.a));
        Do("run 1");
        var velocity = flying.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(Mathf.Atan2(-velocity.x, velocity.y) * (180 / Mathf.PI) + 180, flying.transform.rotation.eulerAngles.z, 0.01);
        // Frames 1 and 2 plus 177 more make 179 with the drop still in the scene; it leaves in the
        // 180th.
        Do("run 177");
        Assert.Contains(resting, Engine.scene);
        Do("run 1");
        Assert.DoesNotContain(resting, Engine.scene);
    }

    [Fact]
    public void TheOuterBoundaryDestroysAllAnd1stlayerboundaryOnlyParticles()
    {
        Do("click Play");
        var player = Player;
        // At x 0 the player is past the platform's right end at -2, so it falls freely.
        player.transform.position = new Vector3(0f, 2f);
        var drop = Blood(1f, 4f);
        for (int i = 0; i < 120 && Engine.scene.Contains(drop); i++)
        {
            Do("run 1");
        }
        Assert.Contains(player, Engine.scene);
        // Below y -6 the player's top is under -5, so it has left the inner box too, yet it stays
        // in the scene; only leaving the outer box at y -7 removes it.
        Assert.True(drop.transform.position.y < -5f && player.transform.position.y < -6f);
        Run(0.5f);
        Assert.DoesNotContain(player, Engine.scene);
        Assert.Equal("", Shown("Score"));
    }

    [Fact]
    public void TheScoreShowsInARoundAndTheFinalScoreOrAnAdAfterDeath()
    {
        Do("click Play");
        Run(1f);
        Assert.Equal(Spawner.score.ToString(), Shown("Score"));
        Die();
        Do("run 1");
        Assert.Equal("", Shown("Score"));
        // Either the final score or the ad notice shows; which one depends on a chance the test
        // does not fix.
        Assert.Contains(Shown("Text"), new[] { Spawner.score.ToString(), "Ad incoming..." });
    }

    [Fact]
    public void AnAdCountdownHoldsPlayAgainAndEndsInOneAskForAnAd()
    {
        Do("click Play");
        // With adprob set to 3, the test expects the ad notice for certain.
        Ads.adprob = 3;
        Die();
        Do("run 1");
        Assert.Equal("Ad incoming...", Shown("Text"));
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        Do("click PlayAgain");
        // At 2.9 s of the 3 s countdown there is still no player and no ad has been asked for; 0.2
        // s later exactly one line has been written.
        Run(Ads.adtimer - 0.1f);
        Assert.Null(Player);
        Assert.Equal("", output.ToString());
        Run(0.2f);
        Console.SetOut(console);
        Assert.Single(output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
        Assert.Equal(Spawner.score.ToString(), Shown("Text"));
        Do("click PlayAgain");
        Assert.NotNull(Player);
    }

    [Fact]
    public void PlayAgainOnlyAfterDeathEndsTheRoundAndBringsANewPlayer()
    {
        Do("click Play");
        Run(3.2f);
        Blood(-3.75f, -2.45f);
        Do("click PlayAgain");
        Assert.True(Spawner.game);
        // With adprob set to 5, the test expects no ad, so PlayAgain acts at once.
        Ads.adprob = 5;
        Die();
        Do("click PlayAgain");
        Do("run 1");
        Assert.False(Spawner.game);
        Assert.Empty(Tagged("Mob"));
        Assert.Empty(Tagged("Particle"));
        Assert.Equal(-6f, Player.transform.position.x);
    }

    [Fact]
    public void MenuItemsSlideOutForARoundAndPlayAgainSlidesInAfterDeath()
    {
        (float, float) Heights() => (GameObject.Find("Play").transform.position.y, GameObject.Find("PlayAgain").transform.position.y);
        Assert.Equal((3f, -3f), Heights());
        Do("click Play");
        Run(1f);
        Assert.Equal((-3f, -3f), Heights());
        Ads.adprob = 5;
        Die();
        Run(1f);
        Assert.Equal((-3f, 3f), Heights());
        Do("click PlayAgain");
        Run(1f);
        Assert.Equal((3f, -3f), Heights());
    }

    [Fact]
    public void SettingsShowTheCanvasFlipTheFlagsAndSteerMusicSoundAndBlood()
    {
        var settings = GameObject.Find("SettingsUI");
        var flags = settings.GetComponent<SettingsOps>();
        Do("click Settings");
        Assert.True(settings.GetComponent<Canvas>().enabled);
        foreach (var button in new[] { "Blood", "Wind", "Music", "SFX" })
        {
            Do("click " + button);
        }
        // Each of the four buttons flips its flag from true to false.
        Assert.Equal((false, false, false, false), (flags.isblood, flags.iswind, flags.ismusic, flags.issfx));
        Do("click Exit");
        Assert.False(settings.GetComponent<Canvas>().enabled);
        Do("fire");
        // With music and sound turned off, the platform's volume is 0 and a shot plays no sound.
        Assert.Equal(0f, GameObject.Find("Platform").GetComponent<AudioSource>().volume);
        Assert.False(Player.GetComponent<AudioSource>().isPlaying);
        Do("click Play");
        var (alien, _) = ShootAnAlien();
        Run(0.5f);
        Assert.True(alien.GetComponent<Collider2D>().isTrigger);
        // With blood turned off, a kill leaves no drops.
        Assert.Empty(Tagged("Particle"));
    }

    [Fact]
    public void AirParticlesFollowTheAlienSpeedAndWindOffGivesThemNoLifetime()
    {
        Do("click Play");
        Run(5f);
        var stimuli = GameObject.Find("AirParticule Stimuli").GetComponent<ParticleSystem>();
        var other = GameObject.Find("AirParticule").GetComponent<ParticleSystem>();
        Assert.Equal(Spawner.alienspeed, stimuli.main.startSpeed);
        Assert.Equal(-Spawner.alienspeed, stimuli.emission.rateOverDistance);
        Assert.Equal(Spawner.alienspeed / 2, other.main.startSpeed);
        // The wind starts on with a lifetime of 5; turning it off sets 0 within one frame.
        Assert.Equal(5f, stimuli.main.startLifetime);
        Do("click Wind");
        Do("run 1");
        Assert.Equal(0f, stimuli.main.startLifetime);
    }

    /// <summary>
    /// 1024x768 is 4:3, so the full width gives a 16:9 height of 576 px, 0.75 of the screen,
    /// centred with 0.125 above and below. 2560x1080 keeps the full height and uses 1920 px, 0.75
    /// of the width, starting at x 0.125.
    /// </summary>
    [Theory]
    [InlineData(1024, 768, 0f, 0.125f, 1f, 0.75f)]
    [InlineData(2560, 1080, 0.125f, 0f, 0.75f, 1f)]
    [InlineData(1920, 1080, 0f, 0f, 1f, 1f)]
    public void TheViewportKeeps16By9(int width, int height, float x, float y, float across, float high)
    {
        Example.Build(width, height);
        var rect = Camera.main.rect;
        Assert.Equal(new[] { x, y, across, high }, new[] { rect.x, rect.y, rect.width, rect.height }, (a, b) => Math.Abs(a - b) < 0.001f);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        var (input, console) = (Console.In, Console.Out);
        var output = new StringWriter();
        // No arguments means 1920x1080. Main reads "click Quit", prints its status and stops
        // before reading "run 1", which gives two lines: the first status and the click's status.
        Console.SetIn(new StringReader("click Quit\nrun 1\n"));
        Console.SetOut(output);
        Example.Main(new string[0]);
        Console.SetIn(input);
        Console.SetOut(console);
        Assert.Equal(2, output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Length);
    }
}
