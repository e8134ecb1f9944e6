//オブジェクトの設定をする

using UnityEngine;
using UnityEngine.UI;

public class PropetyCahngeScript : MonoBehaviour {

    [SerializeField] private GameObject PositiveBallPrefab;
    [SerializeField] private GameObject NegativeBallPrefab;
    [SerializeField] private Toggle GravityToggle;
    [SerializeField] private Toggle FixedToggle;
    [SerializeField] private Slider ChargeAddSlider;
    [SerializeField] MouseActionScript MouseActionScript;
    private Rigidbody2D rid;
    private GameObject Obj;
    private GameObject PropertyCanvas;

    private AudioSource audioSource;
    [SerializeField] AudioClip sound_kuwa;
    [SerializeField] AudioClip sound_seeyou;
    [SerializeField] AudioClip sound_po;

    void Awake()
    {
        // The lookup by name runs only once, so PropertyCanvas must be active in the scene at
        // Awake; ObjectDelete later hides it through its CanvasGroup.
        PropertyCanvas = GameObject.Find ("PropertyCanvas");
        audioSource = GetComponent<AudioSource>();  // AudioSurceをコンポーネントから取ってくる
    }
    // Use this for initialization
    void Start () {

    }
	
	public void GravityToggleChanged () {
        if (MouseActionScript.SelectedObject != null)
        {
            // Only Metal-tagged selections are changed. Turning gravity off also zeroes linear and
            // angular velocity, so the body stops instead of drifting.
            if (MouseActionScript.SelectedObject.tag == "Metal")
            {
                rid = MouseActionScript.SelectedObject.GetComponent<Rigidbody2D>();
                if (GravityToggle.isOn)
                    rid.gravityScale = 3;
                else
                {
                    rid.gravityScale = 0;
                    rid.velocity = Vector2.zero;
                    rid.angularVelocity = 0.0f;
                }
            }
        }
    }
	public void FixedToggleChanged () {
        if (MouseActionScript.SelectedObject != null)
        {
            if (MouseActionScript.SelectedObject.tag == "Metal")
            {
                rid = MouseActionScript.SelectedObject.GetComponent<Rigidbody2D>();
                // Velocities are zeroed before switching to kinematic, because a kinematic body
                // keeps moving at whatever velocity it has.
                if (FixedToggle.isOn)
                {
                    rid.velocity = Vector2.zero;
                    rid.angularVelocity = 0.0f;
                    rid.bodyType = RigidbodyType2D.Kinematic;
                    // Only children from index 4 up are remapped; indices 0 to 3 are left alone.
                    // The moves 8→12 and 14→15 match the kinematic layers PositiveChargeScript
                    // picks and keep whether a charge was already processed this frame.
                    for (int i = MouseActionScript.SelectedObject.transform.childCount - 1; i > 3; i--)
                    {
                        GameObject childObj = MouseActionScript.SelectedObject.transform.GetChild(i).gameObject;
                        if (childObj.layer == 8)
                            childObj.layer = 12;
                        else if (childObj.layer == 14)
                            childObj.layer = 15;
                    }
                }
                else
                {
                    rid.bodyType = RigidbodyType2D.Dynamic;
                    // This is the reverse mapping, back to the dynamic-parent layers 8 and 14.
                    for (int i = MouseActionScript.SelectedObject.transform.childCount - 1; i > 3; i--)
                    {
                        GameObject childObj = MouseActionScript.SelectedObject.transform.GetChild(i).gameObject;
                        if (childObj.layer == 12)
                            childObj.layer = 8;
                        else if (childObj.layer == 15)
                            childObj.layer = 14;
                    }
                }
            }
        }
    }

    public void PositiveChaegeAdd()
    {
        if (MouseActionScript.SelectedObject != null)
        {
            if (MouseActionScript.SelectedObject.tag == "Metal")
            {
                // The loop spawns ChargeAddSlider.value × 2 charges: a value of 3 gives 6, and a
                // value of 2.5 gives i < 5, so 5.
                for (int i = 0; i < ChargeAddSlider.value * 2; i++)
                {
                    // Each charge is placed at a random offset of up to 1 unit in x and y from the
                    // selected object, at z 0.
                    Vector3 obj2Position = new Vector3(MouseActionScript.SelectedObject.transform.position.x + Random.Range(-1f, 1f),
                        MouseActionScript.SelectedObject.transform.position.y + Random.Range(-1f, 1f), 0); //Vector3で座標を指定する。
                    Obj = Instantiate(PositiveBallPrefab, obj2Position, Quaternion.identity); //生成
                    // Parenting is needed because PositiveChargeScript.Start reads the parent's
                    // Rigidbody2D.
                    Obj.transform.parent = MouseActionScript.SelectedObject.transform; //生成したオブジェクトを指定した親オブジェクトに入れる。
                }
                audioSource.PlayOneShot(sound_kuwa);  // 音を鳴らす
            }
        }
    }

