using UnityEngine;
using System.Collections;

/// <summary>
/// The game's shared state, on the object named "__GAMESTATE". The static fields outlive scene
/// loads; savePlayerPrefs stores the progress and Awake reads it back once per run.
/// </summary>
[System.Serializable]
public class GAMESTATE : MonoBehaviour {

	// settings
	public static float SFXVOLUME = 1;
	public static float MUSICVOLUME = 1;

	// player
	public static float LIVES = 3;
	public static float HEALTH = 100;
	public static float COINS;
	public static float SCORE;
	public static float CONTINUES;
	public static float TIME;
	public static int CURRENTLEVEL;

	// plays before this one (0 on the first play) and the app store rating
	public static int PLAYNUM;
	public static bool HASRATED;

	// power-ups
	public static bool PUCANFLY;
	public static bool PUCANDOUBLEJUMP;
	public static bool PUISMAGNETIC;
	public static bool PUISATOMIC;
	public static int PUGOGGLENUM;

	// levels; the fifth level keeps the number 6
	public static bool LEVEL1ACTIVE = true;
	public static float LEVEL1HIGHSCORE;
	public static float LEVEL1TIME;
	public static int LEVEL1STARS;
	public static float LEVEL1BOSSBONUS;

	public static bool LEVEL2ACTIVE;
	public static float LEVEL2HIGHSCORE;
	public static float LEVEL2TIME;
	public static int LEVEL2STARS;
	public static float LEVEL2BOSSBONUS;

	public static bool LEVEL3ACTIVE;
	public static float LEVEL3HIGHSCORE;
	public static float LEVEL3TIME;
	public static int LEVEL3STARS;
	public static float LEVEL3BOSSBONUS;

	public static bool LEVEL4ACTIVE;
	public static float LEVEL4HIGHSCORE;
	public static float LEVEL4TIME;
	public static int LEVEL4STARS;
	public static float LEVEL4BOSSBONUS;

	public static bool LEVEL6ACTIVE;
	public static float LEVEL6HIGHSCORE;
	public static float LEVEL6TIME;
	public static int LEVEL6STARS;
	public static float LEVEL6BOSSBONUS;

	// which app store the billing uses: Amazon, or else Google Play
	public bool ISAMAZON = false;

	// boss bonus awarded by a boss on its death
	public bool playerBonus;
	public int playerBonusAmount;

	private static bool isLoaded = false;

