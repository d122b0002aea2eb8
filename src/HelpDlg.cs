/*
 * Help screen. Its back button sends SHOW_MAIN and hides it; the back command hides it through the
 * base and then sends SHOW_MAIN. Taps are routed by the hit collider's name.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class HelpDlg : BaseUI
{

    void OnClick()
    {
        IFacade f = Facade.Instance;
        f.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);

        GameObject targetObj = UICamera.lastHit.collider.gameObject;
        if (targetObj.name.Equals("backBtn"))
        {
            f.SendNotification(Notifications.SHOW_MAIN);
            Hide();
        }
    }

	protected override void _OnBackCommand(){
        base._OnBackCommand();
        Facade.Instance.SendNotification(Notifications.SHOW_MAIN);
    }
}