    public void NegativeChaegeAdd()
    {
        if (MouseActionScript.SelectedObject != null)
        {
            if (MouseActionScript.SelectedObject.tag == "Metal")
            {
                // Works the same as PositiveChaegeAdd, but with the negative prefab.
                for (int i = 0; i < ChargeAddSlider.value * 2; i++)
                {
                    Vector3 obj2Position = new Vector3(MouseActionScript.SelectedObject.transform.position.x + Random.Range(-1f, 1f),
                        MouseActionScript.SelectedObject.transform.position.y + Random.Range(-1f, 1f), 0); //Vector3で座標を指定する。
                    Obj = Instantiate(NegativeBallPrefab, obj2Position, Quaternion.identity); //生成
                    Obj.transform.parent = MouseActionScript.SelectedObject.transform; //生成したオブジェクトを指定した親オブジェクトに入れる。
                }
                audioSource.PlayOneShot(sound_kuwa);  // 音を鳴らす
            }
        }
    }

    public void ChaegeDelete()
    {
        if (MouseActionScript.SelectedObject != null)
        {
            if (MouseActionScript.SelectedObject.tag == "Metal")
            {
                // Children are destroyed from the last one down to index 4, leaving the first
                // four.
                for (int i = MouseActionScript.SelectedObject.transform.childCount - 1; i > 3; i--)
                {
                    Destroy(MouseActionScript.SelectedObject.transform.GetChild(i).gameObject);
                }
                audioSource.PlayOneShot(sound_po);  // 音を鳴らす
            }
        }
    }

    public void ObjectDelete()
    {
        if (MouseActionScript.SelectedObject != null) //オブジェクトが選択されているとき
        {
            // Names containing rod, ball or hand lose their Composite_ counterpart, their added
            // charges and then themselves.
            if (MouseActionScript.SelectedObject.name.Contains("rod") || MouseActionScript.SelectedObject.name.Contains("ball")
                || MouseActionScript.SelectedObject.name.Contains("hand") ) //選択されているオブジェクトの名前にrod、ballもしくはhandが入っている時
            {
                // The counterpart's name is the selected name with every underscore replaced by
                // Composite_, so rod_1 becomes rodComposite_1.
                Destroy(GameObject.Find(MouseActionScript.SelectedObject.name.Replace("_", "Composite_"))); //選択されているオブジェクト名を親にも適用して再生成されたものを削除
                for (int i = MouseActionScript.SelectedObject.transform.childCount - 1; i > 3; i--)
                {
                    Destroy(MouseActionScript.SelectedObject.transform.GetChild(i).gameObject);
                }
                Destroy(MouseActionScript.SelectedObject.gameObject);//選択されているオブジェクトを削除
            }

            else if(MouseActionScript.SelectedObject.name.Contains("LEscope"))
            {
                Transform parentChildtransform = MouseActionScript.SelectedObject.transform.parent.transform;

                // Each child of the LEscope's parent, the selected one included, has its
                // Composite_ counterpart destroyed before the parent itself is removed.
                for (int i = parentChildtransform.childCount - 1; i >= 0; i--) //選択されているオブジェクトの親の子オブジェクトの数だけ繰り返す
                {
                    Destroy(GameObject.Find(parentChildtransform.GetChild(i).name.Replace("_", "Composite_"))); //逆から順に検索して、再生成されたものを削除
                }
                Destroy(MouseActionScript.SelectedObject.transform.parent.gameObject); //選択されているオブジェクトの親を削除
            }
            else if (MouseActionScript.SelectedObject.name.Contains("pin")) //選択されているオブジェクトの名前にpinが入っている時
            {
                Destroy(MouseActionScript.SelectedObject.gameObject); //選択されているオブジェクトを削除
            }
            else if (MouseActionScript.SelectedObject.name.Contains("yarn")) //選択されているオブジェクトの名前にyarnが入っている時
            {
                Destroy (MouseActionScript.SelectedObject.transform.parent.gameObject); //選択されているオブジェクトの親を削除
            }

            // This reset runs for any selection, even when no name branch matched: the selection
            // is cleared, the target mark moves to z -50, the panel becomes transparent and a
            // sound plays.
            MouseActionScript.SelectedObject = null;
            MouseActionScript.TargetMark.transform.position = new Vector3(0, 0, -50);
            PropertyCanvas.GetComponent<CanvasGroup>().alpha = 0;
            audioSource.PlayOneShot(sound_seeyou);  // 音を鳴らす
        }
        
    }

}
