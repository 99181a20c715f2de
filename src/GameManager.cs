using System;
using UnityEngine;

/// <summary>
/// Runs the rounds: starts the selected level, pauses, offers the continue after a crash, scores
/// a won round against the level's target time and keeps each vehicle's progress in PlayerPrefs.
/// </summary>
public class GameManager : SingletonBehaviour<GameManager>
{
	public static event Action OnGameStart, OnShowContinue, OnResumeFromContinue;
	public static event Action<bool> OnGameEnd;

	public enum GameModes { normal, baby }

	[Serializable]
	public class Settings
	{
		public bool muteFX;
		public int sensitivity = 5;
	}

	public Settings settings = new Settings();
	public GameModes selectedMode;
	public int selectedCar, currentLevel;
	public GameObject[] gameLevels;
	public float[] targetTimes;
	// Added to the toughness bar at each ice bump, so a draining level has a negative value.
	public float[] levelIceDamage;
	// Crash protections a game mode gives until they are spent.
	public int protectionsPerMode = 3;
	public TutorialTextController tutorialController;

	[HideInInspector]
	public int[][] levelsUnlocked, levelScores, levelStars;
	[HideInInspector]
	public float[][] levelTimes;
	[HideInInspector]
	public bool inGame, gameEnded, win, bShopActive, crashProtectionBought;
	[HideInInspector]
	public int crashProtectionsFromMode;

	public int levels { get { return gameLevels.Length; } }

	void Awake()
	{
		int cars = VehicleManager.instance.vehiclePrefabs.Length;
		levelsUnlocked = new int[cars][];
		levelScores = new int[cars][];
		levelStars = new int[cars][];
		levelTimes = new float[cars][];
		for(int car = 0; car < cars; car++)
		{
			levelsUnlocked[car] = new int[levels];
			levelScores[car] = new int[levels];
			levelStars[car] = new int[levels];
			levelTimes[car] = new float[levels];
			for(int level = 0; level < levels; level++)
			{
				string key = car + "_" + level;
				// The tutorial and the first mission are open from the start.
				levelsUnlocked[car][level] = PlayerPrefs.GetInt("Unlocked" + key, level < 2 ? 1 : 0);
				levelScores[car][level] = PlayerPrefs.GetInt("Score" + key);
				levelStars[car][level] = PlayerPrefs.GetInt("Stars" + key);
				levelTimes[car][level] = PlayerPrefs.GetFloat("Time" + key);
			}
		}
		crashProtectionBought = PlayerPrefsX.GetBool("ProtectionBought");
	}

	public void Save()
	{
		for(int car = 0; car < levelsUnlocked.Length; car++)
			for(int level = 0; level < levels; level++)
			{
				string key = car + "_" + level;
				PlayerPrefs.SetInt("Unlocked" + key, levelsUnlocked[car][level]);
				PlayerPrefs.SetInt("Score" + key, levelScores[car][level]);
				PlayerPrefs.SetInt("Stars" + key, levelStars[car][level]);
				PlayerPrefs.SetFloat("Time" + key, levelTimes[car][level]);
			}
		PlayerPrefsX.SetBool("ProtectionBought", crashProtectionBought);
	}

	public void StartGame()
	{
		inGame = true;
		gameEnded = false;
		win = false;
		Time.timeScale = 1f;
		for(int i = 0; i < levels; i++)
			gameLevels[i].SetActive(i == currentLevel);
		// -1 stands for unlimited.
		crashProtectionsFromMode = selectedMode == GameModes.baby ? -1 : PlayerPrefs.GetInt("ProtectionFromMode" + selectedMode, protectionsPerMode);
		VehicleManager.instance.StartGame();
		if(OnGameStart != null)
			OnGameStart();
	}

	public void Pause()
	{
		Time.timeScale = 0f;
	}

	public void Resume()
	{
		Time.timeScale = 1f;
	}

	// The argument is not read: every caller passes false.
	public void ShowContinue(bool afterAd)
	{
		if(inGame && !gameEnded && OnShowContinue != null)
			OnShowContinue();
	}

	public void ResumeFromContinue()
	{
		if(OnResumeFromContinue != null)
			OnResumeFromContinue();
	}

	// Once a round. A win scores 3 stars at or under the target time, 2 under twice it, else 1,
	// and opens the next level.
	public void GameOver(bool win)
	{
		if(!inGame || gameEnded)
			return;
		gameEnded = true;
		this.win = win;
		if(win)
		{
			Timer timer = GUIController.instance.timer;
			float target = targetTimes[currentLevel];
			timer.score = timer.guiTime <= target ? 3 : timer.guiTime < 2f * target ? 2 : 1;
			if(levelTimes[selectedCar][currentLevel] == 0f || timer.guiTime < levelTimes[selectedCar][currentLevel])
				levelTimes[selectedCar][currentLevel] = timer.guiTime;
			levelScores[selectedCar][currentLevel] = Math.Max(levelScores[selectedCar][currentLevel], timer.score);
			levelStars[selectedCar][currentLevel] = Math.Max(levelStars[selectedCar][currentLevel], timer.score);
			if(currentLevel + 1 < levels)
				levelsUnlocked[selectedCar][currentLevel + 1] = 1;
			Save();
		}
		if(OnGameEnd != null)
			OnGameEnd(win);
	}
}
