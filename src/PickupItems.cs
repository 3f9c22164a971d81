/*
 * Turns an object into a collectible the player picks up on contact. Start finds the Player-tagged
 * object and its status, inventory and controller components, finds the object named ToungeTarget,
 * and makes sure this object has a trigger collider. Each frame the item follows the tongue target
 * while isDragging is set. While the controller's magnet flag is on, coins within 4 units slide
 * toward the player. On contact, a one-time coroutine calls any mini-boss death method, applies
 * the effect chosen by itemType's name, destroys the matching ancestor and clears the tongue drag.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class PickupItems : MonoBehaviour
{
    public InventoryItem itemType;
    public int itemAmount = 1;
    private GameObject toungeTarget;
    public bool isDragging = false;

    private bool pickedUp = false;
    private PlayerStatus playerStatus;
    private PlayerInventory playerInventory;
    private PlayerController playerController;

    private Vector3 playerDistance;
    private GameObject player;

    // Use this for initialization
    public virtual void Start()
    {
        // The lookups run once in Start, so a Player-tagged object that appears later is never
        // picked up by these fields.
        playerInventory = GameObject.FindWithTag("Player").GetComponent(typeof(PlayerInventory)) as PlayerInventory;
        playerStatus = GameObject.FindWithTag("Player").GetComponent(typeof(PlayerStatus)) as PlayerStatus;
        // If no active object has this name, toungeTarget stays null and the drag reset in pickUp
        // is skipped.
        toungeTarget = GameObject.Find("ToungeTarget") as GameObject;
        playerController = GameObject.FindWithTag("Player").GetComponent(typeof(PlayerController)) as PlayerController;
        player = GameObject.FindGameObjectWithTag("Player");
        // reset guarantees a trigger collider, which OnTriggerEnter needs to fire at all.
        reset();
    }

    // Update is called once per frame
    public virtual void Update()
    {

        if (isDragging)
        {
            // The item snaps to the target's position every frame rather than moving toward it.
            transform.position = toungeTarget.transform.position;
        }

        if (playerController.PUisMagnetic == true)
        {
            playerDistance = player.transform.position - transform.position;

            // This means distance < 4, so a coin 3 units away is pulled and one at exactly 4 is
            // not.
            if ((!(playerDistance.magnitude >= 4)))
            {
                if ((itemType.ToString() == "COIN") || (itemType.ToString() == "COIN20"))
                {
                    // Moves the coin's grandparent by five times the offset, lifted 0.5 on y, per
                    // second. For an offset of (2,0,0) that is (10,2.5,0) units per second, so the
                    // pull slows as the gap shrinks.
                    transform.parent.parent.Translate((playerDistance + new Vector3(0f, 0.5f, 0f)) * 5 * Time.deltaTime, Space.World);
                }
            }
        }
    }

    public virtual void OnTriggerEnter(Collider collider)
    {

        if (collider.gameObject.tag == "Player")
        {
            // Every trigger contact starts a coroutine, and the pickedUp flag keeps the effect
            // from being applied twice.
            StartCoroutine(pickUp(collider.gameObject));
        }
    }

    public virtual IEnumerator pickUp(GameObject theObject)
    {

        // Setting the flag before any yield makes pickup happen at most once per instance, even if
        // the trigger fires again before destruction.
        if (pickedUp) yield break;
        pickedUp = true;

        // Components are looked up by type name, and only the first match in this order gets its
        // death call.
        if (GetComponent("BossMiniIceHead"))
        {
            BossMiniIceHead miniBoss = GetComponent("BossMiniIceHead") as BossMiniIceHead;
            miniBoss.die();
        }
        else if (GetComponent("BossMiniSnowBall"))
        {
            BossMiniSnowBall miniBoss = GetComponent("BossMiniSnowBall") as BossMiniSnowBall;
            miniBoss.die();
        }
        else if (GetComponent("BossMiniYeti"))
        {
            BossMiniYeti miniYeti = GetComponent("BossMiniYeti") as BossMiniYeti;
            miniYeti.die();
        }
        else if (GetComponent("BossMiniWizard"))
        {
            BossMiniWizard miniWizard = GetComponent("BossMiniWizard") as BossMiniWizard;
            miniWizard.die();
        }
        else if (GetComponent("NarwhalController"))
        {
            NarwhalController miniNarwhal = GetComponent("NarwhalController") as NarwhalController;
            miniNarwhal.miniNarwhalDie();
        }

        // The switch matches on the enum's name text. Any other name applies no effect but still
        // reaches the drag reset and the final Destroy.
        switch (itemType.ToString())
        {
            case "COIN":
                if (playerStatus) playerStatus.updateCoin(1);
                // Coins destroy their grandparent, so a coin needs two ancestors. Health and
                // power-ups destroy the hierarchy root.
                Destroy(transform.parent.parent.gameObject);
                break;
            case "COIN20":
                if (playerStatus) playerStatus.updateCoin(20);
                Destroy(transform.parent.parent.gameObject);
                break;
            case "HEALTH":
                if (playerStatus) playerStatus.updateHealth(25);
                Destroy(transform.root.gameObject);
                break;
            case "PUGLOVES":
                if (typeof(PlayerController) != null) playerController.activatePowerUp("Gloves");
                Destroy(transform.root.gameObject);
                break;
            case "PUGOGGLES":
                if (typeof(PlayerController) != null) playerController.activatePowerUp("Goggles");
                Destroy(transform.root.gameObject);
                break;
            case "PUCAPE":
                if (typeof(PlayerController) != null) playerController.activatePowerUp("Cape");
                Destroy(transform.root.gameObject);
                break;
            case "PUSHOES":
                if (typeof(PlayerController) != null) playerController.activatePowerUp("Shoes");
                Destroy(transform.root.gameObject);
                break;
            default:
                break;
        }

        if (toungeTarget)
        {
            ToungeTargetController toungeTargetController = toungeTarget.GetComponent(typeof(ToungeTargetController)) as ToungeTargetController;
            toungeTargetController.setIsDragging(false);
        }

        // For the listed types the destroyed ancestor takes this object with it at the end of the
        // frame, which ends the coroutine here. The next line matters for unlisted types.
        yield return null;
        Destroy(gameObject);
    }

    public virtual void destroy()
    {
        // Removes the whole hierarchy, not just this object.
        Destroy(transform.root.gameObject);
    }

    public virtual void reset()
    {
        // Whether the collider was already there or just added, it is made a trigger, so contact
        // raises OnTriggerEnter instead of blocking movement.
        if (collider == null)
            gameObject.AddComponent(typeof(SphereCollider));
        collider.isTrigger = true;
    }
}
