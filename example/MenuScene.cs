// The host's part: loads the main-menu scene as the engine would (engine scenes are not written here), then presses its buttons.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class MenuScene
{
	/// <summary>
	/// Every object the current Load built, keyed by name; Press, Drawn and the tests find objects
	/// here, and a name not in it throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<string, GameObject> Objects;

	/// <summary>
	/// Makes a bare object at (x, 0, 0) and registers it under its name; a second object of the
	/// same name replaces the first entry.
	/// </summary>
	static GameObject Add(string name, float x)
	{
		GameObject added = new GameObject(name);
		added.transform.localPosition = new Vector3(x, 0, 0);
		Objects[name] = added;
		return added;
	}

	/// <summary>
	/// Returns the new component rather than its object, at x 0 unless given.
	/// </summary>
	static T Add<T>(string name, float x = 0) where T : Component, new()
	{
		return Add(name, x).AddComponent<T>();
	}

	/// <summary>
	/// Reuses the object's Animation when it has one, so the two slide clips of a car land on one
	/// component; a clip carries only a length.
	/// </summary>
	static void Clip(GameObject animated, string name, float length)
	{
		(animated.animation ? animated.animation : animated.AddComponent<Animation>()).AddClip(new AnimationClip { length = length }, name);
	}

	/// <summary>
	/// The lock starts at the hide x and gets its price text on a separate object named after it,
	/// e.g. "CarLockPrice", which the tests read.
	/// </summary>
	static LockPositionCorrection Lock(string name, float hide)
	{
		LockPositionCorrection lockObject = Add<LockPositionCorrection>(name, hide);
		lockObject.PriceText = Add<tk2dTextMesh>(name + "Price");
		return lockObject;
	}

	static MissionsManager.Mission Mission(MissionActions action, MissionGoals goal, int value, int reward)
	{
		return new MissionsManager.Mission { Action = action, Goal = goal, Value = value, Reward = reward };
	}

	static tk2dTextMesh[] Texts(params string[] names)
	{
		return names.Select(name => Add<tk2dTextMesh>(name)).ToArray();
	}

	static void Broadcast(string message)
	{
		foreach(GameObject sceneObject in Objects.Values.ToList())
		{
			sceneObject.SendMessage(message);
		}
	}

	// the scene with its inspector values; Awake on every script, then OnEnable, then Start, and two seconds of play
	public static MainMenuManager Load()
	{
		// A fresh dictionary each call, so a second Load (a restart in the tests) builds a new
		// scene that reads whatever prefs were saved.
		Objects = new Dictionary<string, GameObject>();
		MainMenuManager menu = Add<MainMenuManager>("MainMenu");
		// Read before any message runs, so it is the field's initial value; every panel placed at
		// this x starts hidden, while CarSelect at 0 starts shown.
		float hide = menu.HideObject.x;
		menu.CarSelect = Add("CarSelect", 0).transform;
		menu.StageSelect = Add("StageSelect", hide).transform;
		menu.ShopSelect = Add("ShopSelect", hide).transform;
		menu.LeaderBoardSelect = Add("LeaderBoardSelect", hide).transform;
		menu.NoMoneyPopup = Add("NoMoneyPopup", hide).transform;
		menu.MissionsPopup = Add("MissionsPopup", hide).transform;
		menu.OptionsPopup = Add("OptionsPopup", hide).transform;
		menu.PleaseWait = Add("PleaseWait", hide).transform;
		menu.rateusPopup = Add("RateUsPopup", hide).transform;
		menu.rateUsLink = Add<OpenLink>("RateUsLink");
		// The highlight box starts on the tilt option's x; the tests expect it at the touch
		// option's x, 100, after SetControlTouch.
		menu.highlightBox = Add("HighlightBox", -100).transform;
		menu.tilt = Add("Tilt", -100).transform;
		menu.touch = Add("Touch", 100).transform;
		menu.MenuCamera = Add("MenuCamera", 0);
		Clip(menu.MenuCamera, "SelectStageZoom", 1);
		menu.totalScoreSprite = Add<tk2dTextMesh>("TotalScore");
		menu.Music = Add<tk2dSprite>("Music");
		menu.Music.spriteNames = new string[] {"MusON", "MusOFF"};
		menu.carlock = Lock("CarLock", hide);
		menu.stageLock = Lock("StageLock", hide);

		// All cars share these four texts, so they show whichever car last wrote them.
		tk2dTextMesh[] levels = Texts("EngineLevel", "TireLevel", "RepairLevel", "GasLevel");
		// Prices 1000, 2000 ... 10000: ten levels, so a level reads "n/10".
		int[] prices = Enumerable.Range(1, 10).Select(cout => cout * 1000).ToArray();
		menu.Cars = new CarInformation[3];
		for(int cout = 0;cout<menu.Cars.Length;cout++)
		{
			// Car 0 is unlocked and free; car 1 costs 50000 and car 2 costs 100000.
			CarInformation car = menu.Cars[cout] = Add<CarInformation>("Car" + cout);
			car.CarId = cout;
			car.CarLocked = cout > 0;
			car.CarPrice = cout * 50000;
			car.EngineUpgradePrices = car.TireUpgradePrices = car.RepairUpgradePrices = car.GasUpgradePrices = prices;
			car.EngineText = levels[0];
			car.TireText = levels[1];
			car.RepairText = levels[2];
			car.GasText = levels[3];
			Clip(car.gameObject, "CarSlideIn", 0.5f);
			Clip(car.gameObject, "CarSlideOut", 0.5f);
		}

		//the first stage and the training arena are free
		menu.Stages = new StageInformation[6];
		for(int cout = 0;cout<menu.Stages.Length;cout++)
		{
			// Stage 0 sits at 0 and the rest at 1024; stages 1 to 4 are locked, stage 1 costing
			// 20000.
			StageInformation stage = menu.Stages[cout] = Add<StageInformation>("Stage" + cout, cout == 0 ? 0 : 1024);
			stage.StageLocked = cout > 0 && cout < 5;
			stage.StagePrice = cout * 20000;
		}
		menu.stageStats = Add<StageStatsDisplay>("StageStats");
		tk2dTextMesh[] stats = Texts("BestTime", "BestFuel", "BestScore", "BestDrift");
		menu.stageStats.TimeText = stats[0];
		menu.stageStats.FuelText = stats[1];
		menu.stageStats.ScoreText = stats[2];
		menu.stageStats.DriftText = stats[3];

		menu.confirmPopup = Add<ConfirmBuy>("ConfirmPopup", hide);
		tk2dTextMesh[] confirm = Texts("ConfirmTitle", "ConfirmPrice", "ConfirmScore");
		menu.confirmPopup.TitleText = confirm[0];
		menu.confirmPopup.PriceText = confirm[1];
		menu.confirmPopup.ScoreText = confirm[2];

		menu.missionsManager = Add<MissionsManager>("Missions");
		// The array index is the mission's number in the saved MissionDone and MissionRewarded
		// keys, so the order here is part of saved progress.
		menu.missionsManager.Missions = new MissionsManager.Mission[]
		{
			Mission(MissionActions.Upgrade, MissionGoals.Engine, 1, 500),
			Mission(MissionActions.Buy, MissionGoals.Car, 1, 1000),
			Mission(MissionActions.BuyCarNo, MissionGoals.Car, 2, 5000),
			Mission(MissionActions.Buy, MissionGoals.Level, 1, 1000)
		};
		menu.missionsReward = Add<MissionsRewarding>("MissionsReward");
		menu.missionsReward.missionsManager = menu.missionsManager;
		menu.missionsReward.mainMenu = menu;

		menu.facebookobj = Add<facebookMain>("Facebook");
		menu.facebookobj.Ranks = Texts("Rank1", "Rank2", "Rank3");
		menu.facebookobj.Names = Texts("Name1", "Name2", "Name3");
		menu.facebookobj.Scores = Texts("Score1", "Score2", "Score3");

		Broadcast("Awake");
		Broadcast("OnEnable");
		Broadcast("Start");
		// Sixty frames a second for two seconds, so coroutines and tweens begun by Start whose
		// waits end within that time have resumed.
		Time.Play(2);
		return menu;
	}

	// one press: a MainMenuManager method's name with its parameters after spaces (a Transform names a GameObject), then two seconds of play
	public static void Press(MainMenuManager menu, string press)
	{
		// Word 0 is the method and word n is its parameter n-1, e.g. "GiveGold 1500" passes 1500
		// converted to GiveGold's parameter type.
		string[] words = press.Split(' ');
		// Lookup by name alone, so an overloaded method throws AmbiguousMatchException; an unknown
		// one throws MissingMethodException, which Main reports.
		MethodInfo button = typeof(MainMenuManager).GetMethod(words[0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) ?? throw new MissingMethodException("MainMenuManager", words[0]);
		ParameterInfo[] parameters = button.GetParameters();
		object[] args = new object[parameters.Length];
		for(int cout = 0;cout<parameters.Length;cout++)
		{
			Type type = parameters[cout].ParameterType;
			if(cout + 1 >= words.Length)
				args[cout] = parameters[cout].DefaultValue;
			else if(type == typeof(Transform))
				args[cout] = Objects[words[cout + 1]].transform;
			else
				args[cout] = Convert.ChangeType(words[cout + 1], type, CultureInfo.InvariantCulture);
		}
		// SendMessage, unlike button.Invoke, runs a method that returns IEnumerator as a
		// coroutine.
		menu.gameObject.SendMessage(words[0], args);
		Time.Play(2);
	}

	// the text or sprite drawn on an object
	public static string Drawn(string name)
	{
		tk2dTextMesh text = Objects[name].GetComponent<tk2dTextMesh>();
		tk2dSprite sprite = Objects[name].GetComponent<tk2dSprite>();
		return text ? text.drawnText : sprite ? sprite.spriteNames[sprite.spriteId] : "";
	}

	// one line an object: its name, its local position and what is drawn on it
	static Dictionary<string, string> Screen()
	{
		return Objects.Keys.ToDictionary(name => name, name => (name + " " + Objects[name].transform.localPosition + " " + Drawn(name)).TrimEnd());
	}

	static void Main(string[] presses)
	{
		MainMenuManager menu = Load();
		Dictionary<string, string> screen = Screen();
		Console.WriteLine(string.Join(Environment.NewLine, screen.Values));
		foreach(string press in presses)
		{
			Console.WriteLine("> " + press);
			try
			{
				Press(menu, press);
			}
			catch(Exception error)
			{
				// Reflection wraps the called method's error in TargetInvocationException, so the
				// inner message is printed; the screen is compared even after a failed press.
				Console.WriteLine("cannot press: " + press + " (" + (error.InnerException ?? error).Message + ")");
			}
			Dictionary<string, string> shown = Screen();
			foreach(string name in shown.Keys.Where(name => shown[name] != screen[name]))
			{
				Console.WriteLine("  " + shown[name]);
			}
			screen = shown;
		}
		Broadcast("OnDisable");
	}
}
