/*
 * Drives an AI car toward a target Transform with WheelColliders, like a simpler controller, and
 * adds setup and race-state logic. Start applies the suspension and friction settings to all four
 * wheels, reads a damage on/off choice from PlayerPrefs, and starts CheckGrade, which lowers
 * cornerspeed from a CircuitIdProgression grade after half a second. Update limits engine torque
 * by accumulated collision damage, detects a stuck car and starts a timed reverse coroutine, and
 * slows the car once finished is set. FixedUpdate decides braking from Brake, shouldbrake and
 * brakeInput, applies torque and steering, then adds speed-squared downforce.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(Rigidbody))]
public class AiCarControllerBangertestBD : MonoBehaviour
{

    [Header("Current Vehicle Wheel Colliders")]
    [Space(10)]
    public WheelCollider frontLeftWheel;
    public WheelCollider frontRightWheel;
    public WheelCollider rearLeftWheel;
    public WheelCollider rearRightWheel;

    float force;
    public float speed;

    public float frontleftbrake = 300f;
    public float frontrightbrake = 300f;
    public float rearleftbrake = 300f;
    public float rearrightbrake = 300f;

    public float crash;


    public UnityEngine.UI.Text mphText;
    Rigidbody playerRigidbody;
    Transform thisTransform;


    [Header("Car Performance Settings")]
    [Space(10)]
    [Tooltip("Power of the Vehicle Engine")]
    public float engineTorque = 600.0f;
    public float brakingPower = 300.0f;

    [Tooltip("Input sensitivity for the sharpness of the steering")]
    public float steeringSensitivity = 20.0f;

    [Tooltip("Increase for longer suspension, vehicle will ride higher")]
    public float frontSuspHeight = 0.3f;
    public float rearSuspHeight = 0.3f;

    [Tooltip("Raise this value to tighten the suspension, Lower the value to loosen the suspension")]
    public float suspSpring = 35000f;

    [Tooltip("Raise this value to quicken the suspension response")]
    public float suspDamping = 1200f;

    //suspension target
    public float suspTarget = 0.5f;

    //grip amount for wheels
    public float frontForwardGrip = 2f;
    public float frontSideGrip = 1.5f;

    public float rearForwardGrip = 2f;
    public float rearSideGrip = 1.65f;

    //Test Downforce
    public float downForce = 3f;

    public Transform centerOfMassTransform;

    //Input axis
    public float verticalInput;
    public float horizontalInput;

    public bool brakeInput;

    public bool maxsteer1;
    public bool maxsteer2;

    public float cornerspeed = 30;

    /// <summary>
    /// Seconds spent below 3 mph; Update resets it whenever the car moves faster, and a reverse
    /// coroutine resets it when done.
    /// </summary>
    public float stucktime = 3;
    public float carefulspeed = 15;

    [Space(10)]

    public Vector3 RelativeWaypointPosition;
    public Transform target;

    /// <summary>
    /// True for the first 0.5 s of a reverse manoeuvre.
    /// </summary>
    public bool Reverseie = false;
    public bool Brake = false;
    public bool FollowIn = false;
    public bool Navigate = false;
    public float push;
    public float originalpower;
    public bool finished;
    public bool damage;
    public int damagelevel1;
    public int damagelevel2;
    public int damagelevel3;
    public int damagelevel4;
    public bool rollingstart;
    public float rollingpower = 50;
    /// <summary>
    /// Sum of impact speeds from collisions while damage is on; the damagelevel thresholds in
    /// Update compare against it.
    /// </summary>
    public float carhealth;
    public float origsteer;
    public float damagenumber;
    public AudioSource bighit;
    public bool shouldbrake;
    CircuitIdProgression CircuitIdProgression;
    public int humansgrade;
    /// <summary>
    /// Must carry a CircuitIdProgression component, which CheckGrade reads 0.5 s after Start.
    /// </summary>
    public GameObject CircuitID;



    // Use this for initialization
    void Start()
    {

        StartCoroutine(CheckGrade());

        GetComponent<Rigidbody>().drag = .05f;
        origsteer = steeringSensitivity;
        // When the "damage" key is missing, the current damagenumber is the default. 1 turns
        // damage on, 2 turns it off, and any other value keeps the serialized damage flag.
        damagenumber = PlayerPrefs.GetFloat("damage", damagenumber);
        if (damagenumber == 1)
        {
            damage = true;
        }

        if (damagenumber == 2)
        {
            damage = false;
        }
        // The car starts on originalpower, not on the 600 field default.
        engineTorque = originalpower;

        Physics.solverIterationCount = 24;
        thisTransform = transform;
        playerRigidbody = GetComponent<Rigidbody>();

        if (centerOfMassTransform != null)
        {
            playerRigidbody.centerOfMass = centerOfMassTransform.transform.localPosition;
        }
        else if (centerOfMassTransform == null)
        {
            Debug.LogError("You need to find the Center Of Mass object and assign it to the CarController.cs script");
        }

        #region Wheel Collider Parameter Setup Things



        frontLeftWheel.suspensionDistance = frontSuspHeight;
        frontRightWheel.suspensionDistance = frontSuspHeight;
        rearLeftWheel.suspensionDistance = rearSuspHeight;
        rearRightWheel.suspensionDistance = rearSuspHeight;

        // JointSpring is a struct, so each wheel gets its own copy with the same spring, damper
        // and target values.
        JointSpring springGenerator = new JointSpring();

        springGenerator.damper = suspDamping;
        springGenerator.spring = suspSpring;
        springGenerator.targetPosition = suspTarget;

        frontLeftWheel.suspensionSpring = springGenerator;
        frontRightWheel.suspensionSpring = springGenerator;
        rearLeftWheel.suspensionSpring = springGenerator;
        rearRightWheel.suspensionSpring = springGenerator;

        WheelFrictionCurve forwardFriction = new WheelFrictionCurve();
        WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve();

        WheelFrictionCurve forwardFrictionrear = new WheelFrictionCurve();
        WheelFrictionCurve sidewaysFrictionrear = new WheelFrictionCurve();

        //SET FRICTIONS

        forwardFriction.extremumSlip = 0.4f;
        forwardFriction.extremumValue = 1;
        forwardFriction.asymptoteSlip = 0.8f;
        forwardFriction.asymptoteValue = 0.5f;

        sidewaysFriction.extremumSlip = 0.2f;
        sidewaysFriction.extremumValue = 1;
        sidewaysFriction.asymptoteSlip = 0.5f;
        sidewaysFriction.asymptoteValue = 0.75f;

        forwardFrictionrear.extremumSlip = 0.4f;
        forwardFrictionrear.extremumValue = 1;
        forwardFrictionrear.asymptoteSlip = 0.8f;
        forwardFrictionrear.asymptoteValue = 0.5f;

        sidewaysFrictionrear.extremumSlip = 0.2f;
        sidewaysFrictionrear.extremumValue = 1;
        sidewaysFrictionrear.asymptoteSlip = 0.5f;
        sidewaysFrictionrear.asymptoteValue = 0.75f;

        forwardFriction.stiffness = frontForwardGrip;
        sidewaysFriction.stiffness = frontSideGrip;

        forwardFrictionrear.stiffness = rearForwardGrip;
        sidewaysFrictionrear.stiffness = rearSideGrip;

        //assign friction
        frontLeftWheel.forwardFriction = forwardFriction;
        frontLeftWheel.sidewaysFriction = sidewaysFriction;

        frontRightWheel.forwardFriction = forwardFriction;
        frontRightWheel.sidewaysFriction = sidewaysFriction;

        rearLeftWheel.forwardFriction = forwardFrictionrear;
        rearLeftWheel.sidewaysFriction = sidewaysFrictionrear;

        rearRightWheel.forwardFriction = forwardFrictionrear;
        rearRightWheel.sidewaysFriction = sidewaysFrictionrear;



        #endregion
    }
    /// <summary>
    /// Runs once. With cornerspeed 30, grade 0 gives 10 mph and grade 3 gives 25; grades 4 to 6 and
    /// any other value leave cornerspeed unchanged.
    /// </summary>
    IEnumerator CheckGrade()
    {
        yield return new WaitForSeconds(.5f);
        humansgrade = CircuitID.GetComponent<CircuitIdProgression>().grade;

        if (humansgrade == 0)
        {
            cornerspeed = cornerspeed - 20;

        }
        if (humansgrade == 1)
        {
            cornerspeed = cornerspeed - 15;
        }

        if (humansgrade == 2)
        {
            cornerspeed = cornerspeed - 10;
        }

        if (humansgrade == 3)
        {
            cornerspeed = cornerspeed - 5;
        }

        if (humansgrade == 4)
        {
            cornerspeed = cornerspeed;
        }

        if (humansgrade == 5)
        {
            cornerspeed = cornerspeed;
        }

        if (humansgrade == 6)
        {
            cornerspeed = cornerspeed;
        }
      

    }


    /// <summary>
    /// Started when stuck with the target on the right (maxsteer1), so it reverses with full left
    /// lock. The -4 throttle times engineTorque times 10 gives -4000 on the front wheels at 100
    /// torque. After 0.75 s navigation resumes with stucktime cleared.
    /// </summary>
    IEnumerator ReverseLeft()
    {

        Reverseie = true;
        GetComponent<WaypointProgressTrackerBanger>().enabled = false;
        Navigate = false;
        verticalInput = -4;
        horizontalInput = -1;
        yield return new WaitForSeconds(.5f);
        Reverseie = false;
        yield return new WaitForSeconds(.25f);
        GetComponent<WaypointProgressTrackerBanger>().enabled = true;
        stucktime = 0;
        Navigate = true;

    }

    /// <summary>
    /// Mirror of ReverseLeft for a target on the left, reversing with full right lock.
    /// </summary>
    IEnumerator ReverseRight()
    {

        Reverseie = true;
        GetComponent<WaypointProgressTrackerBanger>().enabled = false;
        Navigate = false;
        verticalInput = -4;
        horizontalInput = 1;
        yield return new WaitForSeconds(.5f);
        Reverseie = false;
        yield return new WaitForSeconds(.25f);
        GetComponent<WaypointProgressTrackerBanger>().enabled = true;
        stucktime = 0;
        Navigate = true;

    }

    private void Update()
    {


        // Below 20 mph steering is set to 40, twice the default 20, for tight low-speed turns.
        if (!rollingstart && speed < 20)
        {
            steeringSensitivity = 40;
        }
        else
        {
            steeringSensitivity = origsteer;
        }

        if (rollingstart)
        {
            engineTorque = rollingpower;
        }

        // Until health reaches 300, originalpower is restored each frame. The damage checks below
        // run in order, so the last threshold exceeded wins: with levels 100 and 200 and carhealth
        // 250, torque ends at 100.
        if (!rollingstart && carhealth < 300 && !finished)
        {
            engineTorque = originalpower;
        }


        // Finishing applies -0.5 throttle to slow the car; below 2 mph originalpower is also
        // zeroed, so a later trigger exit cannot bring torque back.
        if (finished && speed > 2)
        {
            verticalInput = -.5f;
            steeringSensitivity = 10;
        }

        if (speed < 2 && finished)
        {
            engineTorque = 0;
            originalpower = 0;
        }

        if (carhealth > damagelevel1 && !finished)
        {
            engineTorque = 125;
        }
        if (carhealth > damagelevel2 && !finished)
        {
            engineTorque = 100;
        }
        if (carhealth > damagelevel3 && !finished)
        {
            engineTorque = 75;
        }
        if (carhealth > damagelevel4 && !finished)
        {
            // Nothing in Update sets Navigate back, so the car stops driving itself.
            engineTorque = 0;
            Navigate = false;
        }

        if (Navigate)
        {

            NavigateTowardsWaypoint();

        }
        {


            // Unlike the speed checks above, this runs even while not navigating, so stucktime
            // keeps counting during a reverse; a reverse starts only while navigating.
            if (speed < 3)
            {
                stucktime = stucktime + Time.deltaTime;

            }
            else
            {
                stucktime = 0;
            }

            // Starts a reverse only after 0.75 s stuck and 20 s into the level.
            // NavigateTowardsWaypoint always sets exactly one maxsteer flag, so the reverse turns
            // away from the target's side.
            if (stucktime > .75f && Time.timeSinceLevelLoad > 20f && maxsteer1 && !finished && Navigate)
            {
                Navigate = false;
                StartCoroutine(ReverseLeft());
            }

            if (stucktime > .75f && Time.timeSinceLevelLoad > 20f && maxsteer2 && !finished && Navigate)
            {
                Navigate = false;
                StartCoroutine(ReverseRight());
            }

        }

        //Get player rigidbody velocity to be used for MPH gauge.
        if (playerRigidbody != null)
        {
            //MPH Calculation here
            speed = playerRigidbody.velocity.magnitude * 2.237f;
        }
        //UI Component for displaying vehicle speed while in gameplay
        if (mphText != null)
        {
            // Sets text of UI with no decimal places
            mphText.text = speed.ToString("F0") + " MPH";
        }









    }


    void FixedUpdate()
    {

        if (FollowIn)
        {
            verticalInput = push;
        }

        // Recomputed every physics step from the signed forward speed of the previous step.
        if (speed > cornerspeed)
        {
            
                shouldbrake = true;
            
            
           
        }
        else
        {
            shouldbrake = false;
        }

        if (Brake)
        {
            // A brake zone only turns on braking when the car is over cornerspeed; dropping below
            // cornerspeed clears it.
            if (!FollowIn && speed > cornerspeed)
            {
                brakeInput = true;
            }
        }

        if (speed < cornerspeed)
        {
            brakeInput = false;
        }




        if (brakeInput && shouldbrake && !FollowIn)
        {
            // -0.75 times 300 gives -225 on each wheel against the rolling direction; the front
            // wheels are overwritten below with engineTorque * -0.75 * 10.
            verticalInput = -0.75f;
            //sets brake torque to wheels, actually it's like the wheels are being underclocked, force brakes in a way.
            frontRightWheel.motorTorque = frontrightbrake * verticalInput;
            frontLeftWheel.motorTorque = frontleftbrake * verticalInput;
            rearLeftWheel.motorTorque = rearleftbrake * verticalInput;
            rearRightWheel.motorTorque = rearrightbrake * verticalInput;
        }
        else
        {
            // While navigation is off and the car isn't stuck, as in the last 0.25 s of a reverse,
            // throttle returns to full forward.
            if (!finished && Navigate == false && stucktime < .75f)
            {
                verticalInput = 1;
            }

            frontRightWheel.motorTorque = 0f;
            frontLeftWheel.motorTorque = 0f;
            rearLeftWheel.motorTorque = 0f;
            rearRightWheel.motorTorque = 0f;
        }





        //Sets engine torque to wheels, goes forward, by rotating wheels.
        frontLeftWheel.motorTorque = engineTorque * verticalInput * 10;
        frontRightWheel.motorTorque = engineTorque * verticalInput * 10;

        #region MPH Speed


        // Signed miles per hour along the car's forward axis; negative when reversing.
        speed = Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward) * 2.237f;


        #endregion


        /*Use the wheel collider with steerAngle and set that to horizontal input + sensitivity */
        frontLeftWheel.steerAngle = steeringSensitivity * horizontalInput;

        /*Use the wheel collider with steerAngle and set that to horizontal input + sensitivity */
        frontRightWheel.steerAngle = steeringSensitivity * horizontalInput;



        ApplyDownForce();




    }

    void ApplyDownForce()
    {
        //ATTENTION: measure the force only by this formula works only for 1000 kg vehicles!!!
        force = downForce * playerRigidbody.velocity.sqrMagnitude;
        playerRigidbody.AddForceAtPosition(force * -thisTransform.up, thisTransform.position);
    }

    void NavigateTowardsWaypoint()
    {

        RelativeWaypointPosition = transform.InverseTransformPoint(new Vector3(target.position.x, transform.position.y, target.position.z));
        // Sideways share of the flattened distance to the target, from -1 to 1: 3 m right and 4 m
        // ahead gives 0.6. Zero distance gives NaN.
        horizontalInput = RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude;

        if (Mathf.Abs(horizontalInput) > 0.9f && !FollowIn)
        {
            verticalInput = 1f;
        }
        // Below 15 mph throttle goes full, except while reversing, not navigating or finished.
        if (speed < 15 && !Reverseie && Navigate && !finished)
        {
            verticalInput = 1f;
        }

        // A target dead ahead (zero) counts as left and sets maxsteer2.
        if (horizontalInput > 0)
        {
            maxsteer1 = true;
            maxsteer2 = false;
        }
        else
        {
            maxsteer2 = true;
            maxsteer1 = false;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Collider>().tag == "Brake" && !FollowIn)
        {
            // Only raises Brake; FixedUpdate decides whether that becomes brakeInput.
            Brake = true;
        }
        if (other.GetComponent<Collider>().tag == "caution")
        {
            verticalInput = 1;
            GetComponent<Rigidbody>().drag = .6f;
        }
        if (other.GetComponent<Collider>().tag == "startrace")
        {
            if (Navigate)
            {
                rollingstart = false;
            }

        }

    }
    /// <summary>
    /// Runs for any trigger, so leaving any zone clears braking and following and restores drag and
    /// originalpower.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        Brake = false;
        FollowIn = false;
        GetComponent<Rigidbody>().drag = .05f;
        verticalInput = verticalInput;
        engineTorque = originalpower;
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Collider>().tag == "FollowIn")
        {
            // Follows without needing a brake zone first; FixedUpdate then uses push as the
            // throttle.
            FollowIn = true;
        }


    }



    void OnCollisionEnter(Collision otherCollider)
    {
        if (damage)
        {
            // Adds the impact speed in m/s, so two 10 m/s hits raise carhealth by 20.
            carhealth = carhealth + otherCollider.relativeVelocity.magnitude;
        }

        // Hits above 38 m/s play the sound whether or not damage is on.
        if (otherCollider.relativeVelocity.magnitude > 38)
        {
            bighit.Play();
        }

    }



}
