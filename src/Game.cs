/*
 * Runs one driving race from the camera's own object: a state machine in Update moves the player's
 * car forward along z, steers it sideways by device tilt, moves the camera, scores distance and
 * tests hits against traffic and road items. FirstStart must be called once before Update does
 * anything, since it wires the camera, UI and scene references and then runs InitGame, which loads
 * the chosen car and starts the countdown. The state property is where state changes apply their
 * side effects such as speed resets, lost lives and notifications, and the static moveSpeed
 * property clamps speed and derives the score multiplier. Car motion, camera motion and score all
 * use the same per-frame distance, speed times deltaTime times 0.6. Speed pickups and other pooled
 * objects go through getObj and recycleObj, keyed by resource path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using IceEngine.Interfaces;
using IceEngine.Patterns;
using IceEngine.Utils;

public class Game : MonoBehaviour {
    private delegate void Callback();
    //Game State
    public const int ST_START = 0;
    /// <summary>
    /// Values for state. Update handles ST_START, ST_RUN, ST_MAGNETIC, ST_GOD, ST_AFTER_COLLIDE,
    /// ST_COUNTDOWN, ST_DEMO and ST_RESET; for any other value it only updates scene items.
    /// </summary>
    public const int ST_RUN = 1;
    public const int ST_OVER = 2;
    public const int ST_ANIMATION = 4;
    public const int ST_AFTER_COLLIDE = 5;
    public const int ST_PAUSE = 6;
    public const int ST_RESET = 7;
    public const int ST_MAGNETIC = 8;
    public const int ST_GOD = 9;
    public const int ST_COUNTDOWN = 10;
    public const int ST_DEMO = 11;
    private const int FORWARD = 0;
    private const int LEFT = 1;
    private const int RIGHT = 2;
    /// <summary>
    /// Camera tuning set in the Inspector: the camera sits height above the car and normalDistance
    /// behind it, moving out to nitroDistance and widening to nitroFOV while boosting. followSpeed
    /// scales the Lerp rates, and followX chooses between tracking the car's x and easing back to x
    /// = 0.
    /// </summary>
    [Serializable]
    public class CameraSet {
        public bool followX           = true;
        public Vector3 angle          = Vector3.zero;
        public float height           = 5;
        public float normalDistance   = 7;
        public float nitroDistance    = 8;
        public float followSpeed      = 4;
        public float normalFOV        = 60;
        public float nitroFOV         = 75;
    }

    /// <summary>
    /// True between WatchAdResume and WatchAdEnd.
    /// </summary>
    public bool isWatchAdResume = false;
    /// <summary>
    /// How UpdateMyCarByGravitySense changes speed each frame: NORMAL eases to baseCarSpeed,
    /// SPEED_UP climbs to maxSpeed, SLOW_DOWN falls until it is under the base and then returns to
    /// NORMAL, and BRAKE falls fast and returns to NORMAL 3.5 s after speed drops under 30% of the
    /// base.
    /// </summary>
    public enum SPEED_STATE {
        NORMAL = 0,
        SPEED_UP = 1,
        SLOW_DOWN = 2,
        BRAKE = 3,
    }
    public CameraSet cameraSet;
    public Transform policeCar;
    public Transform[] weather;
    [HideInInspector] public PoliceCar police;
    /// <summary>
    /// Cruise velocity; starts at START_CAR_SPEED, and its z grows by SPEED_UP_ADD at each timed
    /// step in UpdateCarSpeed.
    /// </summary>
    [HideInInspector] public Vector3 baseCarSpeed;
    /// <summary>
    /// Per-second acceleration; moveAcc reloads it from CAR_ACCS when its z is zero or less.
    /// </summary>
    static private Vector3 _moveAcc;
    /// <summary>
    /// Current velocity. The moveSpeed setter clamps z to 0..maxSpeed, but the state setter and
    /// ShowMyCar write this field directly without that clamp or the multiplier update.
    /// </summary>
    static private Vector3 _moveSpeed;
    public static Vector3 cameraInitialPos;
    /// <summary>
    /// z gap from the camera's scene position to the car prefab's spawn position, set in LoadMyCar.
    /// </summary>
    public static float cameraCarInitDistance = 0;
    /// <summary>
    /// z ceiling for moveSpeed; loaded per car and raised together with baseCarSpeed.
    /// </summary>
    public static float maxSpeed;
    /// <summary>
    /// This frame's tilt-derived sideways step, public and static so other classes can read it.
    /// </summary>
    public static float acc_DirX;
    [HideInInspector] public Transform mycarTrans;
    static private Game _instance = null;
    List<Material> mycar_solidShader_materials = new List<Material>();
    List<Material> mycar_alphaShader_materials = new List<Material>();
    /// <summary>
    /// Filled together by checkCarMaterial, so mycarOriginShaders[i] is the original shader of
    /// mycarAllMaterials[i]; SetCarUnHiding relies on this pairing.
    /// </summary>
    List<Material> mycarAllMaterials = new List<Material>();
    List<Shader> mycarOriginShaders = new List<Shader>();
    private GameObject mycar;
    /// <summary>
    /// Spawn pose of the car prefab. Reset restores x, y and rotation from these, and steering adds
    /// its yaw to mycarInitAngle.
    /// </summary>
    static private Vector3 mycarInitialPos;
    static private Vector3 mycarInitAngle;
    static private Quaternion mycarInitRotation;
    private Collider mycarCollider;
    /// <summary>
    /// Stays -1 until InitGame sets a state; Update's switch has no case for it.
    /// </summary>
    private int _curState = -1;
    private Transform cameraTrans;
    static private Vector3 cameraMove;
    static private Vector3 cameraInitOffset;
    /// <summary>
    /// Camera z at the start of a run. The car starts at z = 0, behind the camera, and drives past
    /// it during the countdown.
    /// </summary>
    private float camStartZ = 30;
    /// <summary>
    /// Speed lost per frame, not per second, while in ST_AFTER_COLLIDE; set to 20 on entry.
    /// </summary>
    private float speed_after_collide;
    /// <summary>
    /// Time.time of the last magnet and god pickups. Update sets them to float.MaxValue once the
    /// effect ends, so its timeout checks stay false until the next pickup.
    /// </summary>
    private float last_magnetic_time;
    private float last_god_time;
    private Shader alphaColor_shader;
    private Shader solid_shader;
    private Shader alpha_shader;
    static int selectCar;
    private GameUI ui;
    private GameScene scene;
    private SPEED_STATE _curSpeedState;
    private Car myCarIns;
    /// <summary>
    /// Inactive objects per resource path, and the loaded prefab for each path, so Resources.Load
    /// runs once per path.
    /// </summary>
    private Dictionary<string, List<Transform>> objPool = new Dictionary<string, List<Transform>>();
    private Dictionary<string, Transform> objPrefabPool = new Dictionary<string, Transform>();
    private Camera mainCam;
    /// <summary>
    /// Time and tilt value of the previous steering frame.
    /// </summary>
    private float last_sense_time;
    private float last_sense_x;
    /// <summary>
    /// Latch so a speed step applies only once during the whole matching second in UpdateCarSpeed.
    /// </summary>
    private bool isUpdateCarSpeed;
    /// <summary>
    /// Camera distance behind the car, eased toward normalDistance or nitroDistance.
    /// </summary>
    private float curCamDis;
    private GameObject nitroEffect;
    private GameObject stopNitroEffect;
    private GameObject speedObjEffect;
    private Transform carEffects;
    private ParticleSystem goldEffect;
    private ParticleSystem toolEffect;
    /// <summary>
    /// Nitro bar level, kept in 0..100.
    /// </summary>
    private float curNitro = 0;
    /// <summary>
    /// Seconds of play counted by updateState; only RestartGame zeroes it.
    /// </summary>
    private float gameTime;
    /// <summary>
    /// Speed pickups on the road; updateState makes a new one only when this list is empty.
    /// </summary>
    private List<SpeedItem> speedItems = new List<SpeedItem>();
    /// <summary>
    /// Locks the frame rate at 30, keeps the screen awake and shows the banner ad. Then one weather
    /// object, picked at random, is left active. Random.Range with int arguments excludes the upper
    /// bound, so a is 0..Length-1. With an empty array the loop does not run.
    /// </summary>
    void Awake() {
        Application.targetFrameRate = 30;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Application.runInBackground = false;
        ShowBanner();
        if (weather != null) {
            int a = UnityEngine.Random.Range(0, weather.Length);
            for (int i = 0; i < weather.Length; i++) {
                if (i == a)
                    weather[i].gameObject.SetActive(true);
                else
                    weather[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Per-frame driver. Escape pauses. While the scene is missing (FirstStart has not run) or the
    /// game is paused, nothing else runs. Otherwise scene items update and the current state's
    /// branch runs.
    /// </summary>
    void Update() {
        if (!Global.m_gamePause && _curState != ST_OVER && Input.GetKeyDown(KeyCode.Escape) ) {
            Global.m_gamePause = true;
            RiseSdk.Instance.ShowAd("pause");
            // Pausing shows the "pause" ad and sends PAUSE_GAME, then returns before the
            // scene update runs, so nothing moves on the frame Escape is pressed. Once the race is
            // over the game-over screen leads on, so there is nothing to pause.
            Facade.Instance.SendNotification(Notifications.PAUSE_GAME);
            return;
        }
        if (scene == null || Global.m_gamePause) {
            return;
        }
        scene.UpdateItems();
        switch(_curState) {
        // Normal play, also used while the magnet or god power is active. Order matters: traffic
        // and tilt input change the speed first, then score and forward motion use it, and the
        // camera follows the car's new position before item hits are tested.
        case ST_RUN:
        case ST_MAGNETIC:
        case ST_GOD:
            // The magnet lasts 13 s after pickup and god mode 7 s. Setting the time to
            // float.MaxValue makes Time.time minus it negative, so each hide runs once per pickup.
            // God mode's callback restores the car's opaque shaders.
            if (Global.isShowMagnet && (Time.time - last_magnetic_time) > 13) {
                last_magnetic_time = float.MaxValue;
                ui.HideMagnet(3);
            }
            if (Global.isShowGod && (Time.time - last_god_time) > 7) {
                last_god_time = float.MaxValue;
                ui.HideGod(3, delegate {
                    SetCarUnHiding();
                } );
            }
            UpdateCar();
            UpdateMyCarByGravitySense();
            UpdateDetectCollisionWithCars();
            UpdateCarSpeed();
            // Item generation runs on every fifth frame only; scoring adds every frame's distance.
            if (Time.frameCount % 5 == 0) {
                scene.GenerateAllItems();
            }
            UpdateScore();
            updateState();
            // Forward move is z speed × deltaTime × 0.6; for example speed 50 at 30 fps gives 50 ×
            // 0.033 × 0.6 ≈ 1 unit per frame.
            mycarTrans.position += (_moveSpeed *Time.deltaTime *0.6f);
            // Boosting pulls the camera further back and widens the view.
            if (_curSpeedState == SPEED_STATE.SPEED_UP) {
                camNitroFollow();    
            } else {
                camNormalFollow();  
            }
            DetectCollisionWithItems();
            scene.UpdateGround();
            break;
        // Crash sequence: physics takes over the car (gravity on, constraints off, this car's mass
        // and drag, a push and a random spin), while the scripted z speed drops by
        // speed_after_collide every frame.
        case ST_AFTER_COLLIDE:   
            ShowCarGas(false);
            Rigidbody rigidbody = mycar.GetComponent<Rigidbody>();
            if (rigidbody == null) {
                rigidbody = mycar.AddComponent<Rigidbody>();
            }
            rigidbody.useGravity = true; 
            rigidbody.constraints = RigidbodyConstraints.None;

            rigidbody.mass = Global.MY_CAR_MASS[selectCar];
            rigidbody.drag = Global.MY_CAR_DRAG[selectCar];

            rigidbody.AddRelativeForce(new Vector3(0,0,10));
            rigidbody.AddTorque(new Vector3(0, UnityEngine.Random.Range(0, 360), 0));
            // Entering this state sets z to half the base speed, so with a base of 30 it goes from
            // 15 to −5 on the first frame. Any base up to 40 ends the crash within one frame.
            _moveSpeed.z -= speed_after_collide;

            // The car is only moved while it is less than 50 units ahead of the camera.
            if (mycarTrans.position.z < cameraTrans.position.z + 50) {
                mycarTrans.position += (_moveSpeed *Time.deltaTime *0.6f);
            }
            // carLife was already decremented when this state was entered, so zero lives ends the
            // run, and otherwise the car is reset.
            if (_moveSpeed.z <= 0) {
                _moveSpeed.z = 0;
                if (carLife <= 0) {
                    state = ST_OVER;
                } else {
                    state = ST_RESET;
                }
            }
            break;
        // Entered after a reset, a revival or an ad. The car drives past the camera (see
        // ShowMyCar) while traffic, items, score and time keep going; once it is normalDistance
        // ahead of the camera, normal play starts.
        case ST_START:
            if (mycarTrans.position.z >= (cameraTrans.position.z + cameraSet.normalDistance)) {
                state = ST_RUN;
            } else {
                ShowMyCar();
                scene.GenerateAllItems();
                updateState();
                UpdateScore();
                UpdateCar();
            }
            break;
        // Same approach as ST_START but without traffic, items, score or time. On arrival the car
        // cruises in ST_DEMO until StartGame switches to ST_RUN.
        case ST_COUNTDOWN:
            if (mycarTrans.position.z >= (cameraTrans.position.z + cameraSet.normalDistance)) {
                state = ST_DEMO;
            } else {
                ShowMyCar();
            }
            break;
        // Cruise with the camera following; there is no tilt input, no collision test and no item
        // test.
        case ST_DEMO:    
            mycarTrans.position += (_moveSpeed *Time.deltaTime *0.6f);
            camNormalFollow();
            scene.UpdateGround();
            break;
        // The car stands still while the camera travels forward by itself. Once the camera reaches
        // or passes the car's z, the road and car are reset and the car drives past the camera
        // again in ST_START.
        case ST_RESET:
            if (mycarTrans.position.z <= cameraTrans.position.z) {
                Reset();
                state = ST_START;
            } else {
                camMoveForwardSelf();
                UpdateCar();
                scene.UpdateGround();
            }
            break;
        }
    }
    /// <summary>
    /// Places the camera curCamDis behind and height above the car, and eases distance and field of
    /// view toward the normal values. Mathf.Lerp clamps t to 0..1, so the x factor deltaTime × 50
    /// (about 1.67 at 30 fps) snaps x straight to the car's x, while the other factors ease over
    /// several frames.
    /// </summary>
    private void camNormalFollow() {
        curCamDis = Mathf.Lerp(curCamDis, cameraSet.normalDistance, Time.deltaTime * cameraSet.followSpeed);
        cameraMove = mycarTrans.position;
        if (cameraSet.followX) {
            cameraMove.x = Mathf.Lerp(cameraTrans.position.x, cameraMove.x, Time.deltaTime * 50.0f);
        } else {
            cameraMove.x = Mathf.Lerp(cameraTrans.position.x, 0, Time.deltaTime * cameraSet.followSpeed);
        }
        cameraMove.y += cameraSet.height;
        cameraMove.z -= curCamDis;
        cameraTrans.position = cameraMove;
        cameraTrans.eulerAngles = cameraSet.angle;
        mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, cameraSet.normalFOV, Time.deltaTime);
    }
    /// <summary>
    /// Differs from camNormalFollow only in the distance and field-of-view targets.
    /// </summary>
    private void camNitroFollow() {
        curCamDis = Mathf.Lerp(curCamDis, cameraSet.nitroDistance, Time.deltaTime * cameraSet.followSpeed);
        cameraMove = mycarTrans.position;
        if (cameraSet.followX) {
            cameraMove.x = Mathf.Lerp(cameraTrans.position.x, cameraMove.x, Time.deltaTime * 50.0f);
        } else {
            cameraMove.x = Mathf.Lerp(cameraTrans.position.x, 0, Time.deltaTime * cameraSet.followSpeed);
        }
        cameraMove.y += cameraSet.height;
        cameraMove.z -= curCamDis;
        cameraTrans.position = cameraMove;
        cameraTrans.eulerAngles = cameraSet.angle;
        mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, cameraSet.nitroFOV, Time.deltaTime);
    }
    //只保持高度和用自己的速度
    private void camMoveForwardSelf()
    {
        // Used in ST_START, ST_COUNTDOWN and ST_RESET, where the car moves on its own. The camera
        // advances at the speed × 0.6 rate the car uses in play instead of tracking it, and x
        // drifts back to 0.
        cameraMove = cameraTrans.position;
        cameraMove.x = Mathf.Lerp(cameraMove.x, 0, Time.deltaTime * cameraSet.followSpeed);
        cameraMove.y = mycarTrans.position.y + cameraSet.height;
        cameraMove.z += _moveSpeed.z * Time.deltaTime * 0.6f;
        cameraTrans.position = cameraMove;
        cameraTrans.eulerAngles = cameraSet.angle;
        mainCam.fieldOfView = Mathf.Lerp(mainCam.fieldOfView, cameraSet.normalFOV, Time.deltaTime * cameraSet.followSpeed);
    }

    /// <summary>
    /// Ramps z speed by 10 per frame until it reaches the base, which can overshoot: from 15 with a
    /// base of 30 it goes to 25, then 35, then stops. The car moves at 1.5× the camera's rate, so
    /// it gains on the camera each frame. Starting at z 0 behind a camera at z 30, it must gain 30
    /// + normalDistance before the state changes.
    /// </summary>
    private void ShowMyCar() {
        if (_moveSpeed.z < baseCarSpeed.z) {
            _moveSpeed.z += 10;
        }
        mycarTrans.position += (_moveSpeed * Time.deltaTime * 0.6f * 1.5f);
        camMoveForwardSelf();
        scene.UpdateGround();
    }

    /// <summary>
    /// Steps cameraMove.x toward pos.x by at most 0.06 per call and snaps once within 0.06. For
    /// example, 1.0 toward 0.9 takes two calls: 0.94, then 0.9.
    /// </summary>
    private void ReviseCameraX(Vector3 pos) {
        float delta = cameraMove.x - pos.x;
        if (delta > 0.06f) {
            cameraMove.x -= 0.06f;
        }else if (delta < -0.06f) {
            cameraMove.x += 0.06f;
        } else {
            cameraMove.x = pos.x;
        }
    }

    /// <summary>
    /// Refills lives to this car's maximum and restarts the approach.
    /// </summary>
    public void Revival() {
        carLife = Global.CAR_LIFE[selectCar];
        state = ST_START;
    }

    /// <summary>
    /// Forwards to the police car once FirstStart has created it; before that the value is dropped.
    /// </summary>
    public bool SoundOff { set { if (police != null) police.soundOff = value; } }
    /// <summary>
    /// Restores the car's opaque shaders and clears the singleton, so Instance searches again.
    /// </summary>
    private void OnDestroy() {
        SetCarUnHiding();
        _instance = null;
    }
    /// <summary>
    /// Falls back to FindObjectOfType when FirstStart has not set the instance; returns null if no
    /// Game exists.
    /// </summary>
    static public Game Instance {
        get {
            if (_instance == null) {
                _instance = FindObjectOfType(typeof(Game)) as Game;
            }
            return _instance;
        }
    }
    /// <summary>
    /// Steering and speed control in one step. The sideways move per frame is tilt × deltaTime ×
    /// 40, so a tilt of 0.5 at 30 fps gives about 0.67 units. The car is kept within x = ±7 and its
    /// yaw follows the tilt. Then the speed state changes z speed and the nitro bar is updated.
    /// </summary>
    void UpdateMyCarByGravitySense() {
        if (Global.m_gamePause) {
            return;
        }
        float x = Input.acceleration.x * Time.deltaTime * 40;
        if (Mathf.Abs(x) >= 0.1f && last_sense_time != 0 && Time.time - last_sense_time <= 0.1f && Mathf.Abs(x-last_sense_x) >= 0.02f) {
            last_sense_time = Time.time;
            last_sense_x = x;
        }
        acc_DirX = x;
        float rotationX = x;
        float deltaRotationX = 0.01f;
        // Yaw is the tilt beyond a 0.01 dead zone times 60 degrees, capped at ±3.5. x = 0.05 gives
        // (0.05 − 0.01) × 60 = 2.4°, and x = 0.1 gives 5.4°, capped to 3.5°. Below the dead zone
        // the previous yaw is kept.
        if (Mathf.Abs(rotationX) >= deltaRotationX) {
            if (rotationX > 0) {
                rotationX -= deltaRotationX;
                if (rotationX < 0)
                    rotationX = 0;
            } else if (rotationX <= 0) {
                rotationX += deltaRotationX;
                if (rotationX > 0)
                    rotationX = 0;
            }
            float dirY = rotationX * 60;
            float maxAngle = 3.5f;
            dirY = dirY >= maxAngle ? maxAngle : (dirY <= -maxAngle ? -maxAngle : dirY);
            mycarTrans.localEulerAngles = new Vector3(mycarInitAngle.x, mycarInitAngle.y + dirY, mycarInitAngle.z);
        }
        mycarTrans.position += new Vector3(x, 0, 0);
        last_sense_time = Time.time;
        last_sense_x = x;
        var pos = mycarTrans.position;
        // side is 7 − |x|. A negative value means the car went past the edge, so x is pinned to
        // ±7.
        float side = 7 - (pos.x > 0 ? pos.x : -pos.x);
        if (side < 0) {
            if (pos.x > 0) {
                pos.x = 7;
            } else {
                pos.x = -7;
            }
            mycarTrans.position = pos;
        }
        switch(_curSpeedState){
        case SPEED_STATE.NORMAL:
            // The ±acc × deltaTime band keeps speed from swinging back and forth around the base,
            // and inside it speed snaps to baseCarSpeed. Outside the band, speed moves at three
            // times the acceleration.
            if (_moveSpeed.z < baseCarSpeed.z - moveAcc.z*Time.deltaTime) {
                moveSpeed += moveAcc*Time.deltaTime*3;
            } else if  (_moveSpeed.z > baseCarSpeed.z + moveAcc.z*Time.deltaTime) {
                moveSpeed -= moveAcc*Time.deltaTime*3;
            } else {
                moveSpeed = baseCarSpeed;
            }
            break;
        case SPEED_STATE.SPEED_UP:
            if (_moveSpeed.z >= maxSpeed) {
                _moveSpeed.z = maxSpeed;
            } else {
                moveSpeed += (moveAcc*Time.deltaTime);
            }
            break;
        case SPEED_STATE.SLOW_DOWN:
            if (_moveSpeed.z < baseCarSpeed.z) {
                moveSpeed = baseCarSpeed;
                curSpeedState = SPEED_STATE.NORMAL;
            } else {
                moveSpeed -= (moveAcc*Time.deltaTime*2);
            }
            break;
        // Once speed is under 30% of the base it is no longer reduced, and ResetSpeed returns to
        // NORMAL after 3.5 s.
        case SPEED_STATE.BRAKE:
            if (_moveSpeed.z < baseCarSpeed.z*0.3) {
                Invoke("ResetSpeed", 3.5f);
            } else {
                moveSpeed -= (moveAcc*Time.deltaTime*4);
            }
            break;
        }
        // Nitro drains 7 per second while boosting and refills 3 per second otherwise, within
        // 0..100. A full bar lasts about 14 s of boost, and an empty one refills in about 33 s.
        if (_curSpeedState == SPEED_STATE.SPEED_UP) {
            curNitro += -7 * Time.deltaTime;
        } else {
            curNitro += 3 * Time.deltaTime;
        }
        if (curNitro > 100) {
            curNitro = 100;
        }else if (curNitro < 0) {
            curNitro = 0;
        }
        ui.updateNitroBarValue(curNitro);
    }

    /// <summary>
    /// True during the 2 s boost from a speed pickup. It blocks release of the boost button and
    /// allows re-entering SPEED_UP while already boosting.
    /// </summary>
    private bool forceSpeed = false;

    /// <summary>
    /// Called with true to start boosting and false to stop. Starting is refused during countdown,
    /// demo, crash, game over and pause, and does nothing if already boosting unless a pickup
    /// forces it. Stopping switches to SLOW_DOWN, which decays to NORMAL, and is ignored while
    /// forced. A forced start keeps speedObjEffect on; a button start turns it off again after
    /// ShowCarGas switched it on.
    /// </summary>
    public void updateSpeedUpState(bool speedUp) {
        if (speedUp) {
            if (_curState == ST_COUNTDOWN || _curState == ST_DEMO || _curState == ST_AFTER_COLLIDE || _curState == ST_OVER || _curState == ST_PAUSE) {
                return;
            }
            if (_curSpeedState == SPEED_STATE.SPEED_UP && !forceSpeed) {
                return;
            }
            curSpeedState = SPEED_STATE.SPEED_UP;
            ShowCarGas(true);
            if (!forceSpeed) {
                speedObjEffect.SetActive(false);
            }
        } else {
            if (forceSpeed) {
                return;
            }
            curSpeedState = SPEED_STATE.SLOW_DOWN;
            ShowCarGas(false);
        }
    }

    /// <summary>
    /// God-mode look: every material of the car switches to a blended shader with a 20% alpha tint.
    /// SetCarUnHiding undoes this from mycarOriginShaders by the same index.
    /// </summary>
    public void SetCarHiding() {
        for (int i = mycarAllMaterials.Count - 1; i >= 0; i--) {
            if (mycarAllMaterials[i] != null) {
                mycarAllMaterials[i].shader = alphaColor_shader;
                mycarAllMaterials[i].SetColor("_TintColor", new Color(1f,1f,1f,0.2f));
            }
        }
    }

    public void SetCarUnHiding() {
        for (int i = mycarAllMaterials.Count - 1; i >= 0; i--) {
            if (mycarAllMaterials[i] != null) {
                mycarAllMaterials[i].shader =  mycarOriginShaders[i];
            }
        }
    }

    /// <summary>
    /// God mode turns off car collisions; a hit enters the crash state, which costs a life.
    /// </summary>
    private void UpdateDetectCollisionWithCars() {
        if (Global.isShowGod) {
            return;
        }
        if (Car.HitTestWithActiveCars(mycarCollider)) {
            state = ST_AFTER_COLLIDE;
        }
    }
    private void CheckMyCarOvertake() {
    }

    /// <summary>
    /// Raises base and max speed by SPEED_UP_ADD every SPEED_UP_DELAY_TIME seconds, at most
    /// SPEED_UP_NUM times. With a delay of 30, ui.time 30000–30999 ms gives second 30, num 1 and
    /// remainder 0, so the raise fires once; the latch blocks the other frames of that second, and
    /// second 31 clears it. Second 0 is excluded because num is 0.
    /// </summary>
    private void UpdateCarSpeed() {
        int gameSecond = ui.time/1000;
        int num = gameSecond/Global.SPEED_UP_DELAY_TIME;
        if (num != 0 && gameSecond%Global.SPEED_UP_DELAY_TIME == 0 && num <= Global.SPEED_UP_NUM) {
            if (!isUpdateCarSpeed) {
                baseCarSpeed.z += Global.SPEED_UP_ADD;
                maxSpeed += Global.SPEED_UP_ADD;
                ui.ShowSpeedUpSprite(true);
                isUpdateCarSpeed = true;
            }
        } else {
            isUpdateCarSpeed = false;
        }
    }
        
    /// <summary>
    /// Adds this frame's distance to the total, and to the score weighted by the speed multiplier.
    /// The traffic cap grows by one per 500 units: 2500 units gives 7 + 5 = 12, and from 4000 units
    /// on it stays at 15.
    /// </summary>
    private void UpdateScore() {
        float runDistance = (Time.deltaTime * _moveSpeed.z * 0.6f);
        Global.m_distance += runDistance;
        Global.maxNpcCarNum = 7 + (int)(Global.m_distance * 0.002f);
        if (Global.maxNpcCarNum > 15) {
            Global.maxNpcCarNum = 15;
        }
        Global.m_score += (Global.m_scoreMultiFactor * runDistance);
        ui.score = (int)Global.m_score;
    }
    /// <summary>
    /// Cars more than 30 units behind the camera are removed every frame. Every tenth frame the
    /// police car is activated and new NPC cars are generated.
    /// </summary>
    private void UpdateCar() {
        //删除体外车辆
        Car.UpdateActiveCars(cameraTrans.position.z-30);
        if (Time.frameCount % 10 == 0) {//生成车辆
            police.Active();
            NpcCar.GenerateNpcCars();
        }
    }

    /// <summary>
    /// Casts a ray from the main camera through the pointer position and returns the first hit
    /// within 10000 units. It returns Vector3.zero when nothing is hit, which cannot be told apart
    /// from a real hit at the origin.
    /// </summary>
    public Vector3 GetPhyWorldPoint() {
        Vector3 v3FingerPos = Vector3.zero; //世界坐标中，手指的点击位置
        Ray rayFinger = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition);//进行射线
        RaycastHit raycastHit;
        if (Physics.Raycast(rayFinger, out raycastHit, 10000)) {
            v3FingerPos = raycastHit.point;//射线碰撞的点
        }
        return v3FingerPos;
    }

    /// <summary>
    /// Tests only x and z, so any height counts as inside; edges are inclusive.
    /// </summary>
    public bool IsPointInBounds(Bounds _bounds, Vector3 _point) {
        bool isInBounds = false;
        Vector3 min = _bounds.min;
        Vector3 max = _bounds.max;
        if (_point.x >= min.x && _point.x <= max.x && _point.z >= min.z && _point.z <= max.z) {
            isInBounds = true;
        }
        return isInBounds;
    }

    private Vector3 GetScreenPoint(Vector3 worldPoint) {
        return UnityEngine.Camera.main.WorldToScreenPoint(worldPoint);
    }

    /// <summary>
    /// Clamped setter: z is limited to 0..maxSpeed and pushed to the UI, and an unchanged z returns
    /// at once, ignoring x and y. Above the start speed the score multiplier is (z − start) /
    /// SCORE_MULTI_STEP, raised to at least 1 and truncated; with start 30 and step 20, z = 75
    /// gives 2.25, so 2. At or below the start speed the multiplier keeps its last value. It uses
    /// _instance, so FirstStart must have run.
    /// </summary>
    static public Vector3 moveSpeed {
        set {
            if (_moveSpeed.z == value.z)
                return;
            value.z = value.z > maxSpeed ? maxSpeed : (value.z < 0 ? 0 : value.z);
            _moveSpeed = value;
            float velocityZ = _moveSpeed.z;
            _instance.ui.speed = velocityZ;
            float startSpeed = Global.START_CAR_SPEED.z;
            if (velocityZ > startSpeed) {
                float k = (velocityZ-startSpeed)/Global.SCORE_MULTI_STEP[selectCar];
                if (k < 1) {
                    k = 1;
                }
                int factor = (int)k;
                if (factor != Global.m_scoreMultiFactor) {
                    _instance.ui.scoreTimes = factor;
                    Global.m_scoreMultiFactor = factor;
                }
            }
        }
        get { return _moveSpeed; }
    }
    /// <summary>
    /// Lives are stored in the UI. Writes are clamped to 0..CAR_LIFE for this car, so with a
    /// maximum of 3, setting 5 stores 3. A pending ad extra life adds one on top, once, and can
    /// lift lives above the maximum.
    /// </summary>
    public int carLife {
        get { return ui.life;}
        set {
            value = (value > Global.CAR_LIFE[selectCar] ? Global.CAR_LIFE[selectCar] : (value < 0 ? 0 : value));
            if (Global.adExtraLife) {
                Global.adExtraLife = false;
                ui.life = value + 1;
            } else {
                ui.life = value;
            }
        }
    }

    /// <summary>
    /// Adds 5 gold to the run and to the saved total, then reparents the item to the camera,
    /// disposes it and drops it from the scene list.
    /// </summary>
    static void GetCoin(Item item, bool destroyFlag = true) {
        _instance.ui.gold += 5;
        LocalDB.gold += 5;
        item.transform.parent = Camera.main.transform;
        item.Dispose();
        _instance.scene.list_items.Remove(item);
    }

    /// <summary>
    /// Reloads when z ≤ 0, so reading it before InitGame still gives the selected car's
    /// acceleration.
    /// </summary>
    public Vector3 moveAcc {
        get {
            if (_moveAcc.z <= 0) {
                //初始化
                _moveAcc = Global.CAR_ACCS[selectCar];
            }
            return _moveAcc;
        }
        set { _moveAcc = value; }
    }
    /// <summary>
    /// Target of the BRAKE Invoke.
    /// </summary>
    private void ResetSpeed() {
        curSpeedState = SPEED_STATE.NORMAL;
    }
    /// <summary>
    /// Write-only. A repeated value does nothing, so the run sound starts on entering SPEED_UP and
    /// stops on leaving it.
    /// </summary>
    public SPEED_STATE curSpeedState {
        set {
            if (_curSpeedState == value)
                return;
            _curSpeedState = value;
            if (value == SPEED_STATE.SPEED_UP)
                Facade.Instance.SendNotification(Notifications.PLAY_MUSIC, Global.AU_GAME.run);
            else
                Facade.Instance.SendNotification(Notifications.STOP_SOUND, Global.AU_GAME.run);
        }
    }
    /// <summary>
    /// Run by InvokeRepeating every 30 s, starting 50 s after FirstStart.
    /// </summary>
    private void GC() {
        Debug.Log("CALL GC");
        SafeObjPool<GameObject>.GC();
    }
    /// <summary>
    /// Turns the nitro flame and light on and the normal exhaust off, or the reverse.
    /// </summary>
    private void ShowCarGas(bool state) {
        nitroEffect.SetActive(state);
        stopNitroEffect.SetActive(!state);
        speedObjEffect.SetActive(state);
    }
    /// <summary>
    /// Replaces any previous car with the selected prefab and records its spawn pose for Reset and
    /// steering. The prefab needs children Meshes (holding the collider), Gas/ExhaustFire,
    /// Gas/Nos/NosParticle and Gas/Nos/LenLight. The shared car effect is placed on the mesh, both
    /// particle effects start hidden, and the material lists are rebuilt so hiding covers only this
    /// car.
    /// </summary>
    private void LoadMyCar() {
        if (mycar != null) {
            GameObject.Destroy(mycar);
        }
        selectCar = LocalDB.selectCar;
        maxSpeed = Global.MAX_CAR_SPEED[selectCar];
        mycar = GameObject.Instantiate(Global.instance.myCars[selectCar].prefabs);
        mycar.name = "mycar";
        mycarTrans = mycar.transform;
        mycarCollider = mycar.transform.Find("Meshes").GetComponent<Collider>();
        mycarInitialPos = mycarTrans.position;
        mycarInitAngle = mycarTrans.localEulerAngles;
        mycarInitRotation = mycarTrans.rotation;
        cameraCarInitDistance = mycarInitialPos.z - cameraInitialPos.z;
        cameraInitOffset = new Vector3(cameraInitialPos.x, cameraInitialPos.y, -cameraCarInitDistance);
        cameraMove = Vector3.zero;

        Transform gas = mycarTrans.Find("Gas");
        nitroEffect = gas.Find("Nos/NosParticle").gameObject;
        stopNitroEffect = gas.Find("ExhaustFire").gameObject;
        speedObjEffect = gas.Find("Nos/LenLight").gameObject;
        carEffects = GameObject.Instantiate(Resources.Load<Transform>("Effects/CarEffect"));
        carEffects.parent = mycarTrans;
        carEffects.localPosition = mycarTrans.Find("Meshes").localPosition;
        carEffects.localEulerAngles = Vector3.zero;
        carEffects.localScale = Vector3.one;
        goldEffect = carEffects.Find("Gold").GetComponent<ParticleSystem>();
        goldEffect.gameObject.SetActive(false);
        toolEffect = carEffects.Find("Item").GetComponent<ParticleSystem>();
        toolEffect.gameObject.SetActive(false);

        mycarAllMaterials.Clear();
        mycarOriginShaders.Clear();
        checkCarMaterial(mycarTrans.Find("Meshes"));
        // Both child names are tried; a missing one is skipped by the null check in
        // checkCarMaterial.
        checkCarMaterial(mycarTrans.Find("Whells"));
        checkCarMaterial(mycarTrans.Find("Wheels"));
        SetCarUnHiding();
    }

    /// <summary>
    /// Depth-first walk over a child tree. renderer.material gives a per-renderer copy, so shader
    /// changes touch only this car, and each material and its shader are added at the same index.
    /// </summary>
    private void checkCarMaterial(Transform obj) {
        if (obj == null) {
            return;
        }
        Renderer renderer = obj.GetComponent<Renderer>();
        if (renderer != null) {
            Material material = renderer.material;
            mycarAllMaterials.Add(material);
            mycarOriginShaders.Add(material.shader);
        }
        for (int i = obj.childCount - 1; i >= 0; i--) {
            checkCarMaterial(obj.GetChild(i));
        }
    }

    /// <summary>
    /// Sets up a fresh run. The car is placed at z = 0 and the camera camStartZ ahead of it, so the
    /// car starts behind the camera. Speed, lives, score, distance and the traffic cap reset, then
    /// the countdown begins with a full nitro bar. LoadMyCar must run first because it sets
    /// selectCar, which indexes CAR_ACCS and CAR_LIFE.
    /// </summary>
    public void InitGame() {
        baseCarSpeed = Global.START_CAR_SPEED;
        cameraMove = Vector3.zero;
        LoadMyCar();
        Vector3 initPos = mycarInitialPos;
        initPos.z = 0;
        mycarTrans.position = initPos;
        cameraMove = Vector3.zero;
        cameraMove.y = initPos.y + cameraSet.height;
        cameraMove.z = camStartZ;
        cameraTrans.position = cameraMove;
        cameraTrans.eulerAngles = cameraSet.angle;
        ShowCarGas(false);
        curSpeedState = SPEED_STATE.NORMAL;
        ui.Reset(true);
        ui.StartGame();
        Global.m_gamePause = false;
        Global.maxNpcCarNum = 7;
        
        Global.m_score = 0;
        Global.m_distance = 0;
        scene.InitScene();
        _moveAcc = Global.CAR_ACCS[selectCar];
        carLife = Global.CAR_LIFE[selectCar];
        StartCountDown();
        
        curNitro = 100;
        GameUI.Instance.updateNitroBarValue(curNitro);
    }

    /// <summary>
    /// One-time setup; until it runs, scene is null and Update returns early. The component must
    /// sit on the camera, since the camera transform and Camera component come from its own object.
    /// </summary>
    public void FirstStart() {
        _instance = this;
        curCamDis = cameraSet.normalDistance;
        cameraTrans = transform;
        mainCam = cameraTrans.GetComponent<Camera>();
        cameraInitialPos = cameraTrans.position;
        ui = GameUI.Instance;
        scene = GameScene.Instance;
        InvokeRepeating("GC", 50, 30);
        alphaColor_shader = Shader.Find("iPhone/AlphaBlend_Color");
        alpha_shader = Shader.Find("iPhone/AlphaBlend");
        solid_shader = Shader.Find("iPhone/SolidTexture");
        police = new PoliceCar(policeCar);
        InitGame();
    }

    /// <summary>
    /// The countdown UI is shown by notification. Meanwhile the car approaches in ST_COUNTDOWN and
    /// then cruises in ST_DEMO.
    /// </summary>
    public void StartCountDown() {
        state = ST_COUNTDOWN;
        SetCarUnHiding();
        Facade.Instance.SendNotification(Notifications.SHOW_COUNTDOWN);
    }

    /// <summary>
    /// Clears the scene and traffic, then runs InitGame; gameTime is zeroed only here.
    /// </summary>
    public void RestartGame() {
        gameTime = 0;
        Dispose();
        InitGame();
    }

    public void Dispose() {
        scene.DestroyGameScene();
        Car.ClearActiveCars();
    }

    /// <summary>
    /// Prepares a retry after a crash without clearing score or distance. Boost and effects go off,
    /// traffic and road items are cleared, the physics body is frozen, and the car returns to its
    /// spawn x, y and rotation at its current z.
    /// </summary>
    public void Reset() {
        Global.m_gamePause = false;
        curSpeedState = SPEED_STATE.NORMAL;
        ui.Reset(false);
        ShowCarGas(false);
        SetCarUnHiding();
        
        Car.ClearActiveCars();
        scene.ClearRoadItem();
        Rigidbody rigidbody = mycar.GetComponent<Rigidbody>();
        if (rigidbody != null) {
            rigidbody.useGravity = false;
            rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }
        mycarTrans.position = new Vector3(mycarInitialPos.x, mycarInitialPos.y, mycarTrans.position.z);
        mycarTrans.rotation = mycarInitRotation;
    }

    public void StartGame() {
        state = ST_RUN;
        ui.StartGame();
        Facade.Instance.SendNotification(Notifications.PLAY_BGMUSIC);
    }

    /// <summary>
    /// Grants one life (carLife clamps it to the maximum) and restarts from the countdown at the
    /// current position.
    /// </summary>
    public void WatchAdResume() {
        carLife ++;
        isWatchAdResume = true;
        Reset();
        StartCountDown();
    }

    public void WatchAdEnd() {
        isWatchAdResume = false;
        state = ST_START;
    }

    /// <summary>
    /// Every state change goes through here so its entry effects run first. Approach and reset
    /// states start at half the base speed and ST_DEMO at full base speed. ST_AFTER_COLLIDE plays
    /// the crash sound, removes item colliders, halves speed and takes a life. The stored value is
    /// set last, after these effects.
    /// </summary>
    public int state {
        set {
            switch(value) {
            case ST_RUN:
                cameraMove = Vector3.zero;
                break;
            case ST_START:
            case ST_COUNTDOWN:
                _moveSpeed = baseCarSpeed*0.5f;
                break;
            case ST_DEMO:
                _moveSpeed = baseCarSpeed;
                cameraMove = Vector3.zero;
                break;
            case ST_RESET:
                Global.m_gamePause = false;
                _moveSpeed = baseCarSpeed*0.5f;
                break;
            case ST_OVER:
                Global.m_gamePause = false;
                curSpeedState = SPEED_STATE.NORMAL;
                _curState = -1;
                Facade.Instance.SendNotification(Notifications.GAME_OVER);
                break;
            case ST_AFTER_COLLIDE:
                Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_GAME.collision);
                speed_after_collide = 20;
                scene.RemoveItemCollider();
                _moveSpeed = baseCarSpeed*0.5f;
                carLife--;
                GameUI.Instance.showDieEffect();
                break;
            }
            _curState = value;
        }
        get { return _curState;}
    }
    public void ShowBanner() {
        RiseSdk.Instance.ShowBanner(4);
    }

    /// <summary>
    /// Reuses the most recently recycled object for this path if there is one, still inactive.
    /// Otherwise it instantiates the cached prefab, loading it from Resources on first use. The
    /// name is set to the path so recycleObj files the object under the same key.
    /// </summary>
    public Transform getObj(string objName) {
        Transform obj = null;
        List<Transform> list = null;
        if (objPool.ContainsKey(objName)) {
            list = objPool[objName];
            if (list.Count > 0) {
                obj = list[(list.Count-1)];
                list.RemoveAt(list.Count-1);
                return obj;
            }
        }
        if (objPrefabPool.ContainsKey(objName)) {
            obj = objPrefabPool[objName];
        } else {
            obj = Resources.Load<Transform>(objName);
            objPrefabPool.Add(objName, obj);
        }
        obj = GameObject.Instantiate(obj);
        obj.name = objName;
        return obj;
    }

    /// <summary>
    /// Deactivates and pools the object; recycling the same object twice adds it only once.
    /// </summary>
    public void recycleObj(Transform objTrans) {
        if (objTrans == null) {
            return;
        }
        List<Transform> list = null;
        // Pools are keyed by the object's name, which getObj sets to the key it was made under.
        if (objPool.ContainsKey(objTrans.name)) {
            list = objPool[objTrans.name];
        } else {
            list = new List<Transform>();
            objPool.Add(objTrans.name, list);
        }
        if (!list.Contains(objTrans)) {
            list.Add(objTrans);
            objTrans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Places a speed pickup at the car's x, 300 to 599 units ahead, since Random.Range with ints
    /// excludes 600.
    /// </summary>
    private void generateSpeedItem() {
        Transform objTrans = getObj("Item/Speed");
        Vector3 pos = mycarTrans.position;
        pos.y = objTrans.position.y;
        pos.z += UnityEngine.Random.Range(300, 600);
        objTrans.position = pos;
        objTrans.gameObject.SetActive(true);
        speedItems.Add(objTrans.GetComponent<SpeedItem>());
    }

    /// <summary>
    /// Counts play time into the UI in milliseconds and manages the speed pickup.
    /// </summary>
    private void updateState() {
        gameTime += Time.deltaTime;
        ui.time = (int)(gameTime * 1000);
        if (speedItems.Count < 1) {
            generateSpeedItem();
        } else {
            for (int i = speedItems.Count - 1; i >= 0; i--) {
                // On pickup the car gets a forced boost and +20 z speed for 2 s. After that the
                // item is recycled, the force is released and the boost stops, restarting at once
                // if the boost button is still held. Only one pickup is handled per frame.
                if (speedItems[i].hitTest(mycarCollider.bounds)) {
                    Transform tempTrans = speedItems[i].getTrans();
                    speedItems.RemoveAt(i);
                    forceSpeed = true;
                    updateSpeedUpState(true);
                    moveSpeed = new Vector3(_moveSpeed.x, _moveSpeed.y, _moveSpeed.z+20);
                    DelayInvoke.delayDo(delegate() { recycleObj(tempTrans); forceSpeed = false; updateSpeedUpState(false); if (GameUI.speedUpPressBtn) updateSpeedUpState(true); }, 2);
                    break;
                } else {
                    Transform tempTrans = speedItems[i].getTrans();
                    // Pickups more than 50 units behind the car are recycled, which empties the
                    // list so a new one spawns on the next call.
                    if (mycarTrans.position.z - tempTrans.position.z > 50) {
                        speedItems.RemoveAt(i);
                        recycleObj(tempTrans);
                    }
                }
            }
        }
    }

    /// <summary>
    /// With the magnet on, type 0 items within 30 units fly to the car. The list is then scanned
    /// from the end so removals skip no entries. At most one hit is handled per frame, and scanned
    /// items 30 units behind the camera are disposed.
    /// </summary>
    public void DetectCollisionWithItems() {
        if (scene.list_items.Count == 0) 
            return;
        if (Global.isShowMagnet) {
            var coins = scene.GetItem(0);
            Vector3 mycarPos = mycarTrans.position;
            foreach (Item item in coins) {
                if (!item.isMoving && Vector3.Distance(mycarPos, item.transform.position) < 30) {
                    item.MoveTo(mycarTrans);
                }
            }
        }
        for (int i = scene.list_items.Count - 1; i >= 0; i--) {
            Item item = scene.list_items[i];
            if (item == null) {
                continue;
            }
            if (item.HitTest(mycarCollider.bounds)) {                    
                // Item types by effect: 0 coin; 1 magnet, which ends in Update after 13 s; 2 god
                // mode, with a see-through car and no crashes for 7 s; 3 extra life, clamped to
                // the maximum; 4 obstacle, which crashes the car unless god mode is on.
                switch (item.Type) {
                case 0:
                    GetCoin(item);
                    // Restarts the short particle burst. Earlier tweens are killed so their
                    // completion cannot hide the new burst, and a 0.5 s tween hides it again.
                    Go.killAllTweensWithTarget(goldEffect);
                    goldEffect.time = 0;
                    goldEffect.Play();
                    goldEffect.gameObject.SetActive(true);
                    Go.to(goldEffect, 0.5f, new GoTweenConfig()).setOnCompleteHandler(delegate(AbstractGoTween c) {
                        if (goldEffect != null) {
                            goldEffect.gameObject.SetActive(false);
                        }
                    });
                    break;
                case 1:
                    last_magnetic_time = Time.time;
                    ui.ShowMagnet();
                    Go.killAllTweensWithTarget(toolEffect);
                    toolEffect.time = 0;
                    toolEffect.Play();
                    toolEffect.gameObject.SetActive(true);
                    Go.to(toolEffect, 0.5f, new GoTweenConfig()).setOnCompleteHandler(delegate(AbstractGoTween c) {
                        if (toolEffect != null) {
                            toolEffect.gameObject.SetActive(false);
                        }
                    });
                    break;
                case 2:
                    last_god_time = Time.time;
                    SetCarHiding();
                    ui.ShowGod();
                    Go.killAllTweensWithTarget(toolEffect);
                    toolEffect.gameObject.SetActive(true);
                    toolEffect.time = 0;
                    toolEffect.Play();
                    Go.to(toolEffect, 0.5f, new GoTweenConfig()).setOnCompleteHandler(delegate(AbstractGoTween c) {
                        if (toolEffect != null) {
                            toolEffect.gameObject.SetActive(false);
                        }
                    });
                    break;
                case 3:
                    carLife ++;
                    break;
                case 4:
                    if (!Global.isShowGod) {
                        state = ST_AFTER_COLLIDE;
                    }
                    break;

                }
                // Coins are already removed by GetCoin and obstacles stay on the road, so only
                // types 1–3 are removed here. The coin sound plays for every hit, obstacles
                // included.
                if ((item.Type != 0) && (item.Type != 4)) {
                    item.Dispose();
                    scene.list_items.Remove(item);
                }
                Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_GAME.coins);
                break;
            }
            if (item.transform.position.z <= cameraTrans.position.z - 30) {
                item.Dispose();
                scene.list_items.Remove(item);
            }
        }
    }
}
