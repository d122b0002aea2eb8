/*
 * Countdown popup that runs before play starts or resumes. Show slides the hint in from the right
 * and enables Update only once it lands. The first tap after that slides the hint out, and ShowNum
 * then drops each entry of nums in turn, fades it and advances idxNum. After the last number, Hide
 * sends START_GAME or ends the ad resume, depending on Game.Instance.isWatchAdResume.
 */
using System.Collections.Generic;
using UnityEngine;
using IceEngine.Patterns;

public class CountDownShow : BasePopupUI
{
	private bool isTouchToGo = false;
	private int idxNum;
	private Transform hint;

	public List<GameObject> nums;
	public override void Show ()
	{
		base.Show ();
		// Update stays off during the slide-in, so a tap can't start the countdown before the hint
		// is in place.
		enabled = false;

		Transform trans = transform;

		hint = trans.FindChild ("Hint");
		hint.localPosition = new Vector3 (1000, 0, 0);

        Go.to(hint, 0.4f, new GoTweenConfig().localPosition(Vector3.zero).setEaseType(GoEaseType.BackOut)
            .onComplete(c=>{
                enabled = true;
            })
            );


		foreach(GameObject num in nums) {
			num.SetActive (false);
		}
	}

	public override void Hide()
	{
		isTouchToGo = false;

		// This bypasses BasePopupUI.Hide, so the shared parent layer and background are left
		// active.
		gameObject.SetActive (false);
		enabled = false;
		if (addShowList && _showList.Contains (this)) {
			_showList.Remove (this);
		}

		if (Game.Instance.isWatchAdResume == false) {
			Facade.Instance.SendNotification (Notifications.START_GAME);
		}
		else if(Game.Instance.isWatchAdResume==true)
		{
            Game.Instance.WatchAdEnd();
        }
	}
	
	private bool startCountDown = false;
	
	// Update is called once per frame
	void Update () {
        // Keeps the popup layer on, which in the BasePopupUI setter also turns UICamera touch and
        // mouse off; the tap below is read from Input directly.
        if (parentEnabled == false) {
            parentEnabled = true;
        }

		// isTouchToGo lets only the first tap count. startCountDown is true only between numbers,
		// so each tween chain starts exactly one ShowNum. While paused, the only action is
		// stopping the start sound.
		if (!Global.m_gamePause && !isTouchToGo && Input.GetMouseButtonDown (0)) {
			StartCountDown();
			idxNum = 0;
		} else if (!Global.m_gamePause && startCountDown) {
			ShowNum ();
		} else if ( Global.m_gamePause )
		{
			Facade.Instance.SendNotification (Notifications.STOP_SOUND, Global.AU_GAME.start);
		}
	}
	
	private void StartCountDown() {

		isTouchToGo = true;
        Go.to(hint, 0.3f, new GoTweenConfig().localPosition(new Vector3(-2000, 0, 0)).setEaseType(GoEaseType.BackIn)
            .onComplete(c=>{
                startCountDown=true;
            }));
	}
	

	private void ShowNum()
	{
		Facade.Instance.SendNotification (Notifications.PLAY_SOUND, Global.AU_GAME.start);
		startCountDown = false;
			nums[idxNum].SetActive(true);
			Transform trans = nums[idxNum].transform;
			trans.localPosition = new Vector3(0, 1000, 0);

            UISprite sp = trans.GetComponent<UISprite>();
            sp.alpha = 1;
            Go.to(trans, 0.6f, new GoTweenConfig().localPosition(new Vector3(0, 0, 0)).setEaseType(GoEaseType.BounceOut)
                .onComplete(c =>
                {
                    Go.to(sp, 0.3f, new GoTweenConfig().floatProp("alpha", 0f)
                        .onComplete(cc =>
                        {
                            trans.gameObject.SetActive(false);
                            startCountDown = true;
                            idxNum++;

                            if (idxNum >= nums.Count)
                            {
                                startCountDown = false;
                                Hide();
                            }

                        })
                        );
                })
                );

	}
}
