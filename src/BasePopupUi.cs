using UnityEngine;

/** 弹出层的父类
 * 
 */
public abstract class BasePopupUI : BaseUI
{

	/// <summary>
	/// Toggling the shared parent also switches off touch and mouse on the UI camera while a popup
	/// is up, and switches them back on when it closes.
	/// </summary>
	protected bool parentEnabled
	{
		get { return transform.parent.gameObject.activeSelf; }
		set { 
			GameObject parentObj = transform.parent.gameObject;
			GameObject cameraObj = GameObject.Find ("/UIRoot/Camera");
			if (cameraObj != null) {
				cameraObj.GetComponent<UICamera> ().useTouch = !value;
				cameraObj.GetComponent<UICamera> ().useMouse = !value;
			}

			parentObj.SetActive (value);
			background.SetActive(value && enabledBackground);
		}
	}

	/// <summary>
	/// Static, so every popup shares the first Background it finds; this assumes all popups sit
	/// under the same parent.
	/// </summary>
	private static GameObject _back;
	protected GameObject background
	{
		get {
			if (_back == null)
			{
				_back = transform.parent.FindChild("Background").gameObject;
			}
			return _back;
		}
	}

	
	public bool enabledBackground = true;
	
	
	public override void Show ()
	{
		parentEnabled = true;
		base.Show ();
	}
	
	public override void Hide()
	{
		base.Hide ();

		// Hidden after the base so the dialog is removed from the show list before the parent goes
		// inactive; the parent stays on while another popup under it is still up.
		if (transform.parent.GetComponentsInChildren<BasePopupUI> ().Length == 0) {
			parentEnabled = false;
		}
	}

}
