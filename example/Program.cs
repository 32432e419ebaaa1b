// The start: does the Unity engine's part on the stand-in. It builds the title and arena scenes in
// code, runs frames, reads typed commands and prints what a player would see and hear.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>A clickable UI button, in place of the engine's.</summary>
public class Button : MonoBehaviour
{
    /// <summary>
    /// Set by the scene builders; a 'click' command finds the button by its object's name, calls
    /// this and then runs one frame.
    /// </summary>
    public Action onClick;
}

public static class Program
{
    /// <summary>
    /// The only words Do accepts as keys: the four axes' keys from Start, plus space and mouse0,
    /// which is the name Input.GetMouseButtonDown(0) looks up.
    /// </summary>
    static readonly string[] Keys = { "w", "a", "s", "d", "up", "down", "left", "right", "space", "mouse0" };

    public static void Main()
    {
        Start();
        string line;
        // Stops at the end of input, or once Do reports that Application.Quit was called.
        while ((line = Console.ReadLine()) != null && Do(line)) { }
    }

    /// <summary>Registers the input axes and the scenes, and shows the title.</summary>
    public static void Start()
    {
        // Each axis is (negative key, positive key): holding d gives P1_Horizontal +1, holding a
        // gives -1, and holding both gives 0.
        Input.axes["P1_Horizontal"] = ("a", "d");
        Input.axes["P1_Vertical"] = ("s", "w");
        Input.axes["P2_Horizontal"] = ("left", "right");
        Input.axes["P2_Vertical"] = ("down", "up");
        // Builders by build index: Engine.Load(0) runs Title, and the title's Start button asks
        // for index 1, the arena.
        SceneManager.scenes[0] = Title;
        SceneManager.scenes[1] = Arena;
        Engine.Load(0);
        // One frame, so the title's Start methods have run before the first command is read.
        Engine.Run();
    }

