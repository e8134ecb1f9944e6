/*
 * Keeps a hinged part pinned to this object. In Awake it records the parent of the first collider
 * it overlaps. If that parent has a HingeJoint2D, each frame it shifts the parent so that the
 * parent's local point (0, 12.5) sits on this object's position.
 */
using UnityEngine;

public class LeafElectroscopePinScript : MonoBehaviour
{
    Rigidbody2D rig;
    Collider2D col;
    Collider2D [] result;
    GameObject colParentGob;
    GameObject RotationPoint;
    HingeJoint2D colParentGobHingeJoint;
    Vector3 direction;
    Vector2 anchor;
    void Awake()//起動時の処理
    {
        rig = this.gameObject.GetComponent<Rigidbody2D>();
        col = this.gameObject.GetComponent<Collider2D>();
        result = new Collider2D[10];
        anchor = new Vector2(0f,12.5f);

        result = new Collider2D[20];
        // The overlap is checked only once, so the pin must already overlap its part when it is
        // created.
        col.OverlapCollider(new ContactFilter2D(), result);
        foreach (Collider2D r in result)
        {
            if (r)
            {
                colParentGob = r.transform.parent.gameObject;   // 最初に重なったオブジェクトの親を取得する
                colParentGobHingeJoint = colParentGob.GetComponent<HingeJoint2D>();
                return;
            }
        }      
        return;
    }


    void Update()
    {
        if (colParentGobHingeJoint)
        {
            // With the pin at (5, 20) and the anchor at (5, 18) in world space, diff is (0, 2) and
            // the part moves up by 2.
            Vector3 diff = transform.position - colParentGob.transform.TransformPoint(anchor);
            colParentGob.transform.position += diff;
        }
    }

}
