/*
 * Spawns the scene's objects where the mouse is when a UI button is clicked. Each handler places a
 * prefab and names it with the shared counter n. For most kinds it also places a matching
 * composite under the CompositeWall object, whose ParentConstraint takes the new object's
 * BackPlate as source 0, so the composite follows it around. Names come in pairs such as rod_3 and
 * rodComposite_3, and EndLineScript relies on that pairing to find and destroy the composite
 * together with its object.
 */
using UnityEngine;
using UnityEngine.Animations;

public class ButtonScript : MonoBehaviour
{
    [SerializeField] private GameObject handPrefab;
    [SerializeField] private GameObject handCompositePrefab;
    [SerializeField] private GameObject pinPrefab;
    [SerializeField] private GameObject yarnPrefab;
    [SerializeField] private GameObject LeafElectroscopePrefab;
    [SerializeField] private GameObject triangleCompositePrefab;
    [SerializeField] private GameObject ballPrefab;
    [SerializeField] private GameObject ballCompositePrefab;
    [SerializeField] private GameObject rodPrefab;
    [SerializeField] private GameObject rodCompositePrefab;
    ParentConstraint ParentCon;
    ConstraintSource ConSource;
    /// <summary>
    /// Found once in Awake; every handler that builds a composite reparents it under this object,
    /// so it must exist in the scene before any button is clicked.
    /// </summary>
    GameObject CompoGob;
    GameObject Obj;
    GameObject ComObj;
    /// <summary>
    /// One counter for all kinds, so numbers are unique across types: clicking pin and then rod
    /// gives pin_1 and rod_2. It rises by one per click and is never reset.
    /// </summary>
    int n;
    Vector3 clickPosition;
    Vector3 AddPosition;

