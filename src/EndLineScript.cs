/*
 * Destroys anything that touches or overlaps this object, on both enter and stay. For objects
 * tagged Metal it also clears the selection if that object was selected, hides the property panel,
 * destroys the composite found by name and plays a sound.
 */
using UnityEngine;

public class EndLineScript : MonoBehaviour
{
    [SerializeField] private AudioClip sound_seeyou;
    GameObject PropertyCanvas;
    AudioSource audioSource;
    //-------------------------
    [SerializeField] private MouseActionScript MouseActionScript;
    void Awake()//起動時の処理
    {
        PropertyCanvas = GameObject.Find("PropertyCanvas");
        audioSource = GetComponent<AudioSource>();
    }    
    void DestroyObject(GameObject obj)
    {
        if (obj.tag == "Metal")
        {
            //プロパティーから消える
            if (MouseActionScript.SelectedObject != null && MouseActionScript.SelectedObject.name == obj.name)
            {
                MouseActionScript.SelectedObject = null;
                // Parks the selection marker at z = -50 instead of disabling it.
                MouseActionScript.TargetMark.transform.position = new Vector3(0f, 0f, -50f);
                PropertyCanvas.GetComponent<CanvasGroup>().alpha = 0f;
            }
            // Turns rod_3 into rodComposite_3, matching the pairs ButtonScript creates; Replace
            // changes every underscore in the name, not just the first.
            GameObject ComObj = GameObject.Find(obj.name.Replace("_", "Composite_"));
            Destroy(ComObj);//複合体オブジェクトを消す
            audioSource.PlayOneShot(sound_seeyou);
        }
        Destroy(obj);//オブジェクトを消す
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        DestroyObject(collision.gameObject);
    }
    void OnCollisionStay2D(Collision2D collision)
    {
        DestroyObject(collision.gameObject);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        DestroyObject(collision.gameObject);
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        DestroyObject(collision.gameObject);
    }
}
