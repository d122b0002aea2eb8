/*
 * Not-enough-gold dialog: confirming asks Global.getFreeCoin for coins, and its callback adds 1000
 * gold, saves and refreshes car selection.
 */
using UnityEngine;

/** 金币不足弹出层
 * 
 */
public class NotEnoughGoldDlg : ConfirmDlg
{

	public override void ShowOn (GameObject parent)
	{
		base.ShowOn (parent);
	}
	
	protected override void OnConfirm ()
	{
		//获得特殊方法去获取金币
		Global.getFreeCoin (gold =>{
			LocalDB.gold += 1000;
			LocalDB.save ();
			SelectCarDlg.Instance.RefreshGold ();
		});

		Hide ();
	}
}
