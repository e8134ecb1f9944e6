/*
 * Fills a grid of 17 by 10, 170 prefab instances spaced 10 apart, with x from -80 to 80 and y from
 * -40 to 50, all parented to this object.
 */
using UnityEngine;

public class IncreaseTestChargeScript : MonoBehaviour
{
    public GameObject TestChargePrefab;

    void Start()
    {
        for(int i = -4; i <= 5; ++i)
        {
            for(int j = -8; j <= 8; ++j)
            {
                Vector3 AddPosition = new Vector3(10f*j, 10f*i, 0);
                GameObject Obj = Instantiate(TestChargePrefab, AddPosition, Quaternion.identity);
                Obj.transform.parent = transform;
            }
        }
    }

}
