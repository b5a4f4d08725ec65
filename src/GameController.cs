/*
 * Runs a ski-jump round from one scene controller. LoadMode reads the chosen mode from PlayerPrefs
 * and sets the reward, the round count and the pass limits. Update then drives a countdown,
 * followed by ride, take-off, flight and landing phases, each a small timing mini-game on a UI
 * widget. The wind arrow eased in DeltaWind sets which way the balance circle drifts in
 * DeltaCircle, and the time that circle spends in its red zones becomes the ride and flight
 * percentages. JumpButton and DownButton grade how small the shrinking ring was when pressed,
 * ScoreUpdate turns all of these into a distance, judge marks and a score, and NextStage resets
 * the shared state for another round.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Xml.Serialization;

public class GameController : MonoBehaviour {

    /// <summary>
    /// Looks up the scene's GameController on first access and caches it in _instance; while none
    /// is found, each access searches again.
    /// </summary>
    public static GameController Instance
    {
        get {
          if (_instance == null)
          {
            _instance = FindObjectOfType<GameController>();
          }
          return _instance;
        }
    }
    private static GameController _instance;

    public ParticleSystem Snow;
    [Header("Звуки")]
    public bool Windy;
    public AudioSource SndWInd;
    public AudioSource SndDown;
    public AudioSource SndJump;
    public AudioSource SndWin;
    public AudioSource SndRide;
    public AudioSource SndPass;
    public AudioSource SndSoundtrack;
    public AudioSource SndSoundtrackhill;

    public Transform StartPos;
    public Transform Player;

    [Header("Режимы Игры: Турнир")]
    public int Reward;
    [Header("Смена Раунда")]
    public float TempTimeScale = 1;

    public int Mode;

    public bool DropOut;
    public int PlayerPlace;
    public int RoundNumber;
    public int RoundMax;
    /// <summary>
    /// Highest place that still passes a round that is not the last; NextStage halves it with
    /// integer division, so 16 becomes 8.
    /// </summary>
    public int PassNumber;
    public int EnemyCount;
    public int EnemyCountRandom;
    public int LowScore;
    public int HightScore;
    [Header("Дистанция и Очки")]
    public float Score;
    /// <summary>
    /// Reset to StartDistance each round and increased by AddDistance in ScoreUpdate; ResultControl
    /// shows a value at or below zero as failed.
    /// </summary>
    public float Distance = 90;
    public float StartDistance = 90;
    public float AddDistance;
    public float TraceCoaf = 2;
    public List<float> JudgeMark = new List<float>(5);
    public List<float> NeedJudgeMark = new List<float>(5);

    [Header("Canvas")]
    public GameObject RideScreen;
    public GameObject JumpScreen;
    public GameObject WindScreen;
    public GameObject StartFn;
    public GameObject ScoresScreen;
    public GameObject NextButton;
    public GameObject PauseScreen;
    public GameObject Game;
    public GameObject Startbutton;
    public Text StartTimerText;
    /// <summary>
    /// Seconds left on the countdown, decreased in Update while StartDoor is set; NextStage sets it
    /// back to 10.
    /// </summary>
    public float StartTimer;
    public bool StartDoor = true;

    [Header("Фаза 1")]
    public float cameraHeight;
    public Text WindText;
    public float WindValue;
    public float windValuefix;
    public int windDirection;
    public int windDirectionStart;
    public RectTransform WindArrow;
    public Image WindArrowImage;
    [SerializeField]
    float RotationArrow;
    [SerializeField]
    float RotationArrowSpeed;
    [SerializeField]
    float RotationArrowDirection;
    public float wantedAngle;
    [SerializeField]
    float minWind = 0.4f;
    [SerializeField]
    float maxWind = 4.0f;
    [SerializeField]
    float minSpeedArrow = 1;
    [SerializeField]
    float maxSpeedArrow = 4;
    /// <summary>
    /// Seconds since the last random wind change in DeltaWind; reset every half second.
    /// </summary>
    float timer;

    [Header("Фаза 2")]
    public bool Ride;
    public RectTransform Circle;
    public RectTransform CircleImage;
    public RectTransform RightCircle;
    public RectTransform LeftCircle;
    public Image RightStrip;
    public Image LeftStrip;
    /// <summary>
    /// Seconds the balance circle has spent in either red zone. It becomes PercentSuccessRide when
    /// take-off begins and PercentSuccessFly when landing begins, and Update zeroes it during both
    /// phases.
    /// </summary>
    public float TimeFail;
    public float RotationCircle;
    public float RotationCircleSpeed;
    public float RotationCircleDirection;
    float timercircle;
    float wantedAngleCircle;
    public bool Need2PushLeft;
    public bool Need2PushRight;
    public bool Up;
    public bool rotate;
    public int Direction;
    public float TimeRide;
    public float PercentSuccessRide;

    [Header("Фаза 3")]
    public bool BeginFly;
    public bool ClickDoneJump;
    public RectTransform CircleBeginFly;
    public Image CircleBeginFlyImage;
    public Sprite CircleGreen;
    public Sprite CircleRed;
    public GameObject ButtonJump;
    public float PercentSuccessJump;
    /// <summary>
    /// Current scale of the take-off and landing ring; JumpButton and DownButton grade the value it
    /// has at the moment of the press.
    /// </summary>
    public float ScaleCircle;


    [SerializeField]
    float minScale;
    [SerializeField]
    float maxScale;

    public float wantedScaleCircleJump;

    [Header("Фаза 4")]
    public bool Fly;
    public GameObject PlayerBody;
    public float TimeFly;
    public float PercentSuccessFly;

    [Header("Фаза 5")]
    public GameObject ButtonDown;
    public bool ClickDoneDown;
    public bool Down;
    public float PercentSuccessDown;



    /// <summary>
    /// Calls SetPause(false) first, which hides the pause screen and restores the saved time scale.
    /// Mode 0 is a single round with no rivals, and 1 and 2 are tournaments with more rounds, more
    /// rivals and higher score bounds. Any other stored value leaves the inspector values
    /// unchanged.
    /// </summary>
    public void LoadMode()
    {
        SetPause(false);

        Mode = PlayerPrefs.GetInt("Mode");
        switch (Mode)
        {
            case 0:
                Reward = 10;
                RoundMax = 1;
                EnemyCount = 0;
                PassNumber = 0;
                EnemyCountRandom = 0;
                break;
            case 1:
                Reward = 15;
                RoundMax = 3;
                EnemyCount = 39;
                PassNumber = 16;
                EnemyCountRandom = 10;
                LowScore = 80;
                HightScore = 130;
                break;
            case 2:
                Reward = 20;
                RoundMax = 4;
                EnemyCount = 60;
                // Integer half of the 60 rivals, so the first round passes anyone placed up to
                // 30th.
                PassNumber = EnemyCount / 2;
                EnemyCountRandom = 0;
                LowScore = 90;
                HightScore = 140;
                break;
        }
    }

    /// <summary>
    /// Rolls a new wind strength, a start angle from 0 to 179 (integer Range excludes 180), a step
    /// size and a first target one step ahead. It also records the current camera height in
    /// cameraHeight.
    /// </summary>
    public void StartWind()
    {
        cameraHeight = MoveControl.Instance.CameraFollow.height;
        WindValue = Random.Range(minWind, maxWind);
        RotationArrow = Random.Range(0, 180);
        RotationArrowSpeed = Random.Range(minSpeedArrow, maxSpeedArrow);
        RotationArrowDirection = 1;
        wantedAngle = RotationArrow + RotationArrowSpeed * RotationArrowDirection;

        WindText.text = WindValue.ToString();
        WindArrow.eulerAngles = new Vector3(0,0, RotationArrow);

        CheckArrow();
    }

    public void DeltaWind()
    {
        timer += Time.deltaTime;
        // The target only moves once the eased angle is within 0.1 degree of it, so the arrow
        // turns in steps of RotationArrowSpeed degrees, each approached by Lerp at ten times the
        // frame time.
        if (Mathf.Abs(wantedAngle - RotationArrow) < 0.1)
        {
            wantedAngle = RotationArrow + RotationArrowSpeed * RotationArrowDirection;
        }
        RotationArrow = Mathf.Lerp(RotationArrow, wantedAngle, Time.deltaTime*10);

        // Wrapping the angle and its target by the same 360 keeps the gap between them, so the
        // easing never spins the arrow the long way round.
        if (RotationArrow > 360)
        {
            RotationArrow -= 360;
            wantedAngle -= 360;
        }
        if (RotationArrow < 0)
        {
            RotationArrow += 360;
            wantedAngle += 360;
        }

        // An arrow between 90 and 270 degrees makes the balance circle drift with direction +1,
        // any other angle with -1; DeltaCircle reads this value.
        if (RotationArrow > 90 && RotationArrow < 270)
        {
            RotationCircleDirection = 1;
        }
        else
        {
            RotationCircleDirection = -1;
        }      

        if (timer > 0.5f)
        {
            // Random.Range(-1, 2) on ints yields -1, 0 or 1, so every half second the wind shrinks
            // or grows by 5–10 % or stays the same. For example, 2.0 m/s may become 1.8–1.9, stay
            // at 2.0, or become 2.1–2.2; CheckArrow then clamps it.
            WindValue += WindValue * Random.Range(0.05f, 0.1f) * Random.Range(-1, 2);
            timer = 0;

            // Draws from 11 to 99 pass this test, so the arrow reverses in 89 of 100 draws.
            if (Random.Range(0, 100) > 10)
            {
                RotationArrowDirection *= -1;
            }
        }

        WindArrow.eulerAngles = new Vector3(0, 0, RotationArrow);

        CheckArrow();

        WindText.text = WindValue.ToString("0.## m/s");
    }

    public void DeltaCircle()
    {
        // Stronger wind makes larger drift steps: each new target lies 5 plus the wind speed in
        // degrees ahead, for example 7 degrees at 2 m/s, approached at fifteen times the frame
        // time.
        RotationCircleSpeed = WindValue;
        timercircle += Time.deltaTime;

        if (Mathf.Abs(wantedAngleCircle - RotationCircle) < 0.1)
        {
            wantedAngleCircle = RotationCircle + (5+RotationCircleSpeed) * RotationCircleDirection;
        }
        RotationCircle = Mathf.Lerp(RotationCircle, wantedAngleCircle, Time.deltaTime*15);

        if (RotationCircle > 360)
        {
            RotationCircle -= 360;
            wantedAngleCircle -= 360;
        }
        if (RotationCircle < 0)
        {
            RotationCircle += 360;
            wantedAngleCircle += 360;
        }

        Circle.eulerAngles = new Vector3(0, 0, RotationCircle);

        CheckCircle();
    }

    /// <summary>
    /// While rotate is true, Update calls RotateCircle with this direction instead of letting the
    /// circle drift; EndRotate hands control back to the drift.
    /// </summary>
    public void StartRotate(int direction)
    {
        rotate = true;
        Direction = direction;
    }

    public void EndRotate()
    {
        rotate = false;
    }

    /// <summary>
    /// An arrow between 60 and 120 degrees is white and sets windDirection to 1; any other angle is
    /// red and sets -1. The method also keeps WindValue between minWind and maxWind, and both
    /// StartWind and DeltaWind rely on this.
    /// </summary>
    public void CheckArrow()
    {
        if (RotationArrow > 60 && RotationArrow < 120)
        {
            WindArrowImage.color = Color.white;
            windDirection = 1;
        }
        else
        {
            WindArrowImage.color = Color.red;
            windDirection = -1;
        }

        if (WindValue < minWind) WindValue = minWind;
        if (WindValue > maxWind) WindValue = maxWind;
    }

    /// <summary>
    /// The range 15–90 degrees flags a left push and 270–345 a right push, and each frame spent in
    /// either adds its frame time to TimeFail.
    /// </summary>
    public void CheckCircle()
    {      

        if (RotationCircle > 15 && RotationCircle < 90)
        {
            LeftStrip.color = Color.red;
            Need2PushLeft = true;            
            TimeFail += Time.deltaTime;
        }
        else
        {
            Need2PushLeft = false;            
            LeftStrip.color = Color.white;
        }

        if (RotationCircle > 270 && RotationCircle < 345)
        {
            Need2PushRight = true;
            RightStrip.color = Color.red;          
            TimeFail += Time.deltaTime;
        }
        else
        {
            Need2PushRight = false;
            RightStrip.color = Color.white;           
        }

        // Narrow bands inside each zone turn the drift back: between 35 and 40 degrees the target
        // jumps to 30 and the direction flips, and between 310 and 315 the target becomes 320.
        if (RotationCircle > 35 && RotationCircle < 40)
        {
            wantedAngleCircle = 30;
            RotationCircleDirection *= -1;
        }
        if (RotationCircle > 310 && RotationCircle < 315)
        {
            wantedAngleCircle = 320;
            RotationCircleDirection *= -1;
        } 
    }

    /// <summary>
    /// Steers the circle by the player's input, moving the target by direction degrees each time it
    /// is reached. Mathf.Lerp clamps its factor at 1, so at 100 frames per second or slower the
    /// circle lands on the target in a single frame.
    /// </summary>
    public void RotateCircle(int direction)
    {
        if (Mathf.Abs(wantedAngleCircle - RotationCircle) < 0.1)
        {
            wantedAngleCircle = RotationCircle + direction;
        }
        RotationCircle = Mathf.Lerp(RotationCircle, wantedAngleCircle, Time.deltaTime * 100);

        if (RotationCircle > 360)
        {
            RotationCircle -= 360;
            wantedAngleCircle -= 360;
        }
        if (RotationCircle < 0)
        {
            RotationCircle += 360;
            wantedAngleCircle += 360;
        }    

        CheckCircle();

        Circle.eulerAngles = new Vector3(0, 0, RotationCircle);
    }

    /// <summary>
    /// Eases the ring toward its target at (3 − timeScale) times the frame time. Once the ring is
    /// within 0.01 of the target, the target becomes maxScale, so the ring shrinks toward 0, grows
    /// back and then stays at maxScale until something resets the target to 0.
    /// </summary>
    public void DeltaJump()
    {
        if (Mathf.Abs(wantedScaleCircleJump - ScaleCircle) < 0.01)
        {
            wantedScaleCircleJump = maxScale;
        }
        ScaleCircle = Mathf.Lerp(ScaleCircle, wantedScaleCircleJump, Time.deltaTime * (3-Time.timeScale));

        CircleBeginFly.localScale = new Vector3(ScaleCircle, ScaleCircle, 0);

        CheckJump();
    }

    public void CheckJump()
    {
        // The ring turns green only below a scale of 0.15.
        if (ScaleCircle < 0.15)
        {
            CircleBeginFlyImage.sprite = CircleGreen;
        }
        else
        {
            CircleBeginFlyImage.sprite = CircleRed;
        }
    }

    /// <summary>
    /// Ends take-off and sets Fly, and it also sets Ride again, so the balance circle keeps running
    /// and counting TimeFail during flight.
    /// </summary>
    public void JumpButton()
    {
        BeginFly = false;        
        Fly = true;
        Ride = true;
        RideScreen.SetActive(true);        
        JumpScreen.SetActive(false);
        ClickDoneJump = true;
        // Grades the press as (ScaleCircle − minScale) / (maxScale / 2) × 100. With minScale 0.1
        // and maxScale 1, a ring at 0.3 gives 40. ScoreUpdate subtracts this value, so a smaller
        // ring scores better.
        PercentSuccessJump = (ScaleCircle - minScale) / (maxScale / 2) * 100;

        if (PercentSuccessJump < 0) PercentSuccessJump = 0;
       
    }

    /// <summary>
    /// Hides every active object tagged FlyEnd and stops flight and ride. A press while the ring is
    /// below half of maxScale is graded with the same formula as JumpButton and sets ClickDoneDown.
    /// A later press records 100 and calls MoveControl.Instance.Fail().
    /// </summary>
    public void DownButton()
    {
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("FlyEnd"))
        {
            obj.SetActive(false);
        }
        BeginFly = false;
        
        Fly = false;
        Ride = false;
        RideScreen.SetActive(false);
        Down = false;
        JumpScreen.SetActive(false);
        


        if (ScaleCircle < maxScale / 2)
        {
            PercentSuccessDown = (ScaleCircle - minScale) / (maxScale / 2) * 100;
            ClickDoneDown = true;

            if (PercentSuccessDown < 0) PercentSuccessDown = 0;
        }
        else
        {
            PercentSuccessDown = 100;
            MoveControl.Instance.Fail();
        }

    }

    /// <summary>
    /// Feeds the animator the circle angle modulo 45 times the drift direction; at 50 degrees
    /// drifting with -1 this gives -5.
    /// </summary>
    public void FlyRotation()
    {
        MoveControl.Instance.anim.SetFloat("Angle", ((RotationCircle % 45) * RotationCircleDirection));
    }

    public void ScoreUpdate()
    {
            // The wind, the player level and the armory level scale the distance gained, while the
            // four phase percentages, each divided by 5, are subtracted from it.
            float StatCoaf = (1+ (windDirectionStart / 18f))*(1+PlayerSetup.Instance.Lvl_value/5f);        
            float ArmoryCoaf = 1 + PlayerSetup.Instance.ArmoryLvl;
            float ClickCoaf = (PercentSuccessJump + PercentSuccessDown) / 5;
            float RideCoaf = (PercentSuccessFly + PercentSuccessRide) / 5;


            // For example, with Distance 90, windDirectionStart and both levels at 0, jump 20,
            // down 30, fly 10 and ride 15: StatCoaf 1, ArmoryCoaf 1, ClickCoaf 10, RideCoaf 5, so
            // AddDistance = 9 − 15 = −6 and Distance becomes 84.
            AddDistance = Distance / 10 * (StatCoaf * ArmoryCoaf) - (ClickCoaf + RideCoaf);
            Distance += AddDistance;

            // Five judge marks are each (11 + AddDistance/10) times a random 1–1.25, so
            // AddDistance −6 gives marks between 10.4 and 13. NeedJudgeMark is expected to be
            // empty beforehand, which NextStage ensures by clearing it.
            for (int i = 0; i < 5; i++)
            {
                NeedJudgeMark.Add((11 + AddDistance/10) * Random.Range(1,1.25f));
            }

            JudgeMark = NeedJudgeMark;

            // Drops the lowest and then the highest mark, so the three remaining marks are summed
            // into Score along with 60 and AddDistance times TraceCoaf (−6 × 2 = −12 in the
            // example).
            NeedJudgeMark = Cutmin(NeedJudgeMark);
            NeedJudgeMark = Cutmax(NeedJudgeMark);

            Score =  60 + AddDistance * TraceCoaf + (NeedJudgeMark[0] + NeedJudgeMark[1] + NeedJudgeMark[2]);

        // Passes the mode's score bounds to ScoresManager before AddPlayerStats runs.
        ScoresManager.Instance.MinScore = LowScore;
        ScoresManager.Instance.MaxScore = HightScore;
        ScoresManager.Instance.AddPlayerStats();
        
    }

    /// <summary>
    /// Finds the smallest value by a linear scan and removes it from the list it was given,
    /// returning that same list. List.Remove deletes the first element equal to the minimum, and an
    /// empty list throws at obj[0].
    /// </summary>
    List<float> Cutmin(List<float> obj)
    {
        int MinIndex = 0;
        float minValue = obj[0];

        for (int i = 0; i < obj.Count-1;i++)
        {
            if (minValue > obj[i+1])
            {
                minValue = obj[i + 1];
                MinIndex = i+1;
            }
        }

        obj.Remove(obj[MinIndex]);

        return obj;
    }

    /// <summary>
    /// Mirror of Cutmin: removes the first occurrence of the largest value from the given list and
    /// returns it.
    /// </summary>
    List<float> Cutmax(List<float> obj)
    {
        int MaxIndex = 0;
        float maxValue = obj[0];

        for (int i = 0; i < obj.Count - 1; i++)
        {
            if (maxValue < obj[i + 1])
            {
                maxValue = obj[i + 1];
                MaxIndex = i + 1;
            }
        }

        obj.Remove(obj[MaxIndex]);

        return obj;
    }


    void Start ()
    {
        LoadMode();
        StartWind();
        // A target of 0 makes the ring start shrinking the first time DeltaJump runs.
        wantedScaleCircleJump = 0;
	}

    /// <summary>
    /// Shows the next-round button only while rounds remain and the player has not dropped out.
    /// </summary>
    public void CheckNextStage()
    {
        if (RoundNumber < RoundMax)
        {
            if (!DropOut)
            {
                NextButton.SetActive(true);
            }
            else
            {
                NextButton.SetActive(false);
            }

        }
        else
        {
            NextButton.SetActive(false);
        }
    }

    /// <summary>
    /// Saves the player data, then reloads the current scene.
    /// </summary>
    public void Replay()
    {
        PlayerSetup.Instance.Save();
        Application.LoadLevel(Application.loadedLevel);
    }

    /// <summary>
    /// Hides the game root and shows the pause screen, or the reverse when unpausing. Windy records
    /// whether the wind sound was playing, so unpausing resumes the wind sound, or otherwise the
    /// hill soundtrack.
    /// </summary>
    public void SetPause(bool on)
    {
        PauseScreen.SetActive(on);
        Game.SetActive(!on);

        if (on)
        {
            TempTimeScale = Time.timeScale;
            Time.timeScale = 0;
            SndSoundtrack.Play();
            SndSoundtrackhill.Stop();
            Windy = SndWInd.isPlaying;
            SndWInd.Stop();              
        }
        else
        {
            Time.timeScale = TempTimeScale;
            SndSoundtrack.Stop();
            if (Windy)
            {
                SndWInd.Play();
            }
            else
            {
                SndSoundtrackhill.Play();
            }
        }
    }

    /// <summary>
    /// Saves the player data, then loads scene index 0.
    /// </summary>
    public void LoadMenu()
    {
        PlayerSetup.Instance.Save();
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Starts the next round: each call raises LowScore by 10 and halves PassNumber. The navigation
    /// agent is stopped and disabled before the player is moved back to StartPos.
    /// </summary>
    public void NextStage()
    {
        SndWInd.Play();
        WindScreen.SetActive(true);

        RoundNumber++;
        LowScore += 10;
        PassNumber = PassNumber / 2;


        MoveControl.Instance.agent.Stop();
        MoveControl.Instance.agent.enabled = false;
        Player.position = StartPos.position;
        Player.eulerAngles = Vector3.zero;
        
        TimeFail = 0;
        TimeRide = 0;
        TimeFly = 0;


        MoveControl.Instance.StateControl(0);

        wantedAngleCircle = 0;
        RotationCircle = 0;
        StartWind();

        // Resets the ring to full size with a target of 0, so the next take-off shrinks it from
        // maxScale again.
        ScaleCircle = maxScale;
        wantedScaleCircleJump = 0;

        //  Камера
        MoveControl.Instance.CameraFollow.behind = false;
        MoveControl.Instance.CameraFollow.heightDamping = 10;
        MoveControl.Instance.ActiveColliders();
        MoveControl.Instance.timer = 0;

        MoveControl.Instance.CameraFollow.height = cameraHeight;

        ClickDoneDown = false;
        ClickDoneJump = false;


        Distance = StartDistance;

        StartTimer = 10;
        StartDoor = true;


        // Empties the marks so that ScoreUpdate's five new marks start from a clean list.
        NeedJudgeMark.Clear();

        MoveControl.Instance.cam.fieldOfView = 64;
    }

    /// <summary>
    /// Pulses a mask's x scale between about 1 and 1.2, growing 1 % per call until it passes 1.2
    /// and then shrinking 1 % per call until it drops below 1. Both masks share the single Up flag.
    /// </summary>
    public void Push(GameObject mask)
    {
        if (!Up)
        {
            if (mask.transform.localScale.x <= 1.2f)
            {
                mask.transform.localScale += mask.transform.localScale * 0.01f;
            }
            else
            {
                Up = true;
            }
        }
        else
        {            
            if (mask.transform.localScale.x >= 1f)
            {
                mask.transform.localScale -= mask.transform.localScale * 0.01f;
            }
            else
            {
                Up = false;
            }
        }
    }

	/// <summary>
	/// Nothing advances while paused, because SetPause sets timeScale to 0. The phases are
	/// flag-driven and can overlap; after JumpButton, both Fly and Ride are true.
	/// </summary>
	void Update ()
    {
        if (Time.timeScale > 0)
        {
            
            if (StartDoor)
            {
                if (StartTimer > 0)
                {
                    StartTimer -= Time.deltaTime;
                    // Casting truncates the countdown, so 9.7 seconds shows as 9.
                    StartTimerText.text = ((int)StartTimer).ToString();
                }
                else
                {
                    MoveControl.Instance.StartRide();
                    StartDoor = false;
                }
            }

            DeltaWind();   

            if (Ride)
            {
                if (!CameraShake.Instance.Shaking)
                {
                    CameraShake.Instance.DoShake();
                }

                MoveControl.Instance.cam.fieldOfView += 0.04f;
                TimeRide += Time.deltaTime;

                if (rotate)
                {
                    RotateCircle(Direction);
                }
                else
                {
                    DeltaCircle();
                }

                if (Need2PushRight)
                {
                    Push(RightCircle.gameObject);
                }

                if (Need2PushLeft)
                {
                    Push(LeftCircle.gameObject);
                }
            }

            if (BeginFly)
            {
                if (!ButtonJump.activeSelf)
                {
                    // On the first take-off frame, while the jump button is still hidden, the ride
                    // percentage is the share of ride time spent in red zones; 3 s out of 12 s
                    // gives 25.
                    PercentSuccessRide = (TimeFail / TimeRide)*100;

                    ButtonJump.SetActive(true);
                    wantedAngleCircle = 0;
                    RotationCircle = 0;
                }

                if (ButtonDown.activeSelf)
                {
                    ButtonDown.SetActive(false);
                }
                // TimeFail is zeroed on every take-off frame, so the flight percentage counts only
                // time after the jump.
                TimeFail = 0;
                Ride = false;

                DeltaJump();
            }

            if (Fly)
            {
                TimeFly += Time.deltaTime;
                FlyRotation();

                MoveControl.Instance.cam.fieldOfView -= 0.03f;
            }

            if (Down)
            {
                // On the first landing frame the ring is reset to full with a target of 0, and the
                // flight percentage is taken from the red-zone time during flight.
                if (!ButtonDown.activeSelf)
                {
                    ButtonDown.SetActive(true);
                    wantedScaleCircleJump = 0;
                    ScaleCircle = maxScale;
                    PercentSuccessFly = (TimeFail / TimeFly) * 100;
                }

                if (ButtonJump.activeSelf)
                {                    
                    ButtonJump.SetActive(false);
                }
                TimeFail = 0;                

                DeltaJump();
            }

            
        }

    }
}
