// The start: builds scene 0 in code, with the objects, prefabs and wiring that the editor's scene held,
// from the project's own scripts. Art is a blank SpriteRenderer, sounds are named empty clips.
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;

public static class MainScene
{
    /// <summary>
    /// These are the charge prefabs that Metal hands to each conductor; Build makes them first, so
    /// every later Metal call finds them set.
    /// </summary>
    static GameObject PositiveCharge;
    static GameObject NegativeCharge;

    /// <summary>
    /// Registers the build below as scene 0, the scene SceneManager.LoadScene(0) loads, and loads it.
    /// </summary>
    public static void Load()
    {
        Host.Scene0 = Build;
        Host.Load();
    }

    static GameObject Make(string name, GameObject parent, float x, float y, int layer = 0, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name);
        obj.layer = layer;
        obj.tag = tag;
        if (parent != null)
        {
            // Setting the parent keeps the object's world scale, so localScale is reset to 1
            // afterwards: the child then takes on its parent's scale, as the Ground's part does
            // below.
            obj.transform.parent = parent.transform;
            obj.transform.localScale = new Vector3(1, 1, 1);
        }
        // x and y are world coordinates, set after parenting so that they hold wherever the parent
        // stands and however it is scaled or turned.
        obj.transform.position = new Vector3(x, y, 0);
        return obj;
    }

    static GameObject Shape(GameObject obj, float w, float h, bool round, bool trigger = false)
    {
        Collider2D col;
        if (round)
        {
            // A circle takes w as its diameter and ignores h.
            col = obj.AddComponent<CircleCollider2D>();
            ((CircleCollider2D)col).radius = w / 2;
        }
        else
        {
            col = obj.AddComponent<BoxCollider2D>();
            ((BoxCollider2D)col).size = new Vector2(w, h);
        }
        col.isTrigger = trigger;
        return obj;
    }

    static Rigidbody2D Body(GameObject obj, RigidbodyType2D type)
    {
        Rigidbody2D body = obj.AddComponent<Rigidbody2D>();
        body.bodyType = type;
        body.gravityScale = 0;
        return body;
    }

    static GameObject Prefab(GameObject obj)
    {
        // The tree leaves the scene, so none of its scripts get Start or Update; the same object
        // is returned so the call can be chained into a field.
        Host.Prefab(obj);
        return obj;
    }

    static GameObject Charge(string tag)
    {
        // Name and tag are both the given tag; the charge is a 1-unit dynamic circle on layer 8,
        // and any tag other than PositiveCharge gets the negative script.
        GameObject charge = Shape(Make(tag, null, 0, 0, 8, tag), 1, 1, true);
        Body(charge, RigidbodyType2D.Dynamic);
        charge.AddComponent<SpriteRenderer>();
        if (tag == "PositiveCharge")
            charge.AddComponent<PositiveChargeScript>();
        else
            charge.AddComponent<NegativeChargeScript>();
        return Prefab(charge);
    }

    /// <summary>
    /// The four own children come first, in this order, then the body's parts: the scripts count the
    /// children from index 4 on as charges.
    /// </summary>
    static GameObject Conductor(string name, GameObject parent, float x, float y, float w, float h, bool round, RigidbodyType2D type, GameObject third)
    {
        GameObject obj = Make(name, parent, x, y, 0, "Metal");
        // The BackPlate is a solid collider on layer 9, 0.5 larger than the body in each
        // dimension; PlaceInside is a trigger on layer 13, the body's own size.
        Shape(Make("BackPlate", obj, x, y, 9), w + 0.5f, h + 0.5f, round);
        Shape(Make("PlaceInside", obj, x, y, 13, "PlaceInside"), w, h, round, true);
        // The third child keeps its world position when it moves under the conductor, so it is
        // built in place beforehand: separation points at the conductor's x, y, and the hand's
        // HandPoint at its top edge.
        third.transform.parent = obj.transform;
        Make("Sprite", obj, x, y).AddComponent<SpriteRenderer>();
        // The root gets its collider, the same size as PlaceInside but solid, and its body last.
        Shape(obj, w, h, round);
        Body(obj, type);
        return obj;
    }

    static GameObject Metal(GameObject obj)
    {
        // Host.Set writes the script's fields by reflection, private ones included.
        Metal_Script metal = obj.AddComponent<Metal_Script>();
        Host.Set(metal, "PositiveChargePrefab", PositiveCharge);
        Host.Set(metal, "NegativeChargePrefab", NegativeCharge);
        return obj;
    }

    static GameObject SeparationPoints(float x, float y, params float[] offsets)
    {
        GameObject points = Make("ChargeSeparationPointParent", null, x, y);
        // offsets come in (dx, dy) pairs measured from x, y: SeparationPoints(x, -11, 0, -8, 0, 0,
        // 0, 8) puts three points at (x, -19), (x, -11) and (x, -3).
        for (int i = 0; i < offsets.Length; i += 2)
            Make("ChargeSeparationPoint", points, x + offsets[i], y + offsets[i + 1]);
        return points;
    }

    /// <summary>
    /// The shape of the BackPlate that it follows (w x h is the body's), one part of the outline.
    /// </summary>
    static GameObject Composite(string name, float w, float h, bool round)
    {
        GameObject composite = Shape(Make(name, null, 0, 0, 10), w + 0.5f, h + 0.5f, round);
        // usedByComposite gives the collider's shape to a composite; the ParentConstraint gets no
        // source here.
        composite.GetComponent<Collider2D>().usedByComposite = true;
        composite.AddComponent<ParentConstraint>();
        return Prefab(composite);
    }

    static GameObject Pin(string name, GameObject parent, float x, float y)
    {
        GameObject pin = Shape(Make(name, parent, x, y, 0, "Pin"), 1, 1, true);
        Body(pin, RigidbodyType2D.Kinematic);
        return pin;
    }

    static GameObject LeafElectroscope()
    {
        GameObject scope = Make("LeafElectroscope", null, 0, 0);
        // The leaves are made before the head's parts, so that the first collider a leaf pin
        // overlaps is its leaf's BackPlate. A leaf is 1 x 25 scaled to the rod's 2 x 20, so that its
        // top is the local (0, 12.5) that LeafElectroscopePinScript hangs it by, 1 below the head's
        // centre: the leaves' composites reach into the head's there, at the junction.
        foreach ((string side, float x) in new[] { ("Leaf_R", 1.75f), ("Leaf_L", -1.75f) })
        {
            GameObject leaf = Metal(Conductor(side, scope, x, -11, 1, 25, false, RigidbodyType2D.Dynamic, SeparationPoints(x, -11, 0, -8, 0, 0, 0, 8)));
            leaf.AddComponent<HingeJoint2D>();
            // The scale is set after the parts are parented, so they shrink and stretch with the
            // leaf: a separation point 8 below the centre ends up 6.4 below, and the BackPlate's
            // 1.5 x 25.5 becomes 3 x 20.4.
            leaf.transform.localScale = new Vector3(2, 0.8f, 1);
        }
        // The head is a kinematic 6 x 3 body at the origin, so forces do not move the body the
        // leaves hang from.
        GameObject head = Metal(Conductor("triangle_H", scope, 0, 0, 6, 3, false, RigidbodyType2D.Kinematic, SeparationPoints(0, 0, -2, 0, 0, 0, 2, 0)));
        // The junction and the pins go under the head's direct child named Sprite, so they move
        // with the head.
        GameObject art = head.transform.Find("Sprite").gameObject;
        // The 6 x 1 trigger is centred at y -1.25, so it spans -1.75 to -0.75, across the head's
        // bottom edge at -1.5, where the leaves meet it.
        Shape(Make("Junction", art, 0, -1.25f), 6, 1, false, true).AddComponent<LeafPlaceInside_Script>();
        // The pins sit at the leaves' x of ±1.75 and at y -1, the leaf tops, as triggers of radius
        // 0.2.
        Shape(Make("LeafPin_R", art, 1.75f, -1), 0.4f, 0.4f, true, true).AddComponent<LeafElectroscopePinScript>();
        Shape(Make("LeafPin_L", art, -1.75f, -1), 0.4f, 0.4f, true, true).AddComponent<LeafElectroscopePinScript>();
        return Prefab(scope);
    }

    static GameObject Yarn()
    {
        GameObject yarn = Make("yarn", null, 0, 0);
        GameObject pivot = Pin("yarnPivot", yarn, 0, 0);
        pivot.AddComponent<yarnPivotScript>();
        GameObject pin = Pin("yarnPin", yarn, 0, -10);
        pin.AddComponent<PinScript>();
        PositionConstraint follow = pin.AddComponent<PositionConstraint>();
        follow.AddSource(new ConstraintSource { sourceTransform = pivot.transform, weight = 1 });
        // The constraint that would pull the pin onto the pivot, 10 above it, starts disabled, so
        // the pin stays where it stands until something enables the constraint.
        follow.enabled = false;
        GameObject line = Make("yarnLine", yarn, 0, 0);
        yarnDrawLine draw = line.AddComponent<yarnDrawLine>();
        // The LineRenderer goes on the same object as yarnDrawLine, and the script receives it and
        // both ends through its fields.
        Host.Set(draw, "line", line.AddComponent<LineRenderer>());
        Host.Set(draw, "pin", pin.transform);
        Host.Set(draw, "pivot", pivot.transform);
        return Prefab(yarn);
    }

    static T Control<T>(string name, GameObject parent) where T : Behaviour, new()
    {
        // Every control sits on layer 5 at the origin, with its own CanvasGroup.
        GameObject obj = Make(name, parent, 0, 0, 5);
        obj.AddComponent<CanvasGroup>();
        return obj.AddComponent<T>();
    }

    static void Build()
    {
        // The charges come first: Metal, KeyActionScript and the property script all take them as
        // prefabs.
        PositiveCharge = Charge("PositiveCharge");
        NegativeCharge = Charge("NegativeCharge");
        AudioClip kuwa = new AudioClip("sound_kuwa");
        AudioClip seeyou = new AudioClip("sound_seeyou");
        AudioClip po = new AudioClip("sound_po");

        // The MainCamera tag is what Camera.main looks for; the camera stands 10 back from the z =
        // 0 plane that Make puts objects in.
        GameObject camera = Make("Main Camera", null, 0, 0, 0, "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        Make("CompositeWall", null, 0, 0, 10);
        Make("hanamegane", null, 0, 0).transform.position = new Vector3(0, 0, -50);

        GameObject manager = Make("GameManager", null, 0, 0);
        MouseActionScript mouse = manager.AddComponent<MouseActionScript>();
        KeyActionScript keys = manager.AddComponent<KeyActionScript>();
        ButtonScript tools = manager.AddComponent<ButtonScript>();
        PropetyCahngeScript property = manager.AddComponent<PropetyCahngeScript>();
        SceneResetScript reset = manager.AddComponent<SceneResetScript>();
        manager.AddComponent<ResetCharge>();
        manager.AddComponent<AudioSource>();
        keys.PositiveBallPrefab = PositiveCharge;
        keys.NegativeBallPrefab = NegativeCharge;

        GameObject canvas = Make("PropertyCanvas", null, 0, 0, 5);
        // The property panel starts invisible, at alpha 0.
        canvas.AddComponent<CanvasGroup>().alpha = 0;
        Make("NemeText", canvas, 0, 0, 5).AddComponent<Text>();
        Toggle gravity = Control<Toggle>("GravityToggle", canvas);
        // The listeners ignore the toggle's new value and call the handler without it.
        gravity.onValueChanged.AddListener(on => property.GravityToggleChanged());
        Toggle fixedToggle = Control<Toggle>("FixedToggle", canvas);
        fixedToggle.onValueChanged.AddListener(on => property.FixedToggleChanged());
        Control<Button>("PositiveChargeAddButton", canvas).onClick.AddListener(property.PositiveChaegeAdd);
        Control<Button>("NegativeChargeAddButton", canvas).onClick.AddListener(property.NegativeChaegeAdd);
        Control<Button>("ChargeDeleteButton", canvas).onClick.AddListener(property.ChaegeDelete);
        Slider slider = Control<Slider>("ChargeAddSlider", canvas);
        slider.value = 1;
        Control<Button>("ObjectDeleteButton", canvas).onClick.AddListener(property.ObjectDelete);
        // Each pair names a field on the property script, written by reflection so that private
        // fields take the value too.
        foreach ((string field, object value) in new (string, object)[] { ("PositiveBallPrefab", PositiveCharge), ("NegativeBallPrefab", NegativeCharge),
            ("GravityToggle", gravity), ("FixedToggle", fixedToggle), ("ChargeAddSlider", slider), ("MouseActionScript", mouse),
            ("sound_kuwa", kuwa), ("sound_seeyou", seeyou), ("sound_po", po) })
            Host.Set(property, field, value);
        Host.Set(reset, "sound_seeyou", seeyou);

        Control<Button>("pinButton", null).onClick.AddListener(tools.pinButtonOnClick);
        Control<Button>("yarnButton", null).onClick.AddListener(tools.yarnButtonOnClick);
        Control<Button>("LeafElectroscopeButton", null).onClick.AddListener(tools.LeafElectroscopeButtonOnClick);
        Control<Button>("rodButton", null).onClick.AddListener(tools.rodButtonOnClick);
        Control<Button>("ballButton", null).onClick.AddListener(tools.ballButtonOnClick);
        Control<Button>("handButton", null).onClick.AddListener(tools.handButtonOnClick);
        Control<Button>("ResetButton", null).onClick.AddListener(reset.OnSceneReset);

        GameObject testCharge = Shape(Make("TestCharge", null, 0, 0, 11), 0.6f, 0.6f, true);
        testCharge.AddComponent<LineRenderer>();
        Body(testCharge, RigidbodyType2D.Kinematic);
        testCharge.AddComponent<TestChargeScript>();
        GameObject grid = Make("GridObject", null, 0, 0);
        grid.AddComponent<LineRenderer>();
        grid.AddComponent<GridScript>();
        GameObject testGrid = Make("TestChargeGrid", null, 0, 0);
        testGrid.AddComponent<IncreaseTestChargeScript>().TestChargePrefab = Prefab(testCharge);
        // Grid and TestChargeGrid leave the scene as templates, yet the toggles below keep
        // references to them.
        Prefab(grid);
        Prefab(testGrid);
        foreach (string name in new[] { "GridToggle", "TesterToggle" })
        {
            Toggle toggle = Control<Toggle>(name, null);
            // location is declared inside the loop, so each toggle's listener calls its own
            // LocationSettingScript.
            LocationSettingScript location = toggle.gameObject.AddComponent<LocationSettingScript>();
            location.GridObjectPrefab = grid;
            location.TestChargeGridPrefab = testGrid;
            if (name == "GridToggle")
                toggle.onValueChanged.AddListener(on => location.GridToggleChanged());
            else
                toggle.onValueChanged.AddListener(on => location.TesterToggleChanged());
        }

        // Four 10-thick trigger bars frame the playfield: top and bottom are 320 wide at y ±56,
        // left and right are 120 tall at x ±155, so the open space inside spans x within ±150 and
        // y within ±51.
        foreach ((float x, float y, float w, float h) in new[] { (0f, 56f, 320f, 10f), (0f, -56f, 320f, 10f), (-155f, 0f, 10f, 120f), (155f, 0f, 10f, 120f) })
        {
            GameObject end = Shape(Make("EndLine", null, x, y), w, h, false, true);
            end.AddComponent<AudioSource>();
            EndLineScript endScript = end.AddComponent<EndLineScript>();
            Host.Set(endScript, "sound_seeyou", seeyou);
            Host.Set(endScript, "MouseActionScript", mouse);
        }
        GameObject ground = Make("Ground", null, 0, -48);
        ground.transform.localScale = new Vector3(300, 4, 1);
        // The 1 x 1 box takes the Ground's 300 x 4 scale through Make's parenting step, so it
        // covers the Ground at y -48.
        Shape(Make("GroundChargeDelete", ground, 0, -48, 16), 1, 1, false).AddComponent<GroundChargeDeleteScript>();

        // The hand is a kinematic 4 x 8 conductor without Metal_Script; its third child,
        // HandPoint, is built at (0, 4), the hand's top edge.
        GameObject hand = Conductor("hand", null, 0, 0, 4, 8, false, RigidbodyType2D.Kinematic, Make("HandPoint", null, 0, 4));
        hand.transform.Find("HandPoint").gameObject.AddComponent<handScript>();
        hand.transform.Find("PlaceInside").gameObject.AddComponent<handPlaceInsideScript>();
        GameObject pin = Pin("pin", null, 0, 0);
        pin.AddComponent<PinScript>();
        // The array is evaluated in order, so each prefab is built and taken out of the scene
        // before the next one; each composite matches its body's size: 4 x 8, 6 x 3, 10 x 10 and 2
        // x 20.
        foreach ((string field, GameObject prefab) in new[] {
            ("handPrefab", Prefab(hand)), ("handCompositePrefab", Composite("handComposite", 4, 8, false)),
            ("pinPrefab", Prefab(pin)), ("yarnPrefab", Yarn()),
            ("LeafElectroscopePrefab", LeafElectroscope()), ("triangleCompositePrefab", Composite("triangleComposite", 6, 3, false)),
            ("ballPrefab", Prefab(Metal(Conductor("ball", null, 0, 0, 10, 10, true, RigidbodyType2D.Dynamic, SeparationPoints(0, 0, -2.5f, 0, 0, 0, 2.5f, 0))))),
            ("ballCompositePrefab", Composite("ballComposite", 10, 10, true)),
            ("rodPrefab", Prefab(Metal(Conductor("rod", null, 0, 0, 2, 20, false, RigidbodyType2D.Dynamic, SeparationPoints(0, 0, 0, -6, 0, 0, 0, 6))))),
            ("rodCompositePrefab", Composite("rodComposite", 2, 20, false)) })
            Host.Set(tools, field, prefab);
    }
}
