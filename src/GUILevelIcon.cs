/*
 * Shows one of three icon prefabs as a child of this transform, chosen by the flags passed to
 * changeIconState.
 */
using System;
using UnityEngine;
[Serializable]
public class GUILevelIcon : MonoBehaviour
{
    private bool isActive;
    private bool isCurrent;
    public GameObject icon;
    public GameObject iconActive;
    public GameObject iconCurrent;
    public GameObject iconInactive;
    public virtual void changeIconState(bool activeState, bool currentState)
    {
        isCurrent = currentState;
        isActive = activeState;
        // Any earlier icon is destroyed first, so repeated calls leave only one icon.
        if(icon)
        {
            Destroy(icon);
        }
        // Current outranks active: the active prefab needs active and not current, and the
        // inactive prefab covers every other case.
        if(isCurrent)
        {
            icon = (GameObject)GameObject.Instantiate(iconCurrent, transform.position, transform.rotation);
        }
        else
        {
            if(!isCurrent && isActive)
            {
                icon = (GameObject)GameObject.Instantiate(iconActive, transform.position, transform.rotation);
            }
            else
            {
                icon = (GameObject)GameObject.Instantiate(iconInactive, transform.position, transform.rotation);
            }
        }
        // Parenting makes the icon follow this transform.
        icon.transform.parent = transform;
    }
}
