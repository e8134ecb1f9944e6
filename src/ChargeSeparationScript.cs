/*
 * Every 0.2 seconds, treats each child of this object as a probe point and sums an inverse-square
 * field from nearby charges that belong to other objects. Where the field is strong enough, it
 * spawns a positive and a negative charge on the parent object along the field line. Each spawned
 * pair adds two to the parent's child count, which raises the field needed for the next pair.
 */
using UnityEngine;

public class ChargeSeparationScript : MonoBehaviour
{
    public GameObject PositiveChargePrefab;
    public GameObject NegativeChargePrefab;

    public float radius = 50f;

    public float blastForce = 10f;

    public float threshold = 1.5f;

    public float LimitedCharge = 2f;

    private float timeleft; // 残り

    int ChargelayerMask = 1 << 8 | 1 << 12 | 1 << 14 | 1 << 15;//layer番号が8,12,14,15のオブジェクトのみを対象にする
    int RaycastlayerMask = 1 << 10;

    RaycastHit2D hit;
    void Awake()//起動時の処理
    {
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        // timeleft starts at 0, so the first check runs on the first frame.
        if (timeleft <= 0.0)
        {
            timeleft = 0.2f;

            for (int i = 0; i < transform.childCount; ++i)
            {
                Vector3 thisPos = transform.GetChild(i).gameObject.transform.position;
                Vector2 combineForce = new Vector2(0, 0);
                foreach (Collider2D collider in Physics2D.OverlapCircleAll(thisPos, radius, ChargelayerMask))
                {
                    // Skips charges under this object's parent, which includes every charge this
                    // script has spawned, and charges that have no parent.
                    if (collider.transform.parent != transform.parent && collider.transform.parent != null)
                    {
                        Vector2 direct = collider.transform.position - thisPos;
                        float distance = direct.magnitude;
                        // The clamp keeps the division finite; two charges at the same point would
                        // otherwise give distance 0.
                        if(distance < 0.01f)
                        {
                            distance = 0.01f;
                        }
                        // blastForce / d³ times a vector of length d has magnitude blastForce /
                        // d². With the default 10 and d = 2 that is 2.5, pointing toward a
                        // negative charge and away from a positive one.
                        if (collider.tag == "NegativeCharge")
                        {
                            combineForce += blastForce / Mathf.Pow(distance, 3) * direct;
                        }
                        else if (collider.tag == "PositiveCharge")
                        {
                            combineForce += blastForce / Mathf.Pow(distance, 3) * -direct;
                        }
                    }
                }

                // Both limits must hold: the field must be at least threshold, and field ×
                // LimitedCharge must be at least the parent's child count minus 4. With 10
                // children and LimitedCharge 2, the field must reach 3.
                if (combineForce.magnitude * LimitedCharge >= transform.parent.transform.childCount - 4
                && combineForce.magnitude >= threshold)
                {
                    Ray ray = new Ray(thisPos, new Vector3(combineForce.x, combineForce.y, 0f));

                    hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, RaycastlayerMask);
                    // Places the charge two thirds of the way from the probe to the hit point, so
                    // probe (0,0) and hit (9,3) give (6,2). The positive charge goes along the
                    // field and the negative one against it.
                    Vector3 ChargePosition = new Vector3((2f * hit.point.x + thisPos.x) / 3f, (2f * hit.point.y + thisPos.y) / 3f, 0);
                    GameObject chargeGob;
                    chargeGob = Instantiate(PositiveChargePrefab, ChargePosition, Quaternion.identity);
                    chargeGob.transform.parent = transform.parent;

                    hit = Physics2D.Raycast(ray.origin, -ray.direction, Mathf.Infinity, RaycastlayerMask);
                    ChargePosition = new Vector3((2f * hit.point.x + thisPos.x) / 3f, (2f * hit.point.y + thisPos.y) / 3f, 0);
                    chargeGob = Instantiate(NegativeChargePrefab, ChargePosition, Quaternion.identity);
                    chargeGob.transform.parent = transform.parent;
                }
            }
        }

    }
}
