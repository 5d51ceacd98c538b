// The build's scenes, built in code as the engine would load them from the scene files, with the
// serialized fields set as the scenes set them.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The index gives the build order: Engine.Start loads index 0, the Menu, and a load by name
    /// searches this array. The End scene builds nothing, so only objects kept across loads remain
    /// in it.
    /// </summary>
    public static readonly (string name, Action build)[] BuildList = { ("Menu", BuildMenu), ("Level", BuildLevel), ("End", () => { }) };

    // The parameters of the animator controllers.
    public static readonly string[] AnimatorBools = { "moving", "loading", "holding", "opened" };

    private static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);

    /// <summary>
    /// The parent is set before the local position because setting a parent keeps the world
    /// position; in the other order the object would not end up at localPosition relative to its
    /// parent.
    /// </summary>
    private static GameObject Make(string name, Vector3 localPosition, Transform parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = localPosition;
        gameObject.SetActive(active);
        return gameObject;
    }

    /// <summary>
    /// Fills the named fields by reflection, private ones too, as a scene file fills serialized
    /// fields. A name that is not an instance field of T makes GetField return null and SetValue
    /// throw, so the names must match the scripts exactly.
    /// </summary>
    private static T Add<T>(GameObject gameObject, params (string field, object value)[] fields) where T : Component, new()
    {
        var component = gameObject.AddComponent<T>();
        foreach (var (field, value) in fields)
        {
            typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
        }
        return component;
    }

    private static void BuildMenu()
    {
        var intro = Make("Intro", Vector3.zero);
        // Intro is added inside the argument list, so IntroAnimation is made with its reference
        // already set.
        Add<IntroAnimation>(intro, ("intro", Add<Intro>(intro)));
        var menu = Make("Menu", Vector3.zero);
        Add<Menu>(menu, ("UI", Make("MenuUI", Vector3.zero, menu.transform, false)));
        var music = Make("Music", Vector3.zero);
        Add<Permanence>(music);
        Add<AudioSource>(music).Play();
    }

    private static void BuildLevel()
    {
        // The floor's top is at y 0 (-0.5 plus half of 1), so a unit box resting on it is centred
        // at y 0.5, where the hands and mover start.
        Add<Collider>(Make("Floor", V(0, -0.5f, 0)), ("size", V(60, 1, 20)));
        Hand(1, V(0, 0.5f, 0));
        Hand(2, V(3, 0.5f, 0));
        // The tests take the camera's target as the hands' mean, (1.5, 0.5, 0), plus this offset:
        // (1.5, 8.5, -12).
        Add<Cam>(Make("Camera", V(1.5f, 10, -15)), ("offset", V(0, 8, -12)));
        var ui = Make("UI", Vector3.zero);
        Add<UI>(ui, ("gameOver", Make("GameOver", Vector3.zero, ui.transform, false)));

        var platform = Make("Platform", V(8, 2, 0));
        Add<Rotator>(platform, ("rotationSpeed", V(0, 45, 0)));
        // Hold sits 1 along the platform's local x, at world (9, 2, 0) before any turning; its
        // trigger reaches 1.5 each way.
        var hold = Make("Hold", V(1, 0, 0), platform.transform);
        Add<Collider>(hold, ("size", V(3, 3, 3)), ("isTrigger", true));
        Add<Hold>(hold, ("halo", Make("Halo", Vector3.zero, hold.transform, false)));
        for (int i = 1; i <= 3; i++) Add<ChainLink>(Make("ChainLink" + i, V(8, 2 + i, 0)));

        var door = Make("Door", V(-8, 1, 0));
        var action = new UnityEvent();
        action.AddListener(Add<Door>(door, ("animator", Add<Animator>(door))).Open);
        var floorButton = Make("FloorButton", V(-5, 0.25f, 0));
        Add<Collider>(floorButton, ("size", V(2, 0.5f, 2)), ("isTrigger", true));
        // Button starts at world y -1.55, its local -1.8 under FloorButton's 0.25; the tests
        // expect its local y below -1.9 while pressed.
        var button = Make("Button", V(0, -1.8f, 0), floorButton.transform);
        Add<Renderer>(button, ("material", new Material { name = "ButtonMaterial" }));
        Add<FloorButton>(floorButton, ("button", button), ("pressedMaterial", new Material { name = "PressedMaterial" }), ("action", action));

        foreach (var (name, x) in new[] { ("WallLeft", 14f), ("WallRight", 26f) })
        {
            var wall = Make(name, V(x, 1, -5));
            // The mover's mask, 1 << 8 = 256, selects layer 8 alone, so of all the objects built
            // here only these two walls are in it.
            wall.layer = 8;
            Add<Collider>(wall, ("size", V(1, 2, 1)));
        }
        var mover = Make("Mover", V(20, 0.5f, -5));
        Add<Collider>(mover);
        Add<HorizontalMovement>(mover, ("rb", Add<Rigidbody>(mover)), ("speed", 3f), ("layerMask", (LayerMask)(1 << 8)));

        var laser = Make("Laser", V(-15, 0.5f, -8));
        // A mask of 1 selects layer 0 only, the layer every object here keeps except the two
        // walls.
        Add<Laser>(laser, ("lineRenderer", Add<LineRenderer>(laser)), ("layerMask", (LayerMask)1));

        var death = Make("Death", V(0, 0.5f, 5));
        Add<Collider>(death);
        Add<Death>(death);

        var levelEnd = Make("LevelEnd", V(27, 1, 0));
        Add<Collider>(levelEnd, ("size", V(2, 2, 2)), ("isTrigger", true));
        var cylinder = Make("Cylinder", Vector3.zero, levelEnd.transform, false);
        cylinder.transform.localScale = V(1, 4, 1);
        Add<LevelEnd>(levelEnd, ("cylinder", cylinder));
    }

    // A hand: its ray from just inside its box reaches 0.1 below it, so canJump holds on the floor only.
    private static void Hand(int index, Vector3 position)
    {
        var hand = Make("Hand" + index, position);
        Add<Collider>(hand);
        var chargeUI = Make("ChargeUI" + index, V(0, 1, 0), hand.transform, false);
        var shake = Add<Shake>(hand, ("thing", Make("Model" + index, Vector3.zero, hand.transform)), ("period", 0.1f));
        shake.enabled = false;
        Add<Movement>(hand, ("rb", Add<Rigidbody>(hand)), ("force", 20f), ("maxforce", 5f), ("jumpForce", 500f),
            ("animator", Add<Animator>(hand)), ("shake", shake),
            ("raycastCenter", Make("RaycastCenter" + index, V(0, -0.9f, 0), hand.transform)),
            ("raycastTarget", Make("RaycastTarget" + index, V(0, -1.6f, 0), hand.transform)),
            ("chargeUI", chargeUI), ("chargeCircle", Add<Image>(chargeUI)), ("maxJumpCharge", 1f), ("handIndex", index),
            ("audioSource", Add<AudioSource>(hand)), ("jumpChargeSound", Add<AudioSource>(hand)), ("maxChargeSound", Add<AudioSource>(hand)));
    }
}

// Plays the intro's animation, whose closing event calls Intro.EndIntro.
public class IntroAnimation : MonoBehaviour
{
    [SerializeField] private Intro intro;

    void Start()
    {
        StartCoroutine(play());
    }

    private IEnumerator play()
    {
        // With Time.deltaTime at 0.02 the loop yields about 100 times, so EndIntro runs some 100
        // frames after Start; the tests wait 110 frames before pressing Submit.
        for (float time = 0; time < 2; time += Time.deltaTime) yield return null;
        intro.EndIntro();
    }
}
