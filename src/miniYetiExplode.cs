/*
 * A trigger collider on a mini yeti's child object: when the player enters it, the yeti's explode
 * coroutine starts, unless the yeti is dead.
 */
using UnityEngine;
using System;

[System.Serializable]
public class miniYetiExplode : MonoBehaviour
{
    private MiniYetiAIController miniYeti;


    public virtual void Start()
    {
        // The controller must sit on the direct parent object.
        miniYeti = (MiniYetiAIController)transform.parent.GetComponent(typeof(MiniYetiAIController));
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            if (!miniYeti.isDead)
                miniYeti.StartCoroutine(miniYeti.explode());
        }
    }

    public virtual void Main()
    {
    }
}
