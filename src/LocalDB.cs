using UnityEngine;

/** 本地存档
 * Gold, the chosen car and the cars owned, kept in PlayerPrefs; Init reads them back.
 */
public static class LocalDB
{
	public static int gold;
	public static int selectCar;

	public static void Init ()
	{
		gold = PlayerPrefs.GetInt ("gold", 0);
		selectCar = PlayerPrefs.GetInt ("selectCar", 0);
	}

	public static bool getFirstOpen ()
	{
		return PlayerPrefs.GetInt ("firstOpen", 1) == 1;
	}

	public static void updateFirstOpen (bool value)
	{
		PlayerPrefs.SetInt ("firstOpen", value ? 1 : 0);
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// The first car is owned from the start.
	/// </summary>
	public static bool isCarOwned (int car)
	{
		return car == 0 || PlayerPrefs.GetInt ("car" + car, 0) == 1;
	}

	public static void buyCar (int car)
	{
		PlayerPrefs.SetInt ("car" + car, 1);
		save ();
	}

	public static void save ()
	{
		PlayerPrefs.SetInt ("gold", gold);
		PlayerPrefs.SetInt ("selectCar", selectCar);
		PlayerPrefs.Save ();
	}
}
