/*
 * Shows the running score on the child "Score txt" text mesh and writes every change back to the
 * static GAMESTATE.SCORE, starting from that stored value in Awake.
 */
using UnityEngine;

public class ScoreGUIController : MonoBehaviour
{
    private TextMesh scoreTxt;
    private GAMESTATE gameState;
    private float score;

    public void Awake()
    {
        scoreTxt = (TextMesh)transform.Find("Score txt").GetComponent(typeof(TextMesh));
        GameObject gameStateGO = GameObject.Find("__GAMESTATE");
        gameState = gameStateGO.GetComponent("GAMESTATE") as GAMESTATE;
        score = GAMESTATE.SCORE;
        // Adds nothing; only draws the stored score.
        updateScore(0);
    }

    public void updateScore(float amount)
    {
        score += amount;
        scoreTxt.text = "SCORE 0" + score; 

        GAMESTATE.SCORE = score;
    }

    public void animateOut()
    {
        // animateIn replays this clip backwards.
        scoreTxt.animation.Play("scoreOut");
    }

    // Plays scoreOut backwards from its end, bringing the score back.
    public void animateIn()
    {
        scoreTxt.animation["scoreOut"].speed = -1;
        scoreTxt.animation["scoreOut"].time = scoreTxt.animation["scoreOut"].length;
        scoreTxt.animation.Play("scoreOut");
    }
}
