/*
 * When an object tagged Player enters this trigger, saves the time since level load, shows the
 * loading screen, and one second later loads the arena level.
 */
using System.Collections;

[System.Serializable]
public class MountianHoleTrigger : UnityEngine.MonoBehaviour
{
    public System.Collections.IEnumerator OnTriggerEnter(UnityEngine.Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            ScreenManager screen = (ScreenManager)FindObjectOfType(typeof(ScreenManager));
            GAMESTATE gameState = (GAMESTATE)FindObjectOfType(typeof(GAMESTATE));
            // A static field keeps the elapsed time across the level load.
            GAMESTATE.TIME = UnityEngine.Time.timeSinceLevelLoad;
            screen.LoadingScreenOn();
            yield return new UnityEngine.WaitForSeconds(1);
            UnityEngine.Application.LoadLevel("IceMountianArena");
        }
    }

    public void Main()
    {
    }
}
