/*
 * Pans and zooms the map by moving this object's transform from mouse, touch and scroll input, and
 * passes clicks on to map buttons. Each frame, Update lets CheckLevel highlight the button under
 * the pointer, or fires DoAction on it, unless a drag holds the view. A two-finger pinch moves the
 * object along the camera's forward axis. A single press goes through StartDrag, Drag and EndDrag,
 * which read points on a fixed horizontal plane. EndDrag leaves a velocity that keeps the map
 * gliding with decay, and AdjustLimit eases the position back toward the limit box every frame.
 */
using UnityEngine;

public class MapControl : MonoBehaviour
{
    /// <summary>
    /// Button that last received Hilite. It gets Normal when the pointer leaves and DoAction on
    /// release, and while it is set Update skips drag and glide handling.
    /// </summary>
    Transform activeButton;

    /// <summary>
    /// Mask with only layer 8 set, so the CheckLevel raycast hits buttons on that layer alone.
    /// </summary>
    LayerMask layerMaskUI = 1 << 8;

    /// <summary>
    /// Per-frame multiplier on the glide step. At 0.98, about 0.98^60 ≈ 0.30 of the speed is left
    /// after 60 frames.
    /// </summary>
    public float fResistanceFactor = 0.98f;
    public float fStopThreashold = 0.01f;

    /// <summary>
    /// Box that AdjustLimit eases the position into, clamped one axis at a time.
    /// </summary>
    public Vector3 upperLimit;
    public Vector3 lowerLimit;

    /// <summary>
    /// Plane through the starting position that never moves afterwards; every drag point is where
    /// the pointer ray meets it.
    /// </summary>
    Plane planeHit;
    /// <summary>
    /// Smoothed anchor that Drag pulls toward the latest point, so EndDrag measures recent motion
    /// more than the whole drag.
    /// </summary>
    Vector3 v3StartPos;
    Vector3 v3LastPos;
    Vector3 v3Delta;
    float fStartTime;

    bool bTranslating;
    GameControl gameControl;

    /// <summary>
    /// Finger spacing in the previous pinch frame; 0 means there is none, so the first pinch frame
    /// only records it.
    /// </summary>
    float lastDistance = 0;
    /// <summary>
    /// fingerId that started the drag; Drag and EndDrag act only while the current single touch has
    /// the same id.
    /// </summary>
    int touchID = 0;

    /// <summary>
    /// Set by StartDrag and cleared by EndDrag, by the glide stopping or after a pinch; while set,
    /// Update does no button checks.
    /// </summary>
    bool movingView = false;

    void Start()
    {
        gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
        if (!gameControl)
        {
            // With no GameControl present, scene index 0 is loaded instead.
            Application.LoadLevel(0);
        }

        planeHit = new Plane(Vector3.up, transform.position);
    }

    void StartDrag()
    {
        // Cancels any glide left from an earlier release so the map does not slide under the
        // finger.
        bTranslating = false;
        v3StartPos = GetHitPoint();
        v3LastPos = v3StartPos;
        fStartTime = Time.time;
        movingView = true;
    }

    void Drag()
    {
        Vector3 v3CurrentPos = GetHitPoint();

        transform.Translate(v3CurrentPos - v3LastPos);
        v3LastPos = v3CurrentPos;

        // Moves the anchor 5*deltaTime of the way to the latest point, about 8% per frame at 60
        // fps.
        v3StartPos += (v3LastPos - v3StartPos) * Time.deltaTime * 5;
    }

    void EndDrag()
    {
        v3Delta = GetHitPoint();
        // Anchor-to-release distance divided by seconds since StartDrag, scaled to one frame. For
        // example, 3 units over 0.5 s is 6 units/s, or 0.1 per frame at 1/60 s.
        v3Delta = (v3Delta - v3StartPos) / (Time.time - fStartTime) * Time.deltaTime;

        bTranslating = true;
        movingView = false;
    }

