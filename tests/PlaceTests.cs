using UnityEngine;
using Xunit;

public class PlaceTests : Play
{
    [Fact]
    public void RodIsPlacedFlatWithItsComposite()
    {
        GameObject rod = Place("rod", 10, 5);
        Frames();
        Assert.Equal(0, Vector2.Distance(new Vector2(10, 5), rod.transform.position), 3);
        Assert.Equal(90, rod.transform.eulerAngles.z, 3);
        GameObject composite = GameObject.Find("rodComposite_1");
        Assert.Equal(GameObject.Find("CompositeWall").transform, composite.transform.parent);
        Assert.Equal(90, composite.transform.eulerAngles.z, 3);
    }
}
