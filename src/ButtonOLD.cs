/*
 * Opens a fixed web address when the left mouse button is pressed while the main camera's ray
 * under the pointer first strikes this object's collider.
 */
using System;
using UnityEngine;

[Serializable]
public partial class ButtonOLD : MonoBehaviour
{
    public ButtonOLD()
    {
        goURL = "http://games.example/";
    }

    public virtual void Update()
    {
        if (Input.GetMouseButtonDown(0) && IsHit())
        {
            Application.OpenURL(goURL);
        }
    }

    public virtual bool IsHit()
    {
        bool isHit = false;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        // Only the nearest collider along the ray counts, so another object in front blocks the
        // click.
        if (Physics.Raycast(ray, out hitInfo) && hitInfo.transform == transform)
        {
            isHit = true;
        }

        return isHit;
    }

    public virtual void Main()
    {
    }
}
