using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads scene 0 for each test and plays it as the example does.</summary>
public abstract class Play
{
    protected Play() => MainScene.Load();

    protected static void Frames(int n = 1)
    {
        for (int i = 0; i < n; i++)
            Host.Frame();
    }
    protected static void Mouse(float x, float y)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        Input.mousePosition = new Vector3(screen.x, screen.y, 0);
        Frames();
    }
    protected static void Button(int button, bool down)
    {
        Input.SetMouseButton(button, down);
        Frames();
    }
    protected static void Key(KeyCode key)
    {
        Input.SetKey(key, true);
        Frames();
        Input.SetKey(key, false);
    }
    protected static void Click(string name)
    {
        GameObject.Find(name).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Frames();
    }
    protected static GameObject Place(string tool, float x, float y)
    {
        Mouse(x, y);
        Click(tool + "Button");
        return GameObject.Find(tool == "LeafElectroscope" ? "LEscopeH_1" : tool + "_1");
    }
    protected static void Select(float x, float y)
    {
        Mouse(x, y);
        Button(0, true);
        Button(0, false);
    }
}
