/*
 * Keeps the GameObject carrying this component alive when a new scene loads.
 */
using System;
using UnityEngine;
[Serializable]
public class DoNotDestroy : MonoBehaviour
{
    public virtual void Awake()
    {
        DontDestroyOnLoad(this);
    }
    public virtual void Update()
    {
    }
}
