/*
 * Base for popups and screens: a static list shared by every BaseUI records what is open. Show
 * pushes the object once unless addShowList is off, and Hide removes it.
 */
using UnityEngine;
using System.Collections.Generic;

/** UI弹出层和中间层的父类
 */
public abstract class BaseUI : MonoBehaviour
{
	public bool addShowList = true;
	
	protected static List<BaseUI> _showList = new List<BaseUI>();
	
	public virtual void Show ()
	{
		gameObject.SetActive (true);
		enabled = true;
		if (addShowList && !_showList.Contains (this))
		{
			_showList.Add (this);
		}
	}
	
	public virtual void Hide()
	{
		gameObject.SetActive (false);
		if (addShowList)
		{
			_showList.Remove (this);
		}
	}

	protected virtual void _OnBackCommand(){
		Hide ();
	}

	/// <summary>
	/// Acts on the newest entry, dropping inactive entries recursively until an active one is found
	/// or the list is empty.
	/// </summary>
	public static void OnBackCommand()
	{
		if (_showList.Count > 0) {
			BaseUI ui = _showList [_showList.Count - 1];
			if (ui.gameObject.activeSelf) {
				ui._OnBackCommand ();
			} else {
				_showList.RemoveAt (_showList.Count - 1);
				OnBackCommand ();
			}
		}
	}

	public static void ClearShowList()
	{
		_showList.Clear ();
	}
}
