// The example: plays the part of the Unity engine's host and of the game scene. It builds the
// scene's objects in code, runs frames, presses the mouse, reports contacts and prints what the
// game's own scripts did.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class ExampleScene
{
    /// <summary>
    /// Length of one frame in seconds, handed to Host.RunFrame as Time.deltaTime; Run turns a
    /// duration into a whole number of these frames, so 0.5 s is 10 frames.
    /// </summary>
    public const float Step = 0.05f;
    public MusicManager music;
    public GameManager game;
    public UserData user;
    public PlayerScript player;
    public PlayerControl control;
    public PathSpawner spawner;
    /// <summary>
    /// tile is the only template in the spawner's Tiles; pusher and rotation_zone are the zones
    /// that Touch reports to the player.
    /// </summary>
    public GameObject tile, stringpoint, pusher, rotation_zone;

    /// <summary>
    /// Parents the object before setting localPosition, so the offset is relative to that parent,
    /// or to the world when parent is null; objects made inactive are skipped by
    /// FindGameObjectsWithTag and by the frame loop.
    /// </summary>
    public static GameObject Thing(string name, string tag, Transform parent, float x, float y, float z, bool active = true)
    {
        GameObject thing = new GameObject(name) { tag = tag };
        thing.transform.parent = parent;
        thing.transform.localPosition = new Vector3(x, y, z);
        thing.SetActive(active);
        return thing;
    }

    /// <summary>A new scene holding only the MusicManager, its three sources silent and a clip for
    /// each of its sounds.</summary>
    public static MusicManager BuildMusic()
    {
        // Empties the host's list of objects, so this must run before Build, which adds to the
        // list without clearing it; calling it afterwards would drop the game scene from the frame
        // loop.
        Host.Clear();
        MusicManager music = new GameObject("MusicManager").AddComponent<MusicManager>();
        music.mainAudioSource = music.gameObject.AddComponent<AudioSource>();
        music.gameAudioSource = music.gameObject.AddComponent<AudioSource>();
        music.generalAudioSource = music.gameObject.AddComponent<AudioSource>();
        // Only the main and game sources start silent; the general source keeps the stub's default
        // volume of 1.
        music.mainAudioSource.volume = music.gameAudioSource.volume = 0f;
        // Each public AudioClip field gets a clip named after the field itself, so played sounds
        // show up by field name, such as threadThrowSound.
        foreach (FieldInfo clip in typeof(MusicManager).GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            clip.SetValue(music, new AudioClip(clip.Name));
        }
        return music;
    }

    /// <summary>The game scene beside the MusicManager: managers, the player and its spiders, the
    /// track tile, the spawner, a respawn point, a pusher and a RotationControl zone.</summary>
    public static ExampleScene Build(MusicManager music)
    {
        ExampleScene s = new ExampleScene { music = music };
        s.game = new GameObject("GameManager").AddComponent<GameManager>();
        // With speed 10, GameManager's distance grows by 10 × 0.05 = 0.5 per frame until game
        // over.
        s.game.game_speed = 10f;
        s.game.playerShieldUpgrade = 1;
        s.game.playerRotationUpgrade = 1f;
        s.user = new GameObject("UserData").AddComponent<UserData>();
        // Three spiders, all at level 0; spider_choosen indexes this array and player.spiders, so
        // 1 picks the second.
        s.user.spiders_level = new int[3];
        s.user.spider_choosen = 1;

        GameObject player = Thing("Player", "Player", null, 0, 0, 0);
        player.transform.eulerAngles = new Vector3(0, 180f, 0);
        s.player = player.AddComponent<PlayerScript>();
        s.control = player.AddComponent<PlayerControl>();
        player.AddComponent<PlayerAnimation>();
        s.player.water_effect = new[] { player.AddComponent<ParticleSystem>(), player.AddComponent<ParticleSystem>(), player.AddComponent<ParticleSystem>() };
        s.player.lvl_up_effect = player.AddComponent<ParticleSystem>();
        s.player.invinsible_shield = player.AddComponent<ParticleSystem>();
        s.player.coin_effect = Thing("CoinEffect", "CoinEffect", null, 0, -50, 0);
        s.player.spiders = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            s.player.spiders[i] = Thing("Spider" + (i + 1), "Untagged", player.transform, 0, 0, 0);
            s.player.spiders[i].AddComponent<Animation>();
        }
        s.stringpoint = Thing("Stringpoint", "Stringpoint", player.transform, 0, 0.5f, 0);

        s.tile = Thing("Tile", "Track", null, 0, -50, 0);
        Thing("Tile1", "Untagged", s.tile.transform, 0, 0, 0);
        Thing("Tile2", "Untagged", s.tile.transform, 0, 0, 0);
        // Thirteen coins at z -6 to 6 and ten decorations at x 6, z -4 to 5, all inactive children
        // of the tile; i = 1 gives Deco1 at z -4 and Coin1 at z -6.
        for (int i = 1; i <= 13; i++)
        {
            if (i <= 10)
            {
                Thing("Deco" + i, "Untagged", s.tile.transform, 6, 0, i - 5, false);
            }
            Thing("Coin" + i, "coin", s.tile.transform, 0, 0.5f, i - 7, false).AddComponent<Collider>();
        }
        foreach (string side in new[] { "left", "right" })
        {
            NailScript nail = Thing("nail_" + side, "Nail", s.tile.transform, side == "left" ? -4 : 4, 1, 0, false).AddComponent<NailScript>();
            nail.direction = side;
            nail.line_mat = new Material();
        }
        for (int i = 1; i <= 6; i++)
        {
            Thing("Obstacle" + i, "deathtrigger", s.tile.transform, i - 3.5f, 0, 2, false).AddComponent<Collider>();
        }

        GameObject spawner = Thing("PathSpawner", "Untagged", null, 0, 0, 10);
        s.spawner = spawner.AddComponent<PathSpawner>();
        s.spawner.Tiles = new[] { s.tile };
        // A child at local z 5 under the spawner at z 10, so the spawn point sits at world z 15.
        s.spawner.spanwer_tile = Thing("SpawnPoint", "Untagged", spawner.transform, 0, 0, 5).transform;
        s.spawner.step_speed = 12f;
        s.spawner.min_turn_speed = -6f;
        s.spawner.max_turn_speed = -2f;

        Thing("Respawn", "respawn", null, 0, 0, 0);
        s.pusher = Thing("Pusher", "pusher", null, 0, 0, 0);
        s.pusher.AddComponent<Collider>();
        s.pusher.AddComponent<pusherscript>().push_speed = 2f;
        s.rotation_zone = Thing("RotationZone", "RotationControl", null, 0, 0, 0);
        s.rotation_zone.AddComponent<Collider>();
        s.rotation_zone.AddComponent<rotation_changer>().change_to = 15f;
        return s;
    }

    public static void Run(float seconds)
    {
        // The frame count is rounded, not truncated, because seconds / Step in floats can fall
        // just short of a whole number; Run(Step) gives exactly one frame.
        for (int i = 0; i < Math.Round(seconds / Step); i++)
        {
            Host.RunFrame(Step);
        }
    }

    public static void Press(float x)
    {
        // The button stays held across frames until Release; x is in pixels against the stub's
        // screen width of 1080, so 900 lies in the right half and 100 in the left.
        Input.held = true;
        Input.mousePosition = new Vector3(x, 500f, 0);
    }

    public static void Release()
    {
        Input.held = false;
        // released lasts one frame only, since RunFrame resets it after Update.
        Input.released = true;
    }

    /// <summary>The physics' part: the player's collider meets the other's.</summary>
    public void Touch(string message, GameObject other)
    {
        // Takes the physics' place in reporting a contact: each behaviour on the player with a
        // method of that name gets the other object's Collider, or null if it has none.
        player.gameObject.SendMessage(message, other.GetComponent<Collider>());
    }

    public void Report(string step)
    {
        AudioSource sounds = music.generalAudioSource;
        // The thread counts as drawn when any active Nail object carries an enabled LineRenderer;
        // nails without one give null and do not count.
        bool line = GameObject.FindGameObjectsWithTag("Nail").Any(n => n.GetComponent<LineRenderer>()?.enabled == true);
        Console.WriteLine($"{step}:");
        // One is subtracted for the template tile from Build, which stays active and tagged Track.
        Console.WriteLine($"  distance {game.distance:F1}, tiles {GameObject.FindGameObjectsWithTag("Track").Length - 1}, heading {spawner.current_Rotation.y:F1} ({spawner.direction_taken}), player at {player.transform.position} facing {player.transform.eulerAngles.y:F1}, roll target {player.target_z_rto}");
        Console.WriteLine($"  coins {user.coins}, level {user.spiders_level[user.spider_choosen]}, lives {player.lifes}, invincible {player.invinsible}, game over {game.gameOver}");
        Console.WriteLine($"  sounds [{string.Join(", ", sounds.played.Select(c => c.name))}], music {music.curMusic} main {music.mainAudioSource.volume:F2} game {music.gameAudioSource.volume:F2}, thread {(line ? "drawn" : "none")} turn {control.turn_input}, animation {player.spiders[user.spider_choosen].GetComponent<Animation>().playing}");
        // Clearing the record makes each report list only the sounds since the previous one.
        sounds.played.Clear();
    }

    public static void Main()
    {
        // A fixed seed makes the stub's Random repeat the same sequence, so the printed run comes
        // out the same each time.
        UnityEngine.Random.InitState(7);
        MusicManager music = BuildMusic();
        Run(0.25f);
        Console.WriteLine($"intro, MusicManager alone: main {music.mainAudioSource.volume:F2} game {music.gameAudioSource.volume:F2}");

        ExampleScene s = Build(music);
        Run(2f);
        s.Report("skate 2 s");
        Press(900f);
        Run(0.5f);
        s.Report("hold the right half 0.5 s");
        Release();
        Run(0.5f);
        s.Report("let go");
        Press(100f);
        Run(0.5f);
        s.Report("hold the left half 0.5 s");
        Release();
        Run(20f);
        s.Report("let go, skate 20 s");

        // Touch delivers the message at once; the frame after it lets the player's scripts act
        // before the report.
        s.Touch("OnTriggerEnter", GameObject.FindGameObjectWithTag("coin"));
        Run(Step);
        s.Report("touch a coin");
        // Ten stays, one before each frame, cover 0.5 s inside the pusher.
        for (int i = 0; i < 10; i++)
        {
            s.Touch("OnTriggerStay", s.pusher);
            Run(Step);
        }
        s.Touch("OnTriggerExit", s.pusher);
        s.Report("inside a pusher 0.5 s, then out");
        // No frame runs between entering and leaving the zone, so the report shows only what the
        // message itself changed.
        s.Touch("OnTriggerStay", s.rotation_zone);
        s.Report("inside a RotationControl zone");
        s.Touch("OnTriggerExit", s.rotation_zone);
        s.Report("out of it");

        s.Touch("OnTriggerEnter", GameObject.FindGameObjectWithTag("deathtrigger"));
        Run(Step);
        s.Report("hit an obstacle with a life to spare");
        Run(1.2f);
        s.Report("1.2 s later");
        // Last() picks a different obstacle from the first hit: the last active one in scene
        // order.
        s.Touch("OnTriggerEnter", GameObject.FindGameObjectsWithTag("deathtrigger").Last());
        Run(Step);
        s.Report("hit an obstacle with no life left");
        Run(0.6f);
        s.Report("0.6 s later");

        music.MuteSoundsSwitch();
        music.MuteMusicSwitch();
        Console.WriteLine($"mute buttons: effects muted {music.generalAudioSource.mute}, music muted {music.mainAudioSource.mute}/{music.gameAudioSource.mute}");
        s.player.revive_spider();
        Run(Step);
        s.Report("revive");
    }
}
