using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game from the README's start (example/) as a fresh process would: the static
/// match state is set back to its first values, and what the game prints is kept in Out.
/// </summary>
public abstract class Play
{
    /// <summary>
    /// Captured once, before the first test changes anything: every static field of the two
    /// assemblies that is neither readonly nor const. Types with open generic parameters are
    /// skipped because their fields can't be read. Reference values are kept as the same objects,
    /// so a dictionary filled in place, such as Input.axes or SceneManager.scenes, keeps its
    /// entries; Start writes those entries again.
    /// </summary>
    static readonly (FieldInfo, object)[] fresh = new[] { typeof(GameStateController), typeof(Engine) }
        .SelectMany(t => t.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();

    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        foreach (var (field, value) in fresh) field.SetValue(null, value);
        // Engine.objects is readonly and so is not in fresh; clearing it keeps the last test's
        // objects out of this test's frames.
        Engine.objects.Clear();
        // Set before Start, so the title's first frame is already in Out.
        Console.SetOut(output);
        Program.Start();
    }

    protected string Out => output.ToString();

    protected static void Do(params string[] lines)
    {
        // Each line must leave the game running; Program.Do returns false only after a quit.
        foreach (var line in lines) Assert.True(Program.Do(line));
    }

    /// <summary>
    /// Finds the first active object with the tag; this is null once the object is destroyed,
    /// because destroyed objects leave Engine.objects.
    /// </summary>
    protected static GameObject Tagged(string tag) => GameObject.FindGameObjectWithTag(tag);

    // Three enemies reach player two, the fourth player one, and round 2's finish player one off.
    protected static void PlayToDefeat() => Do("click Start", "wait 1200");
}

public class Jobs : Play
{
    [Fact]
    public void TitlePlaysWelcomeOverTheIntroLoop()
    {
        // 180 frames is 3 s, longer than the 2 s Welcome clip, which stops; the looping IntroLoop
        // never does.
        Do("wait 180");
        Assert.Contains("play Welcome\nplay IntroLoop\nstop Welcome\n", Out);
        Assert.DoesNotContain("stop IntroLoop", Out);
    }

    [Fact]
    public void StartLoadsTheArena()
    {
        Do("click Start");
        // Loading removes the title's objects, and removing an object stops its playing sources,
        // hence 'stop IntroLoop' comes before 'scene 1'.
        Assert.Contains("stop IntroLoop\nscene 1\n", Out);
        Assert.NotNull(Tagged("PlayerOne"));
        Assert.Null(Object.FindObjectOfType<TitleScreen>());
    }

    [Fact]
    public void ASoundCuePlaysByName()
    {
        Do("click Start", "wait 150");
        var audio = Object.FindObjectOfType<AudioManager>();
        // 150 frames is 2.5 s, past the 2 s PrepareYourself cue, so IsPlaying is false even though
        // GameLoop is still running.
        Assert.False(audio.IsPlaying());
        audio.Play("PlayerHasDied");
        Assert.EndsWith("play PlayerHasDied\n", Out);
        Assert.True(audio.IsPlaying());
    }

    [Fact]
    public void PlayerOneMovesTurnsFiresAndDies()
    {
        Do("click Start");
        var p1 = Tagged("PlayerOne");
        // At 30 frames a second, 'w 15' is half a second at 4 units a second, which is 2 units up
        // from y = 0. The extra frame ('wait 1' here, the 16 in 'w 16' below) lets the last held
        // frame's move land, because Engine.Frame moves bodies before calling Update.
        Engine.frameRate = 30;
        Do("w 15", "wait 1");
        Assert.Equal(2f, MathF.Round(p1.transform.position.y, 2));
        Engine.frameRate = 60;
        // At 60 frames a second, 15 frames is a quarter second, which is 1 unit: x goes from -3 to
        // -2 and y from 2 to 3.
        Do("d 15", "w 16");
        Assert.Equal((-2f, 3f), (MathF.Round(p1.transform.position.x, 2), MathF.Round(p1.transform.position.y, 2)));
        Assert.Contains("PlayerOne Direction 2", Out);
        Assert.Contains("PlayerOne Direction 1", Out);
        Do("a w 3", "wait 1");
        Assert.DoesNotContain("Direction 4", Out);
        Assert.Equal(0f, p1.GetComponent<Animator>().speed);
        Do("mouse0", "wait 5");
        var shot = Tagged("p1_projectile").transform.position;
        Assert.True(shot.y > p1.transform.position.y + 0.5f && Math.Abs(shot.x - p1.transform.position.x) < 0.01f);
        // Health is set directly; the player is still found 56 frames (0.93 s) later and is gone
        // by 66 frames (1.1 s).
        PlayerOneController.player1_health = 0;
        Do("wait 1");
        Assert.Contains("PlayerOne Direction 5\nPlayerOne Alive False", Out);
        Do("wait 55");
        Assert.NotNull(Tagged("PlayerOne"));
        Do("wait 10");
        Assert.Null(Tagged("PlayerOne"));
    }

