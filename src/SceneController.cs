/*
 * Persistent singleton that runs the game's shell: it restores settings and progress from
 * PlayerPrefs, drives the rate and consent dialogs, controls Appodeal banner and interstitial ads,
 * and moves between the Menu, Levels and Game scenes. Start loads the 75 level assets once, keeps
 * the first instance alive across scenes and calls Initialize on it. Initialize rebinds tagged
 * scene objects and recolors them with the stored background color. LoadScene starts a fade, then
 * runs coroutines that wait for the new scene, find its tagged controller and hand it the shared
 * static level, star and completion arrays. Progress reaches disk through Save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneController : MonoBehaviour {
	 
	private ConsentController consentController;
	private RateGameController rateGameController;
	private bool neverShowRate;

	/// <summary>
	/// 99 means the countdown has not been read this session. Initialize replaces it with the
	/// stored count and decrements it once, and at zero or below the rate prompt opens.
	/// </summary>
	static int showRateValue = 99;
	/// <summary>
	/// Whether ads are enabled. setAdFree persists it under the levelDone_last key.
	/// </summary>
	static bool ad = true;
	public static bool consentValue = false;
	/// <summary>
	/// Counts ShowInterstitial calls since the last interstitial; an ad is scheduled once it
	/// reaches levelDoneMax.
	/// </summary>
	public static int levelDoneCounter = 0;
	public const int levelDoneMax = 3;
	public static AudioController audioController;
	public static AudioClip click;
	public static AudioSource audioSource;
	public static bool soundMute = false;
	public static Color32 BGColor;
	/// <summary>
	/// Per-level flags for 75 levels, shared by reference with LevelsBuilder and persisted as
	/// hasStar_i and levelDone_i strings.
	/// </summary>
	public static bool[] hasStar = new bool[75];
	public static bool[] levelDone = new bool[75];
	public static int levelIndex;
	public static Level[] levels = new Level[75];
	const string noAdsId = "no_ads";
	public static bool noAds = false;
	
	public static SceneController instance = null;
	GameController gameController;
	LevelsBuilder levelsBuilder;
	TMPro.TextMeshProUGUI levelText;
	/// <summary>
	/// Set once a Levels build has started, so repeated Levels loads do not start a second builder
	/// coroutine. Any other scene clears it.
	/// </summary>
	private static bool levelBuilt = false;
	// Use this for initialization
	void Start () {
		// Level assets are named "level 0" to "level 74"; a missing one leaves a null slot.
		for (int i = 0;i < levels.Length;i++){
			Level l = Resources.Load<Level>("level " + i);
			if (l != null){levels[i]=l;}
		}
        // A second copy arriving with a scene is destroyed, but Initialize still runs on the kept
        // instance so it binds to the new scene's objects.
        if (instance != null){
            Destroy(gameObject);
        }else{
            instance = this;
        }
        DontDestroyOnLoad(gameObject);

		instance.Initialize();
	}
	public void ShowRateGame(){
		if (rateGameController == null){
			rateGameController = GameObject.FindGameObjectWithTag("RateGame").GetComponent<RateGameController>();
		}
		if (rateGameController != null){
		rateGameController.FadeOut();
		}
	}
	
	/// <summary>
	/// Stored as a string so Initialize can bool.Parse it on later launches.
	/// </summary>
	public void NeverShowRate(){
		neverShowRate = true;
		PlayerPrefs.SetString("neverShowRate",neverShowRate.ToString());
		rateGameController.FadeIn();
	}
	public void Rate(){
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.drataren.fillit");
		NeverShowRate();
		rateGameController.FadeIn();
	}
	public void LaterShowRate(){
		rateGameController.FadeIn();
		// Resets the countdown. Because 3 is not 99, nothing is decremented until the next launch,
		// which reads 3 and counts down from there.
		showRateValue = 3;
		PlayerPrefs.SetInt("showRateValue",showRateValue);
	}
	public void ShowConsent(){
		if (consentController == null){
		consentController = GameObject.FindGameObjectWithTag("ConsentObject").GetComponent<ConsentController>();
		}
		if (consentController != null) {consentController.FadeOut();}
	}
	/// <summary>
	/// With true, the stored flag wins, and true is written only when none exists. With false, ads
	/// are switched off and persisted, and Appodeal's interstitial and banner are destroyed.
	/// </summary>
	public void setAdFree(bool ad = true){
			if (ad){
				if (PlayerPrefs.HasKey("levelDone_last")){
					SceneController.ad = bool.Parse(PlayerPrefs.GetString("levelDone_last"));
			
				}else {
					PlayerPrefs.SetString("levelDone_last",ad.ToString());
					SceneController.ad = ad;
				}
			} else {
				PlayerPrefs.SetString("levelDone_last",ad.ToString());
				SceneController.ad = ad;
				Debug.Log("appodeal is false and we disabled appodeal ads");
				AppodealAds.Unity.Api.Appodeal.destroy(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL | AppodealAds.Unity.Api.Appodeal.BANNER);
			}
	}
	void Initialize(){
		if (PlayerPrefs.HasKey("neverShowRate")){
			neverShowRate = bool.Parse(PlayerPrefs.GetString("neverShowRate"));
		}else {
			neverShowRate = false;
			PlayerPrefs.SetString("neverShowRate",neverShowRate.ToString());
		}
		// Decrements once per launch. With no stored value it starts at 3 and saves 2, the next
		// launch saves 1, and the third launch saves 0 and opens the prompt. Later calls in the
		// same session skip this because the static is no longer 99.
		if (!neverShowRate && showRateValue == 99){
			Debug.Log("Show rate is " + showRateValue + "  NeverShowRat is " + neverShowRate.ToString());
			if (PlayerPrefs.HasKey("showRateValue")){
				showRateValue = PlayerPrefs.GetInt("showRateValue");
			}else {
				showRateValue = 3;
				PlayerPrefs.SetInt("showRateValue",showRateValue);
			}
			showRateValue--;
			PlayerPrefs.SetInt("showRateValue",showRateValue);
		}
		Debug.Log("Show rate is " + showRateValue + "   NeverShowRat is " + neverShowRate.ToString());
		if (showRateValue <= 0 && !neverShowRate){
			ShowRateGame();
		}
		if (PlayerPrefs.HasKey("BGColor")){
			BGColor = PlayerPrefsX.GetColor("BGColor");
		}else{
			BGColor = new Color32(66,66,66,255);
			PlayerPrefsX.SetColor("BGColor",BGColor);
		}

		rateGameController = GameObject.FindGameObjectWithTag("RateGame").GetComponent<RateGameController>();
		if (rateGameController != null){
			rateGameController.SetColor(BGColor);
		}
		consentController = GameObject.FindGameObjectWithTag("ConsentObject").GetComponent<ConsentController>();
		if (consentController != null){
			consentController.SetColor(BGColor);
		}
		// Called with its default true, so here it only loads the stored ad flag.
		setAdFree();
		if (ad){
			// With no stored consent the consent dialog opens. Once it has been answered, later
			// launches initialize ads directly with the stored answer.
			if (!PlayerPrefs.HasKey("consentValue")){
				if (consentController != null) {consentController.FadeOut();}
			}else{
				setAd(bool.Parse(PlayerPrefs.GetString("consentValue")));
			}
		}
		levelBuilt = false;
		Debug.Log("Initialize");
		audioController = transform.GetChild(0).GetComponent<AudioController>();
		if (audioSource == null){
			audioSource = gameObject.GetComponent<AudioSource>();
		}
		if (PlayerPrefs.HasKey("soundMute")){
			audioSource.mute = bool.Parse(PlayerPrefs.GetString("musicMute"));
			soundMute = bool.Parse(PlayerPrefs.GetString("soundMute"));
		}else {
			soundMute = false;
			audioSource.mute = false;
			PlayerPrefs.SetString("musicMute",false.ToString());
			PlayerPrefs.SetString("soundMute",false.ToString());
			PlayerPrefs.Save();
		}
		


		levelText = GameObject.FindGameObjectWithTag("LevelIndexText").GetComponent<TMPro.TextMeshProUGUI>();
		GameObject.FindGameObjectWithTag("Canvas").GetComponent<UIScaler>().ChangeColor(BGColor);
		
		if (PlayerPrefs.HasKey("levelIndex")){
			levelIndex = PlayerPrefs.GetInt("levelIndex");
		}else{
			PlayerPrefs.SetInt("levelIndex",0);
			PlayerPrefs.Save();
			levelIndex = 0;
		}

		// levelDone_0 is taken as proof that all 75 hasStar and levelDone keys exist. Without it,
		// every flag is reset to false and written.
		if (PlayerPrefs.HasKey("levelDone_0")){
			for (int i = 0;i < levelDone.Length;i++){
				hasStar[i] = bool.Parse(PlayerPrefs.GetString("hasStar_" + i));
				levelDone[i] = bool.Parse(PlayerPrefs.GetString("levelDone_" + i));
			}
		}else {
			Debug.Log("deleting all data cause it hasn't levelDone_0");
			for (int i = 0;i < levelDone.Length;i++){
				hasStar[i] = false;
				levelDone[i] = false;
				PlayerPrefs.SetString("hasStar_" + i, false.ToString());
				PlayerPrefs.SetString("levelDone_" + i,false.ToString());
			}
			PlayerPrefs.Save();
		}

		// Picks the first unfinished level; if every level is done, the loaded levelIndex is kept.
		for (int i = 0;i < levelDone.Length;i++){
			if(!levelDone[i]){
				levelIndex = i;
				break;
			}
		}
		if (levelIndex == levels.Length){
			levelIndex = levels.Length-1;
		}
		// Shown one-based, so index 0 displays as 1.
		levelText.text = (levelIndex + 1).ToString();
	}
	/// <summary>
	/// Reports false through the callback when the request returns an error, and true otherwise.
	/// </summary>
	IEnumerator CheckInternetConnection(Action<bool> internet){
    
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null) {
            internet(false);
        } else {
            internet(true);
        }
 
    }
	/// <summary>
	/// Passes the consent answer to Appodeal's initialize, persists it and tries to show the
	/// banner.
	/// </summary>
	public void setAd(bool consentValue){
		AppodealAds.Unity.Api.Appodeal.initialize("YOUR_APPODEAL_APP_KEY",AppodealAds.Unity.Api.Appodeal.INTERSTITIAL | AppodealAds.Unity.Api.Appodeal.BANNER, consentValue);
		PlayerPrefs.SetString("consentValue",consentValue.ToString());
		PlayerPrefs.Save();
		ShowBanner();
	}
	bool hideBanner;
	public void ShowBanner(){
		hideBanner = false;
		// The top banner appears only when ads are on and a banner is already loaded.
		if (ad && AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.BANNER)){
         AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.BANNER_TOP);
        }
	}
	public void HideBanner(){
		AppodealAds.Unity.Api.Appodeal.hide(AppodealAds.Unity.Api.Appodeal.BANNER);
		hideBanner = true;
	}
	public void ShowInterstitial(){
		if (ad){
			levelDoneCounter++;
			// The counter resets only when an ad is actually scheduled. An ad comes on the third
			// call, or on the first later call once an interstitial is loaded.
			if (AppodealAds.Unity.Api.Appodeal.isLoaded(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL) && levelDoneCounter >= levelDoneMax ){
				StartCoroutine(WaitForInterstitial());
				levelDoneCounter = 0;
			 } 
		}
	}
	/// <summary>
	/// Every scene except Game tries to show the banner, while Game hides it once its controller is
	/// found. A level of -1 means the stored levelIndex.
	/// </summary>
	public void LoadScene(string name,int level = -1){
		Initiate.Fade(name, BGColor, 4.5f);
		StartCoroutine(WaitForBG());
		if (name == "Game"){
			StartCoroutine(WaitForGameController(level));
		}else {
			ShowBanner();
		}
		if (name == "Levels"){
			int levelIndex = -1;
			// After a game, the page of the level just played is shown; otherwise -1 falls back to
			// the stored index.
			if (gameController != null){levelIndex = gameController.levelIndex;}
			if (!levelBuilt){
				StartCoroutine(WaitForLevelsBuilder(levelIndex));
				levelBuilt = true;
			}
		} else {
			levelBuilt = false;
		}
	}
	public void RestartLevel(){
		gameController.RestartLevel();
	}
	/// <summary>
	/// -1 selects the static levelIndex, which the parameter shadows, hence the qualified name.
	/// </summary>
	public void LoadLevel(int levelIndex = -1){
			if (levelIndex == -1){
				gameController.LoadLevel(SceneController.levelIndex);
			}else{
				gameController.LoadLevel(levelIndex);
			}
	}
	/// <summary>
	/// Writes all star and completion flags plus the given index in one pass and flushes them with
	/// PlayerPrefs.Save.
	/// </summary>
	public void Save(int levelIndex){
		Debug.Log("We are saving all game data");
		for (int i = 0;i < levelDone.Length;i++){
			PlayerPrefs.SetString("hasStar_" + i,hasStar[i].ToString());
			PlayerPrefs.SetString("levelDone_" + i,levelDone[i].ToString());
		}
		PlayerPrefs.SetInt("levelIndex",levelIndex);
		SceneController.levelIndex = levelIndex;
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Passing false leaves the setting unchanged and only refreshes the icon and the stored value.
	/// </summary>
	public void ChangeSound(Image image,bool changeSound = true){
		if (changeSound){
			soundMute = !soundMute;
		}
		audioController.ChangeSpriteSound(image,soundMute);
		PlayerPrefs.SetString("soundMute",soundMute.ToString());
		PlayerPrefs.Save();

	}
	public void ChangeMusic(Image image,bool changeMusic = true){
		if (changeMusic){
			audioSource.mute = !audioSource.mute;
		}
		audioController.ChangeSpriteMusic(image, audioSource.mute);
		PlayerPrefs.SetString("musicMute",audioSource.mute.ToString());
		PlayerPrefs.Save();
	}

	public void PlaySound(){
		if(soundMute == false){
			if (audioController == null){
				audioController = transform.GetChild(0).GetComponent<AudioController>();
			}
			audioController.PlaySound();
		}
	}
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Polls until Initiate reports the scene loaded, waits one more frame, then polls for the
	/// tagged Canvas. Clearing colorChanged here lets ChangeBGColor accept a new color once the new
	/// scene exists.
	/// </summary>
	IEnumerator WaitForBG(){
		while (!Initiate.IsSceneLoaded()){
			yield return null;
		}
		yield return null;
		
		GameObject canvas = null;
		while (canvas == null){
			canvas = GameObject.FindGameObjectWithTag("Canvas");
			yield return null;
		}
		colorChanged = false;
		canvas.GetComponent<UIScaler>().ChangeColor(BGColor);
	}
	/// <summary>
	/// Uses the same wait as WaitForBG, then gives the GameController this instance and the shared
	/// levels before loading the level.
	/// </summary>
	IEnumerator WaitForGameController(int level = -1){
		while (!Initiate.IsSceneLoaded()){
			yield return null;
		}
		yield return null;
		GameObject gm = null;
		while (gm == null){
			gm = GameObject.FindGameObjectWithTag("GameController");
			yield return null;
		}

		gameController = gm.GetComponent<GameController>();
		gameController.sceneController = this;
		gameController.sceneBuilder.levels = levels;
		LoadLevel(level);
		HideBanner();
		Debug.Log("Banner Hided");
	}
	/// <summary>
	/// Opens the page that holds the level, at 25 levels per page, so index 37 gives page 1.
	/// </summary>
	IEnumerator WaitForLevelsBuilder(int levelIndex){
		while (!Initiate.IsSceneLoaded()){
			yield return null;
		}
		yield return null;
		GameObject lb = null;
		while (lb == null){
			lb = GameObject.FindGameObjectWithTag("LevelsBuilder");
			yield return null;
		}

		levelsBuilder = lb.GetComponent<LevelsBuilder>();
		levelsBuilder.sceneController = this;
		levelsBuilder.levels = levels;
		levelsBuilder.hasStar = hasStar;
		levelsBuilder.levelDone = levelDone;
		if (levelIndex == -1){
			levelsBuilder.BuildLevels(SceneController.levelIndex / 25);
		}else{
			levelsBuilder.BuildLevels(levelIndex / 25);
		}
		ShowBanner();
		Debug.Log("Banner Shown");
	}
	bool colorChanged;
	/// <summary>
	/// colorChanged lets only one change through per scene load; the color is applied by reloading
	/// Menu and is also stored.
	/// </summary>
	public void ChangeBGColor(Color32 color){
		if (!colorChanged){
			BGColor = color;
			LoadScene("Menu",-1);
			PlayerPrefsX.SetColor("BGColor",color);
			colorChanged = true;
			Debug.Log("changed to true " + colorChanged);
		}
		
	}
	/// <summary>
	/// Retries the banner after 5 seconds unless HideBanner was called in the meantime.
	/// </summary>
	IEnumerator WaitForBanner(){
		yield return new WaitForSeconds(5);
		if (!hideBanner){
			ShowBanner();
		}
		
	}
	/// <summary>
	/// Delays the interstitial by one second after ShowInterstitial schedules it.
	/// </summary>
	IEnumerator WaitForInterstitial(){
		yield return new WaitForSeconds(1);
		AppodealAds.Unity.Api.Appodeal.show(AppodealAds.Unity.Api.Appodeal.INTERSTITIAL);
	}
}
