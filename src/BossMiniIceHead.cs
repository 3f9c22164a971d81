/*
 * Drives a small ice head that, once started, triggers the camera's arena-win routine, hops in a
 * loop with a bounce sound each hop, and keeps turning toward the target; die signals the level
 * win.
 */
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BossMiniIceHead : MonoBehaviour
{
    private LvManager LevelScript;
    public AudioClip bounceSound;
    public GameObject target;
    public CameraControllerMain cameraScript;

    public virtual void Start()
    {
        // Replaces any Inspector-assigned camera script with the one on Camera.main.
        cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
        cameraScript.StartCoroutine(cameraScript.arenaWin());
        
    	LevelScript = GameObject.Find("_LEVEL MGR").GetComponent("LvManager") as LvManager;
    	animation.Play("smallHop");
    	StartCoroutine(playSound());
    }
    
    public virtual void Update()
    {
		Vector3 targetPos = target.transform.position;
		targetPos.y = transform.position.y;
    	Quaternion targetDir = Quaternion.LookRotation(targetPos - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, targetDir, Time.deltaTime);
    }
    
    public virtual void die(){
    	LevelScript.StartCoroutine(LevelScript.winLevel());
        Destroy(gameObject);
    }
    
    public virtual IEnumerator playSound(){
        while(true){
            if(bounceSound){
                audio.clip = bounceSound;
                audio.Play();
            }
            // Waits one length of the default clip, so the sound repeats once per hop until the
            // object is destroyed.
            yield return new WaitForSeconds(animation.clip.length);
        }
    }
}
