/*
 * Moves a character through a ride, a jump, a flight and a landing. A NavMeshAgent carries it
 * along the ground until it enters trigger volumes tagged FlyStart, Fly, FlyEnd, Ground and
 * UnderGround, and each tag switches the phase. Fly hands movement to the Rigidbody with an
 * impulse under slowed time, and UnderGround hands it back to the agent. Update tilts Target
 * during flight and descent and, on the ground, turns the body to match the surface below. Phases
 * are coordinated through flags on GameController, the private startfly, startdown and timer
 * fields, and the Animator integer set by StateControl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class MoveControl : MonoBehaviour
{
    public float Force = 10;
    public float TimeSlow = 0.6f;
    /// <summary>
    /// Filled lazily by Instance with the first MoveControl found in the scene.
    /// </summary>
    private static MoveControl _instance;
    public Camera cam;
    public NavMeshAgent agent;
    public Transform Target;
    public Transform CurrentPoint;
    public Collider ThisCollider;
    public Rigidbody ThisRigid;
    public Vector3 Direction;
    /// <summary>
    /// Counts scaled seconds of the nose-up tilt; ground alignment in Update runs only while this
    /// is exactly 0, and this class never sets it back.
    /// </summary>
    public float timer;
    bool startfly;
    bool startdown;
    public GameObject[] RandomPoints;
    public Animator anim;
    Quaternion temp;
    public UnityStandardAssets.Utility.SmoothFollow CameraFollow;
    public Quaternion wantedAngle;
    public GameObject[] FlyEnd;
    public GameObject[] Ground;
    public GameObject[] UnderGround;
    public static MoveControl Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<MoveControl>();
            }

            return _instance;
        }
    }
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
        ThisCollider = GetComponent<Collider>();
        ThisRigid = GetComponent<Rigidbody>();
        // Seeds temp so the Lerp in Update has a goal even before any downward ray hits.
        temp = Target.rotation;
       

    }
    public void LetsFly()
    {

}
    public void StateControl(int state)
    {
        // Values sent here are 1 from StartRide, 2 from Jump, 3 from Down, 4 or 5 from Move and 6
        // from Fail.
        anim.SetInteger("State", state);
    }
    /// <summary>
    /// Restores the Ground and UnderGround objects that OnTriggerEnter hides, and FlyEnd.
    /// </summary>
    public void ActiveColliders()
    {
        for (int i = 0; i < Ground.Length; i++)
        {
            Ground[i].SetActive(true);
        }
        for (int i = 0; i < UnderGround.Length; i++)
        {
            UnderGround[i].SetActive(true);
        }
        for (int i = 0; i < FlyEnd.Length; i++)
        {
            FlyEnd[i].SetActive(true);
        }
    }
    public void StartRide()
    {
        GameController.Instance.SndSoundtrackhill.Stop();
        GameController.Instance.SndRide.Play();
        GameController.Instance.Startbutton.SetActive(false);
        GameController.Instance.RideScreen.SetActive(true);
        // The agent is enabled first because Resume and SetDestination need an active agent.
        MoveControl.Instance.agent.enabled = true;
        GameController.Instance.Ride = true;
        GameController.Instance.StartDoor = false;
        agent.Resume();
        CameraShake.Instance.DoShake();
        agent.SetDestination(CurrentPoint.position);
        agent.acceleration = 8;
        StateControl(1);
        GameController.Instance.windDirectionStart = GameController.Instance.windDirection;
    }
    void Update()
    {
        if (Time.timeScale > 0)
        {
            if (startdown)
            {
                startfly = false;

                // Descent tips Target by a fixed step each frame, not scaled by deltaTime, until
                // its X euler angle is within 0.2 of 5.
                if (Mathf.Abs(Target.eulerAngles.x - 5) > 0.2)
                    Target.RotateAround(new Vector3(1, 0, 0), 0.001f);
                else
                    startdown = false;
            }
            else
            if (startfly && timer < 0.2)
            {
                // With TimeSlow 0.6 at 60 fps, deltaTime is about 0.01, so the tilt lasts about 20
                // frames.
                timer = timer + Time.deltaTime;
                Target.RotateAround(new Vector3(1, 0, 0), -0.01f);
            }
   
            if (startfly == false && GameController.Instance.Down == false && timer == 0)
            {

                RaycastHit hitinfo;
                if (Physics.Raycast(transform.position, Vector3.down, out hitinfo))
                {
                    Debug.DrawRay(transform.position, (Vector3.down));
                   
                    // This turns the current up vector onto the hit normal on top of the existing
                    // rotation.
                    temp = Quaternion.FromToRotation(transform.up, hitinfo.normal) * transform.rotation;
                    
                }
                // Lerp clamps 50 * deltaTime to 1, so at 50 fps or slower the body snaps straight
                // to temp.
                transform.rotation = Quaternion.Lerp(transform.rotation, temp, 50 * Time.deltaTime);

            }
           

        }

    }
    IEnumerator Timer()
    {
        yield return new WaitForSeconds(1);
        CameraFollow.heightDamping = 1000;
    }
    IEnumerator Move()
    {
        yield return new WaitForSeconds(2);
        // The integer range gives 0 to 99, and values 51 to 99 (49 of 100) pick state 4.
        if (Random.RandomRange(0, 100) > 50)
            StateControl(4);
        else StateControl(5);
        
    }
    /// <summary>
    /// Starts together with Move on UnderGround, so the animation choice at 2 s comes before the
    /// score screen at 4 s.
    /// </summary>
    IEnumerator MoveScore()
    {
        yield return new WaitForSeconds(4);
        GameController.Instance.WindScreen.SetActive(false);
        GameController.Instance.ScoresScreen.SetActive(true);
        GameController.Instance.ScoreUpdate();
    }
    IEnumerator StopAgent()
    {
        yield return new WaitForSeconds(4);

        agent.Stop();
    }



    public void Jump()
    {
        // The agent is disabled before the Rigidbody turns non-kinematic so only physics drives
        // the transform. WaitForSeconds uses scaled time, so at TimeSlow 0.6 the 1 s waits in
        // DownRide and Timer last about 1.67 real seconds.
        StartCoroutine(DownRide()); 
        StateControl(2);
        
        agent.enabled = false;
        ThisCollider.enabled = true;
        ThisRigid.isKinematic = false;
     
        ThisRigid.AddForce(Direction * Force, ForceMode.Impulse);
        Time.timeScale = TimeSlow;
        startfly = true;
        transform.rotation = Quaternion.FromToRotation(transform.forward, Direction) * transform.rotation;
        CameraFollow.height = 2;
        StartCoroutine(Timer());
        GameController.Instance.BeginFly = false;
        GameController.Instance.Fly = true;
        GameController.Instance.Ride = true;

    }
    public void Down()
    {
        StateControl(3);
    }
    public IEnumerator DownRide() 
    {
        yield return new WaitForSeconds(1);

        CameraFollow.height = 2;

    }
    public void Fail()
    {
       
        StateControl(6);
        StartCoroutine(StopAgent());
}
    public void OnTriggerEnter(Collider other)
    {
        
        if (other.tag == "FlyStart")
        {
                // BeginFly stays true until Jump clears it.
                GameController.Instance.JumpScreen.SetActive(true);
                GameController.Instance.RideScreen.SetActive(false);
                GameController.Instance.BeginFly = true;
        }
        if (other.tag == "FlyEnd")
        {
            GameController.Instance.JumpScreen.SetActive(true);
            GameController.Instance.RideScreen.SetActive(false);
            // Down and startdown stop ground alignment and start the Target descent in Update.
            GameController.Instance.Down = true;
            startdown = true;
    
        }
        if (other.tag == "Fly")
        {
            // If no jump click happened, this sets ScaleCircle and calls JumpButton itself, and
            // the jump follows either way.
            if (!GameController.Instance.ClickDoneJump)
            {
                GameController.Instance.ScaleCircle = 0.3f;
                GameController.Instance.JumpButton();
            }
            GameController.Instance.SndRide.Stop();
            Jump();
            GameController.Instance.SndJump.Play();
               
        }
        if (other.tag == "Ground")
        {
        // Hides every active Ground object, including this trigger, so the landing handler fires
        // only once until ActiveColliders runs.
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("Ground"))
            {
                obj.SetActive(false);
            }
       
            CameraFollow.behind = false;
            Time.timeScale = 1;
            // The Down animation plays only when the click already happened, but DownButton is
            // called in both cases.
            if (!GameController.Instance.ClickDoneDown)
            {
                GameController.Instance.ScaleCircle = 0.3f;
            }
            else
                MoveControl.Instance.Down();
            GameController.Instance.DownButton();
            GameController.Instance.SndWInd.Stop();
            GameController.Instance.SndDown.Play();
        }
        if (other.tag == "UnderGround")
        {
            // Reverses Jump: Target snaps to the 5-degree pitch that the descent aims for, the
            // agent takes over again, and the Rigidbody goes kinematic.
            startdown = false;
               Target.eulerAngles = new Vector3(5, 0, 0);
          
            agent.acceleration = 100;
            agent.enabled = true;
            ThisCollider.enabled = false;
            ThisRigid.isKinematic = true;
            // RandomPoints must be non-empty, because Range(0, 0) returns 0 and indexing an empty
            // array throws.
            agent.SetDestination(RandomPoints[Random.Range(0, RandomPoints.Length)].transform.position);
            Time.timeScale = 1;
            StartCoroutine(Move());
            StartCoroutine(MoveScore());
            foreach (GameObject obj in GameObject.FindGameObjectsWithTag("UnderGround"))
            {
                obj.SetActive(false);
            }
        }
    }
}
