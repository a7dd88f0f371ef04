using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameJolt.API;
using GameJolt.API.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the scenes that example/ builds, as a player would; each test starts from a freshly
/// loaded scene and a reset engine and Game Jolt stand-in.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The Game Jolt UI singleton: the tests sign in through it and read the notifications it has
    /// collected.
    /// </summary>
    static GameJolt.UI.Manager Window => MonoSingleton<GameJolt.UI.Manager>.Instance;
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every test. It undoes what
    /// earlier tests leave in static state: a paused or slowed time scale, a quit, image effects
    /// switched off, a held button or axis, a moved mouse, a signed-in user, and recorded trophies,
    /// scores, stored values and notifications.
    /// </summary>
    public GameTests()
    {
        Program.Register();
        Time.timeScale = 1;
        Application.isPlaying = true;
        SystemInfo.supportsImageEffects = true;
        Input.leftButton = false;
        Input.axes.Clear();
        Input.mousePosition = new Vector3(640, 360, 0);
        MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser = null;
        Trophies.Unlocked.Clear();
        Scores.Added.Clear();
        DataStore.Values.Clear();
        Window.Notifications.Clear();
    }

    /// <summary>
    /// Loads by build index, then runs two steps before the test looks at the scene. Assertions on
    /// a fresh scene, such as the fade alpha between 0.9 and 0.99, are taken after these two steps.
    /// </summary>
    static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
        Engine.Step();
    }

    /// <summary>
    /// The button is down for exactly one step and released afterwards, so the game sees a single
    /// press. Tests that need a held button set Input.leftButton themselves and keep it set while
    /// frames run.
    /// </summary>
    static void Click()
    {
        Input.leftButton = true;
        Engine.Step();
        Input.leftButton = false;
    }

    /// <summary>
    /// The key is added to Input.keys and one step runs while it is there.
    /// </summary>
    static void Key(KeyCode key)
    {
        Input.keys.Add(key);
        Engine.Step();
    }

    /// <summary>Scene 2, signed in as "tester", the round started.</summary>
    static GameObject Play()
    {
        Load(2);
        Window.SignIn("tester");
        // Sign-in comes before the click because the sign-in window holds back the click that
        // starts play, as the sign-in test asserts.
        Click();
        Engine.Step();
        return Find("Player");
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// FindObjectsOfType skips inactive hierarchies, so this counts only active objects with
    /// exactly this name. Copies are matched through the "(Clone)" suffix that Instantiate adds.
    /// </summary>
    static List<GameObject> All(string name) => UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(go => go.name == name).ToList();
    static T Cam<T>() => Camera.main.GetComponent<T>();
    /// <summary>
    /// The alien prefab of one type; the tests use types 0 to 3.
    /// </summary>
    static GameObject Alien(int type) => Cam<AlienSpawning>().aliens[type];
    /// <summary>
    /// The copy is placed at (x, y, 0) with no rotation and named after the prefab plus "(Clone)".
    /// </summary>
    static GameObject Spawn(GameObject prefab, float x, float y) => UnityEngine.Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
    /// <summary>
    /// Degrees from Atan2 of y over x: (0, 1) gives 90 and (-1, 0) gives 180.
    /// </summary>
    static float Angle(Vector3 v) => Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
    /// <summary>
    /// The angle of the object's local x axis in the world, so an unrotated object aims at 0.
    /// </summary>
    static float Aim(GameObject go) => Angle(go.transform.rotation * new Vector3(1, 0, 0));

    /// <summary>Runs the frames and returns each object that matched after a frame, with where it was first seen.</summary>
    static Dictionary<GameObject, Vector3> Watch(float seconds, Func<GameObject, bool> match)
    {
        var seen = new Dictionary<GameObject, Vector3>();
        // Runs 50 steps for each second asked, so Watch(29, ...) runs 1450 steps and Watch(0.1f,
        // ...) runs 5.
        for (int i = 0; i < seconds * 50; i++)
        {
            Engine.Step();
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => match(t.gameObject)))
            {
                // TryAdd keeps the position from the first frame an object matched. Keys compare
                // by reference, because Object.Equals is reference equality, and destroyed objects
                // stay in the result.
                seen.TryAdd(t.gameObject, t.position);
            }
        }
        return seen;
    }

    [Fact]
    public void MenuClickFadesOutAndLoadsTheNextScene()
    {
        Load(0);
        // Between 0.9 and 0.99 right after loading, so the title starts almost black and fades in.
        Assert.InRange(Cam<FadeInOut>().alpha, 0.9f, 0.99f);
        Program.Run(1);
        Click();
        // The click makes a burst of 10 particles. Afterwards the next scene loads between 2 and
        // 2.5 seconds later.
        Assert.Equal(10, All("Particle(Clone)").Count);
        Program.Run(2);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Program.Run(0.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void FadeToNextSceneLoadsThatSceneAndMinusOneQuits()
    {
        Load(1);
        Cam<FadeInOut>().FadeToNextScene(0);
        Program.Run(2.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.True(Application.isPlaying);
        // A target of -1 ends play: isPlaying becomes false and the active scene stays 0.
        Cam<FadeInOut>().FadeToNextScene(-1);
        Program.Run(2.5f);
        Assert.False(Application.isPlaying);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TitleShowsTheGameWideHighScore()
    {
        // The game-wide value is stored before the load, so the title must read it while starting
        // up.
        DataStore.Set("high_score", "321", false, ok => { });
        Load(0);
        Assert.Equal("321", Find("High Score").GetComponent<Text>().text);
    }

    [Fact]
    public void SignInWindowHoldsPlayBackAndSuccessUnlocksTheTrophy()
    {
        Load(2);
        Assert.True(Window.SignInOpen);
        // While the sign-in window is open, a click leaves the title in place.
        Click();
        Assert.NotNull(Find("Title"));
        Window.SignIn("tester");
        // Signing in unlocks trophy 55209 once, for that user.
        Assert.Equal(("tester", 55209), Assert.Single(Trophies.Unlocked));
        Click();
        Assert.Null(Find("Title"));

        MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser = null;
        Load(2);
        // After an empty-name sign-in the click still starts play. No second trophy appears, and
        // the recorded list is not cleared in between, so the one assertion covers both sign-ins.
        Window.SignIn("");
        Click();
        Assert.Null(Find("Title"));
        Assert.Single(Trophies.Unlocked);
    }

    [Fact]
    public void ClickStartsTheRound()
    {
        Load(2);
        Window.SignIn("tester");
        Click();
        Assert.Null(Find("Title"));
        Assert.All(new[] { "Player", "Score Value", "Round", "Ooze Meter" }, name => Assert.NotNull(Find(name)));
        Assert.Equal(10, All("Particle(Clone)").Count);
        // 0.6 s is the duration that shake codes 3 and above set in the shake test.
        Assert.Equal(0.6f, Cam<CameraShake>().shakeDuration, 3);
        Assert.True(Cam<AlienSpawning>().enabled);
        Assert.False(Cam<StartPlaying>().enabled);
    }

    [Fact]
    public void OneAlienACycleInTheCornersAwayFromThePlayer()
    {
        GameObject player = Play();
        Assert.Equal("Round 1", Find("Round").GetComponent<Text>().text);
        // The first alien appears between 1.3 and 1.5 s into the round.
        Program.Run(1.3f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Program.Run(0.2f);
        Vector3 p = Assert.Single(GameObject.FindGameObjectsWithTag("Enemy")).transform.position;
        // The corner zones: x at most 4 or at least 35, and y at most 4 or at least 22.
        Assert.True((p.x <= 4 || p.x >= 35) && (p.y <= 4 || p.y >= 22));
        Assert.True(Vector2.Distance(p, player.transform.position) >= 4);
        Assert.True(Cam<CameraShake>().shakeDuration > 0.4f);
        // At 2.9 s, one 1.4 s cycle after the first spawn, a second alien has come.
        Program.Run(1.4f);
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Enemy").Length);
    }

    [Fact]
    public void RoundGoesUpAtTheFirstCycleAfterEach30Seconds()
    {
        // After 3 s on the title, no 1.4 s cycle lands in the 30th second.
        foreach (float title in new[] { 2.44f, 3f })
        {
            Load(2);
            Window.SignIn("tester");
            Program.Run(title);
            Click();
            // Keeps contact with an alien from ending the round during the long run.
            Find("Player").GetComponent<PlayerHit>().canDie = false;
            Text round = Find("Round").GetComponent<Text>();
            // Brings the level clock to 29.9 s whatever the title time was. The next 1.5 s then
            // covers one full 1.4 s cycle past 30 s, so the round must change within it.
            Program.Run(29.9f - Time.timeSinceLevelLoad);
            Assert.Equal("Round 1", round.text);
            Assert.False(round.GetComponent<Animator>().GetBool("New Round"));
            Program.Run(1.5f);
            Assert.Equal("Round 2", round.text);
            Assert.True(round.GetComponent<Animator>().GetBool("New Round"));
        }
    }

    [Fact]
    public void RoundsPickTheAlienTypesAndPlaces()
    {
        foreach ((int round, int types) in new[] { (0, 2), (2, 3), (3, 4), (6, 4) })
        {
            GameObject player = Play();
            player.GetComponent<PlayerHit>().canDie = false;
            // Sets the private counter by reflection so a single 29 s watch sees that round's
            // spawns. 29 s stays below the 30 s at which the round next goes up.
            typeof(AlienSpawning).GetField("roundCounter", Private).SetValue(Cam<AlienSpawning>(), round);
            Dictionary<GameObject, Vector3> aliens = Watch(29, go => go.tag == "Enemy");
            // Types are numbered from 0: round 0 draws types 0 and 1, round 2 three types, and
            // rounds 3 and 6 all four.
            Assert.Equal(types - 1, aliens.Keys.Max(a => a.GetComponent<SmallEnemyAI>().enemyType));
            // (20, 13) is the position the tests treat as the player's; no input moves the player
            // here.
            Assert.All(aliens.Values, p => Assert.True(Vector2.Distance(p, new Vector2(20, 13)) >= 4));
            Func<Vector3, bool> corner = p => (p.x <= 4 || p.x >= 35) && (p.y <= 4 || p.y >= 22);
            if (round < 6)
            {
                Assert.All(aliens.Values, p => Assert.True(corner(p)));
            }
            else
            {
                // From round 6 aliens may land anywhere within x 3 to 37 and y 3 to 21, and at
                // least one must land outside the corners.
                Assert.All(aliens.Values, p => Assert.True(p.x >= 3 && p.x <= 37 && p.y >= 3 && p.y <= 21));
                Assert.Contains(aliens.Values, p => !corner(p));
            }
        }
    }

    [Fact]
    public void AxesMoveThePlayerWhoFacesTheMouseWithTheCameraFollowing()
    {
        GameObject player = Play();
        GameObject gun = Find("Gun");
        Input.mousePosition = new Vector3(100, 700, 0);
        Engine.Step();
        // With the mouse high on the screen the gun is drawn at order 0. With it low, after the
        // move, it is drawn at order 2.
        Assert.Equal(0, gun.GetComponent<SpriteRenderer>().sortingOrder);
        Input.mousePosition = new Vector3(100, 100, 0);
        Input.axes["Horizontal"] = -1;
        Program.Run(1);
        // One second with the horizontal axis at -1 ends the player at x 14.
        Assert.Equal(14, player.transform.position.x, 2);
        Assert.False(player.GetComponent<PlayerMovement>().facingRight);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.True(gun.GetComponent<SpriteRenderer>().flipY);
        Assert.Equal(2, gun.GetComponent<SpriteRenderer>().sortingOrder);
        // The gun points from its screen position to the mouse, compared to the nearest degree.
        Assert.Equal(Angle(Input.mousePosition - Camera.main.WorldToScreenPoint(gun.transform.position)), Aim(gun), 0);
        // The camera lags behind the player but has moved left.
        Assert.InRange(Camera.main.transform.position.x, 14.2f, 19.5f);
        Program.Run(2);
        // 7 * 1280 / 720 - 0.11 is about 12.33, so after two more seconds the camera sits between
        // 12.33 and 13.
        Assert.InRange(Camera.main.transform.position.x, 7 * 1280f / 720 - 0.11f, 13);
    }

    [Fact]
    public void ShakeCodesSetAmountAndDurationAndJitterTheCamera()
    {
        Load(2);
        CameraShake shake = Cam<CameraShake>();
        var expected = new[] { (0.05f, 0.2f), (0.1f, 0.3f), (0.08f, 0.2f), (0.1f, 0.6f), (0.1f, 0.6f) };
        foreach (int code in new[] { 0, 1, 2, 3, 7 })
        {
            shake.SetShakePower(code);
            // Code 7 is looked up at index Math.Min(7, 4) = 4, so it must set (0.1, 0.6) like code
            // 3.
            Assert.Equal(expected[Math.Min(code, 4)], (shake.shakeAmount, shake.shakeDuration));
        }
        Engine.Step();
        // One step is enough for the shake to move the camera off (20, 13).
        Assert.NotEqual(new Vector2(20, 13), (Vector2)Camera.main.transform.position);
        Program.Run(0.7f);
        // The last code set 0.6 s, so after 0.7 s the duration has run down to 0.
        Assert.Equal(0, shake.shakeDuration);
    }

    [Fact]
    public void HeldButtonFiresBulletsThatBurstOnWallsOrExpire()
    {
        GameObject player = Play();
        player.GetComponent<PlayerHit>().canDie = false;
        Input.mousePosition = new Vector3(1200, 350, 0);
        Input.leftButton = true;
        // With the button held, a bullet exists by 0.08 s; the mouse at (1200, 350) lies to the
        // player's right.
        Program.Run(0.08f);
        GameObject bullet = Find("Bullet(Clone)");
        Vector3 start = bullet.transform.position;
        Engine.Step();
        // A bullet moves 0.44 units in one step, 22 units a second at 50 steps a second.
        Assert.Equal(0.44f, Vector2.Distance(bullet.transform.position, start), 3);
        Dictionary<GameObject, Vector3> bullets = Watch(1, go => go.name == "Bullet(Clone)");
        Input.leftButton = false;
        // Counts every distinct bullet seen over 1.1 s of watching, 55 steps, including those
        // already gone.
        int shots = bullets.Keys.Union(Watch(0.1f, go => go.name == "Bullet(Clone)").Keys).Count();
        Assert.InRange(shots, 6, 8);
        // Firing right pushes the player left of x 19, and 0.25 s after release the push has
        // stopped.
        Assert.True(player.transform.position.x < 19);
        Program.Run(0.25f);
        Assert.Equal(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        Program.Run(1);
        Assert.Empty(All("Bullet(Clone)"));
        // 10 particles from the round start plus 20 for each bullet that burst. With 7 shots that
        // is 150.
        Assert.Equal(10 + 20 * shots, All("Particle(Clone)").Count);
        // 0.08 is the amount that shake code 2 sets.
        Assert.Equal(0.08f, Cam<CameraShake>().shakeAmount);

        GameObject stray = Spawn(player.GetComponent<PlayerShoot>().bullet, -50, -50);
        // A bullet spawned far from every wall still exists 2.9 s later and is gone by 3.1 s, so
        // it expires in between.
        Program.Run(2.9f);
        Assert.True(stray);
        Program.Run(0.2f);
        Assert.False(stray);
    }

    [Fact]
    public void NewAlienWaitsThenChasesThePlayer()
    {
        Play();
        GameObject alien = Spawn(Alien(2), 26, 13);
        Program.Run(0.4f);
        // For the first 0.4 s the new alien does not move.
        Assert.Equal(26, alien.transform.position.x);
        Program.Run(0.4f);
        // Dividing by 0.28 s turns the distance covered into a speed, checked against type 2's
        // range of 6 to 8. A speed of 7, for example, covers 1.96 units.
        Assert.InRange((26 - alien.transform.position.x) / 0.28f, 6, 8);
        Assert.Equal(13, alien.transform.position.y, 3);
        // The player is to the left, so the alien moving toward it is drawn flipped.
        Assert.True(alien.GetComponent<SpriteRenderer>().flipX);
    }

    [Fact]
    public void AlienSpeedIsDrawnByType()
    {
        Play();
        float[] low = { 2, 4, 6, 2 };
        for (int type = 0; type < 4; type++)
        {
            var ais = Enumerable.Range(0, 20).Select(_ => Spawn(Alien(type), 30, 20).GetComponent<SmallEnemyAI>()).ToList();
            Engine.Step();
            // Each type's speed is drawn from low to low + 2: type 0 from 2 to 4, type 2 from 6 to
            // 8.
            Assert.All(ais, ai => Assert.InRange(ai.speed, low[type], low[type] + 2));
        }
    }

    [Fact]
    public void ShotAlienBleedsScoreAndOozeAndDiesForPoints()
    {
        Play();
        GameObject alien = Spawn(Alien(0), 24, 13);
        Input.mousePosition = Camera.main.WorldToScreenPoint(alien.transform.position);
        Input.leftButton = true;
        Program.Run(0.2f);
        Input.leftButton = false;
        Program.Run(0.04f);
        // Type 0 has 2 health, so 1 means exactly one bullet hit in the 0.2 s of firing.
        Assert.Equal(1, alien.GetComponent<EnemyBulletHit>().health);
        // The hit pushes the alien away from the player, to the right.
        Assert.True(alien.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.Equal(24, All("Enemy Particle(Clone)").Count);
        Assert.InRange(All("Ooze(Clone)").Count, 5, 14);
        Program.Run(0.3f);
        Assert.False(alien);
        Text score = Find("Score Value").GetComponent<Text>();
        Assert.Equal("10", score.text);
        // The score text grows to 56 on points and is back at 52 after 1.5 s.
        Assert.Equal(56, score.fontSize);
        Program.Run(1.5f);
        Assert.Empty(All("Enemy Particle(Clone)"));
        Assert.Equal(52, score.fontSize);
    }

    [Fact]
    public void KillsScoreByTypeAndOnlyAtExactlyZeroHealth()
    {
        Play();
        GameObject bullet = Find("Player").GetComponent<PlayerShoot>().bullet;
        Text score = Find("Score Value").GetComponent<Text>();
        int[] points = { 10, 20, 40, 100 }, health = { 2, 2, 3, 5 };
        int total = 0;
        for (int type = 0; type < 4; type++)
        {
            GameObject alien = Spawn(Alien(type), 30, 20);
            for (int hit = 1; hit <= health[type]; hit++)
            {
                Spawn(bullet, alien.transform.position.x, alien.transform.position.y);
                Engine.Step();
                // The alien lives until the hit count reaches its health: type 2 survives hits 1
                // and 2 and dies on hit 3.
                Assert.Equal(hit < health[type], (bool)alien);
            }
            total += points[type];
            Assert.Equal(total.ToString(), score.text);
        }
        GameObject tough = Spawn(Alien(0), 30, 20);
        tough.GetComponent<EnemyBulletHit>().health = 0;
        Spawn(bullet, 30, 20);
        Engine.Step();
        Assert.True(tough);
        // Health 0 minus one hit gives -1, not 0, and the alien lives: only landing exactly on
        // zero kills.
        Assert.Equal(-1, tough.GetComponent<EnemyBulletHit>().health);
    }

    [Fact]
    public void TrophyUnlocksOnlyWhenTheScoreLandsOn5000()
    {
        Play();
        Score score = Find("HUD").GetComponent<Score>();
        score.scoreValue.text = "4990";
        // 4990 + 10 lands exactly on 5000 and unlocks trophy 55210.
        score.AddPoints(10);
        Assert.Contains(("tester", 55210), Trophies.Unlocked);
        score.scoreValue.text = "4980";
        // 4980 + 40 jumps from below 5000 to 5020 without landing on it, so no further unlock is
        // recorded.
        score.AddPoints(40);
        Assert.Single(Trophies.Unlocked, t => t.id == 55210);
    }

    [Fact]
    public void TouchingAnAlienKillsThePlayerAndRestartsTheScene()
    {
        GameObject player = Play();
        // An alien spawned on the player's spot touches it on the next step.
        Spawn(Alien(0), 20, 13);
        Engine.Step();
        Assert.Contains(("tester", 55208), Trophies.Unlocked);
        // One score is posted with 0 points, its "0 Points!" text and the signed-in user.
        Assert.Equal((145500, 0, "0 Points!", "tester"), Assert.Single(Scores.Added));
        Assert.False(player.GetComponent<SpriteRenderer>().enabled);
        Assert.False(player.GetComponent<PlayerMovement>().canMove);
        Assert.False(player.GetComponent<PlayerShoot>().canShoot);
        Program.Run(0.5f);
        // Half a second after death time runs at 0.2. By 3.6 s it is back to 1 and the scene has
        // restarted at the title.
        Assert.Equal(0.2f, Time.timeScale);
        Program.Run(3.1f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(player);
        Assert.NotNull(Find("Title"));
    }

    [Fact]
    public void OozeFillsTheMeterAndAFullMeterMutatesThePlayerForAWhile()
    {
        GameObject player = Play();
        player.GetComponent<PlayerHit>().canDie = false;
        PlayerMovement movement = player.GetComponent<PlayerMovement>();
        Slider meter = Find("Ooze Meter").GetComponent<Slider>();
        OozeManager manager = meter.GetComponent<OozeManager>();
        AudioSource music = Find("Music Source").GetComponent<AudioSource>();
        for (int i = 1; i <= 100; i++)
        {
            // Each ooze particle spawned on the player adds exactly 1 to the meter, so the loop
            // checks 1 through 100.
            Spawn(Alien(0).GetComponent<EnemyBulletHit>().oozeParticle, 20, 13);
            Engine.Step();
            Assert.Equal(i, meter.value);
        }
        Assert.Empty(All("Ooze(Clone)"));
        Assert.True(movement.mutant);
        Assert.True(movement.mutantCollider.enabled && !movement.littleChickenCollider.enabled);
        Assert.True(player.GetComponent<Animator>().GetBool("Mutant"));
        Assert.NotNull(Find("Spot Lights"));
        Assert.Same(manager.mutatedMusic, music.clip);
        Assert.Equal(60, All("Mutant Particle(Clone)").Count);
        Program.Run(1);
        // A full meter drains about 10 a second while mutated.
        Assert.InRange(meter.value, 89, 91);
        Assert.NotEqual(new Vector2(10, 10), (Vector2)Find("Spot Light").transform.position);

        GameObject alien = Spawn(Alien(0), 20.5f, 13);
        Engine.Step();
        // Touching an alien as a mutant costs about 10 of meter, pushes the player and takes one
        // of the alien's 2 health.
        Assert.InRange(meter.value, 79, 81);
        Assert.NotEqual(Vector2.zero, player.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(1, alien.GetComponent<EnemyBulletHit>().health);

        // The alien is removed so it cannot touch the player again before the meter is lowered.
        UnityEngine.Object.Destroy(alien);
        Program.Run(0.3f);
        meter.value = 1;
        // Setting the meter to 1 ends the mutation within 0.2 s, removing the lights and restoring
        // the music.
        Program.Run(0.2f);
        Assert.False(movement.mutant);
        Assert.Null(Find("Spot Lights"));
        Assert.Same(manager.normalMusic, music.clip);
    }

    [Fact]
    public void MutantBreathesThreeFireballsAtTheMouse()
    {
        GameObject player = Play();
        Find("Ooze Meter").GetComponent<Slider>().value = 100;
        Input.mousePosition = new Vector3(100, 500, 0);
        // 0.04 s, two steps at 50 a second, lets the full meter take effect before the press.
        Program.Run(0.04f);
        Input.leftButton = true;
        Engine.Step();
        List<GameObject> fireballs = All("Fireball(Clone)");
        Vector3 from = Find("Fire Spawn Left").transform.position;
        float angle = Angle(Input.mousePosition - Camera.main.WorldToScreenPoint(from));
        // Each fireball's aim minus the mouse angle, wrapped into -180 to 180. A difference of 350
        // gives (890 % 360) - 180 = -10. The three must come out at 0, 15 and -15 in spawn order.
        Assert.Equal(new[] { 0f, 15, -15 }, fireballs.Select(f => MathF.Round((Aim(f) - angle + 540) % 360 - 180)));
        Assert.All(fireballs, f => Assert.Equal(0, Vector2.Distance(f.transform.position, from), 3));
        Assert.True(player.GetComponent<Animator>().GetBool("Burp"));
        Assert.Equal(10, All("Fire Particle(Clone)").Count);
        Assert.Equal(0.6f, Cam<CameraShake>().shakeDuration, 3);
        // The mouse is to the left, so the breath pushes the player right.
        Assert.True(player.GetComponent<Rigidbody2D>().velocity.x > 0);
        Program.Run(0.38f);
        // The second breath comes between 0.38 and 0.44 s after the first, doubling the fireballs
        // to 6.
        Assert.Equal(3, All("Fireball(Clone)").Count);
        Program.Run(0.06f);
        Input.leftButton = false;
        Assert.Equal(6, All("Fireball(Clone)").Count);
        Program.Run(1.5f);
        Assert.Empty(All("Fireball(Clone)"));
        Assert.Equal(80, All("Fire Particle(Clone)").Count);
    }

    [Fact]
    public void PStopsTimeOnlyOnceTheRoundHasStarted()
    {
        Load(2);
        Window.SignIn("tester");
        // Before the click that starts the round, P leaves time running.
        Key(KeyCode.P);
        Assert.Equal(1, Time.timeScale);
        Click();
        Key(KeyCode.P);
        Assert.Equal(0, Time.timeScale);
        Assert.False(Find("Gun").GetComponent<PlayerGun>().enabled);
        Assert.False(Find("Player").GetComponent<PlayerShoot>().canShoot);
        Program.Run(2);
        // Aliens would otherwise appear by 1.5 s, so none after 2 s shows that spawning stops too.
        Assert.Empty(GameObject.FindGameObjectsWithTag("Enemy"));
        Key(KeyCode.P);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Find("Gun").GetComponent<PlayerGun>().enabled);
        Assert.True(Find("Player").GetComponent<PlayerShoot>().canShoot);
    }

    [Fact]
    public void DebugKeysNotifySaveAndReadTheHighScore()
    {
        Play();
        Key(KeyCode.F1);
        Assert.StartsWith("Thanks for playing", Assert.Single(Window.Notifications));
        Key(KeyCode.F2);
        Assert.Equal("100", DataStore.Values["high_score"]);
        TextWriter output = Console.Out;
        var log = new StringWriter();
        // Console output is captured only around F3 and restored before the assertion, so a
        // failure does not leave output redirected.
        Console.SetOut(log);
        Key(KeyCode.F3);
        Console.SetOut(output);
        Assert.Contains("Your highest score: 100", log.ToString());
    }

    [Fact]
    public void GameJoltCallsDoNothingWhenNoOneIsSignedIn()
    {
        Load(2);
        // An empty name leaves no user signed in.
        Window.SignIn("");
        DataStore.Set("high_score", "7", false, ok => { });
        GameJoltStuff api = Find("GameJoltAPI").GetComponent<GameJoltStuff>();
        api.PostNotification(0);
        api.UnlockTrophy(55210);
        api.AddHighScore(10, "10 Points!");
        api.SaveHighScore(100);
        Key(KeyCode.F2);
        // Without a user every call is skipped: reading gives 0 and the stored "7" stays as it
        // was, even after F2.
        Assert.Equal(0, api.GetHighScore());
        Assert.Empty(Window.Notifications);
        Assert.Empty(Trophies.Unlocked);
        Assert.Empty(Scores.Added);
        Assert.Equal("7", DataStore.Values["high_score"]);

        Window.SignIn("tester");
        api.PostNotification(0);
        Assert.Single(Window.Notifications);
        // Once signed in, the same calls reach the services and read back the stored 7.
        Assert.Equal(7, api.GetHighScore());
    }

    [Fact]
    public void OldTvEffectDrawsThroughOneMaterialAndSwitchesOffWhereUnsupported()
    {
        Load(2);
        OLDTVTube tv = Cam<OLDTVTube>();
        FieldInfo field = typeof(FilterBehavior).GetField("_Material", Private);
        var material = (Material)field.GetValue(tv);
        Assert.True(material);
        Engine.Step();
        // One material is made when the scene loads and reused on later frames.
        Assert.Same(material, field.GetValue(tv));
        tv.enabled = false;
        // Disabling the effect destroys its material, so the reference tests false.
        Assert.False(material);

        SystemInfo.supportsImageEffects = false;
        Load(2);
        Assert.False(Cam<OLDTVTube>().enabled);
        SystemInfo.supportsImageEffects = true;
        // Loads with one step instead of Load's two, so the shader can be marked unsupported
        // before the second step, which then switches the effect off.
        SceneManager.LoadScene(2);
        Engine.Step();
        Cam<OLDTVTube>().shader.isSupported = false;
        Engine.Step();
        Assert.False(Cam<OLDTVTube>().enabled);
    }
}
