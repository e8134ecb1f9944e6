using UnityEngine;

public class ResetCharge : MonoBehaviour {

    public static GameObject[] CalculatedCharge;
	// Use this for initialization
	void Awake () {
        // Set in Awake so the array exists before any charge's first Update appends to it.
        CalculatedCharge = new GameObject[0]; //一時的な赤玉の保存配列を赤玉が生成される(start関数)前に配列の要素数を0にしておく


    }
	
	// Update is called once per frame
	void Update () {

        foreach (GameObject charges in CalculatedCharge)
        {
            // Skips entries destroyed since they were added. The rest go back from 14 to 8 and
            // from 15 to 12, and the array is cleared, so every charge is scanned again next
            // frame.
            if (charges)
            {
                if (charges.gameObject.layer == 14)
                    charges.gameObject.layer = 8; //赤玉の層を8に変更
                else if (charges.gameObject.layer == 15)
                    charges.gameObject.layer = 12; //赤玉の層を12に変更
            }

        }

        CalculatedCharge = new GameObject[0]; //一時的な赤玉の保存配列を0要素配列にする

    }
}
