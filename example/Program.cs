/*
 * The start: does the engine's part on the stand-ins in stubs/. It builds the three scenes in code
 * (one builder per build index), steps the frame loop and feeds the player's input from commands
 * typed on standard input, one a line:
 *   wait S | mouse X Y | click | hold S | key P|F1|F2|F3 | axis H V | signin [NAME] | show
 */
using System;
using System.Globalization;
using GameJolt.API.Core;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Register();
        SceneManager.LoadScene(0);
        Engine.Step();
        string line;
        while (Application.isPlaying && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            try
            {
                Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception)
            {
                Console.WriteLine("can't read: " + line);
            }
        }
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                Run(Number(words[1]));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "click":
                Input.leftButton = true;
                Engine.Step();
                Input.leftButton = false;
                break;
            case "hold":
                Input.leftButton = true;
                Run(Number(words[1]));
                Input.leftButton = false;
                break;
            case "key":
                Input.keys.Add(Enum.Parse<KeyCode>(words[1], true));
                Engine.Step();
                break;
            case "axis":
                Input.axes["Horizontal"] = Mathf.Clamp(Number(words[1]), -1, 1);
                Input.axes["Vertical"] = Mathf.Clamp(Number(words[2]), -1, 1);
                break;
            case "signin":
                if (!MonoSingleton<GameJolt.UI.Manager>.Instance.SignInOpen)
                {
                    Console.WriteLine("no sign-in window is open");
                    break;
                }
                MonoSingleton<GameJolt.UI.Manager>.Instance.SignIn(words.Length > 1 ? words[1] : "");
                break;
            case "show":
                Show();
                break;
            default:
                throw new FormatException();
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    /// <summary>Runs the frames of so many seconds, until the game quits.</summary>
    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 50) && Application.isPlaying; i++)
        {
            Engine.Step();
        }
    }

    static void Show()
    {
        GameJolt.API.User user = MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser;
        Console.WriteLine($"scene {SceneManager.GetActiveScene().buildIndex}, time scale {Time.timeScale}, user {user?.Name ?? "none"}");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine($"Text {text.gameObject.name}: {text.text}");
        }
        foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
        {
            Console.WriteLine($"Slider {slider.gameObject.name}: {slider.value}");
        }
        GameObject player = GameObject.Find("Player");
        if (player)
        {
            Console.WriteLine($"{Where(player)}{(player.GetComponent<PlayerMovement>().mutant ? " mutant" : "")}");
        }
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            Console.WriteLine("Enemy " + Where(enemy));
        }
    }

    static string Where(GameObject go)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position);
        return $"{go.name} at {(Vector2)go.transform.position} screen ({screen.x:F0}, {screen.y:F0})";
    }

    /// <summary>Registers the builder of each scene with the SceneManager.</summary>
    public static void Register()
    {
        SceneManager.builders[0] = () =>
        {
            MenuCamera(1);
            GameObject highScore = Make("High Score", 0, 0);
            highScore.AddComponent<Text>();
            highScore.AddComponent<HighScore>();
        };
        SceneManager.builders[1] = () => MenuCamera(2);
        SceneManager.builders[2] = Game;
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent.transform;
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static GameObject Prefab(string name, string tag = "Untagged", float box = 0, bool body = true)
    {
        GameObject go = GameObject.Prefab(name);
        go.tag = tag;
        go.AddComponent<SpriteRenderer>();
        if (box > 0)
        {
            if (body)
            {
                go.AddComponent<Rigidbody2D>();
            }
            Box(go, box, box);
        }
        return go;
    }

    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static Text Label(GameObject go, string text)
    {
        Text label = go.AddComponent<Text>();
        label.text = text;
        return label;
    }

    static AudioClip[] Clips(int count) => Array.ConvertAll(new AudioClip[count], _ => new AudioClip());

    static GameObject MainCamera(float x, float y)
    {
        GameObject go = Make("Main Camera", x, y);
        go.tag = "MainCamera";
        go.transform.localPosition = new Vector3(x, y, -10);
        go.AddComponent<Camera>().orthographicSize = 7;
        go.AddComponent<AudioSource>();
        return go;
    }

    static void Fade(GameObject camera, int sceneToLoad)
    {
        FadeInOut fade = camera.AddComponent<FadeInOut>();
        fade.fadeTexture = new Texture2D();
        fade.sceneToLoad = sceneToLoad;
    }

    static void MenuCamera(int sceneToLoad)
    {
        GameObject particle = Prefab("Particle");
        GameObject camera = MainCamera(0, 0);
        Fade(camera, sceneToLoad);
        MenuClick click = camera.AddComponent<MenuClick>();
        click.source = camera.GetComponent<AudioSource>();
        click.gunSounds = Clips(3);
        click.particle = particle;
    }

    static void Game()
    {
        GameObject particle = Prefab("Particle");
        GameObject fireParticle = Prefab("Fire Particle");
        GameObject mutantParticle = Prefab("Mutant Particle");
        GameObject enemyParticle = Prefab("Enemy Particle");
        EnemyParticle score = enemyParticle.AddComponent<EnemyParticle>();
        score.particleSprites = new[] { new Sprite(), new Sprite() };
        score.scoreSound = new AudioClip();
        GameObject ooze = Prefab("Ooze", box: 0.4f, body: false);
        ooze.AddComponent<OozeParticle>();
        GameObject bullet = Prefab("Bullet", "Bullet", 0.3f);
        bullet.AddComponent<Bullet>().particle = particle;
        GameObject fireball = Prefab("Fireball", "Bullet", 0.5f);
        fireball.AddComponent<Fireball>().particle = fireParticle;
        var aliens = new GameObject[4];
        int[] health = { 2, 2, 3, 5 };
        AudioClip hit = new AudioClip();
        for (int i = 0; i < 4; i++)
        {
            aliens[i] = Prefab("Alien " + i, "Enemy", 1);
            SmallEnemyAI ai = aliens[i].AddComponent<SmallEnemyAI>();
            ai.enemyType = i;
            ai.speed = 3;
            EnemyBulletHit hurt = aliens[i].AddComponent<EnemyBulletHit>();
            hurt.enemyParticle = enemyParticle;
            hurt.oozeParticle = ooze;
            hurt.hit = hit;
            hurt.health = health[i];
        }
        AudioClip[] gunSounds = Clips(3);
        Texture2D fadeTexture = new Texture2D();

        GameObject camera = MainCamera(20, 13);
        GameObject bounds = Make("Camera Bounds", 20, 13);
        Box(bounds, 40, 26);
        float[,] walls = { { 20, 0.5f, 40, 1 }, { 20, 25.5f, 40, 1 }, { 0.5f, 13, 1, 26 }, { 39.5f, 13, 1, 26 } };
        for (int i = 0; i < 4; i++)
        {
            GameObject wall = Make("Wall", walls[i, 0], walls[i, 1]);
            wall.tag = "Bounds";
            Box(wall, walls[i, 2], walls[i, 3]);
            wall.AddComponent<TileEditor.Tile>().Collision = TileEditor.CollisionType.Box;
        }
        GameObject title = Make("Title", 0, 0);
        Label(title, "Click to play");
        GameObject hud = Make("HUD", 0, 0);
        GameObject scoreGroup = Make("Score", 0, 0, hud, false);
        Text scoreValue = Label(Make("Score Value", 0, 0, scoreGroup), "0");
        scoreValue.fontSize = 52;
        hud.AddComponent<Score>().scoreValue = scoreValue;
        GameObject round = Make("Round", 0, 0, active: false);
        round.AddComponent<Text>();
        round.AddComponent<Animator>();
        GameObject oozeMeter = Make("Ooze Meter", 0, 0, active: false);
        Slider slider = oozeMeter.AddComponent<Slider>();
        slider.maxValue = 100;
        OozeManager oozeManager = oozeMeter.AddComponent<OozeManager>();
        oozeManager.normalMusic = new AudioClip();
        oozeManager.mutatedMusic = new AudioClip();
        oozeManager.fadeTexture = fadeTexture;
        oozeManager.alpha = 0.6f;
        Make("Music Source", 0, 0).AddComponent<AudioSource>().clip = oozeManager.normalMusic;
        GameObject spotLights = Make("Spot Lights", 0, 0, active: false);
        oozeManager.spotLights = spotLights;
        Make("Spot Light", 0, 0, spotLights).AddComponent<SpotLight>().startingPoint = new Vector2(10, 10);
        Make("Spot Light", 0, 0, spotLights).AddComponent<SpotLight>().startingPoint = new Vector2(30, 16);
        GameObject gameJolt = Make("GameJoltAPI", 0, 0);
        gameJolt.AddComponent<GameJoltStuff>();
        gameJolt.AddComponent<SystemDebug>();

        GameObject player = Make("Player", 20, 13, active: false);
        player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        AudioSource playerSource = player.AddComponent<AudioSource>();
        player.AddComponent<Rigidbody2D>();
        BoxCollider2D littleChicken = Box(player, 1, 1);
        BoxCollider2D mutant = Box(player, 2, 2);
        mutant.enabled = false;
        GameObject gun = Make("Gun", 0.3f, -0.2f, player);
        gun.AddComponent<SpriteRenderer>().sortingOrder = 2;
        gun.AddComponent<Animator>();
        gun.AddComponent<PlayerGun>();
        GameObject spawnPoint = Make("Spawn Point", 0.8f, 0, gun);
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        movement.speed = 6;
        movement.gun = gun;
        movement.mutantParticle = mutantParticle;
        movement.littleChickenCollider = littleChicken;
        movement.mutantCollider = mutant;
        movement.mutantRoar = new AudioClip();
        PlayerShoot shoot = player.AddComponent<PlayerShoot>();
        shoot.bullet = bullet;
        shoot.fireball = fireball;
        shoot.particle = particle;
        shoot.fireParticle = fireParticle;
        shoot.gun = gun;
        shoot.spawnPoint = spawnPoint;
        shoot.fireSpawnRight = Make("Fire Spawn Right", 1, 0.3f, player);
        shoot.fireSpawnLeft = Make("Fire Spawn Left", -1, 0.3f, player);
        shoot.source = playerSource;
        shoot.gunSounds = gunSounds;
        shoot.fireCannon = new AudioClip();
        PlayerHit playerHit = player.AddComponent<PlayerHit>();
        playerHit.particle = particle;
        playerHit.gun = gun;
        playerHit.death = new AudioClip();

        camera.AddComponent<CameraShake>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.player = player;
        follow.lerpSpeed = 5;
        follow.Bounds = bounds.GetComponent<BoxCollider2D>();
        Fade(camera, 2);
        StartPlaying start = camera.AddComponent<StartPlaying>();
        start.source = camera.GetComponent<AudioSource>();
        start.gunSounds = gunSounds;
        start.particle = particle;
        start.player = player;
        start.score = scoreGroup;
        start.round = round;
        start.title = title;
        start.ooze = oozeMeter;
        AlienSpawning spawning = camera.AddComponent<AlienSpawning>();
        spawning.enabled = false;
        spawning.aliens = aliens;
        spawning.spawnSound = new AudioClip();
        spawning.roundText = round.GetComponent<Text>();
        camera.AddComponent<Pause>().fadeTexture = fadeTexture;
        camera.AddComponent<OLDTVTube>().shader = new Shader();
        camera.AddComponent<CameraReflex>();
    }
}
