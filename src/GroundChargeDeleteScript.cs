/*
 * Acts as ground. Charges that collide with it are destroyed, and every frame each metal part
 * overlapping it has its charges pushed straight down by a fixed force. The overlap box is sized
 * once in Start from the scales of this object and its parent.
 */
using UnityEngine;

public class GroundChargeDeleteScript : MonoBehaviour
{
    int MetallayerMask = 1 << 13;//layer番号が13のオブジェクトのみを対象にする
    public float blastForce = 0.5f; //接地した導体から電荷が斥力を受ける
    Vector2 GroundSize;
    void Start()
    {
        Vector3 sca1 = transform.parent.transform.localScale;
        Vector3 sca2 = transform.localScale;
        // Multiplies the two local scales, so a parent scale of 10 and an own scale of 0.5 give a
        // box width of 5.
        GroundSize = new Vector2(sca1.x * sca2.x, sca1.y * sca2.y);
    }
    void DestroyObject(GameObject obj)
    {
        if(obj.tag == "NegativeCharge" || obj.tag == "PositiveCharge")
        {
            Destroy(obj);
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        DestroyObject(collision.gameObject);
    }
    void OnCollisionStay2D(Collision2D collision)
    {
        DestroyObject(collision.gameObject);
    }
    void Update()
    {
        foreach (Collider2D Col in Physics2D.OverlapBoxAll(transform.position, GroundSize,0f, MetallayerMask))
        {
            if (Col)
            {
                // The charges are looked up under the parent of the metal collider, not under the
                // collider itself.
                foreach (Transform child in Col.transform.parent.transform)
                {
                    if(child.tag == "NegativeCharge" || child.tag == "PositiveCharge")
                    {
                        
                        Vector3 chargePoint = child.transform.position;
                        // The offset is (0, -10), which normalizes to (0, -1), so each charge gets
                        // blastForce straight down whatever its position.
                        chargePoint.y -= 10;//電荷の位置から-10だけ離れた点に向かって力を受ける
                        Vector2 F = chargePoint - child.transform.position;
                        F = F.normalized;
                        child.GetComponent<Rigidbody2D>().AddForce(blastForce * F);
                    }
                }
            }
        }
    }

}
