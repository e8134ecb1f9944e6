/*
 * Keyboard shortcuts that act on the object currently selected in MouseActionScript. P and N add
 * one positive or negative charge as a child of a selected Metal object, and holding Shift adds
 * ten more. F and G set the Fixed and Gravity toggles to the opposite of the body's current state.
 * Delete removes every charge in the scene, and V or 9 and H or 0 set a selected rod's rotation.
 */
using UnityEngine;
using UnityEngine.UI;
//Update()は、1フレームごとに呼ばれる処理
public class KeyActionScript : MonoBehaviour
{
    public GameObject PositiveBallPrefab;
    public GameObject NegativeBallPrefab;

    GameObject Obj;
    GameObject GravityToggle;
    GameObject FixedToggle;
    void Awake()//起動時の処理
    {
        GravityToggle = GameObject.Find("GravityToggle");
        FixedToggle = GameObject.Find("FixedToggle");
    }
    void Update()
    {
        // A random offset of up to 1 on x and y keeps repeated presses from stacking charges on
        // one spot.
        if (Input.GetKeyDown(KeyCode.P) && MouseActionScript.SelectedObject.gameObject.tag == "Metal")
        {
            Vector3 AddPosition = new Vector3(MouseActionScript.SelectedObject.transform.position.x + Random.Range(-1f, 1f), MouseActionScript.SelectedObject.transform.position.y + Random.Range(-1f, 1f), 0);
            Obj = Instantiate(PositiveBallPrefab, AddPosition, Quaternion.identity);
            Obj.transform.parent = MouseActionScript.SelectedObject.transform;

        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            // This runs in the same frame as the single add above, so Shift+P gives 11 charges in
            // all, not 10.
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                if (MouseActionScript.SelectedObject.gameObject.tag == "Metal")
                {
                    for (int i = 0; i < 10; i++)
                    {
                        Vector3 AddPosition = new Vector3(MouseActionScript.SelectedObject.transform.position.x + Random.Range(-1f, 1f), MouseActionScript.SelectedObject.transform.position.y + Random.Range(-1f, 1f), 0);
                        Obj = Instantiate(PositiveBallPrefab, AddPosition, Quaternion.identity);
                        Obj.transform.parent = MouseActionScript.SelectedObject.transform;
                    }
                }
            }
        }
        // Mirrors P exactly, using the negative prefab.
        if (Input.GetKeyDown(KeyCode.N) && MouseActionScript.SelectedObject.gameObject.tag == "Metal")
        {
            Vector3 AddPosition = new Vector3(MouseActionScript.SelectedObject.transform.position.x + Random.Range(-1f, 1f), MouseActionScript.SelectedObject.transform.position.y + Random.Range(-1f, 1f), 0);
            Obj = Instantiate(NegativeBallPrefab, AddPosition, Quaternion.identity);
            Obj.transform.parent = MouseActionScript.SelectedObject.transform;

        }
        if (Input.GetKeyDown(KeyCode.N))
        {
            if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
            {
                if (MouseActionScript.SelectedObject.gameObject.tag == "Metal")
                {
                    for (int i = 0; i < 10; i++)
                    {
                        Vector3 AddPosition = new Vector3(MouseActionScript.SelectedObject.transform.position.x + Random.Range(-1f, 1f), MouseActionScript.SelectedObject.transform.position.y + Random.Range(-1f, 1f), 0);
                        Obj = Instantiate(NegativeBallPrefab, AddPosition, Quaternion.identity);
                        Obj.transform.parent = MouseActionScript.SelectedObject.transform;
                    }
                }
            }
        }
        //---------------------------------------------------
        if (Input.GetKeyDown(KeyCode.F))
        {
            // Applies only to names containing rod or ball, matching ButtonScript's rod_n and
            // ball_n names.
            if (MouseActionScript.SelectedObject.name.Contains("rod") || MouseActionScript.SelectedObject.name.Contains("ball"))
            {
                Rigidbody2D rig = MouseActionScript.SelectedObject.GetComponent<Rigidbody2D>();
                // This block writes only the toggle's isOn and does not change the body itself. A
                // kinematic body sets the toggle off, and any other body type sets it on.
                if (rig.bodyType == RigidbodyType2D.Kinematic)
                {
                    FixedToggle.GetComponent<Toggle>().isOn = false;
                }
                else
                {
                    FixedToggle.GetComponent<Toggle>().isOn = true;
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.G))
        {
            if (MouseActionScript.SelectedObject.name.Contains("rod") || MouseActionScript.SelectedObject.name.Contains("ball"))
            {
                Rigidbody2D rig = MouseActionScript.SelectedObject.GetComponent<Rigidbody2D>();
                // A gravity scale of exactly 0 turns the toggle on and any other value turns it
                // off; as with F, only the toggle is written.
                if (rig.gravityScale == 0f)
                {
                    GravityToggle.GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    GravityToggle.GetComponent<Toggle>().isOn = false;

                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Delete))
        {
            // Charges are found across the whole scene by tag, not just those under the selected
            // object.
            GameObject[] ChargePos = GameObject.FindGameObjectsWithTag("PositiveCharge");
            foreach (GameObject Pos in ChargePos)
            {
                Destroy(Pos);
            }
            GameObject[] ChargeNeg = GameObject.FindGameObjectsWithTag("NegativeCharge");
            foreach (GameObject Neg in ChargeNeg)
            {
                Destroy(Neg);
            }
        }
        if (Input.GetKeyDown(KeyCode.V) || Input.GetKeyDown(KeyCode.Keypad9) || Input.GetKeyDown(KeyCode.Alpha9))
        {
            if(MouseActionScript.SelectedObject.name.Contains("rod"))
            {
                // Euler(0, 0, 0) returns the rod to its prefab orientation.
                MouseActionScript.SelectedObject.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }
        if (Input.GetKeyDown(KeyCode.H) || Input.GetKeyDown(KeyCode.Keypad0) || Input.GetKeyDown(KeyCode.Alpha0))
        {
            if (MouseActionScript.SelectedObject.name.Contains("rod"))
            {
                // 90 degrees about z is the same turn ButtonScript gives a newly spawned rod.
                MouseActionScript.SelectedObject.transform.rotation = Quaternion.Euler(0, 0, 90);
            }
        }
    }
}