    [Fact]
    public void PlayerTwoMovesTurnsFiresAndDies()
    {
        Do("click Start");
        var p2 = Tagged("PlayerTwo");
        Engine.frameRate = 30;
        Do("up 15", "wait 1");
        Assert.Equal(2f, MathF.Round(p2.transform.position.y, 2));
        Engine.frameRate = 60;
        Do("left 15", "up 16");
        Assert.Equal((2f, 3f), (MathF.Round(p2.transform.position.x, 2), MathF.Round(p2.transform.position.y, 2)));
        Assert.Contains("PlayerTwo Direction 4", Out);
        Assert.Contains("PlayerTwo Direction 1", Out);
        Do("space", "wait 5");
        Assert.True(Tagged("p2_projectile").transform.position.y > p2.transform.position.y + 0.5f);
        // 67 frames in all, about 1.1 s, which player two's removal must fit within.
        PlayerTwoController.player2_health = 0;
        Do("wait 66");
        Assert.Contains("PlayerTwo Alive False\nPlayerTwo Direction 5", Out);
        Assert.Null(Tagged("PlayerTwo"));
    }

    [Fact]
    public void AShotKillsTheEnemyItHits()
    {
        // 'd 45' is 45 frames at 4 units a second, which is 3 units, taking player one from x = -3
        // to the spawner's x of 0.
        Do("click Start", "d 45", "w", "wait 180", "mouse0", "wait 30");
        Assert.Contains("Enemy(Clone) isAlive False", Out);
        Assert.Contains("gone Projectile(Clone)\ngone Enemy(Clone)", Out);
        Assert.Equal(1, GameStateController.enemiesDefeated);
        Assert.Equal(3f, PlayerOneController.player1_health);
    }

    [Fact]
    public void EnemiesComeOneASecondThreeSecondsAfterTheArenaStarts()
    {
        // A minute on the title screen first makes Time.time large, so the counts below show
        // spawns timed from the arena's load. The arena loads at the end of the click's frame, so
        // after 'wait 1' and 'wait 175' it has run 176 frames, which is 2.93 s.
        Do("wait 3600", "click Start", "wait 1");
        Assert.Contains("scene 1\nhide GameOverMenu\nhide Ichi\nhide Ni\nhide San\nplay PrepareYourself\nplay GameLoop", Out);
        Do("wait 175");
        Assert.Equal(0, EnemySpawner.currentSpawn);
        // 186 frames, which is 3.1 s: the first enemy is out and still near the spawner at y = 4.
        Do("wait 10");
        Assert.Equal(1, EnemySpawner.currentSpawn);
        Assert.True(Tagged("Enemy").transform.position.y > 3.8f);
        // 246 frames (4.1 s) give 2 spawns; 486 frames (8.1 s) give 4.
        Do("wait 60");
        Assert.Equal(2, EnemySpawner.currentSpawn);
        Do("wait 240");
        Assert.Equal(4, EnemySpawner.currentSpawn);
    }

    [Fact]
    public void AnEnemyThatReachesAPlayerCostsItHealth()
    {
        // After 300 frames the enemy has moved toward player two at x = 3; the next 60 frames let
        // it reach that player.
        Do("click Start", "wait 300");
        var enemy = Tagged("Enemy");
        Assert.True(enemy.transform.position.x > 0.5f);
        Do("wait 60");
        Assert.Equal(2, PlayerTwoController.player2_health);
        Assert.Equal(1, GameStateController.enemiesDefeated);
        Assert.Contains("Enemy(Clone) isAlive False\nP2Health healthSpr 2\ngone Enemy(Clone)", Out);
        Assert.True(enemy == null);
    }

    [Fact]
    public void ClearingARoundStartsTheNextWithMoreEnemies()
    {
        // 660 frames is 11 s of play with no input at all.
        Do("click Start", "wait 660");
        Assert.Equal(2, GameStateController.currentRound);
        Assert.Equal(3f, PlayerOneController.player1_health);
        Assert.Equal(0, PlayerTwoController.player2_health);
        Assert.Equal((7, 0.75f), (EnemySpawner.unitsSpawned, EnemySpawner.spawnRate));
        Assert.Contains("Enemy(Clone) isAlive False\nplay PrepareYourself", Out);
    }

