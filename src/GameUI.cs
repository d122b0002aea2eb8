/*
 * In-game HUD. Start caches child objects by name, hides the transient ones and registers a
 * GameMediator. Reset and StartGame tween the speed property toward Game.Instance.baseCarSpeed.z,
 * and each tween step goes through the speed setter. That setter clamps to the selected car's top
 * speed, updates the text and rev gauge, and times stretches above Global.instance.highSpeed.
 * Score, gold and time live in their labels. Passing NPC cars builds a combo that Update ends when
 * comboTime runs out, and power-up icons are hidden later by empty tweens used as timers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using IceEngine.Patterns;
using IceEngine.Interfaces;
using IceEngine.Utils;

/** 游戏主UI
 * 负责: 转速/时速/生命值/金币的刷新，游戏时间计算，玩家受伤时屏幕红化等
 */
public class GameUI : MonoBehaviour
{
    /// <summary>
    /// While true, Update calls flashCar every frame; HideGod sets it, and ShowGod or the end of
    /// HideGod clears it.
    /// </summary>
    public bool flashingCar;
    public GameObject hitRoadSideEffect;			// 撞到路边的屏幕效果

    public UILabel scoreTxt;
    public UILabel scoreTimesTxt;
    public UILabel goldTxt;
    public UILabel timeTxt;
    public UILabel speedTxt; 						// 时速

    public UISprite accSprite; 					    // 转速

    public GameObject dieEffect;

    public GameObject comboTipObj;
    public UILabel comboTxt;
    public UISprite comboBar;

    public GameObject highSpeedTipObj;
    public UILabel highScoreSpeedTimeTxt;

    /// <summary>
    /// Seconds above highSpeed over the whole run; unlike highScoreSpeedTime it survives a drop in
    /// speed and is zeroed only by Reset(true).
    /// </summary>
    [HideInInspector]
    public float totalHighSpeedTime;
    /// <summary>
    /// Cars passed in the current combo; each pass scales its reward by this count.
    /// </summary>
    [HideInInspector]
    public int curComboTimes;

    private static GameUI _instance;

    /// <summary>
    /// Index into Global.MAX_CAR_SPEED; it stays 0 until StartGame reads LocalDB.selectCar, and a
    /// negative value makes the speed setter ignore writes.
    /// </summary>
    private int selectCar = 0;
    private Transform _life;
    private Transform attentionSprite;
    private Transform speedUpSprite;

    private UISprite magnet;
    private UISprite god;

    /// <summary>
    /// Seconds left in the combo, refilled from Global.instance.comboTime on each pass and counted
    /// down in Update.
    /// </summary>
    private float comboTime;
    /// <summary>
    /// Length of the current unbroken stretch above highSpeed.
    /// </summary>
    private float highScoreSpeedTime;

    #region 时间

    private int _timeNum = 0;

    public int time
    {
        get { return _timeNum; }
        set
        {
            // Equal values are ignored, so the label is only reformatted when the value changes.
            if (_timeNum == value) return;

            _timeNum = value;
            timeTxt.text = TimeUtil.FormatMilliSecondsToString(_timeNum);
        }
    }
    public string timeStr
    {
        get { return timeTxt.text; }
    }
    #endregion

    #region 生命值

    private int _lifeNum;
    private float _speedNum;
    /// <summary>
    /// Width of one life segment, a quarter of the Life sprite's width as read in Start. The life
    /// setter truncates it to int and multiplies: a 201-wide sprite gives 50 per life, so 3 lives
    /// draw 150.
    /// </summary>
    private float _lifeDeltaW;

    public int life
    {
        get { return _lifeNum; }
        set
        {
            if (_lifeNum == value)
                return;

            _lifeNum = value;

            _life.GetComponent<UISprite>().width = _lifeNum * (int)_lifeDeltaW;
        }
    }

    #endregion

    #region 转速 / 时速控制

    /// <summary>
    /// Positive alpha switches the hit overlay on and applies that alpha to every child sprite;
    /// zero or less switches it off, as Reset does with ShowBlood(0).
    /// </summary>
    public void ShowBlood(float alpha = 1)
    {
        if (hitRoadSideEffect == null)
        {
            return;
        }
        if (alpha > 0)
        {
            if (!hitRoadSideEffect.active)
                hitRoadSideEffect.SetActiveRecursively(true);
            UISprite[] sps = hitRoadSideEffect.GetComponentsInChildren<UISprite>();
            for (int i = sps.Length - 1; i >= 0; --i)
            {
                sps[i].alpha = alpha;
            }
        }
        else if (hitRoadSideEffect.active)
        {
            hitRoadSideEffect.SetActiveRecursively(false);
        }

    }


