/*
 * Drives a physics car along its local X axis by choosing a target speed each frame, easing
 * moveSpeed toward it, and pushing the rigidbody with that force in FixedUpdate. It brakes when
 * the player stands ahead in its lane. It also tracks one same-lane car ahead, found through
 * triggers or collisions, and subscribes to that car's CarIsGone event so its own hasCar clears
 * when the front car despawns. Calm cars follow at a mass-scaled speed for a slowdown period, then
 * resume desiredSpeed. Spawning turns physics on with a speed burst, and despawning freezes the
 * car and notifies its followers.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class RH_CarController : MonoBehaviour {
    /// <summary>
    /// Follower cars read this to derive their own follow speed.
    /// </summary>
    public float moveSpeed;
    public float desiredSpeed = 1.0f;
    private float tempDesiredSpeed;
    /// <summary>
    /// Compared with the player's isAtLane and with other cars' curLane.
    /// </summary>
    public int curLane = 1;
    float targetSpeed;
    public int carSize = 3;
    /// <summary>
    /// Divides frame time in the moveSpeed lerp: at 60 fps t is about 0.33, and at 20 fps or slower
    /// t reaches 1, so speed snaps straight to the target.
    /// </summary>
    private float reactionTime = 0.05f;
    /// <summary>
    /// Seconds left of a brake; counted down every frame and may go negative.
    /// </summary>
    float haltTime = 0;
    public RH_HoboController hobo;
    RH_CarController frontCar;
    public bool hasCar = false;
    /// <summary>
    /// Empty cars make no panic sound and are never adopted as a front car.
    /// </summary>
    public bool isEmpty;
    public bool hasStopped = false;
    /// <summary>
    /// Kept within 0.5 to 10; below 3 a car follows the car ahead, otherwise it only brakes.
    /// </summary>
    public float anger;
    /// <summary>
    /// Seconds to hold the follow speed once a brake behind a car has ended.
    /// </summary>
    float slowDownTime;
    Rigidbody thisRigid;
    int curPlayer = -1;

    public event CarDespawnedEvent CarIsGone;

    void Start() {
        AdjustSpeed();
    }

    void Update() {
        ClampAnger();

        // The player check applies only after laneTrapTime runs out; until then the car drives as
        // if its lane were clear.
        if (hobo && hobo.isAtLane == curLane && hobo.laneTrapTime <= 0)
        {
            // Halts when the player lies ahead along this car's forward axis (dot above 0.1).
            if (CheckDot(hobo.curPos, true))
            {
                Halt();
            }
            else
            {
                RunUp();
            }
        }
        else
        {
            RunUp();
        }

        moveSpeed = Mathf.Lerp(moveSpeed, targetSpeed, Time.deltaTime/reactionTime);
        haltTime -= Time.deltaTime;
    }

    void FixedUpdate() {
        if(gameObject.activeSelf) {
        // A force rather than a velocity, so the speed actually reached also depends on the
        // rigidbody's mass.
        thisRigid.AddForce((transform.right * moveSpeed));
        }
    }

    public void Halt() {
        targetSpeed = 0;
        haltTime = 0.3f;
        hasStopped = true;
    }

    public void haltOnce() {
		// Anger 0.5 gives 18 s and anger 3 gives 8 s; anger 5 or more gives 0.
		slowDownTime = Mathf.Clamp(((5 - anger) * 4), 0, 20);
    }

    /// <summary>
    /// Brakes like Halt but leaves hasStopped alone, so followers still treat this car as moving.
    /// </summary>
    public void slamOnce() {
        targetSpeed = 0;
        haltTime = 0.3f;
    }

    public void Slam() {
        targetSpeed = 0;
        haltTime = 0.1f;
        hasStopped = true;
    }

    void Bolt() {
        // Spawn burst: desiredSpeed 1 on a mass of 100 gives 1/100*100*5 = 5.
        targetSpeed = ((desiredSpeed/thisRigid.mass)*100)*5;
        haltTime = 0.2f;
    }

    void Panic() {

        if (!isEmpty)
        {
            float randPanic = Random.value;

            // The sound plays with an 80 percent chance, and only when an AudioSource is attached.
            if (randPanic < 0.8f)
            {
                if (GetComponent<AudioSource>())
                {
                    GetComponent<AudioSource>().PlayOneShot(GetComponent<AudioSource>().clip);
                }
            }
        }
    }

    public void RunUp() {

        // While the front car moves, this car brakes every frame; the follow speed computed here
        // is used only after the brake ends.
        if (hasCar && !frontCar.hasStopped)//If there is a car in front
        {
            if (anger < 3)//Follow
            {
                // Example: front moveSpeed 10 at mass 200 with own mass 100 gives 5; any result
                // below 5 is raised to 5.
                tempDesiredSpeed = ((frontCar.moveSpeed / frontCar.thisRigid.mass) * thisRigid.mass); //Follow speed is front car speed per its mass applied
                if (tempDesiredSpeed < 5)
                {
                    tempDesiredSpeed = 5;
                }
                haltOnce();
                slamOnce();
            }
            else
            {
                slamOnce();//Panic!
            }
        }
        else
        {
            // Reached with no front car or with a stopped one; once the brake has nearly expired,
            // the car holds the follow speed until slowDownTime runs out, then returns to
            // desiredSpeed.
            if (haltTime <= 0.05 && hasCar)
            {
                if (slowDownTime > 0)
                {
                    slowDownTime -= Time.deltaTime;
                    targetSpeed = tempDesiredSpeed;
                }
                else
                {
                    targetSpeed = desiredSpeed;
                }
            }
            else
            {
                targetSpeed = desiredSpeed;
            }
        }

        // Cleared on every call, so other cars see hasStopped as true only while Halt or Slam keep
        // being called.
        hasStopped = false;

    }

    void AdjustSpeed()
    {
        // -1 means CurrentPlayer has not been read yet; a missing key reads as 0.
        if (curPlayer == -1)
        {
            curPlayer = ObscuredPrefs.GetInt("CurrentPlayer", 0);
        }

        // Player 0 runs at 80 percent and player 1 at 90 percent, so desiredSpeed 10 becomes 8 or
        // 9; this is applied once, from Start.
        if(curPlayer == 0)
            {
                desiredSpeed = desiredSpeed * 0.8f;
            }
        else if(curPlayer == 1)
            {
                desiredSpeed = desiredSpeed * 0.9f;
            }
        else
            {
                //KEEP SPEED
            }

    }

    void ClampAnger()
    {
        anger = Mathf.Clamp(anger, 0.5f, 10);
    }

    void RidCar() {
        hasCar = false;
    }

    bool CheckDot(Vector3 other, bool toFront) {
        // Local +X in world space, the same axis FixedUpdate pushes along.
        Vector3 forward = transform.TransformDirection(Vector3.right);
        Vector3 toOther = Vector3.Normalize(other - transform.position);
        if (toFront)
        {
            // A dot above 0.1 puts the point within about 84 degrees of forward; a point at this
            // car's own position normalizes to zero and fails both tests.
            if (Vector3.Dot(forward, toOther) > 0.1) {
                return true;
            }
        }
        else
        {
            if (Vector3.Dot(forward, toOther) < -0.1)
            {
                return true;
            }
        }
        return false;
    }

    void OnEnable()
    {
        if (thisRigid == null)
            thisRigid = GetComponent<Rigidbody>();

        hasCar = false;
    }

    /// <summary>
    /// Readies the car for a new run: spawn burst, player lookup by name, no pending slowdown, and
    /// physics back on.
    /// </summary>
    void OnSpawned () {
        Bolt();

        if (hobo == null && GameObject.Find("Hobo") != null) {
            hobo = GameObject.Find("Hobo").GetComponent<RH_HoboController>();
        }
        slowDownTime = 0;
        
        if (thisRigid == null)
        {
            thisRigid = GetComponent<Rigidbody>();
        }
        thisRigid.isKinematic = false;
        hasCar = false;

    }

    void OnDespawned () {
        // The car is frozen while despawned; raising CarIsGone afterwards lets every follower run
        // RidCar and drop this car.
        thisRigid.isKinematic = true;
        if (frontCar) frontCar.CarIsGone -= RidCar;
        frontCar = null;
        hasCar = false;
        if(CarIsGone != null) {
            CarIsGone();
        }
    }

    void OnCollisionEnter(Collision other) {
        GameObject otherObject = other.gameObject;
        if (otherObject.tag == "Car") {
            if (CheckDot(otherObject.transform.position, true))
            {
                RH_CarController otherCar = otherObject.GetComponent<RH_CarController>();
                // A car hit from ahead is adopted only if none is tracked, it shares the lane and
                // it is not empty, but any car hit ahead triggers a brake.
                if (!frontCar && !hasCar && otherCar.curLane == curLane && !otherCar.isEmpty)
                {
                    frontCar = otherCar;
                    frontCar.CarIsGone += RidCar;
                    hasCar = true;
                }

                slamOnce();
            }

        } else if (otherObject.tag == "Player") {
            if(GameObject.FindGameObjectWithTag("Player")) {
                // Sends Die with 0 to the first object tagged Player.
                GameObject.FindGameObjectWithTag("Player").SendMessage("Die", 0);
            }
        }
    }

    void OnTriggerEnter(Collider other) {
        GameObject otherObject = other.gameObject;
        if (otherObject.tag == "Player") {
            // A player entering the trigger calls Panic.
            Panic();
        } else if (otherObject.tag == "Car") {
            RH_CarController checkCar = otherObject.GetComponent<RH_CarController>();
            if (checkCar.curLane == curLane && !checkCar.isEmpty && CheckDot(otherObject.transform.position, true))
            {
                // Unsubscribes from the old front car so that RidCar stays attached to one front
                // car at a time.
                if (frontCar) frontCar.CarIsGone -= RidCar;
                frontCar = checkCar;
                frontCar.CarIsGone += RidCar;
                hasCar = true;
            }
        }
    }

    void OnTriggerExit(Collider other) {
        GameObject otherObject = other.gameObject;
        // Only the tracked front car leaving the trigger releases it.
        if (frontCar && otherObject == frontCar.gameObject) {
            frontCar.CarIsGone -= RidCar;
            frontCar = null;
            hasCar = false;
        }
    }

    /// <summary>
    /// Parameterless signal that OnDespawned raises to the cars following this one.
    /// </summary>
    public delegate void CarDespawnedEvent();

}
