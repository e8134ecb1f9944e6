/*
 * Draws the field at this object as a two-point LineRenderer arrow. Each frame it sums blastForce
 * / distance² contributions from charges within radius, pointing toward negative charges and away
 * from positive ones, and aims the arrow along the sum. Contact with a Metal-tagged object sets a
 * flag that collapses the arrow to the origin and skips drawing. FixedUpdate clears the flag
 * before each step's physics callbacks.
 */
using UnityEngine;

public class TestChargeScript : MonoBehaviour
{
    bool MetalCollition = false;
    public float radius = 50.0f; //半径
    public float blastForce = 30.0f; //強さ
    /// <summary>
    /// Bits 8, 12, 14 and 15 are set, so unlike the charges' own mask, this also counts charges
    /// already processed this frame.
    /// </summary>
    int ChargelayerMask = 0b1101000100000000;
    LineRenderer renderer;

    // Use this for initialization
    void Start()
    {
        renderer = GetComponent<LineRenderer>();
        //頂点の数はスクリプトで指定しない限りは4頂点になる。今回は矢印なので2頂点でよい。
        renderer.SetVertexCount(2);
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Metal")
        {
            renderer.SetPosition(0, new Vector3(0, 0, 0));
            renderer.SetPosition(1, new Vector3(0, 0, 0));
            MetalCollition = true;
            Debug.Log("あ");
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Metal")
        {
            renderer.SetPosition(0, new Vector3(0, 0, 0));
            renderer.SetPosition(1, new Vector3(0, 0, 0));
            MetalCollition = true;
            Debug.Log("あ");
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Metal")
        {
            renderer.SetPosition(0, new Vector3(0, 0, 0));
            renderer.SetPosition(1, new Vector3(0, 0, 0));
            MetalCollition = true;
            Debug.Log("あ");
        }
    }

    // The physics messages of a step come after FixedUpdate and before Update.
    void FixedUpdate()
    {
        MetalCollition = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (MetalCollition)
        {
            // The arrow stays collapsed while a rod is touched.
            return;
        }
        Vector3 sourcePosition = transform.position; // このコードを実行したゲームオブジェクトの場所。
        Vector2 field = new Vector2(0, 0);
        foreach (Collider2D col2D in Physics2D.OverlapCircleAll(sourcePosition, radius, ChargelayerMask))
        {
            Vector2 diff = col2D.transform.position - sourcePosition;
            float distance = diff.magnitude;
            if (distance < 0.01f)
            {
                // 0割り算による予期せぬエラーを防止。
                distance = 0.01f;
            }
            if (col2D.tag == "NegativeCharge")
            {
                // With blastForce 30 and a negative charge 3 units away along x, the field gains
                // 30 / 27 × 3 ≈ 3.33 in x.
                field += blastForce / Mathf.Pow(distance, 3) * diff; //距離の3乗に反比例する引力を加算
            }
            else if (col2D.tag == "PositiveCharge")
            {
                field += blastForce / Mathf.Pow(distance, 3) * -diff; //距離の3乗に反比例する反発力を加算
            }
        }
        renderer.SetPosition(0, new Vector3(sourcePosition.x, sourcePosition.y, 0));
        // The tip is the position plus the field, so the arrow's length in world units equals the
        // field strength.
        renderer.SetPosition(1, new Vector3(sourcePosition.x + field.x, sourcePosition.y + field.y, 0));
    }
}
