/*
 * Runs one pooled obstacle's life after the spawner places it. Each activation rolls which
 * optional child items appear and can snap the obstacle onto the ground below. It then polls the
 * world z position every 0.1 seconds until the obstacle falls below thresholdZ, and at that point
 * it detaches and deactivates so the spawner can reuse it. Hide does the same shutdown on demand.
 */
using UnityEngine;

public class ObstacleControl : MonoBehaviour
{
    public bool adjustHeight;
    public GameObject[] randomItems;
    public int[] randomItemChanceOfAppearing;
    public float thresholdZ = -20f;
    private RaycastHit hit;
    /// <summary>
    /// This value is passed to Physics.Raycast as a layer mask, so only colliders on the layers
    /// whose bits it sets are hit.
    /// </summary>
    private int groundLayer = 512;

    void Start()
    {
        RandomizeItems();
    }

    void StartRemoveTimer()
    {
        InvokeRepeating("CheckTurnOff", 0.1f, 0.1f);
        RandomizeItems();
        if (adjustHeight)
        {
            // The 0.1-second delay lets the spawner finish positioning and reparenting before the
            // ground probe runs.
            Invoke("AdjustHeight", 0.1f);
        }
    }

    void AdjustHeight()
    {
        // The ray starts 20 units up the local up axis and is 19 long, so it only finds ground
        // between 1 and 20 units above the origin, and the object is sunk 1 unit below the hit
        // point.
        Ray newRay = new Ray(transform.position + transform.up * 20, -transform.up);
        if (Physics.Raycast(newRay, out hit, 19, groundLayer))
        {
            transform.position = hit.point - hit.normal * 1f;
            transform.up = hit.normal;
        }
    }

    void RandomizeItems()
    {
        int percent = 50;
        for (int i = 0; i < randomItems.Length; i++)
        {
            // Each item's chance is a percent taken from the parallel array, and a missing entry
            // or 0 means 50; for example, 30 shows the item when Random.Range(0,100) gives 0 to
            // 29.
            percent = 50;
            if (i < randomItemChanceOfAppearing.Length)
            {
                percent = randomItemChanceOfAppearing[i];
                if (percent == 0)
                {
                    percent = 50;
                }
            }
            if (randomItems[i])
            {
                if (UnityEngine.Random.Range(0, 100) < percent)
                {
                    randomItems[i].SetActive(true);
                }
                else
                {
                    randomItems[i].SetActive(false);
                }
            }
        }
    }

    void CheckTurnOff()
    {
        if (transform.position.z < thresholdZ)
        {
            CancelInvoke("CheckTurnOff");
            transform.parent = null;
            gameObject.SetActive(false);
        }
    }

    void Hide()
    {
        CancelInvoke("CheckTurnOff");
        transform.parent = null;
        gameObject.SetActive(false);
    }
}