    Vector3 GetHitPoint()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        float planeDist;
        // Gives the world origin when the ray is parallel to the plane or points away from it.
        if (planeHit.Raycast(ray, out planeDist))
        {
            return ray.GetPoint(planeDist);
        }
        return Vector3.zero;
    }

    void Update()
    {
        if (!movingView)
        {
            // Pad control fires DoAction on eInput.rightPadDown; touch control fires it when the
            // mouse button is released over a button.
            if (eInput.controlType != "touch")
            {
                if(eInput.rightPadDown && activeButton)
                {
                    activeButton.SendMessage("DoAction", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    CheckLevel();
                }
            }
            else
            {
                if (Input.GetMouseButtonUp(0) && activeButton)
                {
                    activeButton.SendMessage("DoAction", SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    CheckLevel();
                }
            }
        }

        // Moves along the camera's forward axis by 10*deltaTime per pixel of spacing change:
        // backward as the fingers spread, forward as they close.
        if (Input.touchCount >= 2)
        {
            Vector2 p0 = Input.GetTouch(0).position;
            Vector2 p1 = Input.GetTouch(1).position;

            float dis = Vector2.Distance(p0, p1);
            if (lastDistance != 0.0f)
            {
                transform.position -= Camera.main.transform.forward * (dis - lastDistance) * Time.deltaTime * 10;

            }
            lastDistance = dis;
            // -1 matches no fingerId and not the mouse's 0, so a drag in progress can neither
            // continue nor end; once the pinch is over, the view is free again.
            touchID = -1;
        }
        else if (activeButton == null)
        {
            // Handles the single pointer only when no button is under it; resetting the spacing
            // lets the next pinch start fresh.
            lastDistance = 0;
            // A drag that a pinch took over no longer holds the view, so buttons work again.
            if (touchID == -1)
            {
                movingView = false;
            }

            // Stays 0 for the mouse and whenever the touch count is not exactly one.
            int tid = 0;
            if (Input.touchCount == 1)
            {
                tid = Input.GetTouch(0).fingerId;
            }

            // A press that slides off a button starts the drag where it leaves the button.
            if (Input.GetMouseButtonDown(0) || (Input.GetMouseButton(0) && !movingView))
            {
                touchID = tid;
                StartDrag();
            }
            else if (Input.GetMouseButtonUp(0))
            {
                if (touchID == tid)
                {
                    EndDrag();
                }
            }
            else if (Input.GetMouseButton(0) && movingView && touchID == tid)
            {
                Drag();
            }

            // Applies the stored step, then decays it until it falls below fStopThreashold, which
            // also frees the view.
            if (bTranslating)
            {
                transform.position += v3Delta;
                v3Delta = v3Delta * fResistanceFactor;
                if (v3Delta.magnitude < fStopThreashold)
                {
                    bTranslating = false;
                    movingView = false;
                }
            }
        }

        // Scrolling moves 1000*deltaTime per wheel unit along the camera's forward axis, even
        // while a button or drag is active.
        if (Input.GetAxis("Mouse ScrollWheel") != 0)
        {
            transform.position -= Camera.main.transform.forward * Input.GetAxis("Mouse ScrollWheel") * Time.deltaTime * 1000;
        }
        // Runs after every kind of movement, so pinch, scroll and glide are all pulled back toward
        // the box.
        AdjustLimit();
    }

    void CheckLevel()
    {
        // Buttons are picked only while the button is held; on release activeButton is cleared,
        // which is why Update checks for DoAction before calling this.
        if (Input.GetMouseButton(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 500, layerMaskUI))
            {
                // Hitting the same button again returns early, so Hilite is not resent every
                // frame.
                if (activeButton == hit.transform)
                {
                    return;
                }

                if (activeButton)
                {
                    activeButton.SendMessage("Normal", SendMessageOptions.DontRequireReceiver);
                }
                activeButton = hit.transform;
                activeButton.SendMessage("Hilite", SendMessageOptions.DontRequireReceiver);

            }
            else
            {
                if (activeButton)
                {
                    activeButton.SendMessage("Normal", SendMessageOptions.DontRequireReceiver);
                }
                activeButton = null;
            }
        }
        else
        {
            if (activeButton)
            {
                activeButton.SendMessage("Normal", SendMessageOptions.DontRequireReceiver);
            }
            activeButton = null;
        }
    }

    void AdjustLimit()
    {
        Vector3 f = transform.position;
        if (transform.position.x > upperLimit.x)
        {
            f.x = upperLimit.x;
        }
        if (transform.position.x < lowerLimit.x)
        {
            f.x = lowerLimit.x;
        }

        if (transform.position.y > upperLimit.y)
        {
            f.y = upperLimit.y;
        }
        if (transform.position.y < lowerLimit.y)
        {
            f.y = lowerLimit.y;
        }

        if (transform.position.z > upperLimit.z)
        {
            f.z = upperLimit.z;
        }
        if (transform.position.z < lowerLimit.z)
        {
            f.z = lowerLimit.z;
        }

        // Closes 10*deltaTime of the gap each frame instead of snapping. For example, 2 units
        // outside the box at 60 fps moves back about 0.33 units this frame.
        transform.position += (f - transform.position) * Time.deltaTime * 10;
    }
}
