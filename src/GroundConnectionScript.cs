/*
 * Tracks whether a conductor is grounded through a chain of touching conductors, and if so pulls
 * its charges toward the contact leading to ground. Each frame EarthNum is reset to 50, then set
 * to 1 on touching a hand or ground object, or else to one more than the smallest value among
 * touching conductors. Any value under 50 counts as grounded. A neighbour's value may come from
 * this frame or the last, depending on update order.
 */
using UnityEngine;

public class GroundConnectionScript : MonoBehaviour
{
    Collider2D col;//衝突しているオブジェクト
    ContactPoint2D[] contactPoints; // 衝突した位置情報用
    Collider2D[] colliders;//衝突しているオブジェクト
    int LimitCol = 20;//取得するオブジェクトの上限値
    int LimitConnect = 50;
    //取得できるオブジェクトのレイヤーのフィルター
    ContactFilter2D filter2d;

    public int EarthNum;//接地してから何段目か
    Vector3 Earthpoint;//接地に向かう接触点

    float blastForce;//Start()で設定する
    void Start()
    {
        col = gameObject.GetComponent<Collider2D>();
        filter2d.useLayerMask = true;
        filter2d.layerMask = (1 << 9 | 1 << 16);
        EarthNum = LimitConnect;
        // Electroscope leaves get ten times the pull that other conductors get.
        blastForce = 0.05f;
        if (transform.parent.name.Contains("LEscopeR") || transform.parent.name.Contains("LEscopeL"))
        {
            blastForce = 0.5f;
        }
    }
    void Update()
    {
        // 接触している衝突対象を取得
        contactPoints = new ContactPoint2D[LimitCol]; // 用意できる衝突位置情報の数
        // The same filter is queried twice, once for contact points and once for colliders; each
        // Earthpoint is then matched to its collider.
        int contactNum = col.GetContacts(filter2d, contactPoints);
        colliders = new Collider2D[LimitCol];
        contactNum = col.GetContacts(filter2d, colliders);
        EarthNum = LimitConnect;
        if (contactNum > 0)
        {
            for (int i = 0; i < contactNum; i++)
            {
                if (colliders[i].transform.parent.name.Contains("hand") || colliders[i].transform.name.Contains("GroundChargeDelete"))//手に触れていたら
                {
                    // The break stops the scan, so direct contact with ground wins over any chain.
                    EarthNum = 1; //接地している
                    Earthpoint = System.Array.Find(contactPoints, contact => contact.collider == colliders[i]).point; //接触点を重心としてトラックする
                    break;
                }
                else if (colliders[i].GetComponent<GroundConnectionScript>() != null)//他の導体が接地しているか
                {
                    // Touching conductors with EarthNum 1 and 3 leave this one at 2, in whichever
                    // order they come.
                    if (colliders[i].GetComponent<GroundConnectionScript>().EarthNum < EarthNum)//相手の値が接地から何段部分にあるのか取得
                    {
                        EarthNum = colliders[i].GetComponent<GroundConnectionScript>().EarthNum + 1;//相手の値が接地から何段目にあるのか取得
                        Earthpoint = System.Array.Find(contactPoints, contact => contact.collider == colliders[i]).point;//接触点を重心としてトラックする
                    }
                }
            }

            if (EarthNum < LimitConnect)//この導体が接地している場合
            {
                foreach (Transform child in transform.parent.transform)//導体についている電荷を取得する
                {
                    if(child.tag == "NegativeCharge" || child.tag == "PositiveCharge")
                    {
                        // The direction is a unit vector, so every charge on the conductor gets
                        // the same pull toward the contact point, whatever its distance or sign.
                        Vector2 F = Earthpoint - child.transform.position;
                        F = F.normalized;
                        child.GetComponent<Rigidbody2D>().AddForce(blastForce * F);
                    }
                }
            }
        }
    }

}
