/*
 * Models a negative charge as a physics body that fades in, exchanges inverse-square forces with
 * nearby charges, and moves in and out of metal bodies by reparenting. Its layer records whether
 * its parent body is kinematic (12 and 15) or not (8 and 14), and whether it has done its force
 * pass this frame (14 and 15). Collisions and triggers with Metal and PlaceInside objects switch
 * its collider between trigger and solid, so the charge can pass into a body and settle inside it.
 */
using System;
using UnityEngine;

public class NegativeChargeScript : MonoBehaviour
{
    private Rigidbody2D rb;
    private Collider2D col;
    private GameObject gob;
    private Rigidbody2D parentRigidbody2D;
    SpriteRenderer SpR;
    float alpha = 0.2f;
    public float radius = 50f;
    public float RadiusThatCanJump = 1.5f;
    public float blastForce = 0.1f;
    private int ChargelayerMask = 1 << 8 | 1 << 12;
    private int MetallayerMask = 1;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
        gob = this.gameObject;
        SpR = GetComponent<SpriteRenderer>();
        SpR.color = new Color(0, 0, 1, alpha);
        // Start needs a parent with a Rigidbody2D.
        parentRigidbody2D = transform.parent.GetComponent<Rigidbody2D>();
        if (parentRigidbody2D.bodyType == RigidbodyType2D.Kinematic)
        {
            gob.layer = 12;
        }
        else
        {
            gob.layer = 8;
        }
    }

    private void Update()
    {
        // Alpha rises by 0.01 per frame from 0.2, so the fade takes about 80 frames.
        if (alpha <= 1)
        {
            alpha += 0.01f;
            SpR.color = new Color(0, 0, 1, alpha);
        }
        Vector3 point = transform.position;
        // Only charges on layers 8 and 12, those that have not yet done their pass, are found.
        Collider2D[] ChargesCollider = Physics2D.OverlapCircleAll(point, radius, ChargelayerMask);
        foreach (Collider2D c in ChargesCollider)
        {
            if (c != col)
            {
                Vector2 direction = c.transform.position - point;
                float distance = direction.magnitude;
                if (distance < 0.01)
                {
                    distance = 0.01f;
                }
                if (c.tag == "NegativeCharge")
                {
                    // This charge applies the pair's force to both bodies, equal and opposite,
                    // with size blastForce over distance squared: like charges are pushed apart
                    // and a positive charge is pulled in. At distance 0.5 the size is 0.1 / 0.25 =
                    // 0.4.
                    rb.AddForce(blastForce / Mathf.Pow(distance, 3) * -direction);
                    c.GetComponent<Rigidbody2D>().AddForce(blastForce / Mathf.Pow(distance, 3) * direction);
                }
                else if (c.tag == "PositiveCharge")
                {
                    rb.AddForce(blastForce / Mathf.Pow(distance, 3) * direction);
                    c.GetComponent<Rigidbody2D>().AddForce(blastForce / Mathf.Pow(distance, 3) * -direction);
                }
            }
        }
        // Moving to 14 or 15 takes this charge out of the 8 and 12 mask, so charges updated later
        // in the frame do not apply the same pair again.
        if (gob.layer == 8)
        {
            gob.layer = 14;
        }
        else if (gob.layer == 12)
        {
            gob.layer = 15;
        }
        //ResetChargeScriptで必要
        Array.Resize<GameObject>(ref ResetCharge.CalculatedCharge, ResetCharge.CalculatedCharge.Length + 1);
        ResetCharge.CalculatedCharge[ResetCharge.CalculatedCharge.Length - 1] = gob;
    }

    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Metal" && transform.parent != null)
        {
            // MetallayerMask 1 covers only layer 0; if another Metal collider is within 1.5 units,
            // the charge switches to layer 12.
            Collider2D[] MetalColliders = Physics2D.OverlapCircleAll(transform.position, RadiusThatCanJump, MetallayerMask);
            foreach (Collider2D metal in MetalColliders)
            {
                if (metal && metal.tag == "Metal" && metal.name != transform.parent.name)
                {
                    this.gameObject.layer = 12;
                    break;
                }
            }
        }
        else if (collision.gameObject.tag == "Metal")
        {
            // A free charge on layer 8 or 14 that touches metal becomes a trigger, so it can pass
            // into the body.
            if (this.gameObject.layer == 8 || this.gameObject.layer == 14)
            {
                GetComponent<Collider2D>().isTrigger = true;
            }
        }
    }
    private void ChargeEnterMetal(Collider2D collider)
    {
        // Acts only while the charge has no parent, so a charge already inside a body is not moved
        // to another.
        if (collider.gameObject.tag == "PlaceInside" && transform.parent == null)
        {
            transform.parent = collider.gameObject.transform.parent;
            parentRigidbody2D = transform.parent.GetComponent<Rigidbody2D>();
            if (parentRigidbody2D != null)
            {
                // Keeps the done-this-frame state when switching between the kinematic and
                // non-kinematic pairs: 14 becomes 15, 15 becomes 14, and any other layer becomes
                // 12 or 8.
                if (parentRigidbody2D.bodyType == RigidbodyType2D.Kinematic)
                {
                    if (gob.layer == 14)
                    {
                        gob.layer = 15;
                    }
                    else
                    {
                        gob.layer = 12;
                    }
                }
                else
                {
                    if (gob.layer == 15)
                    {
                        gob.layer = 14;
                    }
                    else
                    {
                        gob.layer = 8;
                    }
                }
            }
            // With the trigger off again, the charge collides with the body's walls.
            GetComponent<Collider2D>().isTrigger = false;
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
    private void OnTriggerExit2D(Collider2D collider)
    {
        // Leaving any PlaceInside region frees the charge, so the next ChargeEnterMetal call can
        // attach it to a new body.
        if (collider.gameObject.tag == "PlaceInside")
        {
            transform.parent = null;
            parentRigidbody2D = null;
        }
    }
}
