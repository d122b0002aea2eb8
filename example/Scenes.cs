/*
 * Register gives Host a builder for each scene name, and Host.LoadScene then runs the matching
 * builder. The builders make the object tree with Node, Button, Message and Label and link each
 * button to a handler name on a script. They also add placeholder resources under the paths that
 * the scripts load. Screens that the scripts open later are built and then deactivated. The race
 * scene's pooled objects are made once with Prefab and Box and then handed to Host as resources.
 */
using System;
using UnityEngine;

/// <summary>
/// Builds the "Menu" and "Game" scenes as their scene files would hold them: the objects, components and
/// settings that the scripts look up, with blank placeholder art, prefabs and sound clips.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Player.Start calls this before Host.LoadScene("Menu"); a scene name with no builder
	/// registered here cannot be loaded.
	/// </summary>
	public static void Register()
	{
		Host.AddScene("Menu", BuildMenu);
		Host.AddScene("Game", BuildGame);
	}

	static GameObject Node(Transform parent, string name, params Type[] types)
	{
		GameObject go = new GameObject(name, types);
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// The BoxCollider is what Player.Touch looks for before it notifies, so an object with no
	/// collider, or a disabled one, cannot be clicked. The trigger defaults to OnClick.
	/// </summary>
	static GameObject Button(Transform parent, string name, GameObject target, string function, UIButtonMessage.Trigger trigger = UIButtonMessage.Trigger.OnClick)
	{
		GameObject go = Node(parent, name, typeof(BoxCollider));
		Message(go, target, function, trigger);
		return go;
	}

	/// <summary>
	/// Each call adds one more UIButtonMessage, so a single button can send different functions on
	/// different triggers, as Nitro does for press and release.
	/// </summary>
	static void Message(GameObject button, GameObject target, string function, UIButtonMessage.Trigger trigger)
	{
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = function;
		message.trigger = trigger;
	}

	static UILabel Label(Transform parent, string name, string text = "")
	{
		UILabel label = Node(parent, name, typeof(UILabel)).GetComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Each clip is stored under "Sounds/" plus its name, which is the path Global.PlaySound loads
	/// from, so every sound a scene plays must be listed in that scene's builder.
	/// </summary>
	static void Sounds(params string[] names)
	{
		foreach (string name in names) {
			Host.AddResource("Sounds/" + name, new AudioClip { name = name });
		}
	}

	static void BuildMenu()
	{
		Sounds(Global.AU_MAIN.click);
		// Global stores itself in its static instance on Awake, and UIMediator reads that instance
		// when it is constructed.
		new GameObject("Global", typeof(Global));
		// A root object named UIRoot, since the mediators and Player.Show look it up with
		// GameObject.Find("/UIRoot").
		Transform root = new GameObject("UIRoot").transform;
		Node(root, "Camera", typeof(Camera), typeof(UICamera));

		GameObject main = Node(root, "MainMenu", typeof(MainMenu));
		// Each button's object name is what its dialog's OnClick switches on through
		// UICamera.lastHit, so these names must match the case labels.
		foreach (string name in new[] { "play", "help", "more", "rank", "rate" }) {
			Button(main.transform, name, main, "OnClick");
		}

		GameObject help = Node(root, "HelpDlg", typeof(HelpDlg));
		Button(help.transform, "backBtn", help, "OnClick");
		help.SetActive(false);

		GameObject select = Node(root, "SelectCarDlg");
		SelectCarDlg selectCar = select.AddComponent<SelectCarDlg>();
		selectCar.goldTxt = Label(select.transform, "Gold");
		selectCar.carTxt = Label(select.transform, "Car");
		// These four names match the cases in SelectCarDlg.OnClick.
		foreach (string name in new[] { "prev", "next", "start", "back" }) {
			Button(select.transform, name, select, "OnClick");
		}
		select.SetActive(false);

		// The popups share one parent with its Background; each is shown by turning the parent on.
		Transform popup = Node(root, "Popup").transform;
		Node(popup, "Background");
		// Both buttons call OnBtnClick, which goes on to ConfirmDlg's OnConfirm or OnCancel, as
		// GameOverDlg overrides them.
		GameObject gold = Node(popup, "NotEnoughGoldDlg", typeof(NotEnoughGoldDlg));
		Button(gold.transform, "confirmBtn", gold, "OnBtnClick");
		Button(gold.transform, "cancelBtn", gold, "OnBtnClick");
		gold.SetActive(false);

		GameObject ad = Node(popup, "AdToolDlg");
		AdToolDlg adTool = ad.AddComponent<AdToolDlg>();
		adTool.guide = Label(ad.transform, "Guide", "tap the box: a free extra life").transform;
		adTool.adsTxt = Label(ad.transform, "AdsTxt", "watch an ad: an extra life").transform;
		adTool.adAnim = Node(ad.transform, "Box", typeof(Animator)).GetComponent<Animator>();
		Button(ad.transform, "adBtn", ad, "showAd");
		Button(ad.transform, "startBtn", ad, "startRacing");
		ad.SetActive(false);

		GameObject loading = Node(popup, "Loading", typeof(Loading));
		Label(loading.transform, "Num");
		loading.SetActive(false);
		popup.gameObject.SetActive(false);
	}

	/// <summary>
	/// An existing BoxCollider is reused. With the centre at y 0.5 and a height of 1, the box spans
	/// y 0 to 1 above the object's origin; width 2 and length 4 give x from -1 to 1 and z from -2
	/// to 2.
	/// </summary>
	static GameObject Box(GameObject go, float width, float length)
	{
		BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
		box.center = new Vector3(0, 0.5f, 0);
		box.size = new Vector3(width, 1, length);
		return go;
	}

	/// <summary>
	/// The name is the part after the first slash, so "Cars/MyCar0" gives "MyCar0"; a path with no
	/// slash gives IndexOf -1, and the whole path is kept.
	/// </summary>
	static GameObject Prefab(string path, params Type[] types)
	{
		return new GameObject(path.Substring(path.IndexOf('/') + 1), types);
	}

	static GameObject MyCar(int index)
	{
		GameObject car = Prefab("Cars/MyCar" + index);
		foreach (string part in new[] { "Meshes", "Wheels" }) {
			Renderer renderer = Node(car.transform, part, typeof(Renderer)).GetComponent<Renderer>();
			renderer.sharedMaterial = new Material(Shader.Find("iPhone/SolidTexture")) { name = part };
		}
		// Only Meshes gets a collider, 2 by 4, the same size as an Npc car's.
		Box(car.transform.Find("Meshes").gameObject, 2, 4);
		Transform gas = Node(car.transform, "Gas").transform;
		Transform nos = Node(gas, "Nos").transform;
		Node(nos, "NosParticle");
		Node(nos, "LenLight");
		Node(gas, "ExhaustFire");
		Host.AddResource("Cars/MyCar" + index, car);
		return car;
	}

	static void BuildGame()
	{
		// The race scene also needs click, because the pause dialog's buttons play it.
		Sounds(Global.AU_GAME.start, Global.AU_GAME.run, Global.AU_GAME.collision, Global.AU_GAME.coins, Global.AU_GAME.passcar, Global.AU_GAME.bg, Global.AU_MAIN.click);

		GameObject effect = Prefab("Effects/CarEffect");
		Node(effect.transform, "Gold", typeof(ParticleSystem));
		Node(effect.transform, "Item", typeof(ParticleSystem));
		Host.AddResource("Effects/CarEffect", effect);
		Host.AddResource("Item/Speed", Box(Prefab("Item/Speed", typeof(SpeedItem)), 1.5f, 1.5f));
		string[] items = { "Item/Coin", "Item/Magnet", "Item/God", "Item/Life", "Item/Obstacle" };
		// The loop index is used as each item's Type, so the order of items must match
		// GameScene.ITEM_PATHS: Coin 0 through Obstacle 4.
		for (int type = 0; type < items.Length; type++) {
			GameObject item = Box(Prefab(items[type], typeof(Item)), 1.5f, 1.5f);
			item.GetComponent<Item>().Type = type;
			Host.AddResource(items[type], item);
		}
		Host.AddResource("Car/Npc", Box(Prefab("Car/Npc", typeof(NpcCar)), 2, 4));

		Global global = new GameObject("Global", typeof(Global)).GetComponent<Global>();
		// There is one car for each entry of CAR_PRICE, which has three, so the prefabs run from
		// Cars/MyCar0 to Cars/MyCar2.
		global.myCars = new Global.MyCar[Global.CAR_PRICE.Length];
		for (int i = 0; i < global.myCars.Length; i++) {
			global.myCars[i] = new Global.MyCar { prefabs = MyCar(i) };
		}

		GameObject camera = new GameObject("Main Camera", typeof(Camera));
		// The tag lets Camera.main find this camera, which GameScene.UpdateGround uses for its z.
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 5, -7);
		Game game = camera.AddComponent<Game>();
		game.cameraSet = new Game.CameraSet { angle = new Vector3(15, 0, 0) };
		// The object is named Police because Player.Show looks up its sounds by that name. It
		// stays inactive until PoliceCar.Active turns it on and starts the looping siren.
		GameObject police = new GameObject("Police", typeof(AudioSource));
		AudioSource siren = police.GetComponent<AudioSource>();
		siren.clip = new AudioClip { name = "siren" };
		siren.loop = true;
		police.SetActive(false);
		game.policeCar = police.transform;
		game.weather = new[] { new GameObject("Sunny").transform, new GameObject("Rain").transform };

		Transform root = new GameObject("UIRoot").transform;
		Node(root, "Camera", typeof(Camera), typeof(UICamera));
		GameObject uiObj = Node(root, "GameUI");
		GameUI ui = uiObj.AddComponent<GameUI>();
		Transform u = uiObj.transform;
		UISprite life = Node(u, "Life", typeof(UISprite)).GetComponent<UISprite>();
		life.width = 200;
		life.height = 20;
		for (int i = 1; i <= 3; i++) {
			Label(u, "AddScoreTxt" + i);
		}
		foreach (string name in new[] { "Attention", "IconMagnet", "IconSuper" }) {
			Node(u, name, typeof(UISprite), typeof(Animation)).GetComponent<Animation>().clip = new AnimationClip { name = name };
		}
		Node(u, "SpeedUp", typeof(UISprite));
		Node(u, "Nos", typeof(UISlider), typeof(Animation));
		ui.scoreTxt = Label(u, "Score");
		ui.scoreTimesTxt = Label(u, "ScoreTimes");
		ui.goldTxt = Label(u, "Gold");
		ui.timeTxt = Label(u, "Time");
		ui.speedTxt = Label(u, "Speed");
		ui.accSprite = Node(u, "Acc", typeof(UISprite)).GetComponent<UISprite>();
		ui.dieEffect = Node(u, "DieEffect");
		ui.hitRoadSideEffect = Node(u, "HitRoadSide", typeof(UISprite));
		Button(u, "Pause", uiObj, "OnClickPause");
		// Player's press and release commands both send OnPress, with true or false, and that
		// value picks between nitroPress and nitroRelease.
		GameObject nitro = Button(u, "Nitro", uiObj, "nitroPress", UIButtonMessage.Trigger.OnPress);
		Message(nitro, uiObj, "nitroRelease", UIButtonMessage.Trigger.OnRelease);

		GameObject pause = Node(root, "PauseDlg", typeof(PauseDlg));
		foreach (string name in new[] { "resumeBtn", "restartBtn", "soundBtn" }) {
			Button(pause.transform, name, pause, "OnClick");
		}
		pause.SetActive(false);

		Transform popup = Node(root, "Popup").transform;
		Node(popup, "Background");
		GameObject countDownObj = Node(popup, "CountDown");
		CountDownShow countDown = countDownObj.AddComponent<CountDownShow>();
		Node(countDownObj.transform, "Hint");
		countDown.nums = new System.Collections.Generic.List<GameObject>();
		// The sprites are added in countdown order, 3, 2 and then 1.
		foreach (string num in new[] { "3", "2", "1" }) {
			countDown.nums.Add(Node(countDownObj.transform, num, typeof(UISprite)));
		}
		countDownObj.SetActive(false);
		GameObject over = Node(popup, "GameOverDlg", typeof(GameOverDlg));
		Button(over.transform, "confirmBtn", over, "OnBtnClick");
		Button(over.transform, "cancelBtn", over, "OnBtnClick");
		over.SetActive(false);
		// The popup parent is switched off after its children, so the popups stay hidden until one
		// is shown.
		popup.gameObject.SetActive(false);

		// Made last, so it starts the race after GameUI has started.
		GameScene scene = new GameObject("GameScene", typeof(GameScene)).GetComponent<GameScene>();
		// There are four segments, each 100 long, which matches groundLength. InitScene places
		// segment i at z = i × 100, so the road covers z 0 to 400, and UpdateGround moves a
		// segment that falls behind forward by 400.
		scene.grounds = new Transform[4];
		for (int i = 0; i < scene.grounds.Length; i++) {
			BoxCollider road = Node(scene.transform, "Road" + i, typeof(BoxCollider)).GetComponent<BoxCollider>();
			// With this centre and size, each road box spans z 0 to 100 and x -8 to 8 from its
			// segment's origin, and its top lies at y 0.
			road.center = new Vector3(0, -0.5f, 50);
			road.size = new Vector3(16, 1, 100);
			scene.grounds[i] = road.transform;
		}
	}
}
