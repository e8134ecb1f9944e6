// The host's part: loads scene 0, then reads one command a line from standard input. Each input command
// runs one frame; `show` prints the scene tree, or one object and what lies under it.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Scene 0 is built and its Awake calls run before the first command is read; no frame runs until a
// command asks for one.
MainScene.Load();
string line;
// Reading stops only at end of input, when ReadLine gives null; a blank line is skipped.
while ((line = Console.ReadLine()) != null)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0)
        continue;
    try
    {
        // name is every word after the command, joined again by single spaces, or null for a bare
        // command; owner also drops the last word, for commands that end in a value: "toggle
        // Gravity Toggle on" gives owner "Gravity Toggle".
        string name = word.Length > 1 ? string.Join(' ', word.Skip(1)) : null, owner = string.Join(' ', word.Skip(1).SkipLast(1));
        switch (word[0])
        {
            case "mouse":
                // The arguments are world x and y, turned into screen pixels through the main
                // camera, since Input.mousePosition is in screen space.
                Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(Number(1), Number(2), 0));
                Input.mousePosition = new Vector3(screen.x, screen.y, 0);
                break;
            case "down": case "up": Input.SetMouseButton(0, word[0] == "down"); break;
            case "rdown": case "rup": Input.SetMouseButton(1, word[0] == "rdown"); break;
            case "scroll": Input.Scroll(Number(1)); break;
            // Both commands press the key, but only key releases it after its frame (below); hold
            // keeps it down until release.
            case "key": case "hold": Input.SetKey(Enum.Parse<KeyCode>(name), true); break;
            case "release": Input.SetKey(Enum.Parse<KeyCode>(name), false); break;
            case "click": Find(name).GetComponent<Button>().onClick.Invoke(); break;
            case "toggle":
                if (word[^1] != "on" && word[^1] != "off")
                    throw new FormatException("on or off");
                Find(owner).GetComponent<Toggle>().isOn = word[^1] == "on";
                break;
            case "slider": Find(owner).GetComponent<Slider>().value = Number(word.Length - 1); break;
            // The loop runs n - 1 frames and the frame after the switch runs the last one, so
            // "frames 3" runs three frames and "frames 0" or less still runs one.
            case "frames":
                for (int i = int.Parse(name); i > 1; i--)
                    Host.Frame();
                break;
            case "show":
                foreach (GameObject obj in name == null ? UnityEngine.Object.FindObjectsOfType<GameObject>().Where(o => o.transform.parent == null) : new[] { Find(name) })
                    Show(obj.transform, 0);
                // continue skips the frame below, so show never advances time.
                continue;
            default: throw new FormatException("unknown command");
        }
        Host.Frame();
        if (word[0] == "key")
            Input.SetKey(Enum.Parse<KeyCode>(name), false);
    }
    catch (Exception e)
    {
        // Any failure, such as a bad number, a missing word, an unknown name or an unknown
        // command, is printed and the next line is read; a command that fails before the frame
        // runs no frame.
        Console.WriteLine($"error: '{line}': {e.Message}");
    }

    // InvariantCulture makes "0.5" parse the same under any system locale.
    float Number(int i) => float.Parse(word[i], CultureInfo.InvariantCulture);
}

static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no object " + name);

static void Show(Transform t, int depth)
{
    GameObject obj = t.gameObject;
    // Each level indents two spaces; the position drops z, and the angle shows at most one
    // decimal.
    string text = $"{new string(' ', 2 * depth)}{obj.name} [{obj.tag}] layer {obj.layer} at {(Vector2)t.position} angle {t.eulerAngles.z:0.#}";
    // Only direct children tagged as charges are counted, not deeper ones.
    int positive = t.Cast<Transform>().Count(c => c.tag == "PositiveCharge"), negative = t.Cast<Transform>().Count(c => c.tag == "NegativeCharge");
    if (t.childCount > 0)
        text += $" | children {t.childCount}, charges +{positive} -{negative}";
    if (obj.GetComponent<Rigidbody2D>() is Rigidbody2D body)
        text += $" | {body.bodyType} gravity {body.gravityScale} velocity {body.velocity}";
    if (obj.GetComponent<Camera>() is Camera camera)
        text += $" | size {camera.orthographicSize}";
    if (obj.GetComponent<HingeJoint2D>() != null)
        text += " | hinged";
    if (obj.GetComponent<Text>() is Text label)
        text += $" | text \"{label.text}\"";
    if (obj.GetComponent<Toggle>() is Toggle toggle)
        text += toggle.isOn ? " | on" : " | off";
    if (obj.GetComponent<Slider>() is Slider slider)
        text += $" | value {slider.value}";
    if (obj.GetComponent<CanvasGroup>() is CanvasGroup group)
        text += $" | alpha {group.alpha}";
    if (obj.GetComponent<LineRenderer>() is LineRenderer lineRenderer)
        text += $" | line {lineRenderer.positionCount} points {(Vector2)lineRenderer.GetPosition(0)} .. {(Vector2)lineRenderer.GetPosition(lineRenderer.positionCount - 1)}";
    Console.WriteLine(text);
    foreach (Transform child in t)
        Show(child, depth + 1);
}
