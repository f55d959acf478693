using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;

public class MainMenuManager : MonoBehaviour
{
	/// <summary>
	/// When ticked in the inspector, Awake deletes all CryptoPlayerPrefs keys before loading, so
	/// every value falls back to the defaults set on the cars and stages.
	/// </summary>
	public bool ResetValues = false;

	/// <summary>
	/// Cars are listed in display order, and CurrentSelected and PrevSelected index into this
	/// array. Saved keys use each car's CarId, not its index, so reordering the array does not move
	/// saved data between cars.
	/// </summary>
	public CarInformation[] Cars;

	/// <summary>
	/// Each overlay is shown with the price over a locked car or stage, and moved to HideObject
	/// once that item is unlocked.
	/// </summary>
	public LockPositionCorrection carlock;
	public LockPositionCorrection stageLock;

	public tk2dTextMesh totalScoreSprite;

	public tk2dSprite Music;

	public GameObject MenuCamera;

	public Transform CarSelect;
	public Transform StageSelect;

	public Transform ShopSelect;
	public Transform LeaderBoardSelect;

	/// <summary>
	/// Player currency; every change made in this class is written back to the "TotalScore" key and
	/// shown in totalScoreSprite.
	/// </summary>
	public int TotalScore = 0;
	public int CurrentSelected = 0;
	/// <summary>
	/// Index of the car that last started sliding out; NextCar and PrevCar ignore input while that
	/// car's animation is still playing.
	/// </summary>
	private int PrevSelected = 0;

	/// <summary>
	/// Stage data is keyed by array index ("StageLock"+index, "StageMax…"+index), so reordering
	/// this array changes which saved data each stage reads.
	/// </summary>
	public StageInformation[] Stages;
	
	public int currentStageSelected = 0;
	public int prevStageSelected = 0;

	/// <summary>
	/// Set by NextStage/PrevStage and cleared by DisableStageSelect when a slide tween completes,
	/// so a second slide cannot start while one is running.
	/// </summary>
	public bool TweenRunning = false;

	public ConfirmBuy confirmPopup;
	public Transform NoMoneyPopup;
	public Transform MissionsPopup;
	public Transform OptionsPopup;
	public Transform highlightBox;
	public Transform tilt;
	public Transform touch;

	/// <summary>
	/// Off-screen local position used to hide panels instead of deactivating them, so their
	/// components keep running and can be shown again by moving them back.
	/// </summary>
	public Vector3 HideObject = new Vector3 (3000, 0, 0);
	
	//upgradable update helper
	public enum Upgradeables{None, Engine, Tire, Gas, Health, BuyCar, BuyStage};
	/// <summary>
	/// Records which purchase the confirm popup is for; ApplyUpgrade dispatches on it and then
	/// resets it to None.
	/// </summary>
	public Upgradeables UpgradeType = Upgradeables.None;
	
	public Transform PleaseWait;

	public MissionsManager missionsManager;
	public MissionsRewarding missionsReward;

	void Awake()
	{
		LeanTween.init(5);
		
		// Time scale and audio pause are global and persist across scene loads, so both are
		// restored to normal here.
		Time.timeScale = 1;
		AudioListener.pause = false;

		// The salt is set before any CryptoPlayerPrefs access in this method, so every read and
		// write below uses the same salt.
		CryptoPlayerPrefs.setSalt(5235);
		
		if(ResetValues)
			CryptoPlayerPrefs.DeleteAll();

		if(CryptoPlayerPrefs.HasKey("TotalScore"))
		{
			TotalScore = CryptoPlayerPrefs.GetInt("TotalScore");
		}
		else
		{
			// On first run the score key is created with 0 and read back, so the key exists for
			// later reads.
			CryptoPlayerPrefs.SetInt("TotalScore",0);
			TotalScore = CryptoPlayerPrefs.GetInt("TotalScore");
		}
			

		// For each car, each stat either loads its saved level or, if the key is absent, stores
		// the inspector default, so StartGame can later read all four keys. For example, a car
		// with CarId 3 uses "CarEngine3", "CarTire3", "CarRepair3" and "CarGas3".
		for(int cout = 0;cout<Cars.Length;cout++)
		{
			if(CryptoPlayerPrefs.HasKey("CarEngine" + Cars[cout].CarId.ToString()))
			{
				Cars[cout].Engine = CryptoPlayerPrefs.GetInt("CarEngine" + Cars[cout].CarId.ToString());
			}
			else
			{
				CryptoPlayerPrefs.SetInt("CarEngine" + Cars[cout].CarId.ToString(), Cars[cout].Engine);
			}

			if(CryptoPlayerPrefs.HasKey("CarTire" + Cars[cout].CarId.ToString()))
			{
				Cars[cout].Tire = CryptoPlayerPrefs.GetInt("CarTire" + Cars[cout].CarId.ToString());
			}
			else
			{
				CryptoPlayerPrefs.SetInt("CarTire" + Cars[cout].CarId.ToString(), Cars[cout].Tire);
			}

			if(CryptoPlayerPrefs.HasKey("CarRepair" + Cars[cout].CarId.ToString()))
			{
				Cars[cout].Repair = CryptoPlayerPrefs.GetInt("CarRepair" + Cars[cout].CarId.ToString());
			}
			else
			{
				CryptoPlayerPrefs.SetInt("CarRepair" + Cars[cout].CarId.ToString(), Cars[cout].Repair);
			}

			if(CryptoPlayerPrefs.HasKey("CarGas" + Cars[cout].CarId.ToString()))
			{
				Cars[cout].Gas = CryptoPlayerPrefs.GetInt("CarGas" + Cars[cout].CarId.ToString());
			}
			else
			{
				CryptoPlayerPrefs.SetInt("CarGas" + Cars[cout].CarId.ToString(), Cars[cout].Gas);
			}
			
			// Only the presence of the key matters; any stored value unlocks the car. Owned cars
			// are reported to missions again on every load, with exact set to false.
			if(CryptoPlayerPrefs.HasKey("CarLock" + Cars[cout].CarId.ToString()))
			{
				Cars[cout].CarLocked = false;
				DoMission(MissionActions.BuyCarNo, MissionGoals.Car, Cars[cout].CarId, false);
			}
			
			// "PlayCar" holds the CarId written by StartGame, so the menu reopens on the last
			// played car; if no car matches, CurrentSelected stays 0.
			if(PlayerPrefs.HasKey("PlayCar") && Cars[cout].CarId == PlayerPrefs.GetInt("PlayCar"))
				CurrentSelected = cout;
		}
		
		for(int cout=0;cout<Stages.Length;cout++)
		{
			// Only the presence of the key matters here as well, and the key uses the loop index
			// rather than an id.
			if(CryptoPlayerPrefs.HasKey("StageLock"+cout.ToString()))
			{
				Stages[cout].StageLocked = false;
			}
		}
		
		//count played games
		if(CryptoPlayerPrefs.HasKey("TotalPlayedGames"))
		{
			int played = CryptoPlayerPrefs.GetInt("TotalPlayedGames");
			// The rate popup is placed on screen when the played count is a non-zero multiple of
			// five (5, 10, 15…) and no "RateUs" key exists. At any other count its position is
			// left as the scene sets it.
			if(played % 5 == 0 && played > 0)
			{
				//show rate us popup
				if(!CryptoPlayerPrefs.HasKey("RateUs"))
				{
					rateusPopup.localPosition = new Vector3(0, 0, -2);
						
				}
				else
				{
					rateusPopup.localPosition = HideObject;
				}
			}

		}
		else
		{
			// First run: the counter is created at 0, and StartGame increments it.
			CryptoPlayerPrefs.SetInt("TotalPlayedGames", 0);
		}
		
		DisplaySelectedStage();
	}
	
