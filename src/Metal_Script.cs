/*
 * Simulates charge movement in a metal body. Each frame it measures how many contact hops separate
 * the body from a grounding object and pushes its child charges toward the contact that leads
 * there. Every 0.2 seconds, unless this is turned off by the body's name, it adds positive and
 * negative charge pairs where outside charges produce a strong enough field. The hop count is
 * public as EarthNum, so touching metal bodies read each other's value, and a grounding chain
 * spreads from body to body over frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class Metal_Script : MonoBehaviour
{
    Collider2D BackPlateCol;
    /// <summary>
    /// Size of both contact buffers; contacts beyond 20 in a frame are not seen.
    /// </summary>
    private int LimitCol = 20;
    Collider2D[] BackPlateColliders;
    ContactPoint2D[] contactPoints;
    private Vector3 Earthpoint = new Vector3();
    ContactFilter2D filter2d = new ContactFilter2D();
    private float blastForce;
    public int EarthNum;
    private void Start()
    {
        BackPlateCol = transform.Find("BackPlate").gameObject.GetComponent<Collider2D>();
        ChargeSeparationPointParent = transform.Find("ChargeSeparationPointParent").gameObject;
        filter2d.useLayerMask = true;
        // Only contacts with colliders on layers 9 and 16 count toward grounding.
        filter2d.layerMask = 1 << 9 | 1 << 16;
        EarthNum = LimitConnect;
        blastForce = 0.05f;
        // Bodies whose name contains LEscopeR or LEscopeL move their charges ten times harder and
        // never add new charges.
        if (name.Contains("LEscopeR") || name.Contains("LEscopeL"))
        {
            blastForce = 0.5f;
            SplitCharge_flg = false;
        }
    }
    private List<string> CollidersName;
    /// <summary>
    /// An EarthNum of 50 means no grounded path; any smaller value counts as grounded.
    /// </summary>
    private int LimitConnect = 50;
    private void Update()
    {
        contactPoints = new ContactPoint2D[LimitCol];
        // The collider array sets contactCount, and a contact point is found for a collider by
        // matching the collider, not by index.
        int contactCount = BackPlateCol.GetContacts(filter2d, contactPoints);
        BackPlateColliders = new Collider2D[LimitCol];
        contactCount = BackPlateCol.GetContacts(filter2d, BackPlateColliders);
        // Reset every frame so a body that loses its contact is no longer grounded. Example: a
        // body touching a hand gets 1, a body touching only that one gets 2, and the next in the
        // chain gets 3.
        EarthNum = LimitConnect;
        if (contactCount > 0)
        {
            for (int i = 0; i < contactCount; i++)
            {
                if (BackPlateColliders[i].transform.parent.name.Contains("hand") || BackPlateColliders[i].transform.name.Contains("GroundChargeDelete"))
                {
                    EarthNum = 1;
                    Earthpoint = System.Array.Find(contactPoints, contact => contact.collider == BackPlateColliders[i]).point;
                    break;
                }
                else
                {
                    Metal_Script ParentScript = BackPlateColliders[i].transform.parent.GetComponent<Metal_Script>();
                    // Only a neighbour with a smaller count can lower this one, so the result is
                    // the smallest neighbour count plus one; depending on update order, that
                    // neighbour's value is from this frame or the previous one.
                    if (null != ParentScript && ParentScript.EarthNum < EarthNum)
                    {
                        EarthNum = ParentScript.EarthNum + 1;
                        Earthpoint = System.Array.Find(contactPoints, contact => contact.collider == BackPlateColliders[i]).point;
                    }
                }
            }
            // When grounded, each charge child gets the same constant force toward the grounding
            // contact point, whatever its distance.
            if (EarthNum < LimitConnect)
            {
                foreach (Transform child in transform)
                {
                    if (child.tag == "NegativeCharge" || child.tag == "PositiveCharge")
                    {
                        Vector2 direction = Earthpoint - child.transform.position;
                        direction = direction.normalized;
                        child.GetComponent<Rigidbody2D>().AddForce(blastForce * direction);
                    }
                }
            }
        }
        if (SplitCharge_flg)
        {
            // This body's name and the name of every body it touches; charges inside any of them
            // are left out of the field sum.
            CollidersName = new List<string>();
            CollidersName.Add(name);
            for (int i = 0; i < contactCount; i++)
            {
                CollidersName.Add(BackPlateColliders[i].transform.parent.name);
            }
            timeleft -= Time.deltaTime;
            if (timeleft <= 0)
            {
                // timeleft starts at 0, so the first pass runs on the first frame and then every
                // 0.2 seconds.
                timeleft = 0.2f;
                for (int k = 0; k < ChargeSeparationPointParent.transform.childCount; k++)
                {
                    Vector3 SP_point = ChargeSeparationPointParent.transform.GetChild(k).gameObject.transform.position;
                    Vector2 field = new Vector2(0, 0);
                    Collider2D[] ChargesCollider = Physics2D.OverlapCircleAll(SP_point, radius, ChargelayerMask);
                    foreach (Collider2D charge in ChargesCollider)
                    {
                        if (charge.transform.parent != null && !CollidersName.Contains(charge.transform.parent.name))
                        {
                            Vector2 direction = charge.transform.position - SP_point;
                            float distance = direction.magnitude;
                            if (distance < 0.01f)
                            {
                                distance = 0.01f;
                            }
                            // direction divided by distance cubed has size ForceCoefficient over
                            // distance squared; a charge 2 units away adds 10 / 4 = 2.5. Negative
                            // charges pull the field toward them and positive ones push it away,
                            // and the 0.01 floor avoids a division by zero.
                            if (charge.tag == "NegativeCharge")
                            {
                                field += ForceCoefficient / Mathf.Pow(distance, 3) * direction;
                            }
                            else if (charge.tag == "PositiveCharge")
                            {
                                field += ForceCoefficient / Mathf.Pow(distance, 3) * -direction;
                            }
                        }
                    }
                    // Both tests must pass: the field must be at least threshold, and the field
                    // times LimitedCharge must be at least childCount minus 4, so each new pair
                    // raises the bar. With LimitedCharge 2 and a field of 3, pairs keep appearing
                    // while the body has at most 10 children.
                    if (field.magnitude * LimitedCharge >= (transform.childCount - 4) && field.magnitude >= threshold)
                    {
                        Ray feildRay = new Ray(SP_point, new Vector3(field.x, field.y, 0));
                        hit = Physics2D.Raycast(feildRay.origin, feildRay.direction, Mathf.Infinity, RaycastlayerMask);
                        // Each new charge sits one third of the way from the layer 10 hit point
                        // back toward the separation point. The positive one goes along the field
                        // and the negative one the opposite way, and both become children of this
                        // body.
                        Vector3 SplitOccurrencePoint = new Vector3((2 * hit.point.x + SP_point.x) / 3, (2 * hit.point.y + SP_point.y) / 3, 0);
                        GameObject newPositiveCharge = Instantiate(PositiveChargePrefab, SplitOccurrencePoint, Quaternion.identity);
                        newPositiveCharge.transform.parent = transform;
                        hit = Physics2D.Raycast(feildRay.origin, -feildRay.direction, Mathf.Infinity, RaycastlayerMask);
                        SplitOccurrencePoint = new Vector3((2 * hit.point.x + SP_point.x) / 3, (2 * hit.point.y + SP_point.y) / 3, 0);
                        GameObject newNegativeCharge = Instantiate(NegativeChargePrefab, SplitOccurrencePoint, Quaternion.identity);
                        newNegativeCharge.transform.parent = transform;
                    }
                }
            }
        }
    }
    private bool SplitCharge_flg = true;
    private float radius = 50f;
    private float ForceCoefficient = 10f;
    private float threshold = 1.5f;
    public float LimitedCharge = 2f;
    private int ChargelayerMask = 1 << 8 | 1 << 12 | 1 << 14 | 1 << 15;
    private int RaycastlayerMask = 1 << 10;
    private GameObject ChargeSeparationPointParent;
    [SerializeField] GameObject PositiveChargePrefab;
    [SerializeField] GameObject NegativeChargePrefab;
    RaycastHit2D hit;
    private float timeleft;
}