    /// <summary>
    /// Pool of three floating score labels filled in Start; a label becomes reusable when its tween
    /// hides it again.
    /// </summary>
    private List<Transform> addScoreTxtList = new List<Transform>();

    /// <summary>
    /// Takes the first inactive pooled label and shows nothing if all three are busy. The label
    /// starts at targetX*50 and slides 100 toward the centre: targetX 2 goes from 100 to 0, -3 from
    /// -150 to -50, and 0 stays at 0.
    /// </summary>
    public void ShowAddScoreTxt(float targetX, int scoreNum = 10)
    {

        for (int i = 0; i < addScoreTxtList.Count; i++)
        {
            if (!addScoreTxtList[i].gameObject.activeSelf)
            {
                addScoreTxtList[i].localPosition = new Vector3(targetX * 50, -30, 0);
                addScoreTxtList[i].gameObject.SetActive(true);
                addScoreTxtList[i].GetComponent<UILabel>().text = "+" + scoreNum;

                float targetShowX;
                if (targetX > 0)
                {
                    targetShowX = targetX * 50 - 100;
                }
                else if (targetX < 0)
                {
                    targetShowX = targetX * 50 + 100;
                }
                else
                {
                    targetShowX = 0;
                }
                Go.to(addScoreTxtList[i], 0.5f, new GoTweenConfig().localPosition(new Vector3(targetShowX, 0, 0)).setEaseType(GoEaseType.BackOut)
                    .onComplete(c =>
                        {
                            addScoreTxtList[i].gameObject.SetActive(false);
                        }));
                break;
            }
        }
    }

    /// <summary>
    /// The sign of targetX picks one of three preset positions: index 0 below zero, 1 at zero, 2
    /// above. The clip is then rewound and restarted, so each call replays it from the start.
    /// </summary>
    public void ShowAttentionSprite(float targetX, bool value)
    {
        if (!value)
        {
            attentionSprite.gameObject.SetActive(false);
        }
        else
        {
            if (targetX > 0)
            {
                attentionSprite.localPosition = Global.ATTENTION_SPRITE_POSITION[2];
            }
            else if (targetX < 0)
            {
                attentionSprite.localPosition = Global.ATTENTION_SPRITE_POSITION[0];
            }
            else
            {
                attentionSprite.localPosition = Global.ATTENTION_SPRITE_POSITION[1];
            }

            attentionSprite.gameObject.SetActive(true);
            Animation anim = attentionSprite.GetComponent<Animation>();
            if (anim != null)
            {
                //clip name to normalizedTime , never changed, every attentionSprite object is different.
                anim[anim.clip.name].normalizedTime = 0;

                anim.PlayQueued(anim.clip.name, QueueMode.PlayNow,PlayMode.StopAll);
            }
        }
    }

    /// <summary>
    /// Whatever value is passed, the sprite is switched off three seconds later.
    /// </summary>
    public void ShowSpeedUpSprite(bool value)
    {
        speedUpSprite.gameObject.SetActive(value);
        StartCoroutine(WaitForSecondsSetFalse(3, speedUpSprite.gameObject));
    }

    IEnumerator WaitForSecondsSetFalse(float second, GameObject targetGameObject)
    {
        yield return new WaitForSeconds(second);
        targetGameObject.SetActive(false);
    }

    IEnumerator FlashSprite(UISprite targetSprite)
    {
        while (true)
        {
            targetSprite.enabled = false;
            yield return new WaitForSeconds(0.5f);
            targetSprite.enabled = true;
            yield return new WaitForSeconds(0.5f);
        }
    }


    #endregion


    /// <summary>
    /// The label text is the only store of the score; the getter parses it back, so the text must
    /// stay a plain integer.
    /// </summary>
    public int score
    {
        get { return int.Parse(scoreTxt.text); }
        set { scoreTxt.text = value.ToString(); }
    }
    /// <summary>
    /// The run's score multiplier, shown as "xN": the factor that the score is counted with.
    /// </summary>
    public int scoreTimes
    {
        get { return Global.m_scoreMultiFactor; }
        set
        {
            Global.m_scoreMultiFactor = value;
            scoreTimesTxt.text = "x" + value;
        }
    }

    public int gold
    {
        get { return int.Parse(goldTxt.text); }
        set { goldTxt.text = value.ToString(); }
    }