	/// <summary>
	/// Restores the stage carousel to the saved "SelectedStage" without tweening, matching the end
	/// state of repeated NextStage calls. For saved stage 2, stages 0 and 1 are set to x = -1024,
	/// and stage 2 moves from its own x to x - 1024. Later stages are not moved. With 0 saved,
	/// nothing moves.
	/// </summary>
	private void DisplaySelectedStage()
	{
		for(int cout=0;cout<CryptoPlayerPrefs.GetInt("SelectedStage", 0);cout++)
		{
			Stages[cout].transform.localPosition = new Vector3(-1024,Stages[cout].transform.localPosition.y, Stages[cout].transform.localPosition.z);
		}
		if(CryptoPlayerPrefs.GetInt("SelectedStage") > 0)
			Stages[CryptoPlayerPrefs.GetInt("SelectedStage", 0)].transform.localPosition = new Vector3(Stages[CryptoPlayerPrefs.GetInt("SelectedStage", 0)].transform.localPosition.x - 1024,Stages[CryptoPlayerPrefs.GetInt("SelectedStage", 0)].transform.localPosition.y,Stages[CryptoPlayerPrefs.GetInt("SelectedStage", 0)].transform.localPosition.z);
	
		currentStageSelected = CryptoPlayerPrefs.GetInt("SelectedStage", 0);
		
		DisplayStageStats(currentStageSelected);
			
	}
	
	public StageStatsDisplay stageStats;
	/// <summary>
	/// Each best value stays 0 when its key is missing, so an unplayed stage shows zeros. The
	/// values are pushed to the display only if stageStats is assigned.
	/// </summary>
	void DisplayStageStats(int selectedStageId)
	{
		int MaxFuel = 0;
		int MaxScore = 0;
		float MaxTime = 0f;
		int MaxDrift = 0;
		
		if(CryptoPlayerPrefs.HasKey("StageMaxFuel"+selectedStageId.ToString()))
		{
			MaxFuel = CryptoPlayerPrefs.GetInt("StageMaxFuel"+selectedStageId.ToString(), 0);
		}
		
		if(CryptoPlayerPrefs.HasKey("StageMaxScore"+selectedStageId.ToString()))
		{
			MaxScore = CryptoPlayerPrefs.GetInt("StageMaxScore"+selectedStageId.ToString(), 0);
		}
		
		if(CryptoPlayerPrefs.HasKey("StageMaxTime"+selectedStageId.ToString()))
		{
			MaxTime = CryptoPlayerPrefs.GetFloat("StageMaxTime"+selectedStageId.ToString(), 0);
		}
		
		if(CryptoPlayerPrefs.HasKey("StageMaxDrift"+selectedStageId.ToString()))
		{
			MaxDrift = CryptoPlayerPrefs.GetInt("StageMaxDrift"+selectedStageId.ToString(), 0);
		}
		
		
		if(stageStats)
		{
			stageStats.DisplayStats(MaxTime, MaxFuel, MaxScore, MaxDrift);
		}
		
	}

