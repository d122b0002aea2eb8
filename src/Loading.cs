/*
 * Loading popup kept off the back list. Awake disables Update until Load has shown the popup and
 * found the Num label. Load then starts the async level load, and Update shows its progress, e.g.
 * 0.45 as 45%.
 */
using UnityEngine;
using IceEngine.Core;
using IceEngine.Utils;

public class Loading : BasePopupUI
{
	private UILabel num;
	private const string MAX_PROGRESS = "100%";
	
	void Awake ()
	{
		enabled = false;
		addShowList = false;
	}
	
	public void Load (string level)
	{
		Show ();
		IceEngineCore.InitBehaviour (this);

		num = transform.FindChild ("Num").GetComponent<UILabel> ();

		enabled = true;

		//清空banner广告
		RiseSdk.Instance.CloseBanner ();
		AsyncUtil.AsyncLoadLevel (level);
	}
	
	// Update is called once per frame
	void Update ()
	{
		num.text = string.Format ("{0}%", (int)(AsyncUtil.async.progress * 100));
	}
}
