/*
 * Gives each xunit test a freshly loaded scene plus helpers that fake user input. The constructor
 * captures Console output, seeds Unity's random generator and loads the scene, so every test
 * starts alike. Input helpers set mouse, key or UI state, then run frames through Host.Frame so
 * the scene reacts before the test asserts. Console and the scene are process-wide, hence no
 * parallel tests.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads scene 0 for each test and plays it as the example does.</summary>
public abstract class Play
{
    /// <summary>
    /// Holds everything written to Console during a test; tests search it for printed lines such as
    /// sound cues.
    /// </summary>
    protected readonly StringWriter output = new StringWriter();

    protected Play()
    {
        Console.SetOut(output);
        // A fixed seed makes random choices repeat from run to run.
        UnityEngine.Random.InitState(1);
        MainScene.Load();
    }

    protected static void Frames(int n = 1)
    {
        for (int i = 0; i < n; i++)
            Host.Frame();
    }
    protected static void Mouse(float x, float y)
    {
        // Input wants screen pixels, so the world point is projected through the main camera.
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        Input.mousePosition = new Vector3(screen.x, screen.y, 0);
        Frames();
    }
    protected static void Button(int button, bool down)
    {
        Input.SetMouseButton(button, down);
        Frames();
    }
    protected static void Key(KeyCode key, bool shift = false)
    {
        // Shift and the key are held for exactly one frame, then released, so each call is a
        // single press.
        Input.SetKey(KeyCode.LeftShift, shift);
        Input.SetKey(key, true);
        Frames();
        Input.SetKey(key, false);
        Input.SetKey(KeyCode.LeftShift, false);
    }
    protected static void Click(string name)
    {
        // Calls the listeners directly rather than simulating a pointer click.
        Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Frames();
    }
    protected static void Toggle(string name, bool on)
    {
        Find(name).GetComponent<Toggle>().isOn = on;
        Frames();
    }
    protected static void Place(string tool, float x, float y)
    {
        Mouse(x, y);
        Click(tool + "Button");
    }
    /// <summary>A click at a point, then 15 frames so that the next click is no double click.</summary>
    protected static void Select(float x, float y)
    {
        Mouse(x, y);
        Button(0, true);
        Button(0, false);
        Frames(15);
    }
    /// <summary>
    /// Runs no frame; the click that follows does.
    /// </summary>
    protected static void Slider(float value) => Find("ChargeAddSlider").GetComponent<Slider>().value = value;
    protected static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Direct children only; a null tag accepts any tag ending in Charge.
    /// </summary>
    protected static Transform[] Charges(string owner, string tag = null) =>
        Find(owner).transform.Cast<Transform>().Where(c => c.tag == (tag ?? c.tag) && c.tag.EndsWith("Charge")).ToArray();
    protected static Transform[] AllCharges() =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Where(c => c.tag.EndsWith("Charge")).ToArray();
    /// <summary>Whether a charge's centre is inside the outline of the composites (layer 10).</summary>
    protected static bool Inside(Transform charge) => Physics2D.OverlapCircleAll(charge.position, 0, 1 << 10).Length > 0;
    protected static Vector2 At(string name) => Find(name).transform.position;
    protected static void Near(Vector2 expected, Vector2 actual, float within = 0.01f) =>
        Assert.True(Vector2.Distance(expected, actual) <= within, $"expected {expected}, was {actual}");
}