	/// <summary>
	/// Runs after Awake, so CurrentSelected and currentStageSelected already hold the restored
	/// selections.
	/// </summary>
	void Start () {
		Cars[CurrentSelected].ShowInfo();
		Cars[CurrentSelected].gameObject.animation.CrossFade("CarSlideIn");


		if(Cars[CurrentSelected].CarLocked)
		{
			carlock.CorrectPosition();
			carlock.DisplayPrice(Cars[CurrentSelected].CarPrice);
		}
		else
		{
			carlock.transform.localPosition =HideObject;
		}

		if(Stages[currentStageSelected].StageLocked)
		{
			stageLock.CorrectPosition();
			stageLock.DisplayPrice(Stages[currentStageSelected].StagePrice);
		}
		else
		{
			stageLock.transform.localPosition =HideObject;
		}

		if(totalScoreSprite)
		{
			totalScoreSprite.text = TotalScore.ToString();
			totalScoreSprite.Commit();
		}
	
		//player rotation
		if(PlayerPrefs.HasKey("Control"))
		{
			DisplayControl(PlayerPrefs.GetInt("Control"));	
		}
		
		
		// The billing wrapper is initialised with this key before any purchase call can reach it.
		string base64key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        InAppManager.init(base64key);
        
        MusicDisplay();
	}
	
	/// <summary>
	/// These ids are queried against the store inventory, and GivePackage matches purchases against
	/// the same strings.
	/// </summary>
	private string[] androidSkus = new string[] 
        { 
			"co.velsavia.driftkingeng.pkg150k",
			"co.velsavia.driftkingeng.pkg350k", 
	        "co.velsavia.driftkingeng.pkg550k", 
	        "co.velsavia.driftkingeng.pkg1m", 
	        "co.velsavia.driftkingeng.pkg225m", 
	        "co.velsavia.driftkingeng.pkg5m"
		};
	
	private string[] iosProductIds = new string[] 
        { 
			"co.velsavia.driftkingeng.pkg150k",
			"co.velsavia.driftkingeng.pkg350k", 
	        "co.velsavia.driftkingeng.pkg550k", 
	        "co.velsavia.driftkingeng.pkg1m", 
	        "co.velsavia.driftkingeng.pkg225m", 
	        "co.velsavia.driftkingeng.pkg5m"
		};
	
	/// <summary>
	/// The inventory query and banner creation run each time the component is enabled, and
	/// OnDisable destroys the banner, so enable and disable stay paired.
	/// </summary>
	void OnEnable()
	{
	
		GoogleIAB.queryInventory( androidSkus );
	
		AdMob.init( "YOUR_ANDROID_ADMOB_ID", "YOUR_IOS_ADMOB_ID" ); // Sets up AdMob settings
        AdMob.setTestDevices( new string[] { "YOUR_TEST_DEVICE_ID" } ); // Sets up test devices
        AdMob.createBanner( "YOUR_ANDROID_BANNER_UNIT_ID", "YOUR_IOS_BANNER_UNIT_ID", AdMobBanner.SmartBanner, AdMobLocation.TopCenter ); // Creates the banner
	
	}
	
	void OnDisable()
	{
		AdMob.destroyBanner(); // Destroys the banner
	}
	
	/// <summary>
	/// Shows PleaseWait and starts a consumable purchase. The callback runs later and passes the
	/// result to GivePackage, which credits Amount and hides the panel. Amount comes from the
	/// caller, not from the id. An empty packageId starts no purchase.
	/// </summary>
	public void BuyInAppPackage(string packageId = "", int Amount = 0)
	{
					
		Debug.Log("purchasing product " + packageId + " Amount: " + Amount);
		if(PleaseWait)
		{
			PleaseWait.localPosition = new Vector3(0, 0, -10);
		}

		if(!string.IsNullOrEmpty(packageId))
		{

			InAppManager.purchaseConsumableProduct(packageId, delegate(bool didSucceed) {
            	Debug.Log("purchasing product " + packageId + " result: " + didSucceed);
            	GivePackage(packageId, Amount, didSucceed);
        	});
			
			PleaseWait.localPosition = HideObject;

		
		}
		

	}
	
