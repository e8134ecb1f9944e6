/*
 * A trigger that detaches any charge entering or staying in it from its parent and moves it to
 * another layer: layer 14 becomes 15, and any other layer becomes 12.
 */
using UnityEngine;

public class LeafPlaceInside_Script : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
    private void ChargeEnterMetal(Collider2D collider)
    {
        if (collider.tag == "NegativeCharge" || collider.tag == "PositiveCharge")
        {
            // Once unparented, the charge is no longer moved by scripts that walk a conductor's
            // children, such as GroundConnectionScript and handScript. Layers 12 and 15 are still
            // in ChargeSeparationScript's mask, so the charge still counts toward the field.
            collider.gameObject.transform.parent = null;
            if (collider.gameObject.layer == 14)
            {
                collider.gameObject.layer = 15;
            }
            else
            {
                collider.gameObject.layer = 12;
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collider)
    {
        ChargeEnterMetal(collider);
    }
    private void OnTriggerStay2D(Collider2D collider)
    {
        ChargeEnterMetal(collider);
    }

}
