/*
 * Plays scene 0 through helpers inherited from Play. Each fact places objects by kind at world
 * points, drives the mouse, buttons, keys, toggles, slider and UI buttons, and runs frames. It
 * then checks names, transforms, body settings, charges and the console text in output. Sounds
 * show up in output because AudioSource.PlayOneShot prints "sound: " and the clip's name.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of ../shared/jobs.md, played through scene 0.</summary>
public class JobTests : Play
{
    [Fact]
    public void PlaceNamesEachKindWithOneCounter()
    {
        // The number after each underscore counts placed objects of every kind, so pin, rod and
        // electroscope get 1, 2 and 3. An object's parts and composite share its number.
        Place("pin", -20, 10);
        Place("rod", 10, 5);
        Place("LeafElectroscope", 40, 10);
        Frames();
        Assert.NotNull(Find("pin_1"));
        Near(new Vector2(10, 5), At("rod_2"));
        Assert.Equal(90, Find("rod_2").transform.eulerAngles.z, 3);
        // A rod is placed at 90 degrees. Its composite is not its child but sits under
        // CompositeWall, turned the same way.
        Transform composite = Find("rodComposite_2").transform;
        Assert.Equal(Find("CompositeWall").transform, composite.parent);
        Assert.Equal(90, composite.eulerAngles.z, 3);
        // The electroscope's children must come in exactly this order.
        Assert.Equal(new[] { "LEscopeR_3", "LEscopeL_3", "LEscopeH_3" }, Find("LeafElectroscope_3").transform.Cast<Transform>().Select(t => t.name));
        Assert.NotNull(Find("LEscopeHComposite_3"));
    }

    [Fact]
    public void SelectShowsTheObjectsProperties()
    {
        Place("rod", 10, 5);
        Place("yarn", -20, 0);
        // Selecting writes the name to NemeText, shows PropertyCanvas at alpha 1 and moves
        // hanamegane onto the object. The rod's gravity starts off.
        Select(10, 5);
        Assert.Equal("rod_1", Find("NemeText").GetComponent<Text>().text);
        Assert.Equal(1, Find("PropertyCanvas").GetComponent<CanvasGroup>().alpha);
        Assert.False(Find("GravityToggle").GetComponent<Toggle>().isOn);
        Near(new Vector2(10, 5), At("hanamegane"));
        Select(-20, 0);
        Assert.Equal("yarn_2", Find("NemeText").GetComponent<Text>().text);
        // For yarn the gravity toggle is hidden by a CanvasGroup alpha of 0, and a later click on
        // empty space keeps the yarn selected.
        Assert.Equal(0, Find("GravityToggle").GetComponent<CanvasGroup>().alpha);
        Select(40, 30);
        Assert.Equal("yarn_2", Find("NemeText").GetComponent<Text>().text);
    }

    [Fact]
    public void DragMovesTheSelectedObject()
    {
        Place("ball", 0, 0);
        // Pressing at (2, 1) on a ball at (0, 0) keeps that grip, so moving to (12, -9) puts the
        // ball at (10, -10). After release the mouse no longer moves it.
        Mouse(2, 1);
        Button(0, true);
        Mouse(12, -9);
        Near(new Vector2(10, -10), At("ball_1"));
        Button(0, false);
        Mouse(30, 30);
        Near(new Vector2(10, -10), At("ball_1"));
    }

    [Fact]
    public void ViewZoomsAndPans()
    {
        Camera camera = Camera.main;
        Input.Scroll(1);
        Frames();
        Assert.Equal(34, camera.orthographicSize, 3);
        Mouse(0, 0);
        // Dragging with button 1 from (0, 0) to (-10, -5) moves the camera toward +x and +y,
        // against the mouse.
        Button(1, true);
        Mouse(-10, -5);
        Button(1, false);
        Assert.True(camera.transform.position.x > 0 && camera.transform.position.y > 0);
    }

    [Fact]
    public void TurnRodByKeysDoubleClickAndWheel()
    {
        Place("rod", 0, 0);
        Select(0, 0);
        // V sets the rod to 0 degrees and Alpha0 sets it to 90.
        Key(KeyCode.V);
        Assert.Equal(0, Find("rod_1").transform.eulerAngles.z, 3);
        Key(KeyCode.Alpha0);
        Assert.Equal(90, Find("rod_1").transform.eulerAngles.z, 3);
        Mouse(0, 0);
        // Each pair of press-and-release clicks on the rod flips it between 0 and 90 degrees.
        Button(0, true);
        Button(0, false);
        Button(0, true);
        Button(0, false);
        Frames(15);
        Assert.Equal(0, Find("rod_1").transform.eulerAngles.z, 3);
        Button(0, true);
        Button(0, false);
        Button(0, true);
        Button(0, false);
        Frames(15);
        Assert.Equal(90, Find("rod_1").transform.eulerAngles.z, 3);
        // With the button held, a wheel value of 0.1 takes the rod from 90 to 100 degrees.
        Button(0, true);
        Input.Scroll(0.1f);
        Frames();
        Button(0, false);
        Assert.Equal(100, Find("rod_1").transform.eulerAngles.z, 3);
    }

    [Fact]
    public void ChargeByKeyAndButton()
    {
        Place("rod", 0, 0);
        // With nothing selected, the add button makes no charge and plays no sound.
        Click("PositiveChargeAddButton");
        Assert.Empty(AllCharges());
        Assert.DoesNotContain("sound_kuwa", output.ToString());
        Select(0, 0);
        Key(KeyCode.P);
        Assert.Single(Charges("rod_1", "PositiveCharge"));
        // After P has made one charge, a click adds two more and plays sound_kuwa.
        Click("PositiveChargeAddButton");
        Assert.Equal(3, Charges("rod_1", "PositiveCharge").Length);
        Assert.Contains("sound: sound_kuwa", output.ToString());
        // Holding P for 500 frames leaves 14 charges, all on the rod, spread past both x = -6 and
        // x = 6.
        Key(KeyCode.P, true);
        Frames(500);
        Assert.Equal(14, Charges("rod_1").Length);
        Assert.Equal(14, AllCharges().Length);
        Assert.Contains(Charges("rod_1"), c => c.position.x < -6);
        Assert.Contains(Charges("rod_1"), c => c.position.x > 6);
    }

    [Fact]
    public void UnchargeOneOrAll()
    {
        Place("rod", 0, 0);
        Place("ball", 0, 20);
        Select(0, 20);
        Key(KeyCode.N);
        Select(0, 0);
        Key(KeyCode.P);
        // The charge delete button clears only the selected rod's charge and plays sound_po. The
        // Delete key then clears the ball's charge too.
        Click("ChargeDeleteButton");
        Assert.Empty(Charges("rod_1"));
        Assert.Single(Charges("ball_2"));
        Assert.Contains("sound: sound_po", output.ToString());
        Key(KeyCode.Delete);
        Assert.Empty(AllCharges());
    }

    [Fact]
    public void GravityAndFixedSetTheBody()
    {
        Place("rod", 0, 0);
        Select(0, 0);
        Key(KeyCode.P);
        // Gravity on gives gravityScale 3, and Fixed on makes the body Kinematic with its charge
        // on layer 15. G and F flip these back to 0, Dynamic and layer 14.
        Toggle("GravityToggle", true);
        Toggle("FixedToggle", true);
        Rigidbody2D body = Find("rod_1").GetComponent<Rigidbody2D>();
        Assert.Equal(3, body.gravityScale);
        Assert.Equal(RigidbodyType2D.Kinematic, body.bodyType);
        Assert.Equal(15, Charges("rod_1").Single().gameObject.layer);
        Key(KeyCode.G);
        Key(KeyCode.F);
        Assert.Equal(0, body.gravityScale);
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        Assert.Equal(14, Charges("rod_1").Single().gameObject.layer);
    }

    [Fact]
    public void DeleteRemovesTheSelectedObject()
    {
        Place("rod", 0, 0);
        Place("ball", 0, 30);
        Select(0, 0);
        Key(KeyCode.P);
        // Deleting removes the rod, its composite and its charges, clears the selection and plays
        // sound_seeyou.
        Click("ObjectDeleteButton");
        Assert.Null(Find("rod_1"));
        Assert.Null(Find("rodComposite_1"));
        Assert.Empty(AllCharges());
        Assert.True(MouseActionScript.SelectedObject == null);
        Assert.Contains("sound: sound_seeyou", output.ToString());
        Select(0, 30);
        // With gravity on, the ball and its composite are gone within 150 frames.
        Toggle("GravityToggle", true);
        Frames(150);
        Assert.Null(Find("ball_2"));
        Assert.Null(Find("ballComposite_2"));
    }

    [Fact]
    public void ResetBuildsSceneZeroAnew()
    {
        Place("rod", 0, 0);
        Click("ResetButton");
        Assert.Contains("sound: sound_seeyou", output.ToString());
        // The new scene 0 arrives one frame after the 21st: the rod is still there after 21 frames
        // and gone after 22.
        Frames(21);
        Assert.NotNull(Find("rod_1"));
        Frames();
        Assert.Null(Find("rod_1"));
        Assert.NotNull(Find("GameManager"));
    }

    [Fact]
    public void GridToggleAddsAndRemovesTheLines()
    {
        // The grid is one LineRenderer of 100 points, the first at (150, 50), and turning the
        // toggle off destroys it.
        Toggle("GridToggle", true);
        Assert.Equal(100, Find("GridObject").GetComponent<LineRenderer>().positionCount);
        Near(new Vector2(150, 50), Find("GridObject").GetComponent<LineRenderer>().GetPosition(0));
        Toggle("GridToggle", false);
        Assert.Null(Find("GridObject"));
    }

    [Fact]
    public void FieldTesterDrawsArrowsAwayFromPlusCharges()
    {
        Place("rod", -20, 0);
        Place("ball", 35, 0);
        Select(35, 0);
        Key(KeyCode.P);
        // The tester at (50, 0), right of the positive ball at (35, 0), gets an arrow whose end
        // lies further right. 170 testers are made in all.
        Toggle("TesterToggle", true);
        Frames(2);
        TestChargeScript[] testers = Object.FindObjectsOfType<TestChargeScript>();
        Assert.Equal(170, testers.Length);
        LineRenderer arrow = testers.Single(t => Vector2.Distance(t.transform.position, new Vector2(50, 0)) < 0.1f).GetComponent<LineRenderer>();
        Assert.True(arrow.GetPosition(1).x > arrow.GetPosition(0).x + 0.01f);
        // The tester at (-20, 0), on the rod, draws no arrow: both points stay at (0, 0).
        LineRenderer onRod = testers.Single(t => Vector2.Distance(t.transform.position, new Vector2(-20, 0)) < 0.1f).GetComponent<LineRenderer>();
        Near(Vector2.zero, onRod.GetPosition(0));
        Near(Vector2.zero, onRod.GetPosition(1));
        Toggle("TesterToggle", false);
        Assert.Empty(Object.FindObjectsOfType<TestChargeScript>());
    }

    [Fact]
    public void ChargesActInverseSquareOncePerPair()
    {
        Place("rod", 0, 0);
        Place("ball", 0, 25);
        Select(0, 25);
        Key(KeyCode.N);
        Select(0, 0);
        Key(KeyCode.P);
        Key(KeyCode.P);
        Frames(2);
        Rigidbody2D[] charges = AllCharges().Select(c => c.GetComponent<Rigidbody2D>()).ToArray();
        Vector2[] at = charges.Select(c => (Vector2)c.transform.position).ToArray(), before = charges.Select(c => c.velocity).ToArray();
        Frames();
        for (int i = 0; i < 3; i++)
        {
            Vector2 pull = Vector2.zero;
            for (int j = 0; j < 3; j++)
                if (j != i)
                    pull += (charges[i].tag == charges[j].tag ? -0.1f : 0.1f) / Mathf.Pow(Vector2.Distance(at[i], at[j]), 3) * (at[j] - at[i]);
            Near(pull * Time.deltaTime, charges[i].velocity - before[i], 1e-6f);
        }
    }

    [Fact]
    public void ChargesTravelIntoAnotherConductor()
    {
        Place("rod", 0, 0);
        Place("rod", 20.5f, 0);
        Select(0, 0);
        // At slider 5 one click gives rod_1 ten charges. After 1000 frames some have crossed to
        // rod_2 at x = 20.5, the total is still 10, and each passes Inside.
        Slider(5);
        Click("PositiveChargeAddButton");
        Frames(1000);
        Assert.NotEmpty(Charges("rod_2"));
        Assert.Equal(10, Charges("rod_1").Length + Charges("rod_2").Length);
        Assert.All(AllCharges(), c => Assert.True(Inside(c)));
        Assert.Contains(Charges("rod_2"), c => c.gameObject.layer == 15);
    }

    [Fact]
    public void InductionSplitsAPairAlongTheField()
    {
        Place("rod", 0, 0);
        Select(0, 0);
        Key(KeyCode.V);
        Place("ball", 12, 0);
        Select(0, 0);
        Slider(10);
        Click("PositiveChargeAddButton");
        // Eleven frames after the rod at x = 0 is charged, the ball's positive charges sit right
        // of its centre x = 12 and its negatives left of it.
        Frames(11);
        Assert.NotEmpty(Charges("ball_2", "PositiveCharge"));
        Assert.All(Charges("ball_2", "PositiveCharge"), c => Assert.True(c.position.x > 12));
        Assert.NotEmpty(Charges("ball_2", "NegativeCharge"));
        Assert.All(Charges("ball_2", "NegativeCharge"), c => Assert.True(c.position.x < 12));
        Frames(500);
        Assert.NotEmpty(Charges("ball_2", "NegativeCharge"));
        // After 500 more frames, every charge still passes Inside and has a parent.
        Assert.All(AllCharges(), c => Assert.True(Inside(c) && c.parent != null));
    }

    [Fact]
    public void EarthPushesChargesIntoTheGround()
    {
        Place("rod", 0, -45);
        Select(0, -45);
        Key(KeyCode.P);
        Key(KeyCode.P);
        Frames(2);
        // Placed at y = -45, the rod has EarthNum 1, and all its charges move downward. 150 frames
        // later no charge is left.
        Assert.Equal(1, Find("rod_1").GetComponent<Metal_Script>().EarthNum);
        Assert.NotEmpty(Charges("rod_1"));
        Assert.All(Charges("rod_1"), c => Assert.True(c.GetComponent<Rigidbody2D>().velocity.y < 0));
        Frames(150);
        Assert.Empty(AllCharges());
    }

    [Fact]
    public void HandDrawsChargesAndTakesThoseThatEnter()
    {
        Place("rod", 0, 0);
        Place("hand", 0, -6);
        Select(0, 0);
        Key(KeyCode.P);
        Frames(2);
        Rigidbody2D charge = Charges("rod_1").Single().GetComponent<Rigidbody2D>();
        Vector2 toHand = new Vector2(0, -2) - (Vector2)charge.transform.position;
        // A dot product above 0.999 means the velocity points within about 2.6 degrees of the line
        // to (0, -2).
        Assert.True(Vector2.Dot(charge.velocity.normalized, toHand.normalized) > 0.999f);
        Mouse(0, -6);
        Button(0, true);
        Mouse(12.5f, 0);
        Button(0, false);
        Frames(15);
        Select(0, 0);
        Key(KeyCode.P, true);
        Frames(1500);
        // With the hand dragged to (12.5, 0) and P held for 1500 frames, the rod keeps 1 to 11
        // charges, and no charge is left anywhere else.
        Assert.InRange(Charges("rod_1").Length, 1, 11);
        Assert.All(AllCharges(), c => Assert.Equal("rod_1", c.parent.name));
    }

    [Fact]
    public void PinHangsAConductorUntilItIsClicked()
    {
        Place("rod", 0, 0);
        Place("pin", 5, 0);
        Select(5, 0);
        Assert.NotNull(Find("rod_1").GetComponent<HingeJoint2D>());
        Mouse(5, 0);
        Button(0, true);
        // Dragging the pin from (5, 0) to (15, 20) carries the rod by the same (10, 20).
        Mouse(15, 20);
        Button(0, false);
        Near(new Vector2(10, 20), At("rod_1"));
        Mouse(10, 20);
        Button(0, true);
        // Pressing on the rod itself removes the joint, and the rod then drags alone to (10, 30).
        Assert.Null(Find("rod_1").GetComponent<HingeJoint2D>());
        Mouse(10, 30);
        Button(0, false);
        Near(new Vector2(10, 30), At("rod_1"));
        Assert.Null(Find("rod_1").GetComponent<HingeJoint2D>());
    }

    [Fact]
    public void LeafElectroscopeLeavesFollowTheHeadAndTakeItsCharges()
    {
        Place("LeafElectroscope", 0, 10);
        Select(0, 10);
        Slider(5);
        Click("PositiveChargeAddButton");
        Frames(1000);
        Assert.NotEmpty(Charges("LEscopeR_1"));
        Assert.NotEmpty(Charges("LEscopeL_1"));
        Assert.All(AllCharges(), c => Assert.True(Inside(c)));
        Mouse(0, 10);
        Button(0, true);
        // Dragging from (0, 10) to (20, 0) leaves the two leaves 1.75 either side of x = 20, at y
        // = -11.
        Mouse(20, 0);
        Button(0, false);
        Near(new Vector2(21.75f, -11), At("LEscopeR_1"));
        Near(new Vector2(18.25f, -11), At("LEscopeL_1"));
    }

    [Fact]
    public void YarnPinFollowsTheDraggedPivot()
    {
        Place("yarn", 0, 0);
        Mouse(0, 0);
        Button(0, true);
        Mouse(10, 10);
        Button(0, false);
        // The pin ends 10 below the dragged pivot at (10, 10), yarnLine runs from the pivot to the
        // pin, and the pin's PositionConstraint stays disabled.
        Near(new Vector2(10, 0), At("yarnPin"));
        LineRenderer line = Find("yarnLine").GetComponent<LineRenderer>();
        Near(new Vector2(10, 10), line.GetPosition(0));
        Near(new Vector2(10, 0), line.GetPosition(1));
        Assert.False(Find("yarnPin").GetComponent<PositionConstraint>().enabled);
    }
}
