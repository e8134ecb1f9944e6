/*
 * Simulates a positive charge that sits inside a metal body. Each frame it fades its red sprite
 * in, finds charges on layers 8 and 12, and applies a pull toward negative charges or a push away
 * from positive ones; it also applies the opposite force to the other charge. It then moves itself
 * to layer 14 or 15 and registers in ResetCharge.CalculatedCharge, whose Update moves it back to 8
 * or 12. The pairs 8/14 and 12/15 mark a dynamic or a kinematic parent. Contacts with Metal and
 * PlaceInside triggers reparent the charge and switch its collider between trigger and solid.
 */
using UnityEngine;

public class PositiveChargeScript : MonoBehaviour {
    private Rigidbody2D rb;
    private Collider2D col;

    public float radius = 50.0f; // 爆発の半径。
    public float RadiusThatCanJump = 1.5f;

    private GameObject gob; //オブジェクト
    private Rigidbody2D parentRigidbody2D; //リジットボディ
    /// <summary>
    /// Bits 8 and 12 are set, so only charges on those layers are found; layers 14 and 15 are
    /// excluded.
    /// </summary>
    private int ChargelayerMask = 0b0001000100000000;
    private int MetallayerMask = 0b0000000000000001;

    public float blastForce = 0.1f; //爆発の強さ
    private bool ProcessedDestroyflag;

    private float alpha = 0.2f;

    private SpriteRenderer SpR; //スプライトレンダラー


    // Use this for initialization
    void Start() {
        //コンポーネントを取得
        rb = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();

        //オブジェクト取得
        gob = gameObject;

        //コンポーネントを取得
        SpR = GetComponent<SpriteRenderer>();
        SpR.color = new Color(1, 0, 0, alpha);

        ProcessedDestroyflag = false;

        // A parent with a Rigidbody2D is required here: layer 12 marks a kinematic parent and
        // layer 8 a dynamic one.
        parentRigidbody2D = transform.parent.GetComponent<Rigidbody2D>(); //リジットボディ取得
        if (parentRigidbody2D.bodyType == RigidbodyType2D.Kinematic) { //もしリジットボディの状態がkinematicだったとき
            gob.layer = 12;//レイヤーを12番に変更 
        }
        else {//もしリジットボディの状態がkinematicでないとき
            gob.layer = 8; //レイヤーを8番に変更 
        }
    }


    // Update is called once per frame
    void Update() {
        // Alpha starts at 0.2 and rises 0.01 per frame, so the sprite is fully opaque after about
        // 80 frames.
        if (alpha <= 1.0f) {
            alpha += 0.01f;
            SpR.color = new Color(1, 0, 0, alpha);
        }

        Vector3 sourcePosition = transform.position; // このコードを実行したゲームオブジェクトの場所。
        foreach (Collider2D col2D in Physics2D.OverlapCircleAll(sourcePosition, radius, ChargelayerMask)) {
            if (col2D != col) {
                Vector2 diff = col2D.transform.position - sourcePosition;
                float distance = diff.magnitude;
                if (distance < 0.01f) {
                    // 0割り算による予期せぬエラーを防止。
                    distance = 0.01f;
                }
                if (col2D.tag == "NegativeCharge") {
                    // The force magnitude is blastForce / distance², and diff points from this
                    // charge to the other. With blastForce 0.1 and distance 2, the force is 0.1 /
                    // 8 × 2 = 0.025, pulling each charge toward the other.
                    rb.AddForce(blastForce / Mathf.Pow(distance, 3) * diff); //距離の3乗に反比例する引力を計算
                    col2D.GetComponent<Rigidbody2D>().AddForce(blastForce / Mathf.Pow(distance, 3) * -diff); //距離の3乗に反比例する引力を計算
                }
                else if (col2D.tag == "PositiveCharge") {
                    rb.AddForce(blastForce / Mathf.Pow(distance, 3) * -diff); //距離の3乗に反比例する反発力を計算
                    col2D.GetComponent<Rigidbody2D>().AddForce(blastForce / Mathf.Pow(distance, 3) * diff); //距離の3乗に反比例する反発力を計算
                }
            }
        }

        // Moving to 14 or 15 takes this charge out of ChargelayerMask, so a charge updating later
        // in the frame does not apply this pair's forces again.
        if (gob.layer == 8)
            gob.layer = 14; //層を変更
        else if (gob.layer == 12)
            gob.layer = 15; //層を変更

        System.Array.Resize(ref ResetCharge.CalculatedCharge, ResetCharge.CalculatedCharge.Length + 1);//一時的な赤玉保存配列の要素数を拡張
        ResetCharge.CalculatedCharge[ResetCharge.CalculatedCharge.Length - 1] = gob; //拡張された配列に現在赤玉のオブジェクトを入れる
    }

