/*
 * Popup that offers an extra life through an ad before a race. On first open it shows the guide
 * instead of the ad text. showAd plays the box animation and then, after a delay, sets
 * Global.adExtraLife and either clears the first-open flag or shows an ad. startRacing clears the
 * flag, hides the dialog and sends START_RACING, while backing out clears adExtraLife.
 */
using IceEngine.Interfaces;
using UnityEngine;
using IceEngine.Patterns;

public class AdToolDlg:BasePopupUI
{
    public Transform guide;
    public Transform adsTxt;
    public Animator adAnim;
    private bool adStarting = false;


    public override void Show()
    {
        // BoxState is 0 here and 1 in showAd; resetting it on every Show makes a reopened dialog
        // start in state 0 again.
        adAnim.SetInteger("BoxState", 0);
        base.Show();
        adStarting = false;
        bool isFirstOpen = LocalDB.getFirstOpen();
        guide.gameObject.SetActive(isFirstOpen);
        adsTxt.gameObject.SetActive(!isFirstOpen);
    }

    public override void Hide()
    {
        base.Hide();
        adStarting = false;
    }

    public void showAd()
    {
        if (adStarting)
        {
            return;
        }
        adAnim.SetInteger("BoxState", 1);
        guide.gameObject.SetActive(false);

        if (!adStarting)
        {
            // The 0.9 second delay lets the box animation play before the ad opens; adStarting is
            // set before it, so a second tap within that window queues no other call.
            adStarting = true;
            StartCoroutine(DelayInvoke.start(() =>
            {
                Global.adExtraLife = true;
                if (LocalDB.getFirstOpen())
                {
                    LocalDB.updateFirstOpen(false);
                }
                else
                {
                    RiseSdk.Instance.ShowAd("custom");
                }
            }, 0.9f));
        }
    }

    public void startRacing()
    {
        if(LocalDB.getFirstOpen()){
            LocalDB.updateFirstOpen(false);
        }
        
        Hide();
        Facade.Instance.SendNotification(Notifications.START_RACING);
    }

    protected override void _OnBackCommand()
    {
        base._OnBackCommand();
        Global.adExtraLife = false;
    }
}