	/// <summary>
	/// Credits Amount only when didSucceed is true. Three of the ids also set "DisableAds" to 1 in
	/// plain PlayerPrefs. A failed purchase or an unknown id changes nothing apart from hiding
	/// PleaseWait.
	/// </summary>
	public void GivePackage(string packageId = "", int Amount = 0, bool didSucceed = false)
	{

		if(!string.IsNullOrEmpty(packageId))
		{
			switch(packageId)
			{
				case "co.velsavia.driftkingeng.pkg150k":
				//give score
				if(didSucceed)
				{
					TotalScore += Amount;
					CryptoPlayerPrefs.SetInt("TotalScore", TotalScore);
					totalScoreSprite.text = TotalScore.ToString();
					totalScoreSprite.Commit();
				}
				break;	
				
				case "co.velsavia.driftkingeng.pkg350k":
				//give score
				if(didSucceed)
				{
					TotalScore += Amount;
					CryptoPlayerPrefs.SetInt("TotalScore", TotalScore);
					totalScoreSprite.text = TotalScore.ToString();
					totalScoreSprite.Commit();
				}
				break;	
				
				case "co.velsavia.driftkingeng.pkg550k":
				//give score
				if(didSucceed)
				{
					TotalScore += Amount;
					CryptoPlayerPrefs.SetInt("TotalScore", TotalScore);
					totalScoreSprite.text = TotalScore.ToString();
					totalScoreSprite.Commit();
					
					PlayerPrefs.SetInt("DisableAds", 1);
				}
				break;
				
				case "co.velsavia.driftkingeng.pkg1m":
				//give score
				if(didSucceed)
				{
					TotalScore += Amount;
					CryptoPlayerPrefs.SetInt("TotalScore", TotalScore);
					totalScoreSprite.text = TotalScore.ToString();
					totalScoreSprite.Commit();
					
					PlayerPrefs.SetInt("DisableAds", 1);
				}
				break;
				
				case "co.velsavia.driftkingeng.pkg225m":
				//give score
				if(didSucceed)
				{
					TotalScore += Amount;
					CryptoPlayerPrefs.SetInt("TotalScore", TotalScore);
					totalScoreSprite.text = TotalScore.ToString();
					totalScoreSprite.Commit();
					
				}
				break;
				
				case "co.velsavia.driftkingeng.pkg5m":
				//give score
				if(didSucceed)
				{
					TotalScore += Amount;
					CryptoPlayerPrefs.SetInt("TotalScore", TotalScore);
					totalScoreSprite.text = TotalScore.ToString();
					totalScoreSprite.Commit();
					
					PlayerPrefs.SetInt("DisableAds", 1);
				}
				
				break;
			}
		}
		
		// Runs in every case, whether or not anything was credited.
		if(PleaseWait)
		{
			PleaseWait.localPosition = HideObject;
		}

	}
	//player buy package method ends

	
	//next car button call method
	public IEnumerator NextCar()
	{

		// The guard uses the previous car's animation, so a tap while the last slide-out is still
		// playing is ignored. The old car slides out, and the new car's info and lock overlay
		// update at once. The coroutine then waits before the new car slides in. Indices wrap:
		// with 4 cars, index 3 goes to 0.
		if(!Cars[PrevSelected].animation.isPlaying)
		{
			Cars[CurrentSelected].gameObject.animation.CrossFade("CarSlideOut");
			
			PrevSelected = CurrentSelected;
			CurrentSelected++;
			
			if(CurrentSelected == Cars.Length)
				CurrentSelected = 0;
			
			Cars[CurrentSelected].ShowInfo();
			
			if(Cars[CurrentSelected].CarLocked)
			{
				carlock.CorrectPosition();
				carlock.DisplayPrice(Cars[CurrentSelected].CarPrice);
			}
			else
			{
				carlock.transform.localPosition = HideObject;
			}
			
			
			// The wait uses the incoming car's "CarSlideOut" clip length, so every car needs a
			// clip with that name.
			yield return new WaitForSeconds(Cars[CurrentSelected].gameObject.animation.GetClip("CarSlideOut").length);
			
			Cars[CurrentSelected].gameObject.animation.CrossFade("CarSlideIn");
			
		}
		
		
	}
	//next car method ends

	//prev car button call call method
	public IEnumerator PrevCar()
	{
		// Mirrors NextCar, stepping backwards; index 0 wraps to Cars.Length - 1.
		if(!Cars[PrevSelected].animation.isPlaying)
		{
			Cars[CurrentSelected].gameObject.animation.CrossFade("CarSlideOut");
			
			PrevSelected = CurrentSelected;
			CurrentSelected--;
			
			if(CurrentSelected < 0)
				CurrentSelected = Cars.Length-1;
			
			
			Cars[CurrentSelected].ShowInfo();
			
			if(Cars[CurrentSelected].CarLocked)
			{
				carlock.CorrectPosition();
				carlock.DisplayPrice(Cars[CurrentSelected].CarPrice);
			}
			else
			{
				carlock.transform.localPosition = HideObject;
			}
			
			yield return new WaitForSeconds(Cars[CurrentSelected].gameObject.animation.GetClip("CarSlideOut").length);
			
			Cars[CurrentSelected].gameObject.animation.CrossFade("CarSlideIn");
		}
		
	}
	//prev car method ends
	
	//mode select
	
	public IEnumerator StageMenu()
	{
		// Only an unlocked car can open stage select; for a locked car the coroutine ends without
		// changing anything.
		if(!Cars[CurrentSelected].CarLocked)
		{
			//disable current menu
			CarSelect.localPosition = HideObject;
			ShopSelect.localPosition = HideObject;
			
			yield return new WaitForSeconds(0.25f);
			
			AnimationState animState = MenuCamera.animation["SelectStageZoom"];
			// Speed and time are reset to play the zoom forward from its start, because CarMenu
			// and ShowShop leave this state at speed -1.
			animState.speed = 1;
			animState.time = 0;
			MenuCamera.animation.CrossFade("SelectStageZoom");
			
			yield return new WaitForSeconds(MenuCamera.animation.GetClip("SelectStageZoom").length);
			
			StageSelect.localPosition = new Vector3(0,0,0);
			
			if(Stages[currentStageSelected].StageLocked)
			{
				stageLock.CorrectPosition();
				stageLock.DisplayPrice(Stages[currentStageSelected].StagePrice);
			}
			else
			{
				stageLock.transform.localPosition = HideObject;
			}
		}

	}
	
	/// <summary>
	/// Plays the same zoom clip backwards: speed -1 with time set to the clip end runs it back to
	/// frame 0. The coroutine then waits the clip length before showing car select.
	/// </summary>
	public IEnumerator CarMenu()
	{
		//disable current menu
		StageSelect.localPosition = HideObject;
		ShopSelect.localPosition = HideObject;
		
		yield return new WaitForSeconds(0.25f);
		
		AnimationState animState = MenuCamera.animation["SelectStageZoom"];
		animState.speed = -1;
		animState.time =  MenuCamera.animation.GetClip("SelectStageZoom").length;
		MenuCamera.animation.CrossFade("SelectStageZoom");
		
		yield return new WaitForSeconds(MenuCamera.animation.GetClip("SelectStageZoom").length);
		
		CarSelect.localPosition = new Vector3(0,0,0);

	}
	
