/*
 * Builds the end-of-level tally: activate reads the finished level number from the level manager,
 * fills the score, time, boss bonus, health bonus, high score and best time text meshes from
 * GAMESTATE statics, then counts the score up to its bonus-inclusive total with a looping sound.
 * getHighScore and getBestTime both read and write GAMESTATE, so a beaten record is stored while
 * they run. The two award objects start hidden and are shown only when a record is beaten. Levels
 * 1–4 and 6 have stored records; other numbers leave the fields as they were.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class TallyScreen : MonoBehaviour {
	

	public TextMesh scoreTxt;
	public TextMesh timeTxt;
	public TextMesh bossBonusTxt;
	public TextMesh healthBonusTxt;
	
	public TextMesh highScoreTxt;
	public TextMesh bestTimeTxt;

	
	
	public GameObject awardScore;
	public GameObject awardTime;

	/// <summary>
	/// Set in activate; every per-level switch keys on it, and getLevelTxt labels 6 as level 5.
	/// </summary>
	int currentLevelNum;	
	float highScore;
	float time;
	float bestTime;
	float bossBonus;
	float score;
	float newScore;
	float health;
	float healthBonus;
	bool isActive;
	int nextLevel;
	string levelTxt;
	
	public AudioClip countingPointsSound;
	public AudioClip clickSound;
	
	
	GAMESTATE gameState;
	public LvManager levelManager;
	
	
	
	// Use this for initialization
	public void  Start (){
		//checkers
		if (!(levelManager))	
			levelManager = FindObjectOfType(typeof(LvManager)) as LvManager;
		// Each scene search runs only when the field was left unassigned in the Inspector.
		if (!(gameState))
			gameState = FindObjectOfType(typeof(GAMESTATE)) as GAMESTATE;
	}
	
	
	/// <summary>
	/// The bonuses must be set before animateScoreAmount adds them to score. setHealthBonus resets
	/// GAMESTATE.HEALTH to 100, so health is read once per tally.
	/// </summary>
	public IEnumerator  activate (){
		isActive = true;
		awardScore.active = false;
		awardTime.active = false;
		
		//set stuff

		currentLevelNum = levelManager.currentLevelIs;
		nextLevel = currentLevelNum + 1;
		
		setHighScore();
		setBossBonus();
		setHealthBonus();
		setScore();
		setTime();
		

		
		
		//animate this stuff
		yield return new WaitForSeconds (1.5f);
		// The count-up runs to the end before the high score is checked again.
		yield return StartCoroutine (animateScoreAmount());
		
		// After the count-up, score holds the total with both bonuses, so the record check is
		// rerun against that total.
		if (!(score <= highScore)){
			setHighScore();
		}
	}
	
	public void startParticles (){
	}
	
	public void fadeIn (float duration){
	}
	
	public void setHighScore (){
		// getHighScore also writes score into GAMESTATE when it is higher, so the stored record
		// changes here as a side effect.
		float oldHighScore = getHighScore();
		
		if (!(score <= oldHighScore)){
			
			highScore = score;
			addHighScoreAward();
		} 
		
		highScoreTxt.text = "HIGHSCORE " + highScore;
	}
	
	public void addHighScoreAward (){
		
		awardScore.active = true;
	}
	
	public void setScore (){
		score = GAMESTATE.SCORE;
		scoreTxt.text = score.ToString();
	}
	

	public void setBestTime (float theTime){
		bestTimeTxt.text = "BEST TIME " + formatTime(theTime);
	}
	
	public void addBestTimeAward (){
		awardTime.active = true;
	}
	
	public void setTime (){
		time = GAMESTATE.TIME;
		// This local hides the bestTime field; getBestTime has already stored time as the level's
		// record if it was shorter or none was stored.
		float bestTime = getBestTime();
		
		timeTxt.text = System.String.Format(formatTime(time));
		
		// The award goes only to a strictly shorter time, or to any time when none is stored yet
		// (0), and the text then shows this run's time as the best.
		if (!(time >= bestTime) || bestTime == 0){
			
			bestTime = time;
			addBestTimeAward();
		} 
		setBestTime(bestTime);
	}
	
	public string formatTime (float theTime){
		int seconds;
		int minutes;
		// Example: 125.7 gives minutes 2 and seconds floor(5.7) = 5, shown as "02:05"; 600 gives
		// "10:00" with no padding.
		minutes = Mathf.FloorToInt(theTime / 60);
		seconds = Mathf.FloorToInt(theTime - minutes * 60);
		
		string niceTime = (minutes >= 10)?minutes.ToString():"0" + minutes.ToString();
		 niceTime = niceTime + ":";
		 niceTime = niceTime + ((seconds >=10)?seconds.ToString():"0" + seconds.ToString());
		
		return niceTime;
	}
	
	
	public void setBossBonus (){
	
		bossBonus =  getBossBonus();
		
		bossBonusTxt.text = bossBonus.ToString();
	}
	
	public void setHealthBonus (){
		
		// Example: health 75 gives a bonus of 750.
		health = GAMESTATE.HEALTH;
		healthBonus = health * 10;
		
		healthBonusTxt.text = healthBonus.ToString();
		
		//reset health
		GAMESTATE.HEALTH = 100;
	}
	
	public void setLevelText (){
		
	}
	
	public float getHighScore (){
		// A level number with no case leaves highScore at its current value and stores nothing.
		switch (currentLevelNum){
			case 1:
				
				highScore = GAMESTATE.LEVEL1HIGHSCORE;
				if (!(score <= highScore)){
					GAMESTATE.LEVEL1HIGHSCORE = score;
				}
			break;
			case 2:
				highScore = GAMESTATE.LEVEL2HIGHSCORE;
				if (!(score <= highScore)){
					GAMESTATE.LEVEL2HIGHSCORE = score;
				}	
			break;
			case 3:
				highScore = GAMESTATE.LEVEL3HIGHSCORE;
				if (!(score <= highScore)){
					GAMESTATE.LEVEL3HIGHSCORE = score;
				}	
			break;
			case 4:
				highScore = GAMESTATE.LEVEL4HIGHSCORE;
				if (!(score <= highScore)){
					GAMESTATE.LEVEL4HIGHSCORE = score;
				}	
			break;
			case 6:
				highScore = GAMESTATE.LEVEL6HIGHSCORE;
				if (!(score <= highScore)){
					GAMESTATE.LEVEL6HIGHSCORE = score;
				}	
			break;
		}
		
			
		return highScore;
	}
	
	public float getBestTime (){
		// Lower is better here. A shorter run replaces the stored per-level time, while an equal
		// time is left alone. A stored 0 means no time yet, so the first run is recorded.
		switch (currentLevelNum){
			case 1:
				
				bestTime = GAMESTATE.LEVEL1TIME;
				if (!(bestTime <= time) || bestTime == 0){
					GAMESTATE.LEVEL1TIME = time;
				}
			break;
			case 2:
				bestTime = GAMESTATE.LEVEL2TIME;
				if (!(bestTime <= time) || bestTime == 0){
					GAMESTATE.LEVEL2TIME = time;
				}	
			break;
			case 3:
				bestTime = GAMESTATE.LEVEL3TIME;
				if (!(bestTime <= time) || bestTime == 0){
					GAMESTATE.LEVEL3TIME = time;
				}	
			break;
			case 4:
				bestTime = GAMESTATE.LEVEL4TIME;
				if (!(bestTime <= time) || bestTime == 0){
					GAMESTATE.LEVEL4TIME = time;
				}	
			break;
			case 6:
				bestTime = GAMESTATE.LEVEL6TIME;
				if (!(bestTime <= time) || bestTime == 0){
					GAMESTATE.LEVEL6TIME = time;
				}	
			break;
		}
			
		return bestTime;
	}	
	
	public string getLevelTxt (){
		// Case 6 shows level 5, and any other number gets the win message.
		switch (currentLevelNum){
			case 1:
				levelTxt = "LEVEL 1 - OPEN ICE COMPLETE";
			break;
			case 2: 
				levelTxt = "LEVEL 2 - BROKEN ICE COMPLETE";
			break;
			case 3:
				levelTxt = "LEVEL 3 - ICE HILLS COMPLETE";
			break;
			case 4:
				levelTxt = "LEVEL 4 - ICE CAVERN COMPLETE";
			break;
			case 6:
				levelTxt = "LEVEL 5 - ICE MOUNTIAN COMPLETE";
			break;
			default:
				levelTxt = "CONGRATULATIONS YOU WIN!!!";
			break;
		}
				
		return levelTxt;
		
	}	
	
	public float getBossBonus (){
		// Only reads; for a level with no case bossBonus keeps its previous value.
		switch (currentLevelNum){
			case 1:
				
				bossBonus = GAMESTATE.LEVEL1BOSSBONUS;
			break;
			case 2:
				bossBonus = GAMESTATE.LEVEL2BOSSBONUS;
			break;
			case 3:
				bossBonus = GAMESTATE.LEVEL3BOSSBONUS;
			break;
			case 4:
				bossBonus = GAMESTATE.LEVEL4BOSSBONUS;
			break;
			case 6:
				bossBonus = GAMESTATE.LEVEL6BOSSBONUS;
			break;
		}
			
		return bossBonus;
	}		
	
	

	public IEnumerator  animateScoreAmount (){
		// The target sums the base score with both bonuses set earlier in activate.
		newScore = score + healthBonus + bossBonus;
		// Uses the AudioSource on this object; the clip loops until the count reaches the target.
		audio.clip = countingPointsSound;
		audio.loop = true;
		audio.Play();
		
		// The total is stored before counting, so GAMESTATE.SCORE holds it while the display is
		// still climbing.
		GAMESTATE.SCORE = newScore;
		
		while (score < newScore){
			// Steps by 100 until within 100 of the target, then by 10, one step per frame.
			// Example: 1000 to 1250 goes 1100, 1200, then 1210 up to 1250.
			if (!(score >= (newScore-100))){
				score = score + 100;
			} else {
				score = score + 10;
			}
			scoreTxt.text = score.ToString();
			yield return null;
		}
		
		audio.Stop();
		
	}
	
	public void  Main (){
	}
	
}
