using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

/** 选车界面
 */
public class SelectCarDlg : BaseUI
{
	public static SelectCarDlg Instance;

	public UILabel goldTxt;
	public UILabel carTxt;

	private int curCar;

	void Awake ()
	{
		Instance = this;
	}

	public override void Show ()
	{
		base.Show ();
		curCar = LocalDB.selectCar;
		RefreshGold ();
		RefreshCar ();
	}

	public void RefreshGold ()
	{
		goldTxt.text = LocalDB.gold.ToString ();
	}

	/// <summary>
	/// A car not owned shows its price.
	/// </summary>
	private void RefreshCar ()
	{
		carTxt.text = "car " + (curCar + 1) + (LocalDB.isCarOwned (curCar) ? "" : " price " + Global.CAR_PRICE [curCar]);
	}

	void OnClick ()
	{
		IFacade f = Facade.Instance;
		f.SendNotification (Notifications.PLAY_SOUND, Global.AU_MAIN.click);

		int carNum = Global.CAR_PRICE.Length;
		// Buttons are routed by GameObject name, as in MainMenu.
		switch (UICamera.lastHit.collider.gameObject.name) {
		case "prev":
			curCar = (curCar + carNum - 1) % carNum;
			RefreshCar ();
			break;
		case "next":
			curCar = (curCar + 1) % carNum;
			RefreshCar ();
			break;
		case "start":
			OnStart ();
			break;
		case "back":
			f.SendNotification (Notifications.SHOW_MAIN);
			Hide ();
			break;
		}
	}

	/// <summary>
	/// An owned car is chosen and the ad tool dialog follows; one not owned is bought when the gold is enough.
	/// </summary>
	private void OnStart ()
	{
		if (LocalDB.isCarOwned (curCar)) {
			LocalDB.selectCar = curCar;
			LocalDB.save ();
			Facade.Instance.SendNotification (Notifications.SHOW_AD_TOOL_DLG);
		} else if (LocalDB.gold < Global.CAR_PRICE [curCar]) {
			Facade.Instance.SendNotification (Notifications.SHOW_NOT_ENOUGH_GOLD, gameObject);
		} else {
			LocalDB.gold -= Global.CAR_PRICE [curCar];
			LocalDB.buyCar (curCar);
			RefreshGold ();
			RefreshCar ();
		}
	}

	/// <summary>
	/// Back also returns to the main menu, the same as the back button.
	/// </summary>
	protected override void _OnBackCommand ()
	{
		base._OnBackCommand ();
		Facade.Instance.SendNotification (Notifications.SHOW_MAIN);
	}
}