	//stage select methodds
	public IEnumerator NextStage()
	{
		// Moves the current and the next stage 1024 units left over 0.5 s with easeInCubic. There
		// is no wrap: at the last index nothing happens, so with 3 stages a call at index 2 is
		// ignored.
		if(currentStageSelected < Stages.Length-1 && !TweenRunning)
		{
			TweenRunning = true;
			
			
			Hashtable pass = new Hashtable();
			
			pass.Add("ease",LeanTweenType.easeInCubic);
			pass.Add("onComplete","DisableStageSelect");
			pass.Add("onCompleteTarget",gameObject);
			
			GameObject MoveOutObject = Stages[currentStageSelected].gameObject;
			// Each target is taken from the object's position at call time, so a slide started
			// before the last one finishes would land off the 1024 grid; TweenRunning prevents
			// that.
			LeanTween.moveLocal(MoveOutObject, new Vector3(MoveOutObject.transform.localPosition.x-1024, MoveOutObject.transform.localPosition.y, MoveOutObject.transform.localPosition.z), 0.5f, pass);
			
			
			currentStageSelected++;
			
			
			GameObject MoveInObject = Stages[currentStageSelected].gameObject;
			LeanTween.moveLocal(MoveInObject, new Vector3(MoveInObject.transform.localPosition.x-1024, MoveInObject.transform.localPosition.y, MoveInObject.transform.localPosition.z), 0.5f, pass);
			
			if(Stages[currentStageSelected].StageLocked)
			{
				stageLock.CorrectPosition();
				stageLock.DisplayPrice(Stages[currentStageSelected].StagePrice);
			}
			else
			{
				stageLock.transform.localPosition = HideObject;
			}
			DisplayStageStats(currentStageSelected);
		}
		// Yields once so the method can be started as a coroutine like the other menu handlers.
		yield return 0;
	}
	
	
	/// <summary>
	/// Mirrors NextStage: both stages move 1024 units right, and index 0 is the lower bound.
	/// </summary>
	public IEnumerator PrevStage()
	{
		if(currentStageSelected > 0 && !TweenRunning)
		{
			TweenRunning = true;
			
			
			Hashtable pass = new Hashtable();
			
			pass.Add("ease",LeanTweenType.easeInCubic);
			pass.Add("onComplete","DisableStageSelect");
			pass.Add("onCompleteTarget",gameObject);
			
			GameObject MoveOutObject = Stages[currentStageSelected].gameObject;
			LeanTween.moveLocal(MoveOutObject, new Vector3(MoveOutObject.transform.localPosition.x+1024, MoveOutObject.transform.localPosition.y, MoveOutObject.transform.localPosition.z), 0.5f, pass);
			
			currentStageSelected--;
			
			GameObject MoveInObject = Stages[currentStageSelected].gameObject;
			LeanTween.moveLocal(MoveInObject, new Vector3(MoveInObject.transform.localPosition.x+1024, MoveInObject.transform.localPosition.y, MoveInObject.transform.localPosition.z), 0.5f, pass);
			
			if(Stages[currentStageSelected].StageLocked)
			{
				stageLock.CorrectPosition();
				stageLock.DisplayPrice(Stages[currentStageSelected].StagePrice);
			}
			else
			{
				stageLock.transform.localPosition = HideObject;
			}
			DisplayStageStats(currentStageSelected);
		}
		yield return 0;
	}
	
	/// <summary>
	/// Invoked by name through the tween's "onComplete" entry, so renaming this method breaks the
	/// string lookup and TweenRunning would stay true.
	/// </summary>
	void DisableStageSelect()
	{
		TweenRunning = false;
	}
	
	//welcome to shopping
	public IEnumerator ShowShop()
	{
		// Treats StageSelect at x = 0 as meaning the stage panel is open. If so, the zoom is
		// reversed as in CarMenu; otherwise the coroutine waits a plain 0.5 s. In both cases it
		// then shows the shop and queries the inventory again.
		if(NoMoneyPopup)
		{
			NoMoneyPopup.localPosition = HideObject;
		}
		
		 
	
		if(StageSelect.localPosition.x == 0)
		{
			//from stage select
			StageSelect.localPosition = HideObject;
			ShopSelect.localPosition = HideObject;
		
			yield return new WaitForSeconds(0.25f);
			
			AnimationState animState = MenuCamera.animation["SelectStageZoom"];
			animState.speed = -1;
			animState.time = MenuCamera.animation.GetClip("SelectStageZoom").length;
			MenuCamera.animation.CrossFade("SelectStageZoom");
			
			yield return new WaitForSeconds(MenuCamera.animation.GetClip("SelectStageZoom").length);
		}
		else
		{
			//from car select
			StageSelect.localPosition = HideObject;
			CarSelect.localPosition = HideObject;
			
			yield return new WaitForSeconds(0.5f);
		}
		
		
		ShopSelect.localPosition = new Vector3(0,0,0);
		
		GoogleIAB.queryInventory( androidSkus );
	}
	

	/// <summary>
	/// Always returns to car select, wherever the shop was opened from.
	/// </summary>
	public IEnumerator HideShop()
	{
		
		//disable current menu
		StageSelect.localPosition = HideObject;
		ShopSelect.localPosition = HideObject;
		
		yield return new WaitForSeconds(0.5f);
		
		CarSelect.localPosition = new Vector3(0,0,0);
	}
	
