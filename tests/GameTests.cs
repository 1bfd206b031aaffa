/*
 * Tests drive the Unity game through the `Engine` and `Program` harness. Each test loads a scene,
 * advances frames or time, and feeds in button events, recognised words, stick input or key
 * presses. It then checks transforms, lights, scores and the current scene. `Heard` captures
 * console output so tests can assert which `sfx_` names were emitted. The helpers change
 * process-wide state, so every test starts with `Load`.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Windows.Speech;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Clears any gamepad and loads the scene. With spawning off, the `ObjectSpawnManager` is
    /// disabled before the first `Engine.Frame`, so no spawned objects disturb score or physics
    /// checks.
    /// </summary>
    static void Load(string scene, bool spawning = true)
    {
        Engine.builder = Scenes.Build;
        Gamepad.current = null;
        SceneManager.LoadScene(scene);
        if(!spawning) Object.FindObjectOfType<ObjectSpawnManager>().enabled = false;
        Engine.Frame(Program.Step);
    }

    /// <summary>
    /// `First` throws when no object has the name, so calling this alone acts as an existence
    /// assertion.
    /// </summary>
    static Transform Named(string name) => Object.FindObjectsOfType<Transform>().First(t => t.gameObject.name == name);

    /// <summary>
    /// Swaps the console writer for a `StringWriter` while the action runs, then puts the previous
    /// writer back and returns everything written.
    /// </summary>
    static string Heard(Action action)
    {
        var output = Console.Out;
        var heard = new StringWriter();
        Console.SetOut(heard);
        action();
        Console.SetOut(output);
        return heard.ToString();
    }

    /// <summary>
    /// Hands the recognizer exactly the word the karaoke text currently shows.
    /// </summary>
    static void SayShownWord() => KeywordRecognizer.Hear(Object.FindObjectOfType<Katraoke>().miaoText.text);

    [Fact]
    public void MenuButtonGrowsAndStartRelightsBeforeLoadingTheTutorial()
    {
        Load("Menu");
        var start = Named("Start");
        // A hover must emit one of these three sound names.
        Assert.Matches("sfx_(melanconico|indifferente|FRRR)", Heard(() => Program.Button("hover", "Start")));
        Program.Wait(1);
        // One second after hover the button has grown to 1.3 scale. After leave it shrinks back to
        // 1.
        Assert.Equal(1.3f, start.localScale.x, 2);
        Program.Button("leave", "Start");
        Program.Wait(1);
        Assert.Equal(1f, start.localScale.x, 2);

        var menu = Object.FindObjectOfType<MenuManager>();
        // All candles are lit before the click. The test then expects them dark at 1.36 s, relit
        // to intensity 2 with a red pentacle by 2.26 s, and the Tutorial scene only by 2.46 s.
        foreach(var candle in menu.candles) candle.TurnOn();
        Program.Wait(1);
        Program.Button("click", "Start");
        Program.Wait(1.36f);
        Assert.False(start.gameObject.activeInHierarchy);
        Assert.All(menu.candles, c => Assert.Equal(0, c.flameLight.intensity, 1));
        Assert.Equal(Color.black, menu.pentacle.material.GetColor("_PentaColor"));
        Program.Wait(0.9f);
        Assert.All(menu.candles, c => Assert.Equal(2, c.flameLight.intensity, 1));
        Assert.Equal(Color.red, menu.pentacle.material.GetColor("_PentaColor"));
        Assert.Equal("Menu", Engine.scene);
        Program.Wait(0.2f);
        Assert.Equal("Tutorial", Engine.scene);
    }

    [Fact]
    public void CreditsAndBack()
    {
        Load("Menu");
        Program.Button("click", "Credits");
        // The scene change is only visible after one more frame.
        Engine.Frame(Program.Step);
        Assert.Equal("Credits", Engine.scene);
        Program.Button("click", "Back");
        Engine.Frame(Program.Step);
        Assert.Equal("Menu", Engine.scene);
    }

    [Fact]
    public void QuitAsksToQuit()
    {
        Load("Menu");
        // The flag is reset first so the assertion reflects this click alone.
        Engine.quit = false;
        Program.Button("click", "Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TutorialWordLoadsTheGame()
    {
        Load("Tutorial");
        Program.Wait(1);
        SayShownWord();
        Engine.Frame(Program.Step);
        Assert.Equal("Game", Engine.scene);
        Assert.Equal(0, GameManager.Instance.score);
    }

    [Fact]
    public void KaraokeScoresTheShownWordOnlyWhileListening()
    {
        Load("Game", false);
        var katraoke = Object.FindObjectOfType<Katraoke>();
        Program.Wait(1);
        // A listed word that differs from the shown one scores nothing.
        KeywordRecognizer.Hear(katraoke.karaokeList.First(w => w != katraoke.miaoText.text));
        Assert.Equal(0, GameManager.Instance.score);
        SayShownWord();
        // Repeating the shown word straight away adds nothing: two calls give a score of 1. After
        // a second a word is shown again and scores.
        SayShownWord();
        Assert.Equal(1, GameManager.Instance.score);
        Program.Wait(1);
        Assert.True(katraoke.miaoText.enabled);
        SayShownWord();
        Assert.Equal(2, GameManager.Instance.score);

        Program.Wait(1);
        var mic = Object.FindObjectOfType<MiaoRecognition>();
        // While recording is stopped, words score nothing. Restarting recording restores scoring.
        mic.StopMiaocording();
        SayShownWord();
        Assert.Equal(2, GameManager.Instance.score);
        mic.StartMiaocording();
        SayShownWord();
        Assert.Equal(3, GameManager.Instance.score);
    }

    [Fact]
    public void ScoreLightsCandlesAndTheTopEndsTheKaraoke()
    {
        Load("Game", false);
        var game = GameManager.Instance;
        // After 1.1 s the text shows 210 and only the first of six candles is lit. Adding 500
        // would reach 710, but the score stops at 666, brings up `cathulu` and no longer prints
        // SCORE for words.
        game.AddScore(210);
        Program.Wait(1.1f);
        Assert.Equal("210", game.pointText.text);
        Assert.Equal(new[] { 2, 0, 0, 0, 0, 0 }, game.candles.Select(c => (int)MathF.Round(c.flameLight.intensity)));
        game.AddScore(500);
        Assert.Equal(666, game.score);
        Assert.True(game.cathulu.root.activeSelf);
        Assert.DoesNotContain("SCORE", Heard(SayShownWord));
    }

    [Fact]
    public void LossesSpawnTheErrorAndTheBottomSummonsTheSloth()
    {
        Load("Game", false);
        var game = GameManager.Instance;
        // Even a zero change plays the removal sound and spawns an `Error` clone. Then 0 − 700
        // stops at −666, shows the sloth rather than `cathulu`, and emits three sounds in this
        // order.
        Assert.Contains("sfx_removePts", Heard(() => game.AddScore(0)));
        Named("Error(Clone)");
        var sounds = Heard(() => game.AddScore(-700));
        Assert.Equal(-666, game.score);
        Assert.True(game.sloth.root.activeSelf);
        Assert.False(game.cathulu.root.activeSelf);
        Assert.Matches("sfx_dissenso(.|\n)*sfx_dioBestia(.|\n)*sfx_arrabbiato", sounds);
    }

    [Fact]
    public void SpawnedObjectsRideThePawThenOrbit()
    {
        Load("Game");
        var spawners = Object.FindObjectsOfType<ObjectSpawner>();
        // One fish per spawner gives exactly two objects. After 1.5 s each is within 0.01 of some
        // kitten paw, and a second later each moves faster than 1.
        foreach(var spawner in spawners) spawner.Spawn(SceneObject.Type.Fish);
        var objects = Object.FindObjectsOfType<SceneObject>();
        Assert.Equal(2, objects.Length);
        Program.Wait(1.5f);
        var paws = spawners.Select(s => s.kitten.kittenPaw.position);
        Assert.All(objects, o => Assert.Contains(paws, p => (p - o.transform.position).magnitude < 0.01f));
        Program.Wait(1);
        Assert.All(objects, o => Assert.True(o.GetComponent<Rigidbody>().velocity.magnitude > 1));
    }

    [Fact]
    public void OrbitsEndOutsideOrAtTheCentre()
    {
        Load("Game", false);
        // Spawns a fish at x on the axis and starts its orbit at once.
        SceneObject Launch(float x)
        {
            var o = SceneManager.Instance.SpawnSceneObject(SceneObject.Type.Fish);
            o.transform.position = new Vector3(x, 0, 0);
            o.StartOrbiting();
            return o;
        }
        var outside = Launch(9);
        var inside = Launch(1);
        Engine.Frame(Program.Step);
        // Both orbits, at x = 9 and x = 1, end within one frame, and the score becomes 111.
        Assert.True(outside == null && inside == null);
        Assert.Equal(111, GameManager.Instance.score);
        // 111 − 777 lands on −666. A further launch from x = 1 leaves the score at −666.
        GameManager.Instance.AddScore(-777);
        Launch(1);
        Engine.Frame(Program.Step);
        Assert.Equal(-666, GameManager.Instance.score);
        var body = Launch(4).GetComponent<Rigidbody>();
        Program.Wait(0.2f);
        // An orbit starting at x = 4 reaches a speed of 10 to 50 within 0.2 s.
        Assert.InRange(body.velocity.magnitude, 10, 50);
    }

    [Fact]
    public void SticksMoveThePaws()
    {
        Load("Game", false);
        var left = Named("PawLeft");
        var right = Named("PawRight").position;
        var start = left.position;
        Program.Wait(0.5f);
        // Without input the paw stays put. The stick call then moves only the left paw, by 6 along
        // z in 1.5 s.
        Assert.Equal(start, left.position);
        Program.Stick(true, new Vector2(0, 1));
        Program.Wait(1.5f);
        Assert.Equal(6, (left.position - start).z, 1);
        Assert.Equal(right, Named("PawRight").position);
    }

    [Fact]
    public void EscapeLeavesAndAKeyAfterTheEndReloads()
    {
        Load("Game", false);
        Engine.Press(KeyCode.Escape);
        Engine.Frame(Program.Step);
        Assert.Equal("Menu", Engine.scene);

        Load("Game", false);
        var game = GameManager.Instance;
        game.AddScore(666);
        Program.Wait(1);
        Engine.Press(KeyCode.Space);
        Engine.Frame(Program.Step);
        // Unity's bool conversion is false for a destroyed object. Space one second after reaching
        // 666 leaves the game alive, while Space two seconds later reloads it with a fresh zero
        // score.
        Assert.True(game);
        Program.Wait(2);
        Engine.Press(KeyCode.Space);
        Engine.Frame(Program.Step);
        Assert.False(game);
        Assert.Equal(0, GameManager.Instance.score);
    }

    [Fact]
    public void AmbientMotion()
    {
        Load("Game", false);
        var floor = Named("Floor");
        var coso = Object.FindObjectOfType<CosoBoh>();
        var right = new Vector3(1, 0, 0);
        var brush = Named("BrushLeft").localRotation * right;
        // 315 frames are sampled. Each frame checks that the brushes mirror each other, that the
        // offset stays within its box, and that the sign's up vector keeps a z of 0.707, a 45°
        // tilt.
        var yaw = new float[315];
        var drift = new float[315];
        for(int i = 0; i < yaw.Length; i++)
        {
            Engine.Frame(Program.Step);
            Assert.Equal((Named("BrushLeft").localRotation * right).y, -(Named("BrushRight").localRotation * right).y, 3);
            var forward = floor.rotation * new Vector3(0, 0, 1);
            // The heading about the vertical axis, in degrees, from the floor's forward vector.
            yaw[i] = MathF.Atan2(forward.x, forward.z) * 180 / MathF.PI;
            var offset = coso.transform.localPosition - coso._originalPosition;
            Assert.InRange(offset.x, -0.87f, 0.87f);
            Assert.InRange(offset.y, -0.74f, 0.74f);
            drift[i] = offset.x;
            Assert.Equal(0.707f, (Named("FloorSign").rotation * new Vector3(0, 1, 0)).z, 2);
        }
        Assert.NotEqual(brush, Named("BrushLeft").localRotation * right);
        // The floor swings 30 to 45 degrees across the window yet ends within 2 degrees of where
        // it started.
        Assert.InRange(yaw.Max() - yaw.Min(), 30, 45);
        Assert.InRange(yaw[^1] - yaw[0], -2, 2);
        Assert.True(drift.Max() - drift.Min() > 1);
    }
}
