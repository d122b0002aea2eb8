/*
 * Drives full races through Play.Race and the Player and Host inputs, then checks Game's state
 * machine, steering, speed, pickups, crashes, game over, pause and restart against the engine's
 * statics and the UI under UIRoot. Two private fields are read by reflection: Car's active NPC
 * list and Game's current speed state. Tilt set through Host.tilt holds across frames. Frame
 * counts assume about 30 frames a second: 120 running frames give a race clock near 4000 ms, and
 * the power-up tests count seconds in multiples of 30.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using IceEngine.Patterns;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Reads Car's private static list of the NPC cars counted as active.
	/// </summary>
	static List<Car> ActiveCars()
	{
		return (List<Car>)typeof(Car).GetField("activeCars", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
	}

	[Fact]
	public void TheCarDrivesInFromBehindTheCameraAndATapStartsTheCountdown()
	{
		Play.NewStart();
		Play.Clicks("play", "start", "startBtn");
		// Waits until the Game instance exists and its state is not negative. The first such state
		// must be the countdown, with the car still behind the camera's z.
		Play.Until(() => Game.Instance != null && Game.Instance.state >= 0);
		Game game = Game.Instance;
		Assert.Equal(Game.ST_COUNTDOWN, game.state);
		Assert.True(game.mycarTrans.position.z < game.transform.position.z);
		Play.Until(() => game.state == Game.ST_DEMO);
		Assert.True(Play.Shown("Popup/CountDown"));
		// Without a tap the demo state holds for 60 frames and the 3 never appears. The tap starts
		// the countdown with the start sound, and the race then runs with looping background
		// music.
		Player.Frames(60);
		Assert.False(Play.Shown("Popup/CountDown/3"));
		Assert.Equal(Game.ST_DEMO, game.state);
		Player.Tap();
		Play.Until(() => Play.Shown("Popup/CountDown/3"));
		Assert.True(Play.Sound("start").isPlaying);
		Play.Until(() => Play.Shown("Popup/CountDown/1"));
		Play.Until(() => game.state == Game.ST_RUN);
		Assert.False(Play.Shown("Popup/CountDown"));
		Assert.True(Play.Sound("bg").loop);
	}

	[Fact]
	public void TiltSteersWithinTheRoadAndTheLabelsFollowTheRace()
	{
		Game game = Play.Race();
		Host.tilt = new Vector3(1, 0, 0);
		Player.Frames(60);
		// Full right tilt for 60 frames pins the car at x 7 with a 3.5 degree yaw, and full left
		// pins it at -7, so steering stops at the road's edges.
		Assert.Equal(7, game.mycarTrans.position.x);
		Assert.Equal(3.5f, game.mycarTrans.localEulerAngles.y);
		Host.tilt = new Vector3(-1, 0, 0);
		Player.Frames(60);
		Assert.Equal(-7, game.mycarTrans.position.x);
		// After 120 running frames the clock must read close to 4000 ms. The time, speed, score
		// and life labels must match the GameUI and Global values, and three lives draw a life
		// sprite 150 wide, 50 per life.
		Assert.InRange(GameUI.Instance.time, 3900, 4100);
		Assert.Equal(IceEngine.Utils.TimeUtil.FormatMilliSecondsToString(GameUI.Instance.time), Play.UI("GameUI/Time").GetComponent<UILabel>().text);
		Assert.Equal("60", Play.UI("GameUI/Speed").GetComponent<UILabel>().text);
		Assert.Equal((int)Global.m_score, int.Parse(Play.UI("GameUI/Score").GetComponent<UILabel>().text));
		Assert.True(Global.m_score > 0);
		Assert.Equal(150, Play.UI("GameUI/Life").GetComponent<UISprite>().width);
	}

	[Fact]
	public void TheRoadMovesAheadAndTrafficGrowsWithTheDistance()
	{
		Game game = Play.Race();
		Host.tilt = new Vector3(1, 0, 0);
		Player.Frames(300);
		float cameraZ = game.transform.position.z;
		// After 300 frames no ground piece may lie more than 100 behind the camera, so the road
		// pieces must move ahead as the car passes them.
		Assert.All(GameScene.Instance.grounds, ground => Assert.True(ground.position.z + 100 >= cameraZ));
		Assert.Equal(Game.ST_RUN, game.state);
		// Traffic holds 7 cars at first. Setting the distance to 1000 raises the maximum to 9
		// within 10 frames, and every car must sit on one of the GameScene.LANES x values.
		Assert.Equal(7, ActiveCars().Count);
		Global.m_distance = 1000;
		Player.Frames(10);
		Assert.Equal(9, Global.maxNpcCarNum);
		Assert.Equal(9, ActiveCars().Count);
		Assert.All(ActiveCars(), car => Assert.Contains(car.transform.position.x, GameScene.LANES));
	}

	[Fact]
	public void TheBaseSpeedGoesUpEveryDelayAtMostSpeedUpNumTimes()
	{
		// Shrinks the speed-up interval to 2 seconds and the count to 2. Both are restored in
		// finally because these statics outlive the test.
		int delay = Global.SPEED_UP_DELAY_TIME, times = Global.SPEED_UP_NUM;
		Global.SPEED_UP_DELAY_TIME = 2;
		Global.SPEED_UP_NUM = 2;
		try {
			Game game = Play.Race();
			Host.tilt = new Vector3(1, 0, 0);
			Play.Until(() => GameUI.Instance.time >= 2000);
			Player.Frames(1);
			// At 2000 ms the base speed steps from 60 to 70 with a maximum of 130 and the speed-up
			// notice shown. It is still 70 50 frames later, and with the count at 2 it ends at 80.
			Assert.Equal(70, game.baseCarSpeed.z);
			Assert.Equal(130, Game.maxSpeed);
			Assert.True(Play.Shown("GameUI/SpeedUp"));
			Player.Frames(50);
			Assert.Equal(70, game.baseCarSpeed.z);
			Player.Frames(150);
			Assert.Equal(80, game.baseCarSpeed.z);
		} finally {
			Global.SPEED_UP_DELAY_TIME = delay;
			Global.SPEED_UP_NUM = times;
		}
	}

	[Fact]
	public void NitroBoostsToTheMaximumWithTheNitroCameraAndReleaseSlowsToTheBase()
	{
		Game game = Play.Race();
		Host.tilt = new Vector3(1, 0, 0);
		// Holding nitro plays the run sound, and after 120 frames the speed reaches 120 with the
		// field of view widened past 65. Releasing stops the sound, and 60 frames bring the speed
		// back to the base 60.
		Assert.True(Player.Touch("Nitro", "OnPress", true));
		Assert.True(Play.Sound("run").isPlaying);
		Player.Frames(120);
		Assert.Equal(120, Game.moveSpeed.z);
		Assert.True(game.GetComponent<Camera>().fieldOfView > 65);
		Assert.True(Player.Touch("Nitro", "OnPress", false));
		Assert.False(Play.Sound("run").isPlaying);
		Player.Frames(60);
		Assert.Equal(60, Game.moveSpeed.z);
	}

	[Fact]
	public void ASpeedPickupForcesATwoSecondBoostWithTwentyMore()
	{
		Game game = Play.Race();
		Player.Frames(1);
		// Takes a speed pickup already in the scene and moves it 1 ahead of the car, so the next
		// frame collects it.
		Transform speed = ((SpeedItem)Object.FindObjectOfType(typeof(SpeedItem))).getTrans();
		speed.position = game.mycarTrans.position + new Vector3(0, 0, 1);
		float start = Time.time;
		Player.Frames(1);
		Assert.Equal(Game.SPEED_STATE.SPEED_UP, CurSpeedState(game));
		Assert.True(Game.moveSpeed.z >= 80);
		// The forced boost must last about two seconds: the slow-down state is awaited for up to
		// 90 frames, and the elapsed Time.time must fall between 1.95 and 2.1.
		Play.Until(() => CurSpeedState(game) == Game.SPEED_STATE.SLOW_DOWN, 90);
		Assert.InRange(Time.time - start, 1.95f, 2.1f);
	}

	/// <summary>
	/// Reads Game's private current speed state by reflection.
	/// </summary>
	static Game.SPEED_STATE CurSpeedState(Game game)
	{
		return (Game.SPEED_STATE)typeof(Game).GetField("_curSpeedState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
	}

	[Fact]
	public void ACoinGivesFiveGoldInTheRunAndInLocalDBWithItsSound()
	{
		Play.Race();
		int saved = LocalDB.gold;
		Play.Place("Item/Coin");
		Player.Frames(1);
		// A single coin must add 5 to the race's gold label and 5 to LocalDB.gold in the same
		// frame.
		Assert.Equal("5", Play.UI("GameUI/Gold").GetComponent<UILabel>().text);
		Assert.Equal(saved + 5, LocalDB.gold);
		Assert.True(Play.Sound("coins").isPlaying);
	}

	[Fact]
	public void TheMagnetPullsCoinsWithinThirtyForThirteenSeconds()
	{
		Game game = Play.Race();
		Host.tilt = new Vector3(1, 0, 0);
		// The car is steered to x 7 first, so the magnet placed at x 7 lies in its path.
		Player.Frames(30);
		Play.Place("Item/Magnet", 7);
		Player.Frames(1);
		Assert.True(Play.Shown("GameUI/IconMagnet"));
		// A coin 20 ahead is within pull range and starts moving, while one 60 ahead does not.
		// After 480 more frames, 16 seconds, the magnet is off and a coin 10 ahead stays put.
		Item near = Play.Place("Item/Coin", 0, 20);
		Item far = Play.Place("Item/Coin", 0, 60);
		Player.Frames(1);
		Assert.True(near.isMoving);
		Assert.False(far.isMoving);
		Player.Frames(10);
		Assert.True(GameUI.Instance.gold >= 5);
		Player.Frames(30 * 16);
		Assert.False(Global.isShowMagnet);
		Item late = Play.Place("Item/Coin", 0, 10);
		Player.Frames(5);
		Assert.False(late.isMoving);
	}

	[Fact]
	public void InvisibilityLastsSevenSecondsSkipsCrashesThenBlinks()
	{
		Game game = Play.Race();
		Host.tilt = new Vector3(1, 0, 0);
		Player.Frames(30);
		Play.Place("Item/God", 7);
		Player.Frames(1);
		// The God pickup switches the body shader to alpha blend, and an obstacle in the car's
		// lane then leaves the race running. About seven seconds later the car blinks, and about
		// three seconds after that the effect ends with the solid shader back and the car active.
		Material body = game.mycarTrans.Find("Meshes").GetComponent<Renderer>().material;
		Assert.Equal("iPhone/AlphaBlend_Color", body.shader.name);
		Play.Place("Item/Obstacle", 7);
		Player.Frames(2);
		Assert.Equal(Game.ST_RUN, game.state);
		Player.Frames(30 * 7 + 2);
		Assert.True(GameUI.Instance.flashingCar);
		Player.Frames(30 * 3 + 5);
		Assert.False(Global.isShowGod);
		Assert.True(game.mycarTrans.gameObject.activeSelf);
		Assert.Equal("iPhone/SolidTexture", body.shader.name);
	}

	[Fact]
	public void ALifePickupAddsALifeAndAnObstacleCrashes()
	{
		Game game = Play.Race();
		// At 2 lives a life pickup makes 3. An obstacle then takes one back, moves the game to the
		// after-collide state and plays the collision sound.
		game.carLife = 2;
		Play.Place("Item/Life");
		Player.Frames(1);
		Assert.Equal(3, game.carLife);
		Play.Place("Item/Obstacle");
		Player.Frames(1);
		Assert.Equal(Game.ST_AFTER_COLLIDE, game.state);
		Assert.Equal(2, game.carLife);
		Assert.True(Play.Sound("collision").isPlaying);
	}

	[Fact]
	public void PassingACarCloseBesideGivesTheCombosGoldAndPoliceChaseWithTheSiren()
	{
		Game game = Play.Race();
		GameUI.Instance.transform.position = new Vector3(0, 300, 0);
		Host.tilt = new Vector3(1, 0, 0);
		// Steering to x 7 waits for the first close pass. It must pay 10 gold in both the race and
		// LocalDB and bring a police car with a playing siren in behind the player.
		Play.Until(() => GameUI.Instance.gold > 0);
		Assert.True(Play.Sound("passcar").isPlaying);
		// The "+10" popup starts 30 below GameUI's centre and rises to it, wherever the UI stands.
		Transform popup = GameUI.Instance.GetComponentsInChildren<UILabel>().First(l => l.text == "+10").transform;
		Assert.InRange(popup.localPosition.y, -30, 5);
		Assert.Equal(10, GameUI.Instance.gold);
		Assert.Equal(10, LocalDB.gold);
		Transform police = GameObject.Find("Police").transform;
		Assert.True(police.position.z < game.mycarTrans.position.z);
		AudioSource siren = police.GetComponent<AudioSource>();
		Assert.True(siren.isPlaying);
	}

	[Fact]
	public void CarsBehindAreRecycledAndHittingOneCrashes()
	{
		Game game = Play.Race();
		Host.tilt = new Vector3(1, 0, 0);
		Player.Frames(600);
		// After 600 frames every NPC car must be no more than 32 behind the camera, so passed cars
		// are taken off the road. One car is then moved onto the player to force a crash.
		Assert.All(ActiveCars(), car => Assert.True(car.transform.position.z >= game.transform.position.z - 32));
		Host.tilt = Vector3.zero;
		ActiveCars()[0].transform.position = game.mycarTrans.position;
		Player.Frames(1);
		Assert.Equal(Game.ST_AFTER_COLLIDE, game.state);
	}

	[Fact]
	public void ACrashLosesALifeThenTheCameraCatchesUpAndTheCarDrivesInAgain()
	{
		Game game = Play.Race();
		Play.Place("Item/Obstacle");
		Player.Frames(2);
		Assert.Equal(2, game.carLife);
		Rigidbody body = game.mycarTrans.GetComponent<Rigidbody>();
		// A crash costs one of 3 lives and frees the rigidbody. After reset and restart the body
		// is frozen again, the car is behind the camera, and no item is left behind the car.
		Assert.Equal(RigidbodyConstraints.None, body.constraints);
		Play.Until(() => game.state == Game.ST_RESET);
		Play.Until(() => game.state == Game.ST_START);
		Assert.True(game.mycarTrans.position.z <= game.transform.position.z);
		Assert.DoesNotContain(GameScene.Instance.list_items, item => item.transform.position.z < game.mycarTrans.position.z);
		Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
		Play.Until(() => game.state == Game.ST_RUN);
	}

	/// <summary>
	/// With one life left, an obstacle just ahead of the car ends the race.
	/// </summary>
	static Game LastCrash(Game game)
	{
		// With one life set, the obstacle ends the race. The helper waits for the game-over dialog
		// and expects the over state.
		game.carLife = 1;
		Play.Place("Item/Obstacle");
		Play.Until(() => Play.Shown("Popup/GameOverDlg"));
		Assert.Equal(Game.ST_OVER, game.state);
		return game;
	}

	[Fact]
	public void AtGameOverCancelSavesAndReturnsToCarSelection()
	{
		Game game = Play.Race();
		Play.Place("Item/Coin");
		Player.Frames(1);
		LastCrash(game);
		// At game over the pause button takes no clicks and the back key does not pause.
		Assert.False(Player.Click("Pause"));
		Player.Escape();
		Assert.False(Global.m_gamePause);
		Play.Clicks("cancelBtn");
		Play.Until(() => Application.loadedLevelName == "Menu");
		Player.Frames(1);
		// The 5 gold from the coin picked up before the crash must be in the gold pref once the
		// menu scene is loaded.
		Assert.Equal(5, PlayerPrefs.GetInt("gold"));
		Assert.True(Play.Shown("SelectCarDlg"));
	}

	[Fact]
	public void AtGameOverAWatchedAdGivesALifeAndTheRaceGoesOnFromTheCountdown()
	{
		Game game = LastCrash(Play.Race());
		float score = Global.m_score, distance = Global.m_distance;
		Play.Clicks("confirmBtn");
		// Confirming requests a rewarded ad and restores one life. The race restarts at the
		// countdown, which can still be paused; after the tap it runs with the resume flag
		// cleared, and distance and score grow from their earlier values.
		Assert.Equal("ShowRewardAd resume", RiseSdk.Instance.asked.Last());
		Assert.Equal(1, game.carLife);
		Player.Frames(15);
		Assert.False(Play.Shown("Popup/GameOverDlg"));
		Assert.True(Play.Shown("Popup/CountDown"));
		Assert.True(Player.Click("Pause"));
		Play.Clicks("resumeBtn");
		Player.Tap();
		Play.Until(() => game.state == Game.ST_RUN);
		Assert.False(game.isWatchAdResume);
		Player.Frames(30);
		Assert.Equal(1, game.carLife);
		Assert.True(Global.m_distance > distance && Global.m_score > score);
	}

	[Fact]
	public void EscapeOrThePauseButtonShowThePauseScreenAndResumeGoesOn()
	{
		Game game = Play.Race();
		Player.Escape();
		Assert.True(Global.m_gamePause);
		Assert.True(Play.Shown("PauseDlg"));
		// Each pause requests a pause ad, once for Escape and once for the pause button. A second
		// Escape while paused keeps the pause, and the car does not move for 30 frames.
		Assert.Equal("ShowAd pause", RiseSdk.Instance.asked.Last());
		float z = game.mycarTrans.position.z;
		Player.Escape();
		Player.Frames(30);
		Assert.Equal(z, game.mycarTrans.position.z);
		Assert.True(Play.Shown("PauseDlg"));
		Play.Clicks("resumeBtn");
		Assert.False(Play.Shown("PauseDlg"));
		Player.Frames(1);
		Assert.True(game.mycarTrans.position.z > z);
		Play.Clicks("Pause");
		Assert.True(Play.Shown("PauseDlg"));
		Assert.Equal(2, RiseSdk.Instance.asked.Count(a => a == "ShowAd pause"));
	}

	[Fact]
	public void RestartStartsANewRaceAtTheCountdown()
	{
		Game game = Play.Race();
		Play.Place("Item/Coin");
		Player.Frames(30);
		game.carLife = 1;
		// Restart from pause resets the run to the countdown with distance, gold, score and clock
		// at 0, and lives back to 3 even though they were set to 1.
		Play.Clicks("Pause", "restartBtn");
		Assert.False(Play.Shown("PauseDlg"));
		Assert.False(Global.m_gamePause);
		Assert.Equal(Game.ST_COUNTDOWN, game.state);
		Assert.True(Play.Shown("Popup/CountDown"));
		Assert.Equal(0, Global.m_distance);
		Assert.Equal("0", Play.UI("GameUI/Gold").GetComponent<UILabel>().text);
		Assert.Equal("0", Play.UI("GameUI/Score").GetComponent<UILabel>().text);
		Assert.Equal(0, GameUI.Instance.time);
		Assert.Equal(3, game.carLife);
	}

	[Fact]
	public void SoundOffSilencesTheMusicTheSirenAndLaterSoundsAndTheScreenStays()
	{
		Game game = Play.Race();
		Player.Frames(10);
		AudioSource siren = GameObject.Find("Police").GetComponent<AudioSource>();
		Assert.True(siren.isPlaying);
		// Sound off on the pause screen mutes the music. After resuming, the siren stops and a
		// coin's sound plays muted.
		Play.Clicks("Pause", "soundBtn");
		Assert.True(Play.Shown("PauseDlg"));
		Assert.True(Play.Sound("bg").mute);
		Play.Clicks("resumeBtn");
		Play.Place("Item/Coin");
		Player.Frames(10);
		Assert.False(siren.isPlaying);
		Assert.True(Play.Sound("coins").isPlaying && Play.Sound("coins").mute);
	}

	[Fact]
	public void TheBackKeyPausesTheCountdownWhichGoesOnAfterResume()
	{
		Play.NewStart();
		Play.Clicks("play", "start", "startBtn");
		Play.Until(() => Game.Instance != null && Game.Instance.state == Game.ST_DEMO);
		Game game = Game.Instance;
		Player.Tap();
		Play.Until(() => Play.Shown("Popup/CountDown/3"));
		// Escape during the countdown pauses it: a tap and 90 frames neither reach 2 nor leave the
		// demo state, and only resume lets it go on.
		Player.Escape();
		Assert.True(Play.Shown("PauseDlg"));
		Player.Tap();
		Player.Frames(90);
		Assert.True(Play.Shown("Popup/CountDown"));
		Assert.False(Play.Shown("Popup/CountDown/2"));
		Assert.Equal(Game.ST_DEMO, game.state);
		Play.Clicks("resumeBtn");
		Play.Until(() => Play.Shown("Popup/CountDown/2"));
		Play.Until(() => game.state == Game.ST_RUN);
	}

	[Fact]
	public void LivesStayWithinTheCarsMaximumAndTheAdsExtraLifeAddsOneOnce()
	{
		Game game = Play.Race();
		// The setter clamps lives between 0 and the car's 3. With the ad's extra life pending the
		// cap is 4 once, which clears the flag and widens the life sprite to 200; the next set is
		// capped at 3 again.
		game.carLife = 9;
		Assert.Equal(3, game.carLife);
		game.carLife = -2;
		Assert.Equal(0, game.carLife);
		Global.adExtraLife = true;
		game.carLife = 9;
		Assert.Equal(4, game.carLife);
		Assert.False(Global.adExtraLife);
		Assert.Equal(200, Play.UI("GameUI/Life").GetComponent<UISprite>().width);
		game.carLife = 9;
		Assert.Equal(3, game.carLife);
	}

	[Fact]
	public void TheMultiplierFollowsTheSpeedAboveTheStartSpeed()
	{
		Play.Race();
		// Setting the speed updates the multiplier at once: 95 gives 3, 65 gives 1 and 300 gives
		// 6. At 60, not above the start speed, it stays 6.
		Game.moveSpeed = new Vector3(0, 0, 95);
		Assert.Equal(3, Global.m_scoreMultiFactor);
		Game.moveSpeed = new Vector3(0, 0, 65);
		Assert.Equal(1, Global.m_scoreMultiFactor);
		Game.moveSpeed = new Vector3(0, 0, 300);
		Assert.Equal(6, Global.m_scoreMultiFactor);
		Game.moveSpeed = new Vector3(0, 0, 60);
		Assert.Equal(6, Global.m_scoreMultiFactor);
	}

	[Fact]
	public void PointsBoundsRaycastAndTheUISpriteUpdate()
	{
		Game game = Play.Race();
		Bounds bounds = new Bounds(Vector3.zero, new Vector3(2, 2, 2));
		// The y of 50 lies far outside the 2-unit box yet the point counts as inside, so only x
		// and z are compared; x 1.5 is past the half size of 1.
		Assert.True(game.IsPointInBounds(bounds, new Vector3(1, 50, -1)));
		Assert.False(game.IsPointInBounds(bounds, new Vector3(1.5f, 0, 0)));

		Player.Frames(1);
		// A pointer 100 pixels below the screen centre must raycast to a point ahead of the camera
		// on the road plane at y 0.
		Host.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f - 100, 0);
		Vector3 hit = game.GetPhyWorldPoint();
		Assert.True(hit.z > game.transform.position.z);
		Assert.Equal(0, hit.y, 3);

		// Once its fields are set, UpdateUISprite must within two frames give the life sprite its
		// atlas and a depth of 5, and give the score label its font.
		UpdateUISprite update = Play.UI("GameUI").AddComponent<UpdateUISprite>();
		update.root = Play.UI("GameUI").transform;
		update.atlas = update.gameObject.AddComponent<UIAtlas>();
		update.font = update.gameObject.AddComponent<UIFont>();
		update.depthAdd = 5;
		Player.Frames(2);
		UISprite life = Play.UI("GameUI/Life").GetComponent<UISprite>();
		Assert.Same(update.atlas, life.atlas);
		Assert.Equal(5, life.depth);
		Assert.Same(update.font, Play.UI("GameUI/Score").GetComponent<UILabel>().font);
	}
}
