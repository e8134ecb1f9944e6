/*
 * Each frame, pulls the charges of every Metal object within 3.8 units toward this object. Charges
 * of both signs are pulled the same way, with a constant force of blastForce whatever their
 * distance.
 */
using UnityEngine;

public class handScript : MonoBehaviour
{
    float Radius = 3.8f;//電場点を取得する範囲
    int MetallayerMask = 1 << 0;//layer番号が0のオブジェクトのみを対象にする
    public float blastForce = 0.01f; //電荷と金属の割合
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Transform thisTrans = transform;
        foreach (Collider2D Col in Physics2D.OverlapCircleAll(thisTrans.position, Radius, MetallayerMask))
        {
            if (Col)
            {
                // The name check skips the object that this script's parent is.
                if (Col.tag == "Metal" && Col.name != thisTrans.parent.name)//自身の大元オブジェクトは除く
                {
                    // Unlike GroundConnectionScript, this looks for charges as direct children of
                    // the collider's own object.
                    foreach (Transform child in Col.transform)
                    {
                        if (child.tag == "NegativeCharge" || child.tag == "PositiveCharge")
                        {
                            Vector2 F = thisTrans.position - child.transform.position;
                            F = F.normalized;
                            child.GetComponent<Rigidbody2D>().AddForce(blastForce * F);
                        }
                    }
                }
            }

        }
    }
}
