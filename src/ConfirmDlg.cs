/*
 * Confirm dialog that slides in from above onto another object. ShowOn turns off every BoxCollider
 * under that object so it can't be tapped. Hide slides out first and only then runs the base Hide,
 * turns those colliders back on and drops the reference. OnBtnClick dispatches by the tapped
 * object's name: subclasses override OnConfirm, and OnCancel just hides.
 */
using UnityEngine;
using IceEngine.Patterns;

public class ConfirmDlg : BasePopupUI
{
	private GameObject parent;

	public virtual void ShowOn(GameObject parent)
	{
		base.Show ();
		this.parent = parent;
		SetParentBtnEnabled (false);

		transform.localPosition = new Vector3 (0, 1200, -1);
		Go.to (transform, 0.3f, new GoTweenConfig ().localPosition (new Vector3 (0, 0, -1)).setEaseType (GoEaseType.BackOut));
	}

	public override void Hide ()
	{
		Go.to (transform, 0.2f, new GoTweenConfig ().localPosition (new Vector3 (0, 1200, -1)).onComplete (c => {
			base.Hide ();
			SetParentBtnEnabled (true);
			parent = null;
		}));
	}

	public virtual void OnBtnClick()
	{
		Facade.Instance.SendNotification (Notifications.PLAY_SOUND, Global.AU_MAIN.click);

		string targetObjName = UICamera.lastHit.collider.gameObject.name;
		switch (targetObjName) {
		case "confirmBtn":
			OnConfirm ();
			break;
		case "cancelBtn":
			Debug.Log("cancel");
			OnCancel ();
			break;
		}
	}

	private void SetParentBtnEnabled(bool value)
	{
		if (parent == null) {
			return;
		}
		var cArray = parent.GetComponentsInChildren<BoxCollider> ();
		foreach (BoxCollider item in cArray) {
			item.enabled = value;
		}
	}

	protected virtual void OnConfirm()
	{

	}

	protected virtual void OnCancel()
	{
		Hide ();
	}
}
