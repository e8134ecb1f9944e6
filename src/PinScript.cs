/*
 * Pins a metal body in place with a hinge. Releasing the left button attaches the first
 * overlapping Metal body to this pin, and pressing the button while a body hinged to this pin is
 * selected removes the hinge. While a body is attached, it is moved every frame so its anchor sits
 * on the pin.
 */
using UnityEngine;

public class PinScript : MonoBehaviour
{
    private Rigidbody2D rig;
    private Collider2D col;
    private Collider2D[] result;
    private GameObject colParentGob;
    private HingeJoint2D colParentGobHingeJoint;
    private Vector3 direction;
    ContactFilter2D filter2d = new ContactFilter2D();
    private void Start()
    {
        rig = this.gameObject.GetComponent<Rigidbody2D>();
        col = this.gameObject.GetComponent<Collider2D>();
        result = new Collider2D[20];
        filter2d.useLayerMask = true;
        // Only layer 9 colliders are checked, and the parent of each one is the body that gets the
        // hinge.
        filter2d.layerMask = 1 << 9;
    }
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))//ピンを離すとき
        {
            // SelectedObject is whatever MouseActionScript holds at the moment this runs.
            if (MouseActionScript.SelectedObject && MouseActionScript.SelectedObject.gameObject.GetComponent<HingeJoint2D>() && MouseActionScript.SelectedObject.tag == "Metal")
            {
                if (MouseActionScript.SelectedObject.gameObject.GetComponent<HingeJoint2D>().connectedBody == rig)
                {
                    Destroy(MouseActionScript.SelectedObject.gameObject.GetComponent<HingeJoint2D>());
                }
            }
        }
        else if (Input.GetMouseButton(0))
        {
        }
        else if (Input.GetMouseButtonUp(0))//ピンを止めたとき
        {
            // Every pin runs this on any left-button release. The buffer is rebuilt so entries
            // from an earlier overlap are not reused, and at most 20 are read.
            result = new Collider2D[20];
            col.OverlapCollider(filter2d, result);
            foreach (Collider2D c in result)
            {
                if (c && c.transform.parent.tag == "Metal" && c.transform.parent.GetComponent<HingeJoint2D>() == false)
                {
                    colParentGob = c.transform.parent.gameObject;
                    colParentGob.AddComponent<HingeJoint2D>();
                    colParentGobHingeJoint = colParentGob.GetComponent<HingeJoint2D>();
                    colParentGobHingeJoint.connectedBody = rig;
                    colParentGobHingeJoint.autoConfigureConnectedAnchor = false;
                    direction = this.gameObject.transform.position - colParentGob.transform.position;
                    // The anchor is the pin's offset along the body's local axes, and a
                    // connectedAnchor of 0 is the pin's own origin.
                    direction = colParentGob.transform.InverseTransformDirection(direction);
                    colParentGobHingeJoint.anchor = new Vector2(direction.x, direction.y);
                    colParentGobHingeJoint.connectedAnchor = new Vector2(0, 0);
                    break;
                }
            }
        }

        // Once the hinge is destroyed this Unity null check fails, so the correction stops.
        if (colParentGobHingeJoint)
        {
            // diff is the gap between the pin and the anchor's world position; adding it to the
            // body's position closes the gap.
            Vector3 diff = this.transform.position - colParentGob.transform.TransformPoint(colParentGobHingeJoint.anchor);
            colParentGob.transform.position += diff;
        }
    }
}