	public IEnumerator ShowMissionsPopup()
	{
		MissionsPopup.localPosition = new Vector3(0,0,0);
		yield return 0;	
	}
	
	public IEnumerator HideMissionsPopup()
	{
		MissionsPopup.localPosition = HideObject;
		yield return 0;
	}
	
	/// <summary>
	/// Requires both the car and the stage to be unlocked. The selection and the played-game count
	/// are saved, which feeds the rate popup check in Awake. The four upgrade levels are then read
	/// from CryptoPlayerPrefs, copied into plain PlayerPrefs "…J" keys, and the "Loading" scene is
	/// loaded.
	/// </summary>
	public void StartGame()
	{
		if(!Cars[CurrentSelected].CarLocked && !Stages[currentStageSelected].StageLocked)
		{
			PlayerPrefs.SetInt("PlayCar", Cars[CurrentSelected].CarId);
			PlayerPrefs.SetInt("PlayStage", currentStageSelected);
			CryptoPlayerPrefs.SetInt("SelectedStage", currentStageSelected);
			
			CryptoPlayerPrefs.SetInt("TotalPlayedGames", CryptoPlayerPrefs.GetInt("TotalPlayedGames", 0) + 1);
			
			PlayerPrefs.SetInt("CarTireJ", CryptoPlayerPrefs.GetInt("CarTire" + Cars[CurrentSelected].CarId.ToString()));
			PlayerPrefs.SetInt("CarEngineJ", CryptoPlayerPrefs.GetInt("CarEngine" + Cars[CurrentSelected].CarId.ToString()));
			PlayerPrefs.SetInt("CarGasJ", CryptoPlayerPrefs.GetInt("CarGas" + Cars[CurrentSelected].CarId.ToString()));
			PlayerPrefs.SetInt("CarRepairJ", CryptoPlayerPrefs.GetInt("CarRepair" + Cars[CurrentSelected].CarId.ToString()));

			Application.LoadLevel("Loading");
		}

	}
	
	/// <summary>
	/// The current level indexes the price array, so level L costs EngineUpgradePrices[L]; the
	/// guard keeps L within the array. With 5 prices, a car at level 5 gets no popup. The first
	/// DisplayPopup argument identifies the kind (0 engine, 1 tire, 2 repair, 3 gas, 4 car, 5
	/// stage).
	/// </summary>
	public void UpgradeEngine()
	{
		if( !Cars[CurrentSelected].CarLocked && Cars[CurrentSelected].Engine < Cars[CurrentSelected].EngineUpgradePrices.Length )
		{
			UpgradeType = Upgradeables.Engine;
	
			if(confirmPopup)
			{
				confirmPopup.DisplayPopup(0, Cars[CurrentSelected].EngineUpgradePrices[Cars[CurrentSelected].Engine], TotalScore);
			}
		}
		
	}

	public void UpgradeTire()
	{
		if( !Cars[CurrentSelected].CarLocked && Cars[CurrentSelected].Tire < Cars[CurrentSelected].TireUpgradePrices.Length )
		{
			UpgradeType = Upgradeables.Tire;

			if(confirmPopup)
			{
				confirmPopup.DisplayPopup(1, Cars[CurrentSelected].TireUpgradePrices[Cars[CurrentSelected].Tire], TotalScore);
			}
			
		}
		
	}

	public void UpgradeRepair()
	{
		if( !Cars[CurrentSelected].CarLocked && Cars[CurrentSelected].Repair < Cars[CurrentSelected].RepairUpgradePrices.Length )
		{
			UpgradeType = Upgradeables.Health;

			if(confirmPopup)
			{
				confirmPopup.DisplayPopup(2, Cars[CurrentSelected].RepairUpgradePrices[Cars[CurrentSelected].Repair], TotalScore);
			}
			
		}
		
	}
	
	public void UpgradeGas()
	{
		if( !Cars[CurrentSelected].CarLocked && Cars[CurrentSelected].Gas < Cars[CurrentSelected].GasUpgradePrices.Length )
		{
			UpgradeType = Upgradeables.Gas;
			
			if(confirmPopup)
			{
				confirmPopup.DisplayPopup(3, Cars[CurrentSelected].GasUpgradePrices[Cars[CurrentSelected].Gas], TotalScore);
			}
		}
	}
	
	public void BuyCar()
	{
		if(Cars[CurrentSelected].CarLocked)
		{
			UpgradeType = Upgradeables.BuyCar;
			
			if(confirmPopup)
			{
				confirmPopup.DisplayPopup(4, Cars[CurrentSelected].CarPrice, TotalScore);
			}
		}
	}
	
	public void BuyStage()
	{
		if(Stages[currentStageSelected].StageLocked)
		{
			UpgradeType = Upgradeables.BuyStage;
			if(confirmPopup)
			{
				confirmPopup.DisplayPopup(5, Stages[currentStageSelected].StagePrice, TotalScore);
			}
		}
	}
	
	/// <summary>
	/// Deducts only when the player can afford the price, and an exact balance is allowed. With
	/// TotalScore 500, a price of 500 leaves 0 and returns true; a price of 501 returns false and
	/// leaves the score unchanged.
	/// </summary>
	public bool BuyUpgrade(int Score)
	{
		
		if(Score <= TotalScore)
		{
			TotalScore -= Score;
			CryptoPlayerPrefs.SetInt("TotalScore", TotalScore);
			totalScoreSprite.text = TotalScore.ToString();
			totalScoreSprite.Commit();
			
			return true;	
		}
		return false;

	}	
	