    public float speed
    {
        get { return _speedNum; }
        set
        {
            // Writes equal to the current value, or any write while selectCar is negative, are
            // dropped. With a top speed of 200, a write of 250 is clamped and shows 200 with a
            // full gauge, while 100 fills it halfway.
            if (_speedNum == value||selectCar<0)
                return;

			float maxCarSpeed = Global.MAX_CAR_SPEED[selectCar];
			_speedNum = value > maxCarSpeed ? maxCarSpeed : value;
			speedTxt.text = ((int)_speedNum).ToString ();

			accSprite.fillAmount = _speedNum / maxCarSpeed;

			// Each write above highSpeed adds this frame's deltaTime to both timers; a write at or
			// below it resets only the streak.
			if(_speedNum > Global.instance.highSpeed)
			{
				highScoreSpeedTime += Time.deltaTime;
				totalHighSpeedTime += Time.deltaTime;
			}
			else
			{
                highScoreSpeedTime = 0;
			}


        }
    }

    void Awake()
    {
        _instance = this;
    }

    private float flashInterval = 0.2f;

    public static bool speedUpPressBtn = false;

    private UISlider nitroBar;
    private Animation nitroAnim;

    void Start()
    {
        // The show list is static, so entries left over from an earlier scene are cleared here.
        BaseUI.ClearShowList();
        Transform trans = transform;
        _life = trans.FindChild("Life");
        _lifeDeltaW = _life.GetComponent<UISprite>().localSize.x / 4;

        addScoreTxtList.Add(trans.Find("AddScoreTxt1"));
        addScoreTxtList.Add(trans.Find("AddScoreTxt2"));
        addScoreTxtList.Add(trans.Find("AddScoreTxt3"));
        for (int i = 0; i < addScoreTxtList.Count; i++)
        {
            addScoreTxtList[i].gameObject.SetActive(false);
        }

        attentionSprite = trans.Find("Attention");
        attentionSprite.gameObject.SetActive(false);

        speedUpSprite = trans.Find("SpeedUp");
        speedUpSprite.gameObject.SetActive(false);


        magnet = trans.FindChild("IconMagnet").GetComponent<UISprite>();
        god = trans.FindChild("IconSuper").GetComponent<UISprite>();

        nitroBar = trans.Find("Nos").GetComponent<UISlider>();
        nitroAnim = nitroBar.GetComponent<Animation>();
        nitroAnim.Stop();

        hideDieEffect();

        Facade.Instance.RegisterMediator(new GameMediator());  
    }

    // Update is called once per frame
    void Update()
    {
        if (flashingCar)
        {
            flashCar();
        }

        // comboTime keeps falling below zero; only the next pass refills it.
        comboTime -= Time.deltaTime;
        if (comboTime < 0)
            curComboTimes = 0;
    }
    /// <summary>
    /// With resetAll false, time, score, gold and the total high-speed time are kept. Icons,
    /// multiplier, overlay, combo and the current streak are cleared either way.
    /// </summary>
    public void Reset(bool resetAll = true)
    {
        hideDieEffect();

        Global.isShowMagnet = false;
        magnet.gameObject.SetActive(false);
        Global.isShowGod = false;
        god.gameObject.SetActive(false);

        scoreTimes = 1;
        ShowBlood(0);
        ShowAttentionSprite(0, false);

        if (resetAll)
        {
            time = 0;
            score = 0;
            gold = 0;
            totalHighSpeedTime = 0;
        }
        // Setting 0 first makes the tween start from zero, and each tween step goes through the
        // setter, so clamping and the gauge apply.
        speed = 0;
        Go.to(this, 0.1f, new GoTweenConfig().floatProp("speed", Game.Instance.baseCarSpeed.z));

        curComboTimes = 0;
        highScoreSpeedTime = 0;
    }

    /// <summary>
    /// The selected car is read before the tween because speed clamps against that car's maximum.
    /// </summary>
    public void StartGame()
    {
        selectCar = LocalDB.selectCar;
        Go.to(this, 2, new GoTweenConfig().floatProp("speed", Game.Instance.baseCarSpeed.z));
    }

