// The start, in the Unity editor's place: builds the scene that the scripts look up, runs its frames on the
// engine stand-in and turns typed commands into clicks, keys and contacts.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Example
{
    /// <summary>
    /// Length of one frame for wait, equal to the engine's physics step; wait 1 gives Round(1 /
    /// 0.02) = 50 frames of 0.02 s of game time each.
    /// </summary>
    const float Step = 0.02f;
    /// <summary>
    /// Names for the player's audio sources by index: Build adds one source per entry in this
    /// order, and State reads the playing ones back by the same index, so index 2 is the music.
    /// </summary>
    static readonly string[] Sounds = { "burp", "yell", "music", "yay" };

    public static void Main()
    {
        var quit = false;
        // Quit raises this event; after that, the loop prints nothing more for the command that
        // quit and reads no further line.
        Application.quitting += () => quit = true;
        Start();
        Console.WriteLine(State());
        // Ends at end of input, when ReadLine gives null, or once quit is set.
        for (string line; !quit && (line = Console.ReadLine()) != null;)
        {
            var said = Do(line);
            // Prints Do's reason when the line was not done, else the state after its frame.
            if (!quit) Console.WriteLine(said ?? State());
        }
    }

    // Loads the scene and runs its first frame, as pressing Play does.
    public static void Start()
    {
        // Makes parsing and printing use a dot whatever the machine's locale, so float.TryParse
        // reads 0.9 and Vector3 prints the same text everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Set before loading, as LoadScene clears every object and then calls the builder; any
        // later load is rebuilt by Build too.
        SceneManager.builder = Build;
        SceneManager.LoadScene("Field");
        // A frame of zero seconds: every behaviour gets Start and one Update, and no physics step
        // runs since no time is added.
        Engine.Frame(0);
    }

    // One command, then its frame; only wait lets game time pass. Says why a line is not done.
    public static string Do(string line)
    {
        // Splits on spaces and drops empty words, so a blank line has no first word and falls to
        // the default case.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The named object is looked up only for two-word lines; Find skips inactive objects, so a
        // hidden button or prefab gives null here.
        var shown = w.Length == 2 ? GameObject.Find(w[1]) : null;
        // By default one frame of zero seconds, so the command's effect reaches Update without
        // game time passing.
        var (frames, step) = (1, 0f);
        switch (w.FirstOrDefault())
        {
            case "click" when shown?.GetComponent<Button>() is Button button: button.onClick.Invoke(); break;
            // The player's behaviours get OnTriggerEnter with the named object's Collider, as if
            // the player had run into it.
            case "touch" when shown?.GetComponent<Collider>() is Collider other: GameObject.Find("Player").SendMessage("OnTriggerEnter", other); break;
            // A contact with the ground, sent as OnCollisionEnter with an empty Collision; only
            // the bare word land matches.
            case "land" when w.Length == 1: GameObject.Find("Player").SendMessage("OnCollisionEnter", new Collision()); break;
            // The axis keeps this value for every later frame until it is set again.
            case "axis" when w.Length == 3 && float.TryParse(w[2], out var value): Input.axes[w[1]] = value; break;
            // Engine.Frame clears pressed keys at the end of each frame, so the key is down only
            // in this command's one frame.
            case "key" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode key): Input.pressed.Add(key); break;
            // Only wait lets game time pass: wait 0.9 gives 45 frames of 0.02 s; a negative time
            // gives a negative count, and no frame runs.
            case "wait" when w.Length == 2 && float.TryParse(w[1], out var seconds): (frames, step) = ((int)MathF.Round(seconds / Step), Step); break;
            // Reached when the guards above failed on a two-word click or touch: the object is not
            // shown, or it lacks a Button or Collider.
            case "click" or "touch" when w.Length == 2: return $"no {w[1]} shown to {w[0]}";
            // This also catches wrong word counts and numbers or keys that do not parse; no frame
            // runs.
            default: return "not understood: " + line;
        }
        for (var i = 0; i < frames; i++) Engine.Frame(step);
        // Null means the command was done.
        return null;
    }

    // What a player would see, and the numbers that the jobs change.
    public static string State()
    {
        var player = GameObject.Find("Player");
        // Only colliders on active objects are found, so the inactive prefabs never count as
        // bottles or power-ups left.
        var tags = Object.FindObjectsOfType<Collider>().Select(c => c.gameObject.tag).ToList();
        // The text of active labels comes first, then active buttons as [name], each group in the
        // order the objects were made; hidden ones appear once activated.
        var shown = Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => t.text)
            .Concat(Object.FindObjectsOfType<Button>().Select(b => $"[{b.gameObject.name}]"));
        var enemies = Object.FindObjectsOfType<EnemyControllerX>().Select(e => $"enemy speed {e.speed}, velocity {e.GetComponent<Rigidbody>().velocity}\n");
        // Pairs each source with the name in Sounds at the same index and drops those not playing,
        // giving for example burp, music.
        var playing = player.GetComponents<AudioSource>().Select((s, i) => s.isPlaying ? Sounds[i] : null).OfType<string>();
        return $"shown: {string.Join(" | ", shown)}\ntime scale {Time.timeScale}\n"
            + $"player at {player.transform.position}, speed {player.GetComponent<PlayerControllerX>().speed}, velocity {player.GetComponent<Rigidbody>().velocity}\n"
            + $"camera at {GameObject.Find("Main Camera").transform.position}\n{string.Concat(enemies)}"
            + $"bottles left {tags.Count(t => t == "Collectible")}, power-ups left {tags.Count(t => t == "Powerup")}\nplaying: {string.Join(", ", playing)}";
    }

    // The scene, as the Unity scene would hold it, built anew on each load.
    static void Build(string scene)
    {
        var player = new GameObject("Player") { tag = "Player" };
        // The player's controller; the title, labels and buttons below are wired into its fields.
        var game = player.AddComponent<PlayerControllerX>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<Collider>();
        foreach (var sound in Sounds) player.AddComponent<AudioSource>();
        player.GetComponents<AudioSource>()[2].Play(); // the music plays on awake
        // A child of the player, linked through its transform's parent, that carries the model's
        // Animator.
        new GameObject("SimplePeople_Man_Business_White") { transform = { parent = player.transform } }.AddComponent<Animator>();
        new GameObject("Main Camera").AddComponent<FollowPlayerX>().player = player;

        var spawnManager = new GameObject("SpawnManager").AddComponent<SpawnManagerX>();
        // Three bottle prefabs, inactive, so Find and FindObjectsOfType miss them and touch cannot
        // reach them.
        spawnManager.collectibles = new[] { Prefab("Bottle", "Collectible"), Prefab("Bottle", "Collectible"), Prefab("Bottle", "Collectible") };
        spawnManager.enemies = new[] { Prefab("Enemy", "Enemy"), Prefab("Enemy", "Enemy") };
        foreach (var enemy in spawnManager.enemies)
        {
            // enemyModel points at the prefab itself; Instantiate remaps such a field, so in a
            // copy it points at the copy.
            enemy.AddComponent<EnemyControllerX>().enemyModel = enemy;
            enemy.AddComponent<Rigidbody>();
            enemy.AddComponent<Animator>();
        }
        // The one power-up is active in the scene from the start, at z 10, so touch Powerup finds
        // it.
        new GameObject("Powerup") { tag = "Powerup", transform = { position = new Vector3(0, 0, 10) } }.AddComponent<Collider>();

        // The difficulty buttons are made children of Title, so hiding Title hides them through
        // activeInHierarchy.
        game.titleScreen = new GameObject("Title");
        foreach (var (name, multiplier) in new[] { ("Easy", 1f), ("Medium", 1.5f), ("Hard", 2f) })
        {
            var button = new GameObject(name) { transform = { parent = game.titleScreen.transform } };
            button.AddComponent<Button>();
            button.AddComponent<DifficultyButtonX>().difficultyMultiplier = multiplier;
        }
        // These labels and the buttons below start hidden, so State leaves them out until they are
        // activated.
        game.timerText = Hidden<TextMeshProUGUI>("Timer");
        game.collectedText = Hidden<TextMeshProUGUI>("Collected");
        (game.gameOverText = Hidden<TextMeshProUGUI>("GameOver")).text = "Game Over!";
        (game.winText = Hidden<TextMeshProUGUI>("Win")).text = "You Win!";
        (game.restartButton = Hidden<Button>("Restart")).onClick.AddListener(game.RestartGame);
        (game.quitButton = Hidden<Button>("Quit")).onClick.AddListener(game.QuitGame);
    }

    /// <summary>
    /// Makes an inactive object with one component T and returns that component.
    /// </summary>
    static T Hidden<T>(string name, string tag = "Untagged") where T : Component, new() =>
        new GameObject(name) { tag = tag, activeSelf = false }.AddComponent<T>();

    // Prefabs are objects that the scene keeps inactive.
    static GameObject Prefab(string name, string tag) => Hidden<Collider>(name, tag).gameObject;
}