	/// <summary>
	/// Zero or negative amounts are ignored and return false.
	/// </summary>
	public bool GiveGold(int Score)
	{
		if(Score > 0)
		{
			Debug.Log("Give Reward " + Score.ToString());
			TotalScore += Score;
			CryptoPlayerPrefs.SetInt("TotalScore", TotalScore);
			
			totalScoreSprite.text = TotalScore.ToString();
			totalScoreSprite.Commit();
			
			return true;	
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Hides the popup, then acts on the recorded UpgradeType. Each branch rechecks the lock state,
	/// and the level branches also check the level is below 10, before charging. On success the
	/// level + 1 is stored and read back, so the field mirrors what was saved; on failure
	/// NoMoneyPopup is shown. With UpgradeType None, only the popup hide and the reward check run.
	/// </summary>
	public void ApplyUpgrade()
	{

		
		if(confirmPopup)
		{
			confirmPopup.HidePopup();
		}
		
		switch(UpgradeType)
		{
		case Upgradeables.Engine:
			if( !Cars[CurrentSelected].CarLocked && Cars[CurrentSelected].Engine < 10 )
			{
				// For example, Engine 2 charges EngineUpgradePrices[2] and stores 3 under
				// "CarEngine"+CarId.
				if(BuyUpgrade(Cars[CurrentSelected].EngineUpgradePrices[Cars[CurrentSelected].Engine]))
				{
					CryptoPlayerPrefs.SetInt("CarEngine" + Cars[CurrentSelected].CarId.ToString(), Cars[CurrentSelected].Engine+1);
					
					Cars[CurrentSelected].Engine = CryptoPlayerPrefs.GetInt("CarEngine" + Cars[CurrentSelected].CarId.ToString());
					
					Cars[CurrentSelected].ShowInfo();
					
					DoMission(MissionActions.Upgrade, MissionGoals.Engine, 1);
				}
				else
				{
	
					if(NoMoneyPopup)
					{
						NoMoneyPopup.localPosition = new Vector3(0,0,0);
					}
				}
			}
		break;
		
		case Upgradeables.Tire:
			if( !Cars[CurrentSelected].CarLocked && Cars[CurrentSelected].Tire < 10 )
			{
				if(BuyUpgrade(Cars[CurrentSelected].TireUpgradePrices[Cars[CurrentSelected].Tire]))
				{
					CryptoPlayerPrefs.SetInt("CarTire" + Cars[CurrentSelected].CarId.ToString(), Cars[CurrentSelected].Tire+1);
					
					Cars[CurrentSelected].Tire = CryptoPlayerPrefs.GetInt("CarTire" + Cars[CurrentSelected].CarId.ToString());
					
					Cars[CurrentSelected].ShowInfo();
					
					DoMission(MissionActions.Upgrade, MissionGoals.Tire, 1);
				}
				else
				{
					
					if(NoMoneyPopup)
					{
						NoMoneyPopup.localPosition = new Vector3(0,0,0);
					}
				}
			}
			
		break;
		
		case Upgradeables.Health:
			if( !Cars[CurrentSelected].CarLocked && Cars[CurrentSelected].Repair < 10 )
			{
				if(BuyUpgrade(Cars[CurrentSelected].RepairUpgradePrices[Cars[CurrentSelected].Repair]))
				{
					CryptoPlayerPrefs.SetInt("CarRepair" + Cars[CurrentSelected].CarId.ToString(), Cars[CurrentSelected].Repair+1);
					
					Cars[CurrentSelected].Repair = CryptoPlayerPrefs.GetInt("CarRepair" + Cars[CurrentSelected].CarId.ToString());
					
					Cars[CurrentSelected].ShowInfo();
					
					DoMission(MissionActions.Upgrade, MissionGoals.Health, 1);
				}
				else
				{
					if(NoMoneyPopup)
					{
						NoMoneyPopup.localPosition = new Vector3(0,0,0);
					}
				}
			}
			
		break;
		
		case Upgradeables.Gas:
			if( !Cars[CurrentSelected].CarLocked && Cars[CurrentSelected].Gas < 10 )
			{
				if(BuyUpgrade(Cars[CurrentSelected].GasUpgradePrices[Cars[CurrentSelected].Gas]))
				{
					CryptoPlayerPrefs.SetInt("CarGas" + Cars[CurrentSelected].CarId.ToString(), Cars[CurrentSelected].Gas+1);
					
					Cars[CurrentSelected].Gas = CryptoPlayerPrefs.GetInt("CarGas" + Cars[CurrentSelected].CarId.ToString());
					
					Cars[CurrentSelected].ShowInfo();
					
					DoMission(MissionActions.Upgrade, MissionGoals.Tank, 1);
				}
				else
				{
					
					if(NoMoneyPopup)
					{
						NoMoneyPopup.localPosition = new Vector3(0,0,0);
					}
				}
			}
		break;
		
		
		case Upgradeables.BuyCar:
			if(Cars[CurrentSelected].CarLocked)
			{
				if(BuyUpgrade(Cars[CurrentSelected].CarPrice))
				{
					Cars[CurrentSelected].CarLocked = false;
					
					CryptoPlayerPrefs.SetInt("CarLock" + Cars[CurrentSelected].CarId.ToString(), 1);
					
					carlock.transform.localPosition = HideObject;
					
					// Buying a car reports both a generic purchase and the specific CarId, the
					// latter with exact set to true.
					DoMission(MissionActions.Buy, MissionGoals.Car, 1);
					DoMission(MissionActions.BuyCarNo, MissionGoals.Car, Cars[CurrentSelected].CarId, true);
				}
				else
				{
					if(NoMoneyPopup)
					{
						NoMoneyPopup.localPosition = new Vector3(0,0,0);
					}
				}
			}
		break;
		
		case Upgradeables.BuyStage:
			if(Stages[currentStageSelected].StageLocked)
			{
				if(BuyUpgrade(Stages[currentStageSelected].StagePrice))
				{
					Stages[currentStageSelected].StageLocked = false;
					// Saved under the stage index, matching the key Awake checks.
					CryptoPlayerPrefs.SetInt("StageLock" + currentStageSelected.ToString(), 1);
					
					stageLock.transform.localPosition = HideObject;
					
					DoMission(MissionActions.Buy, MissionGoals.Level, 1);
				}
				else
				{
					if(NoMoneyPopup)
					{
						NoMoneyPopup.localPosition = new Vector3(0,0,0);
					}
				}
			}
		break;
		}
		
		UpgradeType = Upgradeables.None;
		
		if(missionsReward != null)
		{
			// Mission rewards are checked after every confirm, whether or not anything was bought.
			missionsReward.DoReward();	
		}
		
		
	}
	
	//music handling methods
	void MuteMusic()
	{
		// Toggles "Music" between 0 and 1, with a missing key counting as 0 (on), so the first
		// call stores 1 (off). The sprite is then refreshed.
		int musicOff = 0;
		if(PlayerPrefs.HasKey("Music"))
		{
			musicOff = PlayerPrefs.GetInt("Music");
		}
		
		if(musicOff == 0)
		{
			PlayerPrefs.SetInt("Music",1);
		}
		else
		{
			PlayerPrefs.SetInt("Music",0);
		}
		
		MusicDisplay();
	}
	
	void MusicDisplay()
	{
		// Only a stored 1 shows "MusOFF"; 0, any other value, or no key shows "MusON".
		int musicOff = 0;
		if(PlayerPrefs.HasKey("Music"))
		{
			musicOff = PlayerPrefs.GetInt("Music");
		}
		
		if(musicOff == 1)
		{
			if(Music)
			{
				Music.spriteId = Music.GetSpriteIdByName("MusOFF");
			}
		}
		else
		{
			if(Music)
			{
				Music.spriteId = Music.GetSpriteIdByName("MusON");
			}
		}
	}
	
	
	//checking missions method
	void DoMission(MissionActions mActions, MissionGoals mGoals, int mValue, bool exact = false)
	{
		// Missions are checked only when a manager is assigned, so every DoMission call is a no-op
		// without one.
		if(missionsManager)
		{
			missionsManager.CheckMissions(mActions, mGoals, mValue, exact);
		}
	}
	
	//missons end

	public facebookMain facebookobj;

	public IEnumerator ShowLeaderBoard()
	{
		// Hides the car and shop panels, asks facebookobj to fill the leaderboard when it is
		// assigned, and shows the leaderboard panel.
		CarSelect.localPosition = HideObject;
		ShopSelect.localPosition = HideObject;
		
		if(facebookobj != null)
			facebookobj.DisplayLeaderBoard();
		LeaderBoardSelect.localPosition = new Vector3(0,0,0);
		
		yield return 0;
		
	}
	
	public IEnumerator HideLeaderBoard()
	{
		// Always returns to car select.
		LeaderBoardSelect.localPosition = HideObject;
		ShopSelect.localPosition = HideObject;
		CarSelect.localPosition = new Vector3(0,0,0);
		
		yield return 0;
	}
	
	public OpenLink rateUsLink;
	public Transform rateusPopup;
	
	public void HidePopup(Transform popupTransform)
	{
		// Ignores a null transform, so unassigned popup fields can be passed safely.
		if(popupTransform != null)
		{
			popupTransform.localPosition = HideObject;
		}
	}
	
	public void HideRatePopup()
	{
		HidePopup(rateusPopup);
	}
	
	public void TrainingArena()
	{
		// Forces stage index 5 and then goes through StartGame, so the current car and that stage
		// must both be unlocked, and Stages needs at least six entries.
		currentStageSelected = 5;
		StartGame();
	}
	
	public void ShowOptions()
	{
		// Shows the options popup at the origin; HideOptions moves it back off screen.
		OptionsPopup.localPosition = new Vector3(0,0,0);
	}
	
	public void HideOptions()
	{
		HidePopup(OptionsPopup);
	}
	
	//player rotation
	
	void SetControlTilt()
	{
		// Tilt is stored as 1 and touch as 0, and both setters refresh the highlight immediately.
		PlayerPrefs.SetInt("Control", 1);
		DisplayControl(1);
	}
	
	void SetControlTouch()
	{
		PlayerPrefs.SetInt("Control", 0);
		DisplayControl(0);
	}
	
	private void DisplayControl(int control)
	{
		// Moves highlightBox to the x and y of the touch or tilt button while keeping its own z,
		// so its draw depth does not change. Any value other than 0 is treated as tilt.
		if(control == 0)
		{
			highlightBox.localPosition = new Vector3(touch.localPosition.x, touch.localPosition.y, highlightBox.localPosition.z);
		}
		else
		{
			highlightBox.localPosition = new Vector3(tilt.localPosition.x, tilt.localPosition.y, highlightBox.localPosition.z);
		}
		
	}
}