    /// <summary>Runs one typed command; false once the game has quit.</summary>
    public static bool Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int frames = 1;
        // The count is read only from the last of two or more words: 'w 15' holds w for 15 frames
        // and 'wait 60' runs 60 idle frames, while a lone key word keeps the default of one frame.
        bool counted = words.Length > 1 && int.TryParse(words[^1], out frames);
        var keys = counted ? words[..^1] : words;
        // 'wait' needs its count; a bare 'wait' falls through to the key check and is reported as
        // not a command.
        if (words.Length == 2 && words[0] == "wait" && counted) return Engine.Run(frames);
        if (words.Length == 2 && words[0] == "click")
        {
            // FindObjectsOfType skips objects that are not active in the hierarchy, so Restart and
            // Quit under the hidden GameOverMenu report 'is not shown' until the menu appears.
            var button = Array.Find(Object.FindObjectsOfType<Button>(), b => b.gameObject.name == words[1]);
            if (button == null)
            {
                Console.WriteLine(words[1] + " is not shown");
                return true;
            }
            button.onClick();
            // A scene load that the click asked for is carried out at the end of this frame.
            return Engine.Run();
        }
        if (line.Trim() == "look")
        {
            Console.WriteLine($"time {Time.time:0.00}");
            // Prefabs were taken out of Engine.objects, so they never appear in this list.
            foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
                Console.WriteLine($"  {g.name} {g.transform.position}");
            return true;
        }
        // Every word before the count must be a name in Keys, so 'a w 3' holds a and w for three
        // frames.
        if (keys.Length > 0 && keys.All(Keys.Contains))
        {
            // Keys stay held for all the frames but count as pressed down in the first frame only.
            Input.Hold(keys);
            bool running = Engine.Run(frames);
            // Releases everything, so the next command starts with no key held.
            Input.Hold();
            return running;
        }
        Console.WriteLine($"'{line}' is not a command");
        return true;
    }

    /// <summary>
    /// The parent is set before the position because the position setter stores an offset from the
    /// current parent.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, string tag = "Untagged", GameObject parent = null)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.position = new Vector3(x, y, 0f);
        return g;
    }

    /// <summary>An object that moves and collides: Rigidbody2D and a Collider2D of that radius.</summary>
    static GameObject Body(string name, float x, float y, float radius, string tag)
    {
        var g = Make(name, x, y, tag);
        g.AddComponent<Rigidbody2D>();
        g.AddComponent<Collider2D>().radius = radius;
        return g;
    }

    /// <summary>Clips are blank placeholders with a name and a length; the "Loop" tracks loop.</summary>
    static void Audio(params string[] names)
    {
        // One AudioManager holds the scene's cues; of those built here, IntroLoop and GameLoop are
        // the looping ones.
        Make("AudioManager").AddComponent<AudioManager>().sounds = names.Select(n => new Sound
        {
            name = n,
            clip = new AudioClip { name = n, length = 2f },
            loop = n.EndsWith("Loop"),
        }).ToArray();
    }

    /// <summary>
    /// The shot is built while the scene is being built, so no Awake runs on it. Prefab then takes
    /// it out of the scene before Load's Awake pass, so only its clones are ever woken, updated or
    /// hit.
    /// </summary>
    static Rigidbody2D Shot(string tag)
    {
        var shot = Body("Projectile", 0f, 0f, 0.2f, tag);
        shot.AddComponent<Projectile>();
        return Engine.Prefab(shot).GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// The player is tagged with its own name so that scripts and tests can find it by tag. The
    /// weapon child starts at the player's position and moves with it, because a child's position
    /// is an offset from its parent.
    /// </summary>
    static GameObject Player(string name, float x, string weapon)
    {
        var p = Body(name, x, 0f, 0.5f, name);
        p.AddComponent<Animator>();
        Make(weapon, x, 0f, parent: p);
        return p;
    }

    static void Title()
    {
        Audio("Welcome", "IntroLoop");
        Make("TitleScreen").AddComponent<TitleScreen>();
        var start = Make("Start");
        var load = start.AddComponent<LoadScreenOnClick>();
        start.AddComponent<StartSceenHover>();
        start.AddComponent<Button>().onClick = () => load.LoadByIndex(1);
    }

    // Players move 4 units a second, enemies 1.5 and shots 12.
    static void Arena()
    {
        Audio("PrepareYourself", "PlayerHasDied", "Congratulations", "Defeated", "GameLoop");

        // AddForce multiplies by deltaTime, so a force of 720 applied in one 1/60 s frame adds a
        // velocity of 12.
        var p1 = Player("PlayerOne", -3f, "p1_weapon");
        var one = p1.AddComponent<PlayerOneController>();
        (one.speed, one.projectileSpeed, one.animationSpeed, one.projectile) = (4f, 720f, 1f, Shot("p1_projectile"));
        var p2 = Player("PlayerTwo", 3f, "p2_weapon");
        var two = p2.AddComponent<PlayerTwoController>();
        (two.speed, two.projectileSpeed, two.animationSpeed, two.projectile) = (4f, 720f, 1f, Shot("p2_projectile"));

        // A template: it is made a prefab below, so only the spawner's clones, named Enemy(Clone),
        // take part in play.
        var enemy = Body("Enemy", 0f, 0f, 0.4f, "Enemy");
        enemy.AddComponent<Animator>();
        var unit = enemy.AddComponent<EnemyUnit>();
        (unit.speed, unit.maxspeed, unit.animationSpeed, unit.minDistance) = (1.5f, 1.5f, 1f, 0.5f);
        var spawner = Make("EnemySpawner", 0f, 4f);
        spawner.AddComponent<EnemySpawner>().enemy = Engine.Prefab(enemy);

        var state = Make("GameStateController").AddComponent<GameStateController>();
        (state.player1, state.player2, state.enemySpawner) = (p1, p2, spawner);
        // Objects known only by a lower-case tag, for the arena's scripts to find.
        Make("Ichi", tag: "ichi");
        Make("Ni", tag: "ni");
        Make("San", tag: "san");

        var health1 = Make("P1Health", -6f, 5f);
        health1.AddComponent<Animator>();
        health1.AddComponent<PlayerHealthAnimation>().healthAnimationSpeed = 1f;
        var health2 = Make("P2Health", 6f, 5f);
        health2.AddComponent<Animator>();
        health2.AddComponent<Player2HealthAnimation>().healthAnimationSpeed = 1f;

        var ui = Make("UIManager").AddComponent<UIManager>();
        // The menu owns both result panels and both buttons as children, so hiding it hides all
        // four.
        var menu = ui.gameOverMenu = Make("GameOverMenu");
        ui.defeat = Make("Defeat", parent: menu);
        ui.complete = Make("Complete", parent: menu);
        Make("Restart", parent: menu).AddComponent<Button>().onClick = ui.RestartLevel;
        Make("Quit", parent: menu).AddComponent<Button>().onClick = ui.QuitGame;
        // Hidden after its children are attached; they keep their own active flags and reappear
        // when the menu is shown.
        menu.SetActive(false);
    }
}
