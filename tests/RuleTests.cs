/*
 * Checks the scene's charge and camera rules using only Play's input helpers. Each test places
 * objects with tool buttons and selects one by clicking its point. It then works keys, buttons or
 * the slider and inspects children, layers, names or the console. Placed objects are named kind_N,
 * with N counting every placement, so the fifth placement is rod_5 whatever came before.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on.</summary>
public class RuleTests : Play
{
    [Fact]
    public void ChargeButtonsAddTwiceTheSliderValue()
    {
        Place("rod", 0, 0);
        Select(0, 0);
        // The slider at 3 adds 6 negatives; at 0 the positive button adds none.
        Slider(3);
        Click("NegativeChargeAddButton");
        Assert.Equal(6, Charges("rod_1", "NegativeCharge").Length);
        Slider(0);
        Click("PositiveChargeAddButton");
        Assert.Empty(Charges("rod_1", "PositiveCharge"));
        Assert.Equal(2, Regex.Matches(output.ToString(), "sound: sound_kuwa").Count);
    }

    [Fact]
    public void ShiftAddsTenMore()
    {
        Place("rod", 0, 0);
        Select(0, 0);
        // Shift+N adds one charge plus ten, giving 11.
        Key(KeyCode.N, true);
        Assert.Equal(11, Charges("rod_1", "NegativeCharge").Length);
    }

    [Fact]
    public void ChargeDeleteKeepsTheFourOwnChildren()
    {
        Place("rod", 0, 0);
        Select(0, 0);
        Key(KeyCode.P, true);
        Click("ChargeDeleteButton");
        Assert.Equal(new[] { "BackPlate", "PlaceInside", "ChargeSeparationPointParent", "Sprite" }, Find("rod_1").transform.Cast<Transform>().Select(c => c.name));
    }

    [Fact]
    public void ObjectDeleteRemovesByKind()
    {
        Place("LeafElectroscope", -40, 10);
        Place("pin", 0, 30);
        Place("yarn", 20, 0);
        Place("hand", 40, 0);
        Place("rod", 0, -30);
        foreach ((float x, float y) in new[] { (-40f, 10f), (0f, 30f), (20f, 0f), (40f, 0f) })
        {
            Select(x, y);
            Click("ObjectDeleteButton");
        }
        // Deleting the electroscope also removes its three composites, and deleting the hand
        // removes its composite; the unselected rod and its composite stay.
        foreach (string gone in new[] { "LeafElectroscope_1", "LEscopeHComposite_1", "LEscopeRComposite_1", "LEscopeLComposite_1", "pin_2", "yarn_3", "hand_4", "handComposite_4" })
            Assert.Null(Find(gone));
        Assert.NotNull(Find("rod_5"));
        Assert.NotNull(Find("rodComposite_5"));
    }

    [Fact]
    public void ChargeLayersFollowTheBodyAndTheHandledState()
    {
        Place("rod", 0, 0);
        Select(0, 0);
        Key(KeyCode.P);
        Frames();
        // Layer 14 at first; F switches it to 15, charges added afterwards take 15 too, and a
        // second F returns all of them to 14.
        Assert.Equal(14, Charges("rod_1").Single().gameObject.layer);
        Key(KeyCode.F);
        Assert.Equal(15, Charges("rod_1").Single().gameObject.layer);
        Slider(1);
        Click("NegativeChargeAddButton");
        Frames();
        Assert.All(Charges("rod_1"), c => Assert.Equal(15, c.gameObject.layer));
        Key(KeyCode.F);
        Frames();
        Assert.All(Charges("rod_1"), c => Assert.Equal(14, c.gameObject.layer));
    }

    [Fact]
    public void APlusAndMinusPairIsTakenAwayOnce()
    {
        Place("rod", 0, 0);
        Select(0, 0);
        // Shift+P gives 11 positives; one N adds a negative that cancels one positive, leaving 10
        // and 0.
        Key(KeyCode.P, true);
        Key(KeyCode.N);
        Frames();
        Assert.Equal(10, Charges("rod_1", "PositiveCharge").Length);
        Assert.Empty(Charges("rod_1", "NegativeCharge"));
    }

    [Fact]
    public void InductionIsCappedAndLeavesDoNotSplit()
    {
        Place("rod", 0, 0);
        Select(0, 0);
        Key(KeyCode.V);
        Place("ball", 12, 0);
        // The ball's LimitedCharge is lowered to 0.5 before the rod gets 20 positives (slider 10,
        // doubled).
        Find("ball_2").GetComponent<Metal_Script>().LimitedCharge = 0.5f;
        Place("LeafElectroscope", -5, 15);
        Select(0, 0);
        Slider(10);
        Click("PositiveChargeAddButton");
        // After 11 frames the leaves still hold none; after 40 more the ball holds exactly 2.
        Frames(11);
        Assert.Empty(Charges("LEscopeR_3").Concat(Charges("LEscopeL_3")));
        Frames(40);
        Assert.Equal(2, Charges("ball_2").Length);
    }

    [Fact]
    public void EarthNumCountsTheChainToTheEarth()
    {
        Place("rod", 0, -45);
        Place("rod", 0, -42.5f);
        Place("rod", 0, -40);
        Place("rod", 0, -30);
        Place("hand", 40, 0);
        Place("rod", 40, 5);
        Frames();
        // Rods stacked at -45, -42.5 and -40 read 1, 2 and 3; the separate rod at -30 reads 50;
        // the rod beside hand_5 reads 1.
        Assert.Equal(new[] { 1, 2, 3, 50, 1 }, new[] { "rod_1", "rod_2", "rod_3", "rod_4", "rod_6" }.Select(r => Find(r).GetComponent<Metal_Script>().EarthNum));
    }

    [Fact]
    public void LeavesPushTenTimesHarderToTheEarth()
    {
        Place("LeafElectroscope", 0, 10);
        Place("hand", 4, -5);
        Select(1, -8);
        Key(KeyCode.P);
        Frames();
        // Speed after one frame divided by the frame time gives the leaf charge's acceleration.
        float push = Charges("LEscopeR_1").Single().GetComponent<Rigidbody2D>().velocity.magnitude / Time.deltaTime;
        Assert.InRange(push, 0.49f, 0.52f);
    }

    [Fact]
    public void CameraStaysInsideTheField()
    {
        Camera camera = Camera.main;
        Input.Scroll(-10);
        Frames();
        // Zoom is clamped to sizes 50 and 5.
        Assert.Equal(50, camera.orthographicSize);
        Input.Scroll(10);
        Frames();
        Assert.Equal(5, camera.orthographicSize);
        Mouse(0, 0);
        Button(1, true);
        Mouse(-400, -400);
        Button(1, false);
        Vector2 at = camera.transform.position;
        // Dragging far off the field stops the camera where its view, 3 × 5 = 15 wide and 5 high
        // from the centre, meets the ±150, ±50 bounds: (135, 45).
        Near(new Vector2(150 - 15, 50 - 5), at);
        Input.Scroll(-1);
        Frames();
        // One scroll step out must keep the view inside the field, with 0.01 slack.
        Assert.True(System.Math.Abs(camera.transform.position.x) + camera.orthographicSize * 3 <= 150.01f);
        Assert.True(System.Math.Abs(camera.transform.position.y) + camera.orthographicSize <= 50.01f);
    }
}
