/*
 * Moves the map avatar between level markers and turns stick or pad input into level selection.
 * WalkToLevel and SnapToLevel find a marker by object name and target a point offset from it.
 * Update walks straight toward that target; on arrival it stands, restores the original facing,
 * and calls UnlockDone if the walk was an unlock walk. With non-touch control, Update also maps
 * directions to SelectMapLevel while the map is active and buttonReady is set.
 */
using UnityEngine;

public class MapPlayer : MonoBehaviour
{
    Animation playerAnimation;

    string action = "stand";

    float maxspeed = 20.0f;

    [HideInInspector]
    public Vector3 targetPosition;
    /// <summary>
    /// Offset from a marker's position where the avatar stands, used by both walking and snapping.
    /// </summary>
    Vector3 targetOffset = new Vector3(-6.0f, 1.2f, 5.0f);

    Quaternion origRotation;

    Vector3 velVector;

    GameControl gameControl;

    bool unlockEnd;

    void Start()
    {
        gameControl = FindObjectOfType(typeof(GameControl)) as GameControl;
        origRotation = transform.rotation;
        playerAnimation = GetComponentInChildren<Animation>();

        action = "stand";
        if (playerAnimation)
        {
            playerAnimation.CrossFade("Standing", 0.1f);
        }

    }

    void Update()
    {

        if (action == "walk")
        {

            float dist = Vector3.Distance(transform.position, targetPosition);
            // Arrival radius of 2 units. The walk follows transform.forward, so it depends on
            // WalkToPoint having turned toward the target.
            if (dist <= 2.0f)
            {
                action = "stand";
                if (playerAnimation)
                {
                    playerAnimation.CrossFade("Standing", 0.5f);
                }
                transform.rotation = origRotation;

                if (unlockEnd)
                {
                    // UnlockDone fires once per unlock walk, then the flag clears.
                    gameControl.UnlockDone();
                }
                unlockEnd = false;
            }
            else
            {
                if (dist > (maxspeed * 0.1f))
                {
                    transform.position += transform.forward * Time.deltaTime * maxspeed;
                }
                else
                {
                    transform.position += transform.forward * Time.deltaTime * maxspeed * 0.1f;
                }
            }

        }

        if (eInput.controlType != "touch")
        {
            if (gameControl.buttonReady && gameControl.mapActive)
            {
                // Stick past 0.9 or the d-pad, tested right, up, left, down, so only one direction
                // counts per frame. Indices 0 to 3 follow the up, down, left, right order that
                // MapLevel passes to SetMapDirections.
                if (eInput.leftJoyX > 0.9f || eInput.leftPadRight)
                {
                    // ButtonTimer(0.5) spaces out repeated moves while a direction is held.
                    gameControl.ButtonTimer(0.5f);
                    gameControl.SelectMapLevel(3);
                }
                else if (eInput.leftJoyY > 0.9f || eInput.leftPadUp)
                {
                    gameControl.ButtonTimer(0.5f);
                    gameControl.SelectMapLevel(0);
                }
                else if (eInput.leftJoyX < -0.9f || eInput.leftPadLeft)
                {
                    gameControl.ButtonTimer(0.5f);
                    gameControl.SelectMapLevel(2);
                }
                else if (eInput.leftJoyY < -0.9f || eInput.leftPadDown)
                {
                    gameControl.ButtonTimer(0.5f);
                    gameControl.SelectMapLevel(1);
                }
            }
        }

    }

    public void WalkToPoint(Vector3 targetPoint)
    {
        // Keeps the current height so LookAt turns only around the vertical axis and the walk
        // stays level.
        targetPoint = new Vector3(targetPoint.x, this.transform.position.y, targetPoint.z);
        targetPosition = targetPoint;
        transform.LookAt(targetPosition);
        action = "walk";
        if (playerAnimation)
        {
            playerAnimation.CrossFade("Walking", 0.1f);
        }
    }

    public void WalkToLevel(string levelName, bool unlockAtEnd)
    {
        GameObject go = GameObject.Find(levelName);
        if (go)
        {
            WalkToPoint(go.transform.position + targetOffset);
            if (unlockAtEnd)
            {
                unlockEnd = true;
            }

        }
    }

    public void SnapToLevel(string levelName)
    {
        GameObject go = GameObject.Find(levelName);
        if (go)
        {
            // Teleports without changing action, so a walk in progress keeps heading for its old
            // target.
            transform.position = go.transform.position + targetOffset;
        }
    }
}