    void Awake()//起動時の処理
    {
        CompoGob = GameObject.Find("CompositeWall");
        n = 1;
    }
    /// <summary>
    /// z is set to 20 because ScreenToWorldPoint reads z as the distance from the camera, so the
    /// spawn point lies on a plane 20 units in front of it.
    /// </summary>
    Vector3 MousePosition_get()
    {
        clickPosition = Input.mousePosition;
        clickPosition.z = 20f;
        return Camera.main.ScreenToWorldPoint(clickPosition);

    }
    //ボタンが押されたとき呼ばれる関数
    public void pinButtonOnClick()
    {
        AddPosition = MousePosition_get();
        Obj = Instantiate(pinPrefab, AddPosition, Quaternion.identity);
        Obj.name = "pin_" + n.ToString();
        n = n + 1;
    }
    public void yarnButtonOnClick()
    {
        AddPosition = MousePosition_get();
        Obj = Instantiate(yarnPrefab, AddPosition, Quaternion.identity);
        Obj.name = "yarn_" + n.ToString();
        n = n + 1;
    }
    /// <summary>
    /// Builds three composites, one per movable part: triangle_H gets the triangle composite, and
    /// Leaf_R and Leaf_L each get a rod composite, all constrained to that part's BackPlate. Every
    /// child lookup here has to run before the renames at the end, because Find by the old names
    /// would return null afterwards.
    /// </summary>
    public void LeafElectroscopeButtonOnClick()
    {
        AddPosition = MousePosition_get();
        Obj = Instantiate(LeafElectroscopePrefab, AddPosition, Quaternion.identity);
        ComObj = Instantiate(triangleCompositePrefab, AddPosition, Quaternion.identity);
        ComObj.transform.parent = CompoGob.transform;
        ComObj.name = "LEscopeHComposite_" + n.ToString();
        ParentCon = ComObj.GetComponent<ParentConstraint>();
        ConSource.sourceTransform = Obj.transform.Find("triangle_H").transform.Find("BackPlate").gameObject.transform;
        ConSource.weight = 1.0f;
        ParentCon.SetSource(0, ConSource);
        ComObj = Instantiate(rodCompositePrefab, AddPosition, Quaternion.identity);
        ComObj.transform.parent = CompoGob.transform;
        ComObj.name = "LEscopeRComposite_" + n.ToString();
        ParentCon = ComObj.GetComponent<ParentConstraint>();
        ConSource.sourceTransform = Obj.transform.Find("Leaf_R").transform.Find("BackPlate").gameObject.transform;
        ConSource.weight = 1.0f;
        ParentCon.SetSource(0, ConSource);
        ComObj = Instantiate(rodCompositePrefab, AddPosition, Quaternion.identity);
        ComObj.transform.parent = CompoGob.transform;
        ComObj.name = "LEscopeLComposite_" + n.ToString();
        ParentCon = ComObj.GetComponent<ParentConstraint>();
        ConSource.sourceTransform = Obj.transform.Find("Leaf_L").transform.Find("BackPlate").gameObject.transform;
        ConSource.weight = 1.0f;
        ParentCon.SetSource(0, ConSource);
        // Renaming runs last; with n = 4 this gives LEscopeH_4, LEscopeR_4 and LEscopeL_4, and
        // GroundConnectionScript looks for parent names containing LEscopeR or LEscopeL.
        Obj.name = "LeafElectroscope_" + n.ToString();
        Obj.transform.Find("triangle_H").name = "LEscopeH_" + n.ToString();
        Obj.transform.Find("Leaf_R").name = "LEscopeR_" + n.ToString();
        Obj.transform.Find("Leaf_L").name = "LEscopeL_" + n.ToString();
        n = n + 1;
    }
    public void rodButtonOnClick()
    {
        AddPosition = MousePosition_get();
        Obj = Instantiate(rodPrefab, AddPosition, Quaternion.identity);
        ComObj = Instantiate(rodCompositePrefab, AddPosition, Quaternion.identity);
        Obj.name = "rod_" + n.ToString();
        ComObj.name = "rodComposite_" + n.ToString();
        // Only the rod is turned, by 90 degrees about z; KeyActionScript's H key sets this same
        // angle again, and its V key returns the rod to 0.
        Obj.transform.Rotate(new Vector3(0.0f, 0.0f, 90.0f));
        ComObj.transform.parent = CompoGob.transform;
        ParentCon = ComObj.GetComponent<ParentConstraint>();
        ConSource.sourceTransform = Obj.transform.Find("BackPlate").gameObject.transform;
        ConSource.weight = 1.0f;
        ParentCon.SetSource(0, ConSource);
        n = n + 1;
    }
    public void ballButtonOnClick()
    {
        AddPosition = MousePosition_get();
        Obj = Instantiate(ballPrefab, AddPosition, Quaternion.identity);
        ComObj = Instantiate(ballCompositePrefab, AddPosition, Quaternion.identity);
        Obj.name = "ball_" + n.ToString();
        ComObj.name = "ballComposite_" + n.ToString();
        ComObj.transform.parent = CompoGob.transform;
        ParentCon = ComObj.GetComponent<ParentConstraint>();
        ConSource.sourceTransform = Obj.transform.Find("BackPlate").gameObject.transform;
        ConSource.weight = 1.0f;
        ParentCon.SetSource(0, ConSource);
        n = n + 1;
    }
    public void handButtonOnClick()
    {   
        AddPosition = MousePosition_get();
        Obj = Instantiate(handPrefab, AddPosition, Quaternion.identity);
        ComObj = Instantiate(handCompositePrefab, AddPosition, Quaternion.identity);
        Obj.name = "hand_" + n.ToString();
        ComObj.name = "handComposite_" + n.ToString();
        ComObj.transform.parent = CompoGob.transform;
        ParentCon = ComObj.GetComponent<ParentConstraint>();
        ConSource.sourceTransform = Obj.transform.Find("BackPlate").gameObject.transform;
        ConSource.weight = 1.0f;
        ParentCon.SetSource(0, ConSource);
        n = n + 1;
    }

}
