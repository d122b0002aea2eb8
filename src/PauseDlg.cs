using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

/** 暂停界面
 * Shown on PAUSE_GAME: the race goes on, starts again, or goes on without sound.
 */
public class PauseDlg : BaseUI
{

    void OnClick()
    {
        IFacade f = Facade.Instance;
        f.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);

        // Buttons are routed by GameObject name, as in MainMenu.
        GameObject targetObj = UICamera.lastHit.collider.gameObject;
        switch (targetObj.name)
        {
        case "resumeBtn":
            f.SendNotification(Notifications.RESUME_GAME);
            Hide();
            break;
        case "restartBtn":
            f.SendNotification(Notifications.RESTART_GAME);
            Hide();
            break;
        case "soundBtn":
            f.SendNotification(Notifications.SOUND_OFF);
            break;
        }
    }
}