	/// <summary>
	/// A scene may bring its own "__GAMESTATE", so the saved progress is read and the play counted
	/// only by the first one of the run; later ones keep the statics as they are.
	/// </summary>
	public void Awake () {
		if (isLoaded) return;
		isLoaded = true;

		SFXVOLUME = PlayerPrefs.GetFloat("SFXVOLUME", SFXVOLUME);
		MUSICVOLUME = PlayerPrefs.GetFloat("MUSICVOLUME", MUSICVOLUME);
		LIVES = PlayerPrefs.GetFloat("LIVES", LIVES);
		COINS = PlayerPrefs.GetFloat("COINS", COINS);
		CONTINUES = PlayerPrefs.GetFloat("CONTINUES", CONTINUES);
		CURRENTLEVEL = PlayerPrefs.GetInt("CURRENTLEVEL", CURRENTLEVEL);
		HASRATED = getBool("HASRATED", HASRATED);

		PUCANFLY = getBool("PUCANFLY", PUCANFLY);
		PUCANDOUBLEJUMP = getBool("PUCANDOUBLEJUMP", PUCANDOUBLEJUMP);
		PUISMAGNETIC = getBool("PUISMAGNETIC", PUISMAGNETIC);
		PUISATOMIC = getBool("PUISATOMIC", PUISATOMIC);
		PUGOGGLENUM = PlayerPrefs.GetInt("PUGOGGLENUM", PUGOGGLENUM);

		LEVEL1ACTIVE = getBool("LEVEL1ACTIVE", LEVEL1ACTIVE);
		LEVEL1HIGHSCORE = PlayerPrefs.GetFloat("LEVEL1HIGHSCORE", LEVEL1HIGHSCORE);
		LEVEL1TIME = PlayerPrefs.GetFloat("LEVEL1TIME", LEVEL1TIME);
		LEVEL1STARS = PlayerPrefs.GetInt("LEVEL1STARS", LEVEL1STARS);
		LEVEL1BOSSBONUS = PlayerPrefs.GetFloat("LEVEL1BOSSBONUS", LEVEL1BOSSBONUS);

		LEVEL2ACTIVE = getBool("LEVEL2ACTIVE", LEVEL2ACTIVE);
		LEVEL2HIGHSCORE = PlayerPrefs.GetFloat("LEVEL2HIGHSCORE", LEVEL2HIGHSCORE);
		LEVEL2TIME = PlayerPrefs.GetFloat("LEVEL2TIME", LEVEL2TIME);
		LEVEL2STARS = PlayerPrefs.GetInt("LEVEL2STARS", LEVEL2STARS);
		LEVEL2BOSSBONUS = PlayerPrefs.GetFloat("LEVEL2BOSSBONUS", LEVEL2BOSSBONUS);

		LEVEL3ACTIVE = getBool("LEVEL3ACTIVE", LEVEL3ACTIVE);
		LEVEL3HIGHSCORE = PlayerPrefs.GetFloat("LEVEL3HIGHSCORE", LEVEL3HIGHSCORE);
		LEVEL3TIME = PlayerPrefs.GetFloat("LEVEL3TIME", LEVEL3TIME);
		LEVEL3STARS = PlayerPrefs.GetInt("LEVEL3STARS", LEVEL3STARS);
		LEVEL3BOSSBONUS = PlayerPrefs.GetFloat("LEVEL3BOSSBONUS", LEVEL3BOSSBONUS);

		LEVEL4ACTIVE = getBool("LEVEL4ACTIVE", LEVEL4ACTIVE);
		LEVEL4HIGHSCORE = PlayerPrefs.GetFloat("LEVEL4HIGHSCORE", LEVEL4HIGHSCORE);
		LEVEL4TIME = PlayerPrefs.GetFloat("LEVEL4TIME", LEVEL4TIME);
		LEVEL4STARS = PlayerPrefs.GetInt("LEVEL4STARS", LEVEL4STARS);
		LEVEL4BOSSBONUS = PlayerPrefs.GetFloat("LEVEL4BOSSBONUS", LEVEL4BOSSBONUS);

		LEVEL6ACTIVE = getBool("LEVEL6ACTIVE", LEVEL6ACTIVE);
		LEVEL6HIGHSCORE = PlayerPrefs.GetFloat("LEVEL6HIGHSCORE", LEVEL6HIGHSCORE);
		LEVEL6TIME = PlayerPrefs.GetFloat("LEVEL6TIME", LEVEL6TIME);
		LEVEL6STARS = PlayerPrefs.GetInt("LEVEL6STARS", LEVEL6STARS);
		LEVEL6BOSSBONUS = PlayerPrefs.GetFloat("LEVEL6BOSSBONUS", LEVEL6BOSSBONUS);

		// PLAYNUM keeps the earlier plays for this run, so the first play reads 0; the stored count
		// already includes this play.
		PLAYNUM = PlayerPrefs.GetInt("PLAYNUM", 0);
		PlayerPrefs.SetInt("PLAYNUM", PLAYNUM + 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Stores the progress. Health, score and time belong to the run and are not stored; the play
	/// count is stored once by Awake.
	/// </summary>
	public void savePlayerPrefs () {
		PlayerPrefs.SetFloat("SFXVOLUME", SFXVOLUME);
		PlayerPrefs.SetFloat("MUSICVOLUME", MUSICVOLUME);
		PlayerPrefs.SetFloat("LIVES", LIVES);
		PlayerPrefs.SetFloat("COINS", COINS);
		PlayerPrefs.SetFloat("CONTINUES", CONTINUES);
		PlayerPrefs.SetInt("CURRENTLEVEL", CURRENTLEVEL);
		setBool("HASRATED", HASRATED);

		setBool("PUCANFLY", PUCANFLY);
		setBool("PUCANDOUBLEJUMP", PUCANDOUBLEJUMP);
		setBool("PUISMAGNETIC", PUISMAGNETIC);
		setBool("PUISATOMIC", PUISATOMIC);
		PlayerPrefs.SetInt("PUGOGGLENUM", PUGOGGLENUM);

		setBool("LEVEL1ACTIVE", LEVEL1ACTIVE);
		PlayerPrefs.SetFloat("LEVEL1HIGHSCORE", LEVEL1HIGHSCORE);
		PlayerPrefs.SetFloat("LEVEL1TIME", LEVEL1TIME);
		PlayerPrefs.SetInt("LEVEL1STARS", LEVEL1STARS);
		PlayerPrefs.SetFloat("LEVEL1BOSSBONUS", LEVEL1BOSSBONUS);

		setBool("LEVEL2ACTIVE", LEVEL2ACTIVE);
		PlayerPrefs.SetFloat("LEVEL2HIGHSCORE", LEVEL2HIGHSCORE);
		PlayerPrefs.SetFloat("LEVEL2TIME", LEVEL2TIME);
		PlayerPrefs.SetInt("LEVEL2STARS", LEVEL2STARS);
		PlayerPrefs.SetFloat("LEVEL2BOSSBONUS", LEVEL2BOSSBONUS);

		setBool("LEVEL3ACTIVE", LEVEL3ACTIVE);
		PlayerPrefs.SetFloat("LEVEL3HIGHSCORE", LEVEL3HIGHSCORE);
		PlayerPrefs.SetFloat("LEVEL3TIME", LEVEL3TIME);
		PlayerPrefs.SetInt("LEVEL3STARS", LEVEL3STARS);
		PlayerPrefs.SetFloat("LEVEL3BOSSBONUS", LEVEL3BOSSBONUS);

		setBool("LEVEL4ACTIVE", LEVEL4ACTIVE);
		PlayerPrefs.SetFloat("LEVEL4HIGHSCORE", LEVEL4HIGHSCORE);
		PlayerPrefs.SetFloat("LEVEL4TIME", LEVEL4TIME);
		PlayerPrefs.SetInt("LEVEL4STARS", LEVEL4STARS);
		PlayerPrefs.SetFloat("LEVEL4BOSSBONUS", LEVEL4BOSSBONUS);

		setBool("LEVEL6ACTIVE", LEVEL6ACTIVE);
		PlayerPrefs.SetFloat("LEVEL6HIGHSCORE", LEVEL6HIGHSCORE);
		PlayerPrefs.SetFloat("LEVEL6TIME", LEVEL6TIME);
		PlayerPrefs.SetInt("LEVEL6STARS", LEVEL6STARS);
		PlayerPrefs.SetFloat("LEVEL6BOSSBONUS", LEVEL6BOSSBONUS);
		PlayerPrefs.Save();
	}

	// PlayerPrefs has no bool, so flags are stored as 1 or 0.
	private static bool getBool (string key, bool defaultValue) {
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	private static void setBool (string key, bool value) {
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}
}
