/*
 * Pins four HUD objects to the corners of theCamera's view once, at Start: jump bottom-left,
 * player stats top-left, score top-right and pause bottom-right. Each corner comes from
 * ViewportToWorldPoint, where (0,0) is the bottom-left and (1,1) the top-right of the viewport.
 */
using System;
using UnityEngine;
[Serializable]
public class HudLayout : MonoBehaviour
{
    public GameObject jumpBtn;
    public GameObject playerStats;
    public GameObject scoreTxt;
    public GameObject pauseBtn;
    public Camera theCamera;
    private PlayerController playerController;
    public virtual void Start()
    {
        // The guard leaves playerController null instead of throwing when the scene has no
        // Player-tagged object.
        if(GameObject.FindWithTag("Player"))
        {
            playerController = (PlayerController)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerController));
        }
        Vector3 jumpBtnPosition = default(Vector3);
        jumpBtnPosition.x = theCamera.ViewportToWorldPoint(new Vector3(0,0,0)).x;
        jumpBtnPosition.y = theCamera.ViewportToWorldPoint(new Vector3(0,0,0)).y;
        // Each element keeps its own z, so only its x and y move and its depth relative to the
        // camera is unchanged.
        jumpBtnPosition.z = jumpBtn.transform.position.z;
        jumpBtn.transform.position = jumpBtnPosition;
        Vector3 playerStatsPosition = default(Vector3);
        playerStatsPosition.x = theCamera.ViewportToWorldPoint(new Vector3(0,1,0)).x;
        playerStatsPosition.y = theCamera.ViewportToWorldPoint(new Vector3(0,1,0)).y;
        playerStatsPosition.z = playerStats.transform.position.z;
        playerStats.transform.position = playerStatsPosition;
        Vector3 scoreTXTPosition = default(Vector3);
        scoreTXTPosition.x = theCamera.ViewportToWorldPoint(new Vector3(1,1,0)).x;
        scoreTXTPosition.y = theCamera.ViewportToWorldPoint(new Vector3(1,1,0)).y;
        scoreTXTPosition.z = scoreTxt.transform.position.z;
        scoreTxt.transform.position = scoreTXTPosition;
        Vector3 pauseBtnPosition = default(Vector3);
        pauseBtnPosition.x = theCamera.ViewportToWorldPoint(new Vector3(1,0,0)).x;
        pauseBtnPosition.y = theCamera.ViewportToWorldPoint(new Vector3(1,0,0)).y;
        pauseBtnPosition.z = pauseBtn.transform.position.z;
        pauseBtn.transform.position = pauseBtnPosition;
    }
}
