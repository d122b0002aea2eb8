/*
 * Main menu and startup code. Awake sets the frame rate, sleep and background behaviour and
 * initialises the SDK. Start loads local data, clears the back list and registers the UI mediator.
 * The static firstEnter shows the menu only on the first scene load; later loads go straight to
 * car selection.
 */
using IceEngine.Interfaces;
using UnityEngine;
using IceEngine.Patterns;

public class MainMenu : BaseUI {
	private static bool firstEnter = true;
	
	void Awake()
	{
		Application.targetFrameRate = 30;
		Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		Application.runInBackground = false;

		RiseSdk.Instance.Init (); 
	}
	
	void Start ()
	{
		LocalDB.Init ();

		ClearShowList ();

		Facade.Instance.RegisterMediator (new UIMediator());

		if (firstEnter)
		{
			Show ();
			firstEnter = false;
		}
		else
		{
			Facade.Instance.SendNotification(Notifications.SHOW_SELECT_CAR);
			Hide ();
		}
	}
	
	
	/// <summary>
	/// Back on the menu asks to exit rather than hiding it.
	/// </summary>
	protected override void _OnBackCommand ()
	{
		Facade.Instance.SendNotification(Notifications.SHOW_EXIT);
	}


	public override void Show ()
	{
		base.Show ();
		RiseSdk.Instance.CloseBanner ();
	}

	/// <summary>
	/// Play and help hide the menu while switching screens; rank, rate and more leave it shown, and
	/// rate passes the menu object along.
	/// </summary>
	void OnClick()
	{
		IFacade f = Facade.Instance;
		f.SendNotification (Notifications.PLAY_SOUND, Global.AU_MAIN.click);
		
		GameObject targetObj = UICamera.lastHit.collider.gameObject;


		switch (targetObj.name)
		{
		case "play":
				f.SendNotification (Notifications.SHOW_SELECT_CAR);
				Hide ();
			break;
		case "help":
				f.SendNotification (Notifications.SHOW_HELP);
			RiseSdk.Instance.CloseBanner ();
				Hide ();
			break;
		case "more":
				RiseSdk.Instance.ShowMore();
			break;
		case "rank":
				f.SendNotification (Notifications.SHOW_RANK);
			RiseSdk.Instance.CloseBanner ();
			break;
		case "rate":
				f.SendNotification (Notifications.SHOW_RATE, gameObject);
			break;
		}
	}
}
