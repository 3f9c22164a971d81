/*
 * Drives a button's three visual states: a click runs activate, which swaps the normal look for
 * the click look for a quarter second and then shows the active look, while deactivate restores
 * the normal look. isActive blocks further clicks until deactivate runs.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class clickableBtn : MonoBehaviour
{
    public GameObject activeState;
    public GameObject normalState;
    public GameObject clickState;
    public bool isActive;


    public virtual void onClick()
    {
        StartCoroutine(activate());
    }

    public virtual void deactivate()
    {
        isActive = false;
        if (clickState != null)
            clickState.SetActiveRecursively(false);
        if (activeState != null)
            activeState.SetActiveRecursively(false);
        if (normalState != null)
            normalState.SetActiveRecursively(true);
    }

    public virtual IEnumerator activate()
    {
        // isActive is set before the wait, so a second click during the 0.25 s flash also exits
        // here.
        if (isActive)
            yield break;
        isActive = true;
        if (normalState != null)
            normalState.SetActiveRecursively(false);
        if (clickState != null)
            clickState.SetActiveRecursively(true);
        yield return new WaitForSeconds(0.25f);
        if (clickState != null)
            clickState.SetActiveRecursively(false);
        if (activeState != null)
            activeState.SetActiveRecursively(true);
        else
        {
            // With no active-state object, the button falls back to its normal look even though
            // isActive stays true.
            if (activeState == null)
            {
                if (normalState != null)
                    normalState.SetActiveRecursively(true);
            }
        }
    }

    public virtual void Main()
    {
    }
}