    //このオブジェクトとほかのオブジェクトが接触したとき
    void OnCollisionStay2D(Collision2D collision) {

        //衝突した時にその衝突しているオブジェクトの名前が
        //Metal(鉄棒レイヤー)の時かつ現在赤玉に親オブジェクトがいる時
        if (collision.gameObject.tag == "Metal" && transform.parent != null) {
            Transform obj = transform; //変数objに赤玉のトランスフォームを入れる

            //赤玉と衝突判定が取られたオブジェクトの距離が
            //RadiusThatCanJumpより小さい場合に当たり判定として判定します
            foreach (Collider2D col2D in Physics2D.OverlapCircleAll(obj.position, RadiusThatCanJump, MetallayerMask)) {
                if (col2D)//当たり判定として判定されたオブジェクトが存在している場合
                {
                    // The check matches only a different Metal collider within RadiusThatCanJump,
                    // not the one the charge is parented to.
                    if (col2D.tag == "Metal" && col2D.name != obj.parent.name) { //もしそのオブジェクトが鉄棒かつ名前が赤玉についている親オブジェクトの名前とは違った場合
                        gameObject.layer = 12; //レイヤーを12番に変更
                        return; //関数終了
                    }
                }
            }
        }
        else if (collision.gameObject.tag == "Metal") {
            // With no parent, a charge on a dynamic-scheme layer becomes a trigger, so it passes
            // into the metal instead of bouncing off.
            if (gameObject.layer == 8 || gameObject.layer == 14)
                GetComponent<Collider2D>().isTrigger = true;
        }
    }

    void ChargeEnterMetal(Collider2D collider) {
        if (collider.gameObject.tag == "PlaceInside" && transform.parent == null) {
            transform.parent = collider.gameObject.transform.parent;//赤玉の接触したオブジェクトの親オブジェクトを利用して赤玉の親を設定する。
            parentRigidbody2D = transform.parent.GetComponent<Rigidbody2D>(); //リジットボディ取得
            if (parentRigidbody2D != null) {
                if (parentRigidbody2D.bodyType == RigidbodyType2D.Kinematic) { //もしリジットボディの状態がkinematicだったとき
                    // Layers 14 and 15 mean the charge was already processed this frame, so that
                    // state is kept while the layer switches between the kinematic and dynamic
                    // schemes.
                    if (gob.layer == 14) {
                        gob.layer = 15;//レイヤーを15番に変更 
                    }
                    else {
                        gob.layer = 12;//レイヤーを12番に変更 
                    }
                }
                else { //もしリジットボディの状態がkinematicでないとき
                    if (gob.layer == 15) {
                        gob.layer = 14; //レイヤーを14番に変更 
                    }
                    else {
                        gob.layer = 8; //レイヤーを8番に変更 
                    }
                }
            }
            GetComponent<Collider2D>().isTrigger = false;
        } //if close
    }

    private void OnTriggerEnter2D(Collider2D collider) {
        ChargeEnterMetal(collider);
    }

    void OnTriggerStay2D(Collider2D collider) {
        ChargeEnterMetal(collider);
    }


    private void OnTriggerExit2D(Collider2D collider) {
        if (collider.gameObject.tag == "PlaceInside") {
            transform.parent = null; //親オブジェクトから外す
            parentRigidbody2D = null;
        } //if close
    }//function close


    void OnCollisionEnter2D(Collision2D collision) {
        if (!ProcessedDestroyflag && collision.gameObject.tag == "NegativeCharge") {
            // Retagging first means positive charges that check this object later in the same step
            // no longer see a NegativeCharge. The flag stops this charge from handling a second
            // contact.
            collision.gameObject.tag = "Pin";
            ProcessedDestroyflag = true;
            Destroy(collision.gameObject);
            Destroy(gameObject);
        }
    }
}