    [Fact]
    public void BothPlayersDeadShowsTheDefeatMenuAndStopsTime()
    {
        PlayToDefeat();
        // Three pieces mean two 'play PlayerHasDied' cues, one per player.
        Assert.Equal(3, Out.Split("play PlayerHasDied").Length);
        Assert.Contains("defeat!\nplay Defeated", Out);
        Assert.Contains("show GameOverMenu\nhide Complete", Out);
        var menu = Object.FindObjectOfType<UIManager>();
        Assert.True(menu.defeat.activeInHierarchy && !menu.complete.activeInHierarchy);
        float time = Time.time;
        // With timeScale 0, each frame's deltaTime is 0, so Time.time stays where it was.
        Do("wait 10");
        Assert.Equal(time, Time.time);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void HealthSpritesFollowHealth()
    {
        PlayToDefeat();
        foreach (var display in new[] { "P1Health", "P2Health" })
        {
            // The Animator prints only when a value changes, so each health value appears once, in
            // order.
            var shown = Out.Split('\n').Where(l => l.StartsWith(display));
            Assert.Equal(new[] { 3, 2, 1, 0 }.Select(n => display + " healthSpr " + n), shown);
        }
    }

    [Fact]
    public void RestartBeginsRoundOneAgain()
    {
        PlayToDefeat();
        // Restart can be clicked only because the menu is shown now.
        Do("click Restart");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, GameStateController.currentRound);
        Assert.Equal((3f, 3), (PlayerOneController.player1_health, PlayerTwoController.player2_health));
        // No frame has run in the new arena yet, because the scene loads at the end of the click's
        // frame; so only the builder's and Awake's output follows 'scene 1'.
        Assert.EndsWith("scene 1\nhide GameOverMenu\nhide Ichi\nhide Ni\nhide San\n", Out);
        Do("wait 200");
        Assert.Equal(1, EnemySpawner.currentSpawn);
        Assert.True(PlayerOneController.p1_isAlive && PlayerTwoController.p2_isAlive);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        PlayToDefeat();
        // Quit reaches Application.Quit, which sets Engine.quit, so the click's Engine.Run and
        // Program.Do both return false.
        Assert.False(Program.Do("click Quit"));
        Assert.EndsWith("Game quit...\n", Out);
    }
}

public class Rules : Play
{
    [Fact]
    public void AnUnknownSoundPlaysNothingAndTheMusicIsNoVoiceCue()
    {
        Do("click Start", "wait 150");
        var audio = Object.FindObjectOfType<AudioManager>();
        audio.Play("Nope");
        // An unknown name only logs a message; nothing starts playing.
        Assert.EndsWith("Sound source not found! Nope\n", Out);
        Assert.False(audio.IsPlaying());
        audio.Play("Defeated");
        audio.StopPlaying();
        Assert.EndsWith("play Defeated\nstop Defeated\n", Out);
        // GameLoop keeps playing through both calls, so IsPlaying and StopPlaying leave the music
        // out.
        Assert.True(audio.sounds.Single(s => s.name == "GameLoop").source.isPlaying);
    }

    [Fact]
    public void AShotPassesItsShooterButNotTheOtherPlayer()
    {
        // Ten frames in, player one's shot still exists; after 40 frames it is gone, and player
        // two's health is still 3.
        Do("click Start", "d", "mouse0", "wait 10");
        Assert.NotNull(Tagged("p1_projectile"));
        Do("wait 30");
        Assert.Null(Tagged("p1_projectile"));
        Assert.Contains("gone Projectile(Clone)", Out);
        Assert.Equal(3, PlayerTwoController.player2_health);
    }

    [Fact]
    public void AnEnemyChasesTheNearerLivingPlayer()
    {
        // 30 frames at 4 units a second take player one 2 units right, to x = -1, which is nearer
        // the spawner's x of 0 than player two at 3, so the enemy heads left.
        Do("click Start", "d 30", "wait 200");
        var enemy = Tagged("Enemy").transform;
        Assert.True(enemy.position.x < -0.05f);
        PlayerOneController.player1_health = 0;
        Do("wait 30");
        float x = enemy.position.x;
        Do("wait 30");
        // Once player one is dead, the enemy turns to player two; at 1.5 units a second it can
        // cover 0.75 in the second half-second, well above the 0.3 asked.
        Assert.True(enemy.position.x > x + 0.3f);
    }

    [Fact]
    public void TheLastRoundsQuotaWinsTheGame()
    {
        Do("click Start");
        // Jumps straight to round 3 right after the arena loads, so clearing the first wave must
        // end the game instead of starting another round.
        GameStateController.currentRound = 3;
        Do("wait 660");
        Assert.Equal(3, GameStateController.currentRound);
        Assert.Contains("play Congratulations", Out);
        Assert.Contains("show GameOverMenu\nhide Defeat", Out);
        // Exactly one 'play PrepareYourself', the one at the arena's start.
        Assert.Single(Out.Split("play PrepareYourself").Skip(1));
    }
}
