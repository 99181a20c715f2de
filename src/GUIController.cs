/*
 * Drives the menu and in-game panels. Most screen changes first hide every panel through
 * DisableAll, activate one, usually slide its Content child in with AnimatePanel, and record in
 * backAction what the Escape key, polled in Update, should do next. Awake keeps a single instance
 * alive across scene loads and subscribes it to GameManager events, so game start, game end, the
 * continue prompt and resuming from it reach this class without direct calls. Start builds the
 * name-sorted levels list from levelGrid; level selection, unlock checks and star display index
 * into it alongside GameManager's per-car arrays. Purchases go from a native yes/no dialog to IAP
 * and then to ShopController.ConsumeProduct, with the pending item held in product.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prime31;

public class GUIController : SingletonBehaviour<GUIController>
{
	/// <summary>
	/// Read in Awake. Its pixelSizeAdjustment converts screen pixels to UI units when AnimatePanel
	/// places a panel just off screen.
	/// </summary>
	private UIRoot uiRoot;

	public GameObject panelChooseRide, panelChooseMode, panelLevels, panelSettings, panelPause;
	public GameObject panelSummary, panelSummaryFailed, panelGame, panelShop, panelUnlockLevel, panelAdNotAvailable;
	public GameObject panelContinue, panelBuyContinue;
	public GameObject[] panelsHelp;
	public GameObject panelMoreGames;
	public GameObject panelTutorial;
	public GameObject panelFirstSteering;
	public GameObject panelVideoAddProtection;

	/// <summary>
	/// Shared by both unlock dialogs and the purchase callbacks, so the value set last is the one
	/// bought and then consumed.
	/// </summary>
	private PluginsConfiguration.ShopItems product;
	
	/// <summary>
	/// Screen that LeaveShop and LeaveSettings return to. Entering the shop or settings does not
	/// overwrite it.
	/// </summary>
	private GameObject currentMenu;
	/// <summary>
	/// Index into panelsHelp of the help page on screen.
	/// </summary>
	private int helpIdx;
	#region Levels
	public UILabel smallLevel, bigLevel;
	public UILabel summaryBestTime, summaryTime, summaryTargetTime, summaryScore, summaryLevel;
	public UISprite []summaryStars;
	
	public UILabel summaryFailedBestTime, summaryFailedTargetTime, summaryFailedLevel;

	public Transform levelGrid;

	[HideInInspector]
	public Timer timer;

	[HideInInspector]
	public bool multiplayerGame = false;

	/// <summary>
	/// Widgets belonging to one level button under levelGrid. The button named "Button - Level
	/// Select 00" keeps only parent set, so lockSprite and score stay null and stars stays empty
	/// for it.
	/// </summary>
	internal class Level
	{
		public GameObject parent;
		public GameObject lockSprite;
		public UILabel score;
		public List<UISprite> stars = new List<UISprite>();
	}

	/// <summary>
	/// A level's position in this list is the level number used with GameManager's per-car arrays,
	/// so it depends on the name sort in Start.
	/// </summary>
	List<Level> levels = new List<Level>();

	#region TimeMachine
	/// <summary>
	/// Static, so it outlives scene reloads. The first instance sets it, and any later copy
	/// destroys itself in Awake.
	/// </summary>
	private static bool menuCreated = false;
	
    private void Awake()
	{
		if(!menuCreated)
		{
			menuCreated = true;
			
	        DontDestroyOnLoad(gameObject);
			
			_instance = this;

			uiRoot = GetComponent<UIRoot>();

			// Only the surviving instance subscribes, so each event reaches these handlers once.
			GameManager.OnGameStart += OnGameStart;
			GameManager.OnGameEnd += GameOver;
			GameManager.OnShowContinue += ShowContinue;
			GameManager.OnResumeFromContinue += ResumeFromContinue;
		}
		else
		{
			// Any later instance is removed at once, keeping the first one and its panel
			// references.
			DestroyImmediate(gameObject);
		}
	}
	#endregion
	
	void Start () {
		DisableAll();

		// When the scene starts during play, the parking progress bar stays hidden until
		// UpdateProgressBar shows it.
		if (SingletonBehaviour<GameManager>.instance.inGame)
			DisableProgressBar();

		foreach(Transform it in levelGrid)
		{
			Level lvl = new Level();
			lvl.parent = it.gameObject;
			// The level-00 button is still added with only parent set, so that list indices keep
			// matching level numbers.
			if(lvl.parent.name != "Button - Level Select 00")
			{
				// Expects the second child of each button to hold the "Label - score", "Lock" and
				// "Stars" objects.
				lvl.score = it.GetChild(1).FindChild("Label - score").GetComponent<UILabel>();
				lvl.lockSprite = it.GetChild(1).FindChild("Lock").gameObject;
				foreach(Transform star in it.GetChild(1).FindChild("Stars"))
				{
					lvl.stars.Add(star.GetComponent<UISprite>());
				}
				// Sorting by name puts stars in a fixed order, so stars[s] is the s-th star that a
				// star count lights.
				lvl.stars.Sort(delegate(UISprite x, UISprite y) {
					return String.Compare(x.name, y.name) ;
				});
			}
			levels.Add(lvl);
		}
		// Level numbers come from this name order. Example: "...Select 00", "...Select 01" and
		// "...Select 02" become indices 0, 1 and 2. The two-digit suffix keeps "...10" after
		// "...09".
		levels.Sort(delegate(Level x, Level y) {
			return String.Compare(x.parent.name, y.parent.name) ;
		});

		// Opens the first menu, which also sets currentMenu and makes Escape quit.
		EnterChooseRide();
	}
	
	/// <summary>
	/// Places the panel's "Content" child one screen width or height away, on the side opposite its
	/// animationDirection, and then slides it to the origin. Example: direction right on a
	/// 1080-pixel-wide screen with pixelSizeAdjustment 1 starts Content at x = -1080. The panel
	/// must have a PanelAnimation component and a "Content" child.
	/// </summary>
	void AnimatePanel(GameObject panel)
	{
		PanelAnimation.AnimationDirections dir = panel.GetComponent<PanelAnimation>().animationDirection;
		Transform panelT = panel.transform.FindChild("Content");
		switch(dir)
		{
		case PanelAnimation.AnimationDirections.right:
			panelT.localPosition = new Vector3(-Screen.width * uiRoot.pixelSizeAdjustment,0f,0f);
			break;
		case PanelAnimation.AnimationDirections.left:
			panelT.localPosition = new Vector3(Screen.width * uiRoot.pixelSizeAdjustment,0f,0f);
			break;
		case PanelAnimation.AnimationDirections.top:
			panelT.localPosition = new Vector3(0f ,Screen.height * uiRoot.pixelSizeAdjustment,0f);
			break;
		case PanelAnimation.AnimationDirections.down:
			panelT.localPosition = new Vector3(0f ,-Screen.height * uiRoot.pixelSizeAdjustment,0f);
			break;
		}
		StartCoroutine(ShowPanelAnimation(panelT));
	}
	
	/// <summary>
	/// The loop stops once the summed RealTime.deltaTime exceeds one second. The final assignment
	/// snaps Content exactly to the origin in case the damping has not fully arrived.
	/// </summary>
	IEnumerator ShowPanelAnimation(Transform panel)
	{
		float time = 0f;
		Vector3 refVel = Vector3.zero;
		while(time <= 1f)
		{
			panel.localPosition = Vector3.SmoothDamp(panel.localPosition, Vector3.zero, ref refVel, 0.15f, Mathf.Infinity, RealTime.deltaTime);
			time+=RealTime.deltaTime;
			yield return 0;
		}
		panel.localPosition = Vector3.zero;
		
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Back();
		}
	}
	
	delegate void VoidDelegate();
	
	/// <summary>
	/// backAction is what Escape runs, and null makes Escape do nothing. The other two save the
	/// previous action, so leaving the shop or settings restores it.
	/// </summary>
	VoidDelegate backAction, backBeforeShop, backBeforeSettings;
	void Back()
	{
		if(backAction != null)
			backAction();
	}
	
	/// <summary>
	/// Hides every single-panel field except panelMoreGames, and hides the banner ad. The help
	/// pages and the progress bar are left as they are.
	/// </summary>
	void DisableAll()
	{
		panelChooseMode.SetActive(false);
		panelChooseRide.SetActive(false);
		panelLevels.SetActive(false);
		panelSettings.SetActive(false);
		panelPause.SetActive(false);
		panelSummary.SetActive(false);
		panelSummaryFailed.SetActive(false);
		panelGame.SetActive(false);
		panelShop.SetActive(false);
		panelUnlockLevel.SetActive(false);
		panelAdNotAvailable.SetActive(false);
		panelContinue.SetActive(false);
		panelBuyContinue.SetActive(false);
		panelTutorial.SetActive(false);
		panelFirstSteering.SetActive(false);
		panelVideoAddProtection.SetActive(false);

		SingletonBehaviour<AdsManager>.instance.HideBannerAd();
	}
	
	public void EnterChooseMode()
	{
		// The first time this runs the saved flag is false, so the first-steering panel shows and
		// the flag is stored. That path sets no backAction, so Escape keeps its previous action.
		if(!PlayerPrefsX.GetBool("FirstSteering"))
		{
			DisableAll();
			PlayerPrefsX.SetBool("FirstSteering", true);
			panelFirstSteering.SetActive(true);
			return;
		}
		
		DisableAll();
		panelChooseMode.SetActive(true);
		AnimatePanel(panelChooseMode);
		currentMenu = panelChooseMode;
		backAction = new VoidDelegate(EnterChooseRide);
	}
	
	public void EnterChooseRide()
	{
		DisableAll();
		panelChooseRide.SetActive(true);
		AnimatePanel(panelChooseRide);
		currentMenu = panelChooseRide;
		SingletonBehaviour<AdsManager>.instance.ShowAd(AdsManager.AdPlacement.MainMenu);
		backAction = new VoidDelegate(Application.Quit);
	}
	
	public void EnterShop()
	{
		DisableAll();
		panelShop.SetActive(true);
		AnimatePanel(panelShop);
		// Saving the current action lets LeaveShop give Escape back to the screen that was open.
		backBeforeShop = backAction;
		backAction = new VoidDelegate(LeaveShop);
	}
	
	/// <summary>
	/// Unlike LeaveSettings, this does not call DisableAll. It reopens currentMenu, which EnterShop
	/// left unchanged.
	/// </summary>
	public void LeaveShop()
	{
		panelShop.SetActive(false);
		currentMenu.SetActive(true);
		AnimatePanel(currentMenu);
		backAction = backBeforeShop;
	}
	
	public void EnterSettings()
	{
		DisableAll();
		panelSettings.SetActive(true);
		AnimatePanel(panelSettings);
		backBeforeSettings = backAction;
		backAction = new VoidDelegate(LeaveSettings);
	}
	
	public void LeaveSettings()
	{
		DisableAll();
		currentMenu.SetActive(true);
		AnimatePanel(currentMenu);
		backAction = backBeforeSettings;
	}
	
	public void EnterLevels()
	{
		DisableAll();
		// Runs before activation, so lock, score and star widgets are current when the panel
		// appears.
		PrepareLevelSelection();
		panelLevels.SetActive(true);
		AnimatePanel(panelLevels);
		currentMenu = panelLevels;
		backAction = new VoidDelegate(BackFromLevels);
		SingletonBehaviour<AdsManager>.instance.ShowAd(AdsManager.AdPlacement.MainMenu);
	}
	
	/// <summary>
	/// Returns to whatever led here. During a running game that is the pause panel, and after a
	/// finished game the win or fail summary. Outside a game it is the mode menu, or the ride menu
	/// after multiplayer.
	/// </summary>
	public void BackFromLevels()
	{
		DisableAll();
		if(SingletonBehaviour<GameManager>.instance.inGame)
		{
			if(!SingletonBehaviour<GameManager>.instance.gameEnded)
			{
				currentMenu = panelPause;
				panelPause.SetActive(true);
				AnimatePanel(panelPause);
				backAction = new VoidDelegate(Resume);
			}
			else
			{
				if(SingletonBehaviour<GameManager>.instance.win)
				{
					currentMenu = panelSummary;
					panelSummary.SetActive(true);
					AnimatePanel(panelSummary);
				}
				else
				{
					currentMenu = panelSummaryFailed;
					panelSummaryFailed.SetActive(true);
					AnimatePanel(panelSummaryFailed);
				}
			}
		}
		else
		{
			if(multiplayerGame)
			{
				EnterChooseRide();
				multiplayerGame = false;
			}
			else
			{
				EnterChooseMode();
			}
		}
	}

	public void SelectLevel()
	{
		// Escape is disabled while the game starts, and OnGameStart later sets it to Pause.
		backAction = null;

		GameObject selected = UICamera.selectedObject;

		// The selected button's index in levels is the level number. Example: clicking the button
		// sorted third gives lvl 2, which is then checked in levelsUnlocked[selectedCar][2], where
		// 1 means unlocked.
		int lvl = levels.IndexOf(levels.FirstOrDefault<Level>(i => i.parent == selected));

		if(SingletonBehaviour<GameManager>.instance.levelsUnlocked[SingletonBehaviour<GameManager>.instance.selectedCar][lvl] == 1)
		{
			SingletonBehaviour<GameManager>.instance.currentLevel = lvl;
			// In multiplayer only the level number is recorded, and the game is not started here.
			if(!multiplayerGame)
			{
				panelLevels.SetActive(false);
				SingletonBehaviour<GameManager>.instance.StartGame();
			}
		}
		else
		{
			ShowUnlockLevel(lvl);
		}
	}
	
	/// <summary>
	/// The next level is currentLevel + 1, clamped to the last one. Example: with levels 10 and
	/// currentLevel 9, next stays 9, so the same level replays if it is unlocked. A locked next
	/// level opens the long-text unlock purchase dialog instead.
	/// </summary>
	public void NextLevel()
	{
		int next = 0;
		if(SingletonBehaviour<GameManager>.instance.currentLevel < SingletonBehaviour<GameManager>.instance.levels - 1)
			next = SingletonBehaviour<GameManager>.instance.currentLevel + 1;
		else
			next = SingletonBehaviour<GameManager>.instance.currentLevel;

		if(SingletonBehaviour<GameManager>.instance.levelsUnlocked[SingletonBehaviour<GameManager>.instance.selectedCar][next] == 1)
		{
			SingletonBehaviour<GameManager>.instance.currentLevel = next;
			DisableAll();
			SingletonBehaviour<GameManager>.instance.StartGame();
		}
		else
		{
			UnlockLevelWhenSummaryFail();
		}
	}

	/// <summary>
	/// BuyProduct buys every item other than unlockLevel as nonconsumable, so unlockLevelLongText
	/// takes the nonconsumable path.
	/// </summary>
	public void UnlockLevelWhenSummaryFail()
	{
		product = PluginsConfiguration.ShopItems.unlockLevelLongText;
		MobileNativeDialog dialog = new MobileNativeDialog(PluginsConfiguration.shopProductsTitle[product], PluginsConfiguration.shopProductsDescription[product]);
		// The result arrives later in OnDialogClose, which reads the product field rather than a
		// captured value.
		dialog.OnComplete += OnDialogClose;
	}
	
	public void UnlockLevel()
	{
		product = PluginsConfiguration.ShopItems.unlockLevel;
		MobileNativeDialog dialog = new MobileNativeDialog(PluginsConfiguration.shopProductsTitle[product], PluginsConfiguration.shopProductsDescription[product]);
		dialog.OnComplete += OnDialogClose;
	}	

	public void ShowUnlockLevel(int level)
	{
		UnlockLevel();
	}
		
	public void CloseUnlockLevel()
	{
		panelUnlockLevel.SetActive(false);
		// EnterLevels reruns PrepareLevelSelection, so locks and stars reflect GameManager's
		// current arrays.
		EnterLevels();
	}
	
	public void CloseVideoPanels()
	{
		panelVideoAddProtection.SetActive(false);
		// With no mode protections left and none bought, closing the video offer ends the run as a
		// loss. CancelContinue informs GameManager, and GameOver(false) shows the failed summary.
		if(SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode == 0 && !SingletonBehaviour<GameManager>.instance.crashProtectionBought)
		{
			CancelContinue ();
			SingletonBehaviour<GUIController>.instance.GameOver(false);
		}
	}

	private void PrepareLevelSelection()
	{
		// Starts at 1 because entry 0 has no widgets. Example: levelStars 2 with three stars
		// enables stars[0] and stars[1] and disables stars[2]. For locked levels only the lock is
		// shown, and their score and stars keep earlier values.
		for(int i = 1; i < levels.Count; ++i)
		{
			if(SingletonBehaviour<GameManager>.instance.levelsUnlocked[SingletonBehaviour<GameManager>.instance.selectedCar][i] == 1)
			{
				levels[i].lockSprite.SetActive(false);
				levels[i].score.text = SingletonBehaviour<GameManager>.instance.levelScores[SingletonBehaviour<GameManager>.instance.selectedCar][i].ToString();
				for(int s = 0; s < levels[i].stars.Count; ++s)
				{
					if(SingletonBehaviour<GameManager>.instance.levelStars[SingletonBehaviour<GameManager>.instance.selectedCar][i] > s)
						levels[i].stars[s].enabled = true;
					else
						levels[i].stars[s].enabled = false;
				}
			}
			else
			{
				levels[i].lockSprite.SetActive(true);
			}
		}
	}
	
	public void Pause()
	{
		SingletonBehaviour<GameManager>.instance.Pause();
		currentMenu = panelPause;
		// Only the game panel is hidden before the pause panel shows. Resume swaps them back and
		// makes Escape pause again, so Escape toggles between the two during play.
		panelGame.SetActive(false);
		panelPause.SetActive(true);
		AnimatePanel(panelPause);
		backAction = new VoidDelegate(Resume);
	}
	
	public void Resume()
	{
		SingletonBehaviour<GameManager>.instance.Resume();
		panelPause.SetActive(false);
		panelGame.SetActive(true);
		backAction = new VoidDelegate(Pause);
	}

	public void EndMultiplayerGame()
	{
		multiplayerGame = false;
		backAction = null;
	}
	
	public void LoadMainMenu()
	{
		backAction = null;
		
		// Clearing inGame makes BackFromLevels treat the player as outside a game.
		SingletonBehaviour<GameManager>.instance.inGame = false;
		DisableAll();
		EnterChooseRide();
	}
	
	public void Retry()
	{
		backAction = null;
		// In a running multiplayer game, Retry only clears backAction.
		if(SingletonBehaviour<GameManager>.instance.inGame && multiplayerGame) // In game && multiplayer
		{
			return;
		}
		else
		{
			DisableAll();
			SingletonBehaviour<GameManager>.instance.StartGame();
		}
	}

	/// <summary>
	/// In multiplayer this only hides the panels and clears Escape. For a single-player game it
	/// fills in the win or fail summary. Times are shown as mm:ss from TimeSpan's Minutes and
	/// Seconds components: 125.7 s shows "02:05", and 3725 s (1 h 2 min 5 s) also shows "02:05".
	/// </summary>
	public void GameOver(bool win)
	{
		DisableAll();
		backAction = null;
		if(!multiplayerGame)
		{
			if(win)
			{
				currentMenu = panelSummary;
				summaryScore.text = SingletonBehaviour<GameManager>.instance.levelScores[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel].ToString();
				summaryBestTime.text = TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.levelTimes[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel]).Minutes.ToString("00")+":"+
										TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.levelTimes[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel]).Seconds.ToString("00");
				summaryTime.text = TimeSpan.FromSeconds(timer.guiTime).Minutes.ToString("00")+":"+
										TimeSpan.FromSeconds(timer.guiTime).Seconds.ToString("00");
				summaryTargetTime.text = TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel]).Minutes.ToString("00")+":"+
										TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel]).Seconds.ToString("00");
				// Shows the raw number, while ShowLevel zero-pads it.
				summaryLevel.text = "MISSION "+SingletonBehaviour<GameManager>.instance.currentLevel;
				// All stars are enabled, then those from index timer.score upward are turned off.
				// Example: score 2 with three stars leaves stars 0 and 1 lit.
				foreach(var star in summaryStars)
				{
					star.enabled = true;
				}
				for(int i = timer.score; i < summaryStars.Count(); ++i)
				{
					summaryStars[i].enabled = false;
				}
				panelSummary.SetActive(true);
				AnimatePanel(panelSummary);
				SingletonBehaviour<AdsManager>.instance.ShowAd(AdsManager.AdPlacement.GamePass);
			}
			else
			{
				currentMenu = panelSummaryFailed;
				summaryFailedBestTime.text = TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.levelTimes[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel]).Minutes.ToString("00")+":"+
										TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.levelTimes[SingletonBehaviour<GameManager>.instance.selectedCar][SingletonBehaviour<GameManager>.instance.currentLevel]).Seconds.ToString("00");
				summaryFailedTargetTime.text = TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel]).Minutes.ToString("00")+":"+
										TimeSpan.FromSeconds(SingletonBehaviour<GameManager>.instance.targetTimes[SingletonBehaviour<GameManager>.instance.currentLevel]).Seconds.ToString("00");
				summaryFailedLevel.text = "MISSION "+SingletonBehaviour<GameManager>.instance.currentLevel;
				panelSummaryFailed.SetActive(true);
				AnimatePanel(panelSummaryFailed);
				SingletonBehaviour<AdsManager>.instance.ShowAd(AdsManager.AdPlacement.GameOver);
			}
			// Requested after either summary. DisableAll hides the banner again on the next screen
			// change.
			SingletonBehaviour<AdsManager>.instance.ShowAd(AdsManager.AdPlacement.Banner);
		}
	}

	private void ShowLevel()
	{
		// Level 0 gets no banner here; OnGameStart shows the tutorial for it instead.
		if(SingletonBehaviour<GameManager>.instance.currentLevel == 0)
			return;
		bigLevel.transform.parent.gameObject.SetActive(true);
		// Example: level 7 shows as "LEVEL 07".
		smallLevel.text = "LEVEL " + SingletonBehaviour<GameManager>.instance.currentLevel.ToString("00");
		bigLevel.text = "LEVEL " + SingletonBehaviour<GameManager>.instance.currentLevel.ToString("00");
		// Invoke runs on scaled time, so pausing delays the hide.
		Invoke("DelayedLevelHide", 2.5f);
	}

	private void DelayedLevelHide()
	{
		bigLevel.transform.parent.gameObject.SetActive(false);
	}
	
	private void OnGameStart()
	{
		DisableAll();
		ShowLevel();
		// From here on, Escape pauses the game.
		backAction = new VoidDelegate(Pause);
		panelGame.SetActive(true);
		
		if(SingletonBehaviour<GameManager>.instance.currentLevel == 0)
		{
			panelTutorial.SetActive(true);
		}

		DisableProgressBar();
	}
	
	public void RestorePruchases()
	{
		SingletonBehaviour<ShopController>.instance.RestorePurchases();
	}

	public void VideoNotAvailable(bool continueAd = false)
	{
		// Remembers which flow opened the notice. CloseVideoNotAvailable then returns to the
		// buy-continue panel or to the unlock-level panel.
		adForContinue = continueAd;
		panelAdNotAvailable.SetActive(true);

		panelBuyContinue.SetActive(false);
		panelUnlockLevel.SetActive(false);
		backAction = new VoidDelegate(CloseVideoNotAvailable);
	}

	public void CloseVideoNotAvailable()
	{
		panelAdNotAvailable.SetActive(false);
		if(adForContinue)
		{
			backAction = new VoidDelegate(CloseBuyProtections);
			panelBuyContinue.SetActive(true);
		}
		else
		{
			backAction = new VoidDelegate(CloseUnlockLevel);
			panelUnlockLevel.SetActive(true);
		}
		// Reset so that a later notice falls back to the unlock flow unless told otherwise.
		adForContinue = false;
	}

	public void ShowMoreGames()
	{
	}

	public void CloseMoreGames()
	{
	}

	public void SharingReplay()
	{
	}

	public void ShowReplay()
	{
	}

	public void ShowContinue()
	{
		backAction = null;
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.SoundOff();
		// Gameplay freezes and the vehicle goes silent until ResumeFromContinue restores timeScale
		// 1 and sound.
		Time.timeScale = 0f;
		// The label shows "unlimited" when the mode count is -1 or a protection was bought;
		// otherwise it shows the count.
		protectionsFromGameModeLabel.text = SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode == -1 || SingletonBehaviour<GameManager>.instance.crashProtectionBought ? "unlimited" : SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode.ToString();
		panelGame.SetActive(false);
		// With a count of 0, the video offer opens instead of the continue panel.
		if(SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode == 0)
		{
			panelVideoAddProtection.SetActive(true);
		}
		else
		{
			panelContinue.SetActive(true);
			AnimatePanel(panelContinue);
		}
	}

	public void CancelContinue()
	{
		SingletonBehaviour<GameManager>.instance.GameOver(false);
	}

	public void UseContinue()
	{
		// Baby mode always continues for free. Otherwise one remaining mode protection is spent
		// and saved under "ProtectionFromMode" plus the mode name; for example, a count of 3
		// becomes 2. With none left, a bought protection continues for free, and otherwise the
		// purchase flow starts.
		if(SingletonBehaviour<GameManager>.instance.selectedMode == GameManager.GameModes.baby)
		{
			SingletonBehaviour<GameManager>.instance.ResumeFromContinue();
			return;
		}
		if(SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode > 0)
		{
			SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode--;
			UnityEngine.PlayerPrefs.SetInt("ProtectionFromMode" + SingletonBehaviour<GameManager>.instance.selectedMode, SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode);
			SingletonBehaviour<GameManager>.instance.ResumeFromContinue();
		}
		else
		{
			if(SingletonBehaviour<GameManager>.instance.crashProtectionBought)
			{
				SingletonBehaviour<GameManager>.instance.ResumeFromContinue();
				return;
			}
			ShowBuyProtections();
		}
	}
	
	private void ShowBuyProtections()
	{
		// On success the continue prompt is rebuilt, then the item goes to ConsumeProduct. On
		// failure the panels stay as they are.
		IAP.purchaseNonconsumableProduct (PluginsConfiguration.shopProductsIOS [PluginsConfiguration.ShopItems.protection], (bool succes, string s) => {
			if(succes)
			{
				DisableAll();
				ShowContinue();
				SingletonBehaviour<ShopController>.instance.ConsumeProduct(PluginsConfiguration.ShopItems.protection);
			}
		});
	}

	public void CloseBuyProtections()
	{
		backAction = null;
		panelBuyContinue.SetActive(false);
		panelVideoAddProtection.SetActive(false);
		// Makes the same choice as ShowContinue: the video offer when mode protections are 0,
		// otherwise the continue panel.
		if( SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode == 0)
		{
			panelVideoAddProtection.SetActive(true);
		}
		else
		{
			panelContinue.SetActive(true);
			AnimatePanel(panelContinue);
		}
	}

	bool adForContinue = false;

	public void ShowAdForContinue()
	{
	}

	public void ResumeFromContinue()
	{
		// Runs on GameManager.OnResumeFromContinue. The vehicle is stopped before its own resume
		// call.
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.Stop();
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.ResumeFromContinue();
		Time.timeScale = 1f;
		panelContinue.SetActive(false);
		panelVideoAddProtection.SetActive(false);
		panelBuyContinue.SetActive(false);
		panelGame.SetActive(true);
		SingletonBehaviour<VehicleManager>.instance.currentVehicle.SoundOn();
		backAction = new VoidDelegate(Pause);
	}
	
	public void OpenHelp()
	{
		backAction = new VoidDelegate(CloseHelp);
		panelPause.SetActive(false);
		// Help always opens at the first page, over the pause menu.
		helpIdx = 0;
		panelsHelp[helpIdx].SetActive(true);
		AnimatePanel(panelsHelp[helpIdx]);
	}
	
	public void HelpNextPage()
	{
		panelsHelp[helpIdx].SetActive(false);
		// Both directions wrap. Example: with 3 pages, next from index 2 goes to 0, and previous
		// from 0 goes to 2.
		helpIdx = helpIdx == panelsHelp.Length-1 ? 0 : helpIdx + 1;
		panelsHelp[helpIdx].SetActive(true);
		AnimatePanel(panelsHelp[helpIdx]);
	}
	
	public void HelpPreviousPage()
	{
		panelsHelp[helpIdx].SetActive(false);
		helpIdx = helpIdx == 0 ? panelsHelp.Length-1 : helpIdx - 1;
		panelsHelp[helpIdx].SetActive(true);
		AnimatePanel(panelsHelp[helpIdx]);
	}
	
	public void CloseHelp()
	{
		panelsHelp[helpIdx].SetActive(false);
		panelPause.SetActive(true);
		AnimatePanel(panelPause);
		backAction = new VoidDelegate(Resume);
	}

	public void SensitivityUp()
	{
		// These bounds checks keep sensitivity between 0 and 10 inclusive.
		if(SingletonBehaviour<GameManager>.instance.settings.sensitivity < 10)
		{
			SingletonBehaviour<GameManager>.instance.settings.sensitivity++;
			UpdateSensitivityGrid();
		}
	}
	
	public void SensitivityDown()
	{
		if(SingletonBehaviour<GameManager>.instance.settings.sensitivity > 0)
		{
			SingletonBehaviour<GameManager>.instance.settings.sensitivity--;
			UpdateSensitivityGrid();
		}
	}
	
	private void UpdateSensitivityGrid()
	{
	}

	#region ShopRanking
	public UISprite toughnessBar;
	
	public UILabel protectionsFromGameModeLabel;
	public UILabel[] worldRanks;

	#endregion
	#endregion
	#region ProgressBar
	public GameObject progressBar;
	public UISprite progressBarValue;
	public UILabel parkingSpeedLabel;
	public UILabel parkingEngineWarning;
	public UILabel parkingAcc;


	public void UpdateProgressBar(float level, float currentSpeed, bool engineOn)
	{
		progressBar.SetActive(true);
		progressBarValue.fillAmount = level;
		// level is a 0–1 fraction. fillAmount uses it directly and the label truncates the
		// percentage; for example, 0.678 shows "67%".
		parkingAcc.text = ((int)(level*100)).ToString() + "%";
		if(engineOn)
			parkingEngineWarning.enabled = true;
		else
			parkingEngineWarning.enabled = false;
	}

	public void DisableProgressBar()
	{
		progressBar.SetActive(false);
	}
	#endregion
	#region Leaderboards

	public void UpdateRank(int rank)
	{
		foreach(UILabel o in worldRanks)
		{
			// Every label in worldRanks gets the same rank.
			o.text = rank.ToString();
		}
	}
	
	public void OpenLeaderboards()
	{
	}

	public void SelectMultiplayerGame()
	{
	}
	
	#endregion
	#region ShopCallbacks
	private void OnDialogClose(MNDialogResult e) 
	{
		switch(e) 
		{
		// YES buys the item held in product, while NO only logs.
		case MNDialogResult.YES:
			BuyProduct();
			break;
		case MNDialogResult.NO:
			Debug.Log("Nobuttonpressed");
			break;
		}
	}

	private void BuyProduct()
	{
		// Uses the shopProductsAndroid id. Only unlockLevel is bought as consumable.
		if(product == PluginsConfiguration.ShopItems.unlockLevel)
			IAP.purchaseConsumableProduct(PluginsConfiguration.shopProductsAndroid[product], OnPurchaseCompleted);
		else
			IAP.purchaseNonconsumableProduct(PluginsConfiguration.shopProductsAndroid[product], OnPurchaseCompleted);
	}

	private void OnPurchaseCompleted(bool succeded, string sproduct)
	{
		// On success, the stored product, not the returned id string, is passed to ConsumeProduct.
		if(succeded)
			SingletonBehaviour<ShopController>.instance.ConsumeProduct(product);
	}
	#endregion
}
