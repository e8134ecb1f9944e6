/*
 * Handles camera and object interaction. The mouse wheel and a two-finger pinch zoom the
 * orthographic camera, a right-button drag pans it, and a left click on a Metal or Pin object
 * selects it, fills the property panel and lets the object be dragged or rotated. The selection is
 * kept in the static SelectedObject, which lasts beyond the click and is read by other scripts.
 * ObjectClickFlag is true while a selected object is held and blocks zoom and pan during that
 * time. AdjustAngle runs after every zoom and pan step to keep the view inside the area seen at
 * the widest zoom.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseActionScript : MonoBehaviour
{
    Camera _camera;
    /// <summary>
    /// Stays set after the button is released and changes only when another Metal or Pin object is
    /// clicked.
    /// </summary>
    public static Collider2D SelectedObject = null;
    RaycastHit2D hit;
    Vector2 startPos = new Vector2();
    Vector3 screenPoint;
    Vector3 offset;
    /// <summary>
    /// Current orthographic half-height, kept between AngleSizeMin and AngleSizeMax.
    /// </summary>
    private float AngleSize = 50f;
    private float AngleSizeMax = 50f;
    private float AngleSizeMin = 5f;
    private float AspectRatio;
    public static GameObject TargetMark;
    bool ObjectClickFlag;
    GameObject PropertyCanvas;
    GameObject GravityToggle;
    GameObject FixedToggle;
    GameObject NemeText;
    GameObject PositiveChargeAddButton;
    GameObject NegativeChargeAddButton;
    GameObject ChargeDeleteButton;
    GameObject ChargeAddSlider;
    int touchCount;
    Ray ray;
    /// <summary>
    /// -65281 is the bitwise complement of 0xFF00, so the raycast ignores layers 8 through 15 and
    /// can hit every other layer.
    /// </summary>
    int RaycastlayerMask = -65281;

    private void Awake()
    {
        _camera = Camera.main;
        _camera.orthographicSize = AngleSize;
        // Each scene object is looked up by name once; if a name is not found, that field stays
        // null.
        TargetMark = GameObject.Find("hanamegane");
        GravityToggle = GameObject.Find("GravityToggle");
        FixedToggle = GameObject.Find("FixedToggle");
        NemeText = GameObject.Find("NemeText");
        PropertyCanvas = GameObject.Find("PropertyCanvas");
        PositiveChargeAddButton = GameObject.Find("PositiveChargeAddButton");
        NegativeChargeAddButton = GameObject.Find("NegativeChargeAddButton");
        ChargeDeleteButton = GameObject.Find("ChargeDeleteButton");
        ChargeAddSlider = GameObject.Find("ChargeAddSlider");
        ObjectClickFlag = false;
    }
    private void AdjustAngle()
    {
        // Clamps the camera centre so the visible rectangle never goes past the one seen at
        // maximum zoom. Example: with AngleSize 20 and AngleSizeMax 50, y stays between -30 and
        // 30, and on a 16:9 screen x stays between about -53.3 and 53.3; at AngleSize 50 the
        // camera is pinned to 0.
        AspectRatio = ((float)Screen.width / Screen.height);
        Vector3 AangleAdjustmentVector = _camera.transform.position;
        if (AangleAdjustmentVector.y >= AngleSizeMax - AngleSize)
        {
            AangleAdjustmentVector.y = AngleSizeMax - AngleSize;
        }
        else if (AangleAdjustmentVector.y <= AngleSize - AngleSizeMax)
        {
            AangleAdjustmentVector.y = AngleSize - AngleSizeMax;
        }
        if (AangleAdjustmentVector.x >= AngleSizeMax * AspectRatio - AngleSize * AspectRatio)
        {
            AangleAdjustmentVector.x = AngleSizeMax * AspectRatio - AngleSize * AspectRatio;
        }
        else if (AangleAdjustmentVector.x <= AngleSize * AspectRatio - AngleSizeMax * AspectRatio)
        {
            AangleAdjustmentVector.x = AngleSize * AspectRatio - AngleSizeMax * AspectRatio;
        }
        _camera.transform.position = AangleAdjustmentVector;
    }
    void ZoomInOut(float deltaMagnitudeDiff, float speed)
    {
        // Positive input shrinks the size and zooms in. A wheel step of 0.1 at speed 16 changes
        // the size by 1.6, and a pinch that spreads the fingers 100 pixels further at speed 0.05
        // changes it by 5.
        AngleSize -= deltaMagnitudeDiff * speed;
        if (AngleSize <= AngleSizeMin)
        {
            AngleSize = AngleSizeMin;
        }
        else if (AngleSize >= AngleSizeMax)
        {
            AngleSize = AngleSizeMax;
        }
        _camera.orthographicSize = AngleSize;
        AdjustAngle();
    }
    /// <summary>
    /// Runs 0.3 seconds after each click on an object. Every click adds one to touchCount, so if
    /// two clicks land within that window, the first call sees 2 and resets the count, and the
    /// second call sees 0.
    /// </summary>
    void DoubleClick()
    {
        if (touchCount == 2)
        {
            touchCount = 0;
            // Acts only after the button is up, and only on rods: a rod at exactly 0 degrees turns
            // to 90, and a rod at any other angle goes back to 0.
            if (!ObjectClickFlag && SelectedObject.name.Contains("rod"))
            {
                if (SelectedObject.transform.localEulerAngles.z == 0)
                {
                    SelectedObject.transform.rotation = Quaternion.Euler(0, 0, 90);
                }
                else
                {
                    SelectedObject.transform.rotation = Quaternion.Euler(0, 0, 0);
                }
            }
        }
        else
        {
            touchCount = 0;
        }
    }

    private void Update()
    {
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (ObjectClickFlag == false)
        {
            if (scroll != 0)
            {
                ZoomInOut(scroll, 16f);
            }
            if (Input.touchCount == 2)
            {
                Touch touch0 = Input.GetTouch(0);
                Touch touch1 = Input.GetTouch(1);
                // Previous positions are rebuilt from deltaPosition, so magnitudeDiff is this
                // frame's change in finger spread.
                Vector2 touch0BeforePos = touch0.position - touch0.deltaPosition;
                Vector2 touch1BeforePos = touch1.position - touch1.deltaPosition;
                float magnitudeBefore = Vector2.Distance(touch0BeforePos, touch1BeforePos);
                float magnitudeCurrent = Vector2.Distance(touch0.position, touch1.position);
                float magnitudeDiff = magnitudeCurrent - magnitudeBefore;
                ZoomInOut(magnitudeDiff, 0.05f);
            }

            //マウスドラッグでカメラの位置だけ移動
            if (Input.GetMouseButtonDown(1))
            {
                startPos = Input.mousePosition;
            }
            else if (Input.GetMouseButton(1))
            {
                Vector2 endPos = Input.mousePosition;
                // Panning is scaled by AngleSize so it feels the same at any zoom, and the minus
                // sign makes the scene follow the cursor. At size 50, moving 100 pixels right
                // moves the camera 10 units left. startPos is reset each frame so only the
                // movement since the last frame is applied.
                _camera.transform.Translate((endPos.x - startPos.x) * -0.002f * AngleSize, (endPos.y - startPos.y) * -0.002f * AngleSize, 0);
                AdjustAngle();
                startPos = Input.mousePosition;
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity, RaycastlayerMask);
            // A click on anything other than Metal or Pin clears ObjectClickFlag but leaves
            // SelectedObject unchanged.
            if (hit && (hit.collider.tag == "Metal" || hit.collider.tag == "Pin"))
            {
                ObjectClickFlag = true;
                touchCount += 1;
                Invoke("DoubleClick", 0.3f);
                SelectedObject = hit.collider;
                Rigidbody2D SelectedObjectRigidbody2D = SelectedObject.GetComponent<Rigidbody2D>();
                // Stops the body's motion when it is grabbed; kinematic bodies are left as they
                // are.
                if (SelectedObjectRigidbody2D.bodyType != RigidbodyType2D.Kinematic)
                {
                    SelectedObjectRigidbody2D.velocity = new Vector2(0, 0);
                    SelectedObjectRigidbody2D.angularVelocity = 0;
                }
                // Every panel element is shown first, and each branch below hides what does not
                // apply to the selected kind of object.
                PropertyCanvas.GetComponent<CanvasGroup>().alpha = 1;
                NemeText.GetComponent<Text>().text = SelectedObject.name;
                PositiveChargeAddButton.GetComponent<CanvasGroup>().alpha = 1;
                NegativeChargeAddButton.GetComponent<CanvasGroup>().alpha = 1;
                ChargeDeleteButton.GetComponent<CanvasGroup>().alpha = 1;
                ChargeAddSlider.GetComponent<CanvasGroup>().alpha = 1;
                GravityToggle.GetComponent<CanvasGroup>().alpha = 1;
                FixedToggle.GetComponent<CanvasGroup>().alpha = 1;
                if (SelectedObject.name.Contains("rod") || SelectedObject.name.Contains("ball"))
                {
                    NemeText.GetComponent<Text>().text = SelectedObject.name;
                    // The toggles mirror the body: gravity shows on when gravityScale is nonzero,
                    // and fixed shows on when the body is kinematic.
                    if (SelectedObjectRigidbody2D.gravityScale == 0)
                    {
                        GravityToggle.GetComponent<Toggle>().isOn = false;
                    }
                    else
                    {
                        GravityToggle.GetComponent<Toggle>().isOn = true;
                    }
                    if (SelectedObjectRigidbody2D.bodyType == RigidbodyType2D.Kinematic)
                    {
                        FixedToggle.GetComponent<Toggle>().isOn = true;
                    }
                    else
                    {
                        FixedToggle.GetComponent<Toggle>().isOn = false;
                    }
                }
                else if (SelectedObject.name.Contains("LEscope"))
                {
                    GravityToggle.GetComponent<CanvasGroup>().alpha = 0;
                    FixedToggle.GetComponent<CanvasGroup>().alpha = 0;
                }
                else if (SelectedObject.name.Contains("pin") || SelectedObject.name.Contains("yarn") || SelectedObject.name.Contains("hand"))
                {
                    if (SelectedObject.name.Contains("yarn"))
                    {
                        // For yarn, the panel shows the parent's name instead.
                        NemeText.GetComponent<Text>().text = SelectedObject.transform.parent.name;
                    }
                    GravityToggle.GetComponent<CanvasGroup>().alpha = 0;
                    FixedToggle.GetComponent<CanvasGroup>().alpha = 0;
                    PositiveChargeAddButton.GetComponent<CanvasGroup>().alpha = 0;
                    NegativeChargeAddButton.GetComponent<CanvasGroup>().alpha = 0;
                    ChargeDeleteButton.GetComponent<CanvasGroup>().alpha = 0;
                    ChargeAddSlider.GetComponent<CanvasGroup>().alpha = 0;
                }
                else
                {
                    PropertyCanvas.GetComponent<CanvasGroup>().alpha = 0;
                }
                screenPoint = _camera.WorldToScreenPoint(SelectedObject.transform.position);
                // offset is the world-space gap between the object and the cursor, so a drag keeps
                // the grabbed point under the cursor instead of snapping the object's centre to
                // it; screenPoint.z keeps the same depth.
                offset = SelectedObject.transform.position - _camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
                TargetMark.transform.position = new Vector3(SelectedObject.transform.position.x, SelectedObject.transform.position.y, 0);
            }
            else
            {
                ObjectClickFlag = false;
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (ObjectClickFlag && SelectedObject != null)
            {
                if (Input.touchCount == 2)
                {
                    if (SelectedObject.name.Contains("rod"))
                    {
                        Vector2 dir;
                        Touch touch1 = Input.GetTouch(0);
                        Touch touch2 = Input.GetTouch(1);
                        // Angle of the line between the two fingers before and after this frame;
                        // the rod turns by twice the change, so a line that turns from 10 to 15
                        // degrees rotates the rod 10 degrees.
                        dir = (touch2.position - touch2.deltaPosition) - (touch1.position - touch1.deltaPosition);
                        float a = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                        dir = (touch2.position) - (touch1.position);
                        float b = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
                        SelectedObject.transform.Rotate(new Vector3(0, 0, (b - a) * 2));
                    }
                }
                else
                {
                    Vector3 mousePosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
                    Vector3 objPosition = Camera.main.ScreenToWorldPoint(mousePosition) + offset;
                    SelectedObject.transform.position = objPosition;
                }
                if (scroll != 0 && SelectedObject.name.Contains("rod"))
                {
                    // Turns a held rod 100 degrees per wheel unit, so a 0.1 step gives 10 degrees;
                    // the wheel does not zoom meanwhile because ObjectClickFlag is true.
                    SelectedObject.transform.Rotate(new Vector3(0, 0, scroll * 100));
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (SelectedObject)
            {
                Rigidbody2D SelectedObjectRigidbody2D = SelectedObject.GetComponent<Rigidbody2D>();
                // Clearing the velocity on release keeps a dragged body from moving on after the
                // drag; static bodies are skipped.
                if (ObjectClickFlag && SelectedObjectRigidbody2D.bodyType != RigidbodyType2D.Static)
                {
                    SelectedObjectRigidbody2D.velocity = new Vector2(0, 0);
                    SelectedObjectRigidbody2D.angularVelocity = 0;
                }
            }
            ObjectClickFlag = false;
        }

        // The marker follows the selection every frame, including while physics moves it.
        if (SelectedObject)
        {
            TargetMark.transform.position = SelectedObject.transform.position;
        }
    }
}
