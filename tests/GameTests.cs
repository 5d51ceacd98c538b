/*
 * Each test starts from Level, which the constructor runs: the build's scenes are loaded fresh,
 * the Menu's intro is waited out and Submit loads the Level. Run holds a set of input names for a
 * number of frames, stepping the engine each frame, and the helpers find objects by name and read
 * positions, animator bools and non-public fields. The engine's state is static and shared, so
 * each start goes through Engine.Start, which drops everything loaded before; some tests call
 * Level again to start over mid-way.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the start's scenes frame by frame with held input and reads what the scripts set.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before every one.
    /// </summary>
    public GameTests() => Level();

    // Waits out the intro of the Menu and presses Submit.
    private static void Level()
    {
        Engine.Start(Scenes.BuildList);
        Run(110);
        Run(1, "Submit");
    }

    private static void Run(int frames, params string[] held)
    {
        // SetHeld replaces the whole set, so every name left out is released for these frames; a
        // bare name holds 1.
        Input.SetHeld(held.Select(h => h.Split('=')).ToDictionary(h => h[0], h => h.Length > 1 ? float.Parse(h[1]) : 1));
        for (int i = 0; i < frames; i++) Engine.Step();
    }

    private static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name);
    private static Vector3 At(string name) => Find(name).transform.position;
    private static bool Bool(string name, string parameter) => Find(name).GetComponent<Animator>().GetBool(parameter);
    private static T Field<T>(object target, string name) => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    private static string Scene => SceneManager.GetActiveScene().name;

    [Fact]
    public void SubmitLoadsTheLevelOnlyOnceTheIntroHasEnded()
    {
        Engine.Start(Scenes.BuildList);
        Run(50);
        // Submit at frame 51 comes before the intro ends, so the next 60 frames stay in the Menu.
        Run(1, "Submit");
        Run(60);
        Assert.Equal("Menu", Scene);
        Assert.True(Find("MenuUI").activeSelf);
        Run(1, "Submit");
        Assert.Equal("Level", Scene);
    }

    [Fact]
    public void EachHandMovesOnItsOwnAxesUpToMaxforce()
    {
        var rb = Find("Hand1").GetComponent<Rigidbody>();
        Run(40, "Horizontal1=1", "Vertical2=1");
        Assert.True(At("Hand1").x > 2 && At("Hand1").z == 0 && At("Hand2").x == 3 && At("Hand2").z > 2);
        Assert.InRange(rb.velocity.x, 5, 5.4f);
        Run(1, "Horizontal1=-1");
        // Dropping from 5–5.4 into 4.7–4.9 in one frame matches force 20 over a 0.02 step, a
        // change of 0.4.
        Assert.InRange(rb.velocity.x, 4.7f, 4.9f);
    }

    [Fact]
    public void ActionChargesOnTheFloorAndALongerChargeJumpsHigher()
    {
        var rb = Find("Hand1").GetComponent<Rigidbody>();
        Run(1, "Action1");
        float x = At("Hand1").x, fill = Find("ChargeUI1").GetComponent<Image>().fillAmount;
        Run(24, "Action1", "Horizontal1=1");
        Assert.Equal(x, At("Hand1").x);
        Assert.True(Find("ChargeUI1").activeSelf && Bool("Hand1", "loading") && Find("ChargeUI1").GetComponent<Image>().fillAmount > fill);
        Run(40, "Action1");
        // 65 frames are 1.3 seconds, past maxJumpCharge 1, so the full-charge sound plays and the
        // model shakes.
        Assert.True(Field<AudioSource>(Find("Hand1").GetComponent<Movement>(), "maxChargeSound").isPlaying);
        Assert.NotEqual(0, Find("Model1").transform.localPosition.z);
        Run(2);
        float full = rb.velocity.y;
        Run(5, "Action1");
        Assert.False(Find("ChargeUI1").activeSelf || Bool("Hand1", "loading"));
        float rising = rb.velocity.y;
        Run(2);
        Assert.True(rb.velocity.y < rising);
        Run(150);
        // After landing, 15 frames, 0.3 seconds, of charge give a launch at most half as fast as
        // the full one.
        Run(15, "Action1");
        Run(2);
        Assert.InRange(rb.velocity.y, 1, full / 2);
    }

    [Fact]
    public void ActionNearAHoldGrabsItAndTurnsWithThePlatform()
    {
        Run(1, "Action2");
        Run(1);
        Assert.False(Bool("Hand2", "holding"));
        Run(13, "Horizontal2=1");
        Run(40);
        Run(13, "Horizontal2=-1");
        Assert.True(Find("Halo").activeSelf);
        Run(1, "Action2");
        Vector3 grabbed = At("Hand2"), platform = At("Platform");
        Assert.Equal(At("Hold").y, grabbed.y);
        Assert.True(Bool("Hand2", "holding"));
        Assert.Equal(RigidbodyConstraints.FreezeAll, Find("Hand2").GetComponent<Rigidbody>().constraints);
        Run(40, "Action2");
        Assert.True(Vector3.Distance(At("Hand2"), grabbed) > 0.2f);
        // The hand moves yet keeps its distance from the platform's centre to three places, so it
        // turns with the platform.
        Assert.Equal(Vector3.Distance(grabbed, platform), Vector3.Distance(At("Hand2"), platform), 3);
        Run(1);
        Assert.False(Bool("Hand2", "holding"));
        Run(60, "Horizontal2=-1");
        Assert.True(At("Hand2").y < 1 && !Find("Halo").activeSelf);
    }

    [Fact]
    public void CameraEasesToTheHandsAndStaysOnceAHandIsGone()
    {
        var target = new Vector3(1.5f, 8.5f, -12);
        float gap = Vector3.Distance(At("Camera"), target);
        Run(1);
        // The starting gap is √(1.5² + 3²) ≈ 3.354; one frame shrinks it by 2%.
        Assert.Equal(gap * 0.98f, Vector3.Distance(At("Camera"), target), 3);
        Object.Destroy(Find("Hand2"));
        Run(1);
        var camera = At("Camera");
        Run(10, "Horizontal1=1");
        Assert.Equal(camera, At("Camera"));
    }

    [Fact]
    public void HandOnTheButtonOpensTheDoorUntilShortlyAfterItLeaves()
    {
        var button = Find("Button");
        do Run(1, "Horizontal1=-1"); while (At("Hand1").x > -4);
        Run(1);
        Assert.True(Bool("Door", "opened") && button.transform.localPosition.y < -1.9f);
        Assert.Equal("PressedMaterial", button.GetComponent<Renderer>().material.name);
        // At x -6.51 the hand's right face, at -6.01, is past the trigger's left face at -6 by
        // more than the 0.001 contact margin, so the exit is seen; the door stays open two frames
        // more and is shut three frames later.
        do Run(1); while (At("Hand1").x > -6.51f);
        Run(2);
        Assert.True(Bool("Door", "opened"));
        Run(3);
        Assert.False(Bool("Door", "opened"));
        Assert.Equal("ButtonMaterial", button.GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void DeathLaserAndFallingShowGameOver()
    {
        Run(60, "Vertical1=1");
        Assert.Null(Find("Hand1"));
        Assert.True(Find("GameOver").activeSelf);

        Level();
        // A solid block at z -4 stands between the laser at z -8 and the hand's path at z 0 and
        // stops the beam at its face, z -4.5, so the hand passes x -15 without harm.
        var block = new GameObject("Block");
        block.AddComponent<Collider>();
        block.transform.position = new Vector3(-15, 0.5f, -4);
        Run(160, "Horizontal1=-1");
        Assert.True(At("Hand1").x < -16 && !Find("GameOver").activeSelf);
        Assert.Equal(-4.5f, Find("Laser").GetComponent<LineRenderer>().GetPosition(1).z);
        // Once the block is a trigger the beam no longer stops at it, and crossing back over x -15
        // ends Hand1.
        block.GetComponent<Collider>().isTrigger = true;
        Run(35, "Horizontal1=1");
        Assert.Null(Find("Hand1"));
        Assert.True(Find("GameOver").activeSelf);

        Level();
        Run(300, "Vertical1=-1");
        Assert.False(Find("GameOver").activeSelf);
        Run(60);
        Assert.True(At("Hand1").y < -100 && Find("GameOver").activeSelf);
    }

    [Fact]
    public void MoverTurnsAtTheWallsOfItsMaskOnly()
    {
        var mover = Find("Mover").GetComponent<Rigidbody>();
        Run(100);
        Assert.True(mover.velocity.x < 0);
        // Hand2 is put in the mover's path; as a rigidbody off layer 8 it neither blocks the mover
        // nor turns it.
        Find("Hand2").transform.position = new Vector3(18, 0.5f, -5);
        Run(110);
        Assert.True(mover.velocity.x < 0 && At("Mover").x < 18);
        Run(100);
        Assert.True(mover.velocity.x > 0);
    }

    [Fact]
    public void RAfterGameOverReloadsTheLevel()
    {
        Run(60, "Vertical1=1");
        Run(1, "R");
        Assert.Equal("Level", Scene);
        Assert.False(Find("GameOver").activeSelf);
        Assert.NotNull(Find("Hand1"));
    }

    [Fact]
    public void FirstHandInEndsTheLevelOnceAndLoadsTheNextScene()
    {
        // By now Hand2 has reached LevelEnd and the cylinder shows; from then Hand1's x holds, its
        // y rises and the camera stays put.
        Run(230, "Horizontal2=1");
        var camera = At("Camera");
        float x = At("Hand1").x, y = At("Hand1").y;
        Assert.True(Find("Cylinder").activeSelf);
        Run(10, "Horizontal1=1");
        Assert.True(At("Hand1").x == x && At("Hand1").y > y && At("Camera").Equals(camera));
        // A second hand reaching the end grows the cylinder, and the End scene comes 170 to 190
        // frames later.
        Find("Hand1").transform.position = At("LevelEnd");
        Run(1);
        Assert.True(Find("Cylinder").transform.localScale.x > 2);
        Run(170);
        Assert.Equal("Level", Scene);
        Run(20);
        Assert.Equal("End", Scene);
    }

    [Fact]
    public void MusicOfTheMenuIsKeptInTheLevel()
    {
        Assert.NotNull(Find("Music"));
        Assert.Null(Find("Intro"));
        Assert.Null(Find("Menu"));
    }
}
