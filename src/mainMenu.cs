/*
 * Runs the main menu scene with immediate-mode GUI. A string state in showMenu picks which screen
 * OnGUI draws each frame, and the options, track-selection and race-option screens share one
 * window drawn by DoMyWindow, keyed by window ID. Player choices go into the static DATA holder
 * and are saved with PlayerPrefs, while the garage swaps a preview car model in and out at
 * spawnPoint. setGrid and randomizeGrid fill the level-load script's AI driver list with every car
 * except the player's and shuffle it, so they need driverNames built first. Start also rolls at
 * random whether to show a banner panel or an ad, and the banner hides the menu until closeBanner
 * restores the main screen.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class mainMenu : MonoBehaviour {
		/// <summary>
		/// Awake turns camMain on and camGarage off; entering the garage swaps them, and both ways
		/// out of the garage swap them back.
		/// </summary>
		public Camera camMain;
	public Camera camGarage;
	public Texture btn_race;
	public Texture btn_garage;
	public Texture btn_options;
	public Texture btn_exit;
	public Texture btn_next;
	public Texture btn_back;
	public Texture trackPic1;
	public Texture trackPic2;
	public Texture trackPic3;
	public Texture trackPic4;
	public Texture trackPic5;
	public Texture trackPic6;
	public GUISkin menuSkin;
	public Transform spawnPoint;
	public GameObject currCar;
	/// <summary>
	/// Indexed by car number minus one, so driverNames[k-1] belongs to car k in setGrid, whichever
	/// grid slot that car ends up in.
	/// </summary>
	private string[] driverNames;
	private string[] trackNames;
	/// <summary>
	/// Parallel to trackNames: index trackSelector-1 gives the name, the unlock price and the
	/// trackOwnage entry of the same track.
	/// </summary>
	private int[] trackPrices;
	/// <summary>
	/// One-based car number browsed in the garage, wrapping within 1..10; it becomes the player's
	/// car only when "select this car" copies it to DATA.selectedCar.
	/// </summary>
	private int carSelector;
	/// <summary>
	/// One-based track number, clamped to 1..trackNames.Length (1..6) by the arrows; the race loads
	/// the scene named "rt" plus this number.
	/// </summary>
	private int trackSelector;
	public IRDSLevelLoadVariables levelScript;
	private int optLaps;
	private int optDifficulty;
	private int optGridPos;
	private bool optAutoDrive;
	private string playerName;
	/// <summary>
	/// Screen state read by OnGUI: "main", "garage", "options", "selectTrack" or "raceOptions". The
	/// value "disabled", set by showBanner, matches none of these, so no menu is drawn while the
	/// banner panel is up.
	/// </summary>
	private string showMenu;
	/// <summary>
	/// Shared by all three GUI windows, so options, track selection and race options appear in the
	/// same rectangle.
	/// </summary>
	private Rect windowRect;
	public GameObject pnlBanner;
	/// <summary>
	/// Random roll from 0 to 99 made in Start that decides which ad, if any, is shown.
	/// </summary>
	public int range;
	public Dictionary<string, object> vgOptions = new Dictionary<string, object>();
	
	public void Awake(){
		// Integer division gives a margin of one eighth and a size of three quarters; at 1280x720
		// the rect is (160, 90, 960, 540).
		windowRect = new Rect(Screen.width/8, Screen.height/8, Screen.width/4*3, Screen.height/4*3);
		camMain.enabled = true;
		camGarage.enabled = false;
	}
	
	public void Start(){
		// On a first run the menu opens on the options screen, where the player can set a name and
		// steering before racing.
		if (DATA.firstRun == true){
			showMenu = "options";
			DATA.firstRun = false;
		}else{
			showMenu = "main";
		}
		playerName = DATA.playerName;
		carSelector = DATA.selectedCar;
		trackSelector = 1;
		spawnCar(DATA.selectedCar);
		optLaps = 5;
		optDifficulty = 1;
		// Nine is the largest value the opponents arrows allow, and it matches the nine cars
		// setGrid assigns.
		DATA.levelOpponents = 9;
		optGridPos = 0;
		optAutoDrive = false;
		driverNames = new string[10];
		driverNames[0] = "D. Ironhead";
		driverNames[1] = "D. Junior";
		driverNames[2] = "J. Kid";
		driverNames[3] = "B. Texas";
		driverNames[4] = "R. King";
		driverNames[5] = "M. Kenny";
		driverNames[6] = "T. Smoke";
		driverNames[7] = "H. Rodriguez";
		driverNames[8] = "M. Robinson";
		driverNames[9] = "R. Bobby";
		trackNames = new string[6];
		trackNames[0] = "1/2 mile Oval";
		trackNames[1] = "1/2 mile Oval Night";
		trackNames[2] = "1/2 mile Dog Leg";
		trackNames[3] = "1/2 mile Dog Leg Night";
		trackNames[4] = "1/4 mile D Oval";
		trackNames[5] = "1/4 mile D Oval Night";
		trackPrices = new int[6];
		trackPrices[0] = 3100;
		trackPrices[1] = 3500;
		trackPrices[2] = 3000;
		trackPrices[3] = 3000;
		trackPrices[4] = 2500;
		trackPrices[5] = 3000;
		// Must come after driverNames is filled, since setGrid reads it by car number.
		setGrid();
		
		// At a screen width of 1280 this gives 32-point text for labels, text fields and buttons.
		menuSkin.label.fontSize = Screen.width/40;
		menuSkin.textField.fontSize = Screen.width/40;
		menuSkin.button.fontSize = Screen.width/40;
		
		// optMusic is 1 for on and 2 for off.
		if (DATA.optMusic == 1)
		audio.Play();		
		
		//Vungle
		vgOptions["incentivized"] = false;
		// Random.Range with int arguments excludes the upper bound, so range runs 0..99. Above 65
		// with the saved "adDisplayed" counter under 2 shows the banner and counts it; 56..65
		// shows the banner without counting. Once the counter reaches 2, 66..85 shows an
		// interstitial and 86..99 plays a video ad. 0..55 shows nothing. For example, range 70
		// with counter 2 skips the first branch and shows the interstitial.
		range = Random.Range(0,100);
				
		if ( range > 65 && PlayerPrefs.GetInt("adDisplayed") < 2 ){
			showBanner();
			PlayerPrefs.SetInt("adDisplayed", PlayerPrefs.GetInt("adDisplayed")+1);
		}else if ( range > 55 && range <= 65 ){
			showBanner();
		}else if ( range > 65 && range <= 85 ){
			AppLovin.ShowInterstitial();
		}else if ( range > 85 ){
			Vungle.playAdWithOptions(vgOptions);
		}
				
		// Preloads an interstitial so a later call has one ready; this is skipped if one is
		// already loaded.
		if (!AppLovin.HasPreloadedInterstitial())
		AppLovin.PreloadInterstitial();
			
		Input.gyro.enabled = true;
	}
	
	/// <summary>
	/// Draws the body of one of three windows, chosen by the ID that OnGUI passes to GUI.Window: 0
	/// for options, 1 for track selection, 2 for race options. Options-screen settings are saved to
	/// PlayerPrefs as soon as a button changes them. The player name is the exception: the back
	/// button in OnGUI saves it.
	/// </summary>
	public void DoMyWindow (int windowID) {
		if (windowID == 0){//options
			GUILayout.Space(Screen.height/30);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Options");
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.Label("Player Name", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/14));
			GUILayout.FlexibleSpace();
			// The text field caps input at 25 characters; the edited name reaches DATA and
			// PlayerPrefs only when the options back button is pressed.
			playerName = GUILayout.TextField(playerName, 25, GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/14));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/20);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Steering mode", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/10));
			GUILayout.FlexibleSpace();
			// The back arrow cycles steering modes 1 to 3 to 2 to 1, and the next arrow cycles the
			// other way. Any value other than 1 or 2 is treated as 3, both here and in the label.
			if (GUILayout.Button(btn_back, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				if(DATA.optSteerMode == 1){
					DATA.optSteerMode = 3;
					PlayerPrefs.SetInt("optSteerMode", 3);
				}else if(DATA.optSteerMode == 2){
					DATA.optSteerMode = 1;
					PlayerPrefs.SetInt("optSteerMode", 1);
				}else{
					DATA.optSteerMode = 2;
					PlayerPrefs.SetInt("optSteerMode", 2);
				}
			}
			GUILayout.FlexibleSpace();
			if (DATA.optSteerMode == 1)
			GUILayout.Label("by tilt", GUILayout.Width(Screen.width/5), GUILayout.Height (Screen.height/10));
			else if (DATA.optSteerMode == 2)
			GUILayout.Label("by touch", GUILayout.Width(Screen.width/5), GUILayout.Height (Screen.height/10));
			else
			GUILayout.Label("virtual wheel", GUILayout.Width(Screen.width/5), GUILayout.Height (Screen.height/10));
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(btn_next, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				if(DATA.optSteerMode == 1){
					DATA.optSteerMode = 2;
					PlayerPrefs.SetInt("optSteerMode", 2);
				}else if(DATA.optSteerMode == 2){
					DATA.optSteerMode = 3;
					PlayerPrefs.SetInt("optSteerMode", 3);
				}else{
					DATA.optSteerMode = 1;
					PlayerPrefs.SetInt("optSteerMode", 1);
				}
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/20);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Steering position", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/10));
			GUILayout.FlexibleSpace();
			// Steering position toggles between 1 (right) and 2 (left); any other value is labeled
			// left and neither arrow changes it.
			if (GUILayout.Button(btn_back, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				if(DATA.optSteerPos == 1){
					DATA.optSteerPos = 2;
					PlayerPrefs.SetInt("optSteerPos", 2);
				}else if(DATA.optSteerPos == 2){
					DATA.optSteerPos = 1;
					PlayerPrefs.SetInt("optSteerPos", 1);
				}
			}
			GUILayout.FlexibleSpace();
			if (DATA.optSteerPos == 1)
			GUILayout.Label("right", GUILayout.Width(Screen.width/5), GUILayout.Height (Screen.height/10));
			else GUILayout.Label("left", GUILayout.Width(Screen.width/5), GUILayout.Height (Screen.height/10));
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(btn_next, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				if(DATA.optSteerPos == 1){
					DATA.optSteerPos = 2;
					PlayerPrefs.SetInt("optSteerPos", 2);
				}else if(DATA.optSteerPos == 2){
					DATA.optSteerPos = 1;
					PlayerPrefs.SetInt("optSteerPos", 1);
				}
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/20);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Music", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/10));		
			GUILayout.FlexibleSpace();
			// Music toggles between 1 and 2 and starts or stops the AudioSource immediately; both
			// arrows do the same thing.
			if (GUILayout.Button(btn_back, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				if(DATA.optMusic == 1){
					DATA.optMusic = 2;
					PlayerPrefs.SetInt("optMusic", 2);
					audio.Stop();
				}else if(DATA.optMusic == 2){
					DATA.optMusic = 1;
					PlayerPrefs.SetInt("optMusic", 1);
					audio.Play();
				}
			}	
			GUILayout.FlexibleSpace();
			if (DATA.optMusic == 1)
			GUILayout.Label("on", GUILayout.Width(Screen.width/5), GUILayout.Height (Screen.height/10));
			else GUILayout.Label("off", GUILayout.Width(Screen.width/5), GUILayout.Height (Screen.height/10));
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(btn_next, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				if(DATA.optMusic == 1){
					DATA.optMusic = 2;
					PlayerPrefs.SetInt("optMusic", 2);
					audio.Stop();
				}else if(DATA.optMusic == 2){
					DATA.optMusic = 1;
					PlayerPrefs.SetInt("optMusic", 1);
					audio.Play();
				}
			}	
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
		}
		if (windowID == 1){
			GUILayout.Space(Screen.height/30);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// trackSelector is one-based, hence the minus one on every array lookup on this
			// screen.
			GUILayout.Label(trackNames[trackSelector-1], GUILayout.Width(Screen.width/4));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/80);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Pictures are picked by track number; anything outside 1..6 falls back to the first
			// picture.
			if (trackSelector == 1)
			GUILayout.Label(trackPic1, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/4));
			else if (trackSelector == 2)
			GUILayout.Label(trackPic2, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/4));
			else if (trackSelector == 3)
			GUILayout.Label(trackPic3, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/4));
			else if (trackSelector == 4)
			GUILayout.Label(trackPic4, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/4));
			else if (trackSelector == 5)
			GUILayout.Label(trackPic5, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/4));
			else if (trackSelector == 6)
			GUILayout.Label(trackPic6, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/4));
			else GUILayout.Label(trackPic1, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/4));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/40);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// trackOwnage holds 1 for an unlocked track; any other value shows the price instead.
			if (DATA.trackOwnage[trackSelector-1] != 1)
			GUILayout.Label ("unlock price: "+trackPrices[trackSelector-1]+"$");
			else
			GUILayout.Label ("   ");//empty space														
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// The arrows clamp rather than wrap: pressing back on track 1 stays on track 1.
			if (GUILayout.Button(btn_back, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				trackSelector -= 1;
				trackSelector = Mathf.Clamp(trackSelector,1,trackNames.Length);
			}
			GUILayout.FlexibleSpace();
			// The centre button takes one of three forms: select when the track is owned, unlock
			// when cash covers the price, or an inert "Not enough money" button.
			if (DATA.trackOwnage[trackSelector-1] == 1){
				if (GUILayout.Button("SELECT THIS TRACK", GUILayout.Width(Screen.width/3), GUILayout.Height (Screen.height/10)))
				showMenu = "raceOptions";
			}else if (DATA.cash >= trackPrices[trackSelector-1]){
				if (GUILayout.Button("UNLOCK THIS TRACK", GUILayout.Width(Screen.width/3), GUILayout.Height (Screen.height/10))){
					// Cash is deducted and both cash and ownership are saved in the same click.
					// With 3500 cash, unlocking a 3100 track leaves 400, and the button becomes
					// "SELECT THIS TRACK" on the next frame.
					DATA.cash -= trackPrices[trackSelector-1];
					PlayerPrefs.SetInt("cash", DATA.cash);
					DATA.trackOwnage[trackSelector-1] = 1;
					PlayerPrefsX.SetIntArray("trackOwnage",DATA.trackOwnage);
				}
			}else{
				if (GUILayout.Button("Not enough money", GUILayout.Width(Screen.width/3), GUILayout.Height (Screen.height/10))){
				}
			}
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(btn_next, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				trackSelector += 1;
				trackSelector = Mathf.Clamp(trackSelector,1,trackNames.Length);
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		if (windowID == 2){
			GUILayout.Space(Screen.height/50);
			GUILayout.BeginHorizontal();
			GUILayout.Label("race options");
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/50);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Laps", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/10));
			if (GUILayout.Button(btn_back, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				// Laps stay within 5..50, difficulty within 1..10 and opponents within 1..9.
				// Because each step is clamped, pressing past an end leaves the value unchanged.
				optLaps -= 1;
				optLaps = Mathf.Clamp(optLaps,5,50);
			}
			GUILayout.Label(optLaps.ToString(), GUILayout.Width(Screen.width/6), GUILayout.Height(Screen.height/10));
			if (GUILayout.Button(btn_next, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				optLaps += 1;
				optLaps = Mathf.Clamp(optLaps,5,50);
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/50);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Difficulty", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/10));
			if (GUILayout.Button(btn_back, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				optDifficulty -= 1;
				optDifficulty = Mathf.Clamp(optDifficulty,1,10);
			}
			GUILayout.Label(optDifficulty.ToString(), GUILayout.Width(Screen.width/6), GUILayout.Height(Screen.height/10));
			if (GUILayout.Button(btn_next, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				optDifficulty += 1;
				optDifficulty = Mathf.Clamp(optDifficulty,1,10);
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/50);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Opponents", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/10));
			if (GUILayout.Button(btn_back, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				DATA.levelOpponents -= 1;
				DATA.levelOpponents = Mathf.Clamp(DATA.levelOpponents,1,9);
			}
			GUILayout.Label(DATA.levelOpponents.ToString(), GUILayout.Width(Screen.width/6), GUILayout.Height(Screen.height/10));
			if (GUILayout.Button(btn_next, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				DATA.levelOpponents += 1;
				DATA.levelOpponents = Mathf.Clamp(DATA.levelOpponents,1,9);
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/50);
			GUILayout.BeginHorizontal();
			GUILayout.Label("Auto Drive", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/10));
			// Auto drive is set rather than toggled: back always turns it off and next always
			// turns it on.
			if (GUILayout.Button(btn_back, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10)))
			optAutoDrive = false;
			if (optAutoDrive)
			GUILayout.Label("ON", GUILayout.Width(Screen.width/6), GUILayout.Height(Screen.height/10));
			else GUILayout.Label("OFF", GUILayout.Width(Screen.width/6), GUILayout.Height(Screen.height/10));
			if (GUILayout.Button(btn_next, GUILayout.Width(Screen.width/10), GUILayout.Height (Screen.height/10))){
				optAutoDrive = true;
			}
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Race settings are copied onto levelScript and into DATA before the "levelload" scene
			// loads; for track 3, DATA.levelToLoad becomes "rt3". The single auto-drive flag
			// drives both auto brake and auto throttle.
			if (GUILayout.Button("Start", GUILayout.Width(Screen.width/8), GUILayout.Height (Screen.height/10))){
				//start
				levelScript.numberOfAiCars = DATA.levelOpponents;
				levelScript.laps = optLaps;
				DATA.difficulty = optDifficulty;
				levelScript.autoBrake = optAutoDrive;
				levelScript.autoThrottle = optAutoDrive;
				DATA.levelAutoDrive = optAutoDrive;
				DATA.levelLaps = optLaps;
				DATA.levelToLoad = "rt"+trackSelector;
				Application.LoadLevel("levelload");
			}
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/30);
		}
	}
	
	public void OnGUI () {
		// Each branch below draws one screen for the current showMenu value. A button press
		// changes showMenu, and the new screen is drawn from the next OnGUI call.
		GUI.skin = menuSkin;
		//main
		if (showMenu == "main"){
			// The exit button sits in the top-right corner, about a tenth of the screen height in
			// size, and is drawn on each menu screen.
			if(GUI.Button(new Rect(Screen.width - Screen.height/10 - 20 , 20, Screen.height/10+5, Screen.height/10),btn_exit)){
				Application.Quit();
			}
			GUILayout.BeginArea(new Rect(0,0,Screen.width/3,Screen.height));
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(btn_race, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/15)))
			showMenu = "selectTrack";
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/15);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// Entering the garage switches to the garage camera.
			if (GUILayout.Button(btn_garage, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/15))){
				showMenu = "garage";
				camGarage.enabled = true;
				camMain.enabled = false;
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/15);
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(btn_options, GUILayout.Width(Screen.width/3), GUILayout.Height(Screen.width/15)))
			showMenu = "options";
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndArea();
		}else if (showMenu == "garage"){
			if(GUI.Button(new Rect(Screen.width - Screen.height/10 - 20 , 20, Screen.height/10+5, Screen.height/10),btn_exit))
			Application.Quit();
			// Leaving the garage without selecting discards the browsing: carSelector and the
			// preview return to DATA.selectedCar, and the grid is rebuilt.
			if(GUI.Button(new Rect(20 , 20, Screen.height/10+5, Screen.height/10),btn_back)){
				showMenu = "main";
				carSelector = DATA.selectedCar;
				spawnCar(DATA.selectedCar);
				setGrid();
				camMain.enabled = true;
				camGarage.enabled = false;
			}
			GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height/16));
			GUILayout.BeginHorizontal();
			GUILayout.Space(Screen.height/25);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(DATA.cash+"$", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/16));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			
			GUILayout.BeginArea(new Rect(0,Screen.height/3*2,Screen.width,Screen.height/3));
			//car selection
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// The price comes from the menuCar component on the spawned preview, so each preview
			// prefab needs that component. carOwnage is 0 for a locked car and 1 for an owned one.
			if(DATA.carOwnage[carSelector-1] == 0)
			GUILayout.Label("unlock price: "+((menuCar)currCar.GetComponent(typeof(menuCar))).price+"$");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button(btn_back, GUILayout.Width(Screen.width/15), GUILayout.Height(Screen.width/15))){
			// Car browsing wraps: back from car 1 goes to car 10, next from car 10 goes to car 1,
			// and each step replaces the preview model.
			if (carSelector == 1 )
				carSelector = 10;
			else
				carSelector -= 1;
			spawnCar(carSelector);
			}
			GUILayout.Space(Screen.width/15);
			
			// An ownership value other than 0 or 1 shows neither the select nor the unlock button.
			if(DATA.carOwnage[carSelector-1] == 1){
				if (GUILayout.Button("select this car", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.width/15))){
					showMenu = "main";
					// Only here does the browsed car become the player's car; setGrid then
					// rebuilds the AI list without it.
					DATA.selectedCar = carSelector;
					spawnCar(DATA.selectedCar);
					setGrid();
					camMain.enabled = true;
					camGarage.enabled = false;
				}
			}else if (DATA.carOwnage[carSelector-1] == 0){
				if (DATA.cash >= ((menuCar)currCar.GetComponent(typeof(menuCar))).price){
					if (GUILayout.Button("unlock this car", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.width/15))){
						// Follows the same pay-and-save sequence as a track unlock; the car stays
						// on screen and the button becomes "select this car" on the next frame.
						DATA.cash -= ((menuCar)currCar.GetComponent(typeof(menuCar))).price;
						PlayerPrefs.SetInt("cash", DATA.cash);
						DATA.carOwnage[carSelector-1] = 1;
						PlayerPrefsX.SetIntArray("carOwnage",DATA.carOwnage);
					}
				}else{
					if (GUILayout.Button("not enough money", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.width/15))){
					}
				}
			}
			
			GUILayout.Space(Screen.width/15);
			if (GUILayout.Button(btn_next, GUILayout.Width(Screen.width/15), GUILayout.Height(Screen.width/15))){
			if (carSelector == 10 )
				carSelector = 1;
			else
				carSelector += 1;
			spawnCar(carSelector);
			}	
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space(Screen.height/20);
			GUILayout.EndArea();
		}else if (showMenu == "options"){
			GUI.skin = menuSkin;
			if(GUI.Button(new Rect(Screen.width - Screen.height/10 - 20 , 20, Screen.height/10+5, Screen.height/10),btn_exit))
			Application.Quit();
			if(GUI.Button(new Rect(20 , 20, Screen.height/10+5, Screen.height/10),btn_back)){
				DATA.playerName = playerName;
				PlayerPrefs.SetString("playerName", playerName);
				showMenu = "main";
			}
			// GUI.Window calls DoMyWindow with ID 0, and the returned rect is stored back so the
			// shared window keeps its position.
			windowRect = GUI.Window (0, windowRect, DoMyWindow, "");
		}else if (showMenu == "selectTrack"){
			GUI.skin = menuSkin;
			if(GUI.Button(new Rect(Screen.width - Screen.height/10 - 20 , 20, Screen.height/10+5, Screen.height/10),btn_exit))
			Application.Quit();
			if(GUI.Button(new Rect(20 , 20, Screen.height/10+5, Screen.height/10),btn_back)){
			showMenu = "main";		
			}
			
			GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height/16));
			GUILayout.BeginHorizontal();
			GUILayout.Space(Screen.height/25);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(DATA.cash+"$", GUILayout.Width(Screen.width/4), GUILayout.Height(Screen.height/16));
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
			
			windowRect = GUI.Window (1, windowRect, DoMyWindow, "");
			
		}else if (showMenu == "raceOptions"){
			GUI.skin = menuSkin;
			if(GUI.Button(new Rect(Screen.width - Screen.height/10 - 20 , 20, Screen.height/10+5, Screen.height/10),btn_exit))
			Application.Quit();
			if(GUI.Button(new Rect(20 , 20, Screen.height/10+5, Screen.height/10),btn_back)){
			// Back from race options returns to track selection and keeps trackSelector.
			showMenu = "selectTrack";
			}
			windowRect = GUI.Window (2, windowRect, DoMyWindow, "");
		}
	}
	
	/// <summary>
	/// Destroys the current preview and loads the prefab named "menuCar" plus the number from
	/// Resources at spawnPoint. The cast yields null if the loaded asset is not a GameObject.
	/// </summary>
	public void spawnCar (int carNum) {
		Destroy (currCar);
		currCar = Instantiate(Resources.Load("menuCar"+carNum),spawnPoint.position,spawnPoint.rotation) as GameObject;
	}
	
	/// <summary>
	/// Assigns cars 1..10, minus the player's car, to consecutive driver slots and then shuffles
	/// them. With selectedCar 3, slots 0..8 get SC1, SC2, SC4 ... SC10, each paired with
	/// driverNames[car-1]. carsDrivers needs at least nine entries, and the player's own car is
	/// passed separately through selectedCar.
	/// </summary>
	public void setGrid (){
		levelScript.assignCarsToAIDrivers = true;
		levelScript.selectedCar = "SC"+ DATA.selectedCar;
		int carnr = 1;
		int slot = 0;
		// carnr advances on every pass but slot advances only when a car is assigned, which closes
		// the gap left by the player's car.
		while (carnr < 11){
			if (DATA.selectedCar != carnr){
				levelScript.carsDrivers[slot].car = "SC"+carnr;
				levelScript.carsDrivers[slot].driverName = driverNames[carnr-1];
				carnr ++;
				slot ++;
			}else{
				carnr ++;
			}
		}
		randomizeGrid();
	}
	
	/// <summary>
	/// The pass walks down from the last index and swaps each slot with an index at or below it
	/// from Random.Range. When size is 1 the range is 0..0, so slot 0 swaps with itself.
	/// </summary>
	public void randomizeGrid (){
		//randomize the elements
		var size = levelScript.carsDrivers.Length;
		// The shuffle covers the whole carsDrivers array, including any entries beyond the nine
		// that setGrid fills.
		for (; size>0;size--){
			var indexToMoveIntoPosition = Random.Range(0, size);
			var element = levelScript.carsDrivers[size-1];
			levelScript.carsDrivers[size-1] = levelScript.carsDrivers[indexToMoveIntoPosition];
			levelScript.carsDrivers[indexToMoveIntoPosition] = element;
		}
	}
	
	//interstitials
	public void banner () {
		// Opens a store page through Application.OpenURL, then hides the banner and returns to the
		// main screen.
		Application.OpenURL("market://details?id=com.telritro.thunderstockcars2");
		closeBanner();
	}

	/// <summary>
	/// Setting showMenu to "disabled" hides every OnGUI screen while the banner panel is visible.
	/// </summary>
	public void showBanner () {
		pnlBanner.SetActive(true);
		showMenu = "disabled";
	}
	
	public void closeBanner () {
		// Always returns to the main screen, whichever screen was showing before the banner
		// appeared.
		showMenu = "main";
		pnlBanner.SetActive(false);
	}
}