    public static GameUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(GameUI)) as GameUI;
            }
            return _instance;
        }
    }

    public void showDieEffect()
    {
        dieEffect.SetActive(true);
    }

    public void hideDieEffect()
    {
        dieEffect.SetActive(false);
    }

    /// <summary>
    /// The input is on a 0–100 scale and the slider takes 0–1, so 40 becomes 0.4.
    /// </summary>
    public void updateNitroBarValue(float num)
    {
        nitroBar.value = num / 100;
    }

    public void updateNitroBarState(bool state){
    }

    /// <summary>
    /// speedUpPressBtn is static, so its state is visible outside this instance.
    /// </summary>
    public void nitroPress()
    {
    	speedUpPressBtn = true;
        Game.Instance.updateSpeedUpState(true);
    }

    public void nitroRelease()
    {
    	speedUpPressBtn = false;
        Game.Instance.updateSpeedUpState(false);
    }

    /// <summary>
    /// When already paused, a tap does nothing; otherwise the pause ad is shown and PAUSE_GAME
    /// sent.
    /// </summary>
    public void OnClickPause()
    {
		if(!Global.m_gamePause){
			RiseSdk.Instance.ShowAd ("pause");
			Facade.Instance.SendNotification (Notifications.PAUSE_GAME);
		}
    }

    /// <summary>
    /// Killing the icon's tweens first stops an earlier HideMagnet timer from switching it off
    /// after this show.
    /// </summary>
    public void ShowMagnet()
    {
        Go.killAllTweensWithTarget(magnet.gameObject);
        Animation anim = magnet.GetComponent<Animation>();
        if (anim != null)
            anim.Stop();
        magnet.MakePixelPerfect();
        magnet.alpha = 1;
        magnet.gameObject.SetActive(true);
        Global.isShowMagnet = true;
    }

    /// <summary>
    /// Plays the icon's clip, then uses an empty tween of length duration as a timer that switches
    /// the icon off and clears isShowMagnet.
    /// </summary>
    public void HideMagnet(float duration)
    {
        Animation anim = magnet.GetComponent<Animation>();
        if (anim != null)
        {
            anim[anim.clip.name].normalizedTime = 0;
            anim.PlayQueued(anim.clip.name, QueueMode.PlayNow, PlayMode.StopAll);
        }
        Go.to(magnet.gameObject, duration, new GoTweenConfig()).setOnCompleteHandler(c =>
            {
                magnet.gameObject.SetActiveRecursively(false);
                Global.isShowMagnet = false;
            });
    }

    /// <summary>
    /// Stops any flashing left by HideGod and forces the car visible, since flashCar may have left
    /// it inactive.
    /// </summary>
    public void ShowGod()
    {
        Go.killAllTweensWithTarget(god.gameObject);
        Animation anim = god.GetComponent<Animation>();
        if (anim != null)
            anim.Stop();
        god.MakePixelPerfect();
        god.alpha = 1;
        god.gameObject.SetActiveRecursively(true);
        Global.isShowGod = true;
        flashingCar = false;
		Game.Instance.mycarTrans.gameObject.SetActive(true);
    }

    /// <summary>
    /// The car flashes for duration seconds; then the icon goes off, the car is made visible and
    /// callback runs if given.
    /// </summary>
    public void HideGod(float duration, System.Action callback)
    {
        Animation anim = god.GetComponent<Animation>();
        if (anim != null)
        {
            anim[anim.clip.name].normalizedTime = 0;
            anim.PlayQueued(anim.clip.name, QueueMode.PlayNow, PlayMode.StopAll);
        }
        flashingCar = true;
        Go.to(god.gameObject, duration, new GoTweenConfig()).setOnCompleteHandler(c =>
            {
                god.gameObject.SetActive(false);
                Global.isShowGod = false;
                flashingCar = false;
				Game.Instance.mycarTrans.gameObject.SetActive(true);
                if(callback != null)
                    callback();
            });
    }

    /// <summary>
    /// Toggles the car once flashInterval passes 0.2 s, about five toggles a second. Its starting
    /// value of 0.2 makes the first call toggle at once.
    /// </summary>
    private void flashCar()
    {
        flashInterval += Time.deltaTime;
        if (flashInterval > 0.2f)
        {
            flashInterval = 0;
			Game.Instance.mycarTrans.gameObject.SetActive (!Game.Instance.mycarTrans.gameObject.activeSelf);
        }
    }


    /// <summary>
    /// Each quick pass extends the combo and pays 10 times the new count to both the HUD gold and
    /// LocalDB.gold: three passes in a row pay 10, 20 and 30. The player's world x becomes the
    /// label's targetX.
    /// </summary>
    public void brushPastNpcCar() {
        curComboTimes++;
        comboTime = Global.instance.comboTime;
        Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_GAME.passcar);
        ShowAddScoreTxt(Game.Instance.mycarTrans.position.x, 10 * curComboTimes);
        gold += 10 * curComboTimes;
        LocalDB.gold += 10 * curComboTimes;
		
    }
    	
    
}
