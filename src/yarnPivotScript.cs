//糸を引っ張って離すと糸が一定のところまで伸びるっていう処理
using UnityEngine;

public class yarnPivotScript : MonoBehaviour
{
    private UnityEngine.Animations.PositionConstraint PositionCon;
    void Awake()
    {
        // A sibling child named yarnPin with a PositionConstraint is required under this object's
        // parent.
        PositionCon = transform.parent.transform.Find("yarnPin").GetComponent<UnityEngine.Animations.PositionConstraint>();
    }

    // Update is called once per frame
    void Update()
    {
        // The pin's constraint is on only from a left press to the release, and only while this
        // pivot is the selected object.
        if (Input.GetMouseButtonDown(0)) //左クリックされたとき
        {
            if (MouseActionScript.SelectedObject)
            {
                if (MouseActionScript.SelectedObject.gameObject == this.gameObject) //押されていたらコンストレイントをつける
                { PositionCon.enabled = true; }
            }
        }
        else if (Input.GetMouseButton(0))
        {

        }
        else if (Input.GetMouseButtonUp(0)) //クリック外れたとき
        {
            if (MouseActionScript.SelectedObject)
            {
                if (MouseActionScript.SelectedObject.gameObject == this.gameObject) //離されたらコンストレイントを外す
                    PositionCon.enabled = false;
            }
        }
    }
}
