/*
 * Drives a four-wheeled car toward a target Transform by setting WheelCollider motor torque and
 * steer angle. Update converts speed to miles per hour, shows it on an optional UI Text and, while
 * Navigate is set, steers toward the target through NavigateTowardsWaypoint; otherwise it turns
 * off ResetVehicle and WaypointProgressTrackerBanger and lets the car roll down under drag.
 * FixedUpdate turns verticalInput and horizontalInput into torque and steering, then adds
 * downforce that grows with speed squared. Triggers tagged "Brake", "caution", "startrace" and
 * "FollowIn" switch the braking and throttle flags, and leaving any trigger restores cornerspeed,
 * drag and engineTorque.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class AiCarControllerBangerLessParameters : MonoBehaviour
{

    [Header("Current Vehicle Wheel Colliders")]
    [Space(10)]
    public WheelCollider frontLeftWheel;
    public WheelCollider frontRightWheel;
    public WheelCollider rearLeftWheel;
    public WheelCollider rearRightWheel;

    float force;
    public float speed;
    public float crash;
    /// <summary>
    /// Copy of the starting cornerspeed, taken in Start, so OnTriggerExit can restore it after
    /// Update sets cornerspeed to zero when not navigating.
    /// </summary>
    float recover;


    public UnityEngine.UI.Text mphText;
    Rigidbody playerRigidbody;
    Transform thisTransform;

    public float frontleftbrake = 300f;
    public float frontrightbrake = 300f;
    public float rearleftbrake = 300f;
    public float rearrightbrake = 300f;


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

    /// <summary>
    /// Miles per hour: inside a brake zone, a speed above this sets Brake and a speed below it
    /// clears Brake.
    /// </summary>
    public float cornerspeed = 30;
    public float pressure = 1;



    [Space(10)]

    public Vector3 RelativeWaypointPosition;
    public Transform target;

    public bool Brake = false;
    public bool FollowIn = false;
    public bool Navigate = false;
    /// <summary>
    /// Used as verticalInput while Brake and FollowIn are both set, and added to engineTorque on
    /// entering a "FollowIn" trigger.
    /// </summary>
    public float push;
    /// <summary>
    /// Becomes engineTorque on every trigger exit; it is zero unless set in the Inspector, and then
    /// the car has no drive torque after its first trigger exit.
    /// </summary>
    public float originalpower;
    public bool rollingstart;
    public float rollingpower = 50;




    // Use this for initialization
    void Start()
    {
        recover = cornerspeed;
        // This is a global physics setting, so it affects every rigidbody in the scene and not
        // only this car.
        Physics.solverIterationCount = 24;
        thisTransform = transform;
        playerRigidbody = GetComponent<Rigidbody>();
        if (centerOfMassTransform != null)
        {
            // centerOfMass is in the rigidbody's local space, so the child's localPosition matches
            // it only when the marker is a direct child of the car.
            playerRigidbody.centerOfMass = centerOfMassTransform.transform.localPosition;
        }
        else if (centerOfMassTransform == null)
        {
            Debug.LogError("You need to find the Center Of Mass object and assign it to the CarController.cs script");
        }


    }

    private void Update()
    {



        if (rollingstart)
        {
            // Overrides engineTorque every frame until a "startrace" trigger clears rollingstart
            // while navigating.
            engineTorque = rollingpower;
        }
        if (Navigate)
        {
            NavigateTowardsWaypoint();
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

        if (!Navigate)
        {
            // Engine stops, speed goes to zero, not much else does anything.
            GetComponent<ResetVehicle>().enabled = false;
            GetComponent<WaypointProgressTrackerBanger>().enabled = false;

            // With steeringSensitivity 20 this gives a -5 degree steer angle in FixedUpdate, so
            // the car curves left as it slows.
            horizontalInput = -0.25f;
            GetComponent<Rigidbody>().drag = 0.6f;
            // Brake decisions in NavigateTowardsWaypoint then compare against zero until a trigger
            // exit restores recover.
            cornerspeed = 0f;

            // Between 1 and 5 mph neither branch runs, so the previous torque values stay in
            // place.
            if (speed > 5f)
            {
                engineTorque = 0f;

                verticalInput = -0f;
                frontRightWheel.motorTorque = 0f;
                frontLeftWheel.motorTorque = 0f;
                rearRightWheel.motorTorque = 0f;
                rearLeftWheel.motorTorque = 0f;
            }
            if (speed < 1)
            {
                engineTorque = 0f;
                verticalInput = 0f;
                frontRightWheel.motorTorque = 0f;
                frontLeftWheel.motorTorque = 0f;
                rearRightWheel.motorTorque = 0f;
                rearLeftWheel.motorTorque = 0f;
            }

        }



    }
    void FixedUpdate()
    {
        // With verticalInput -1 each wheel gets -300 motor torque, which drives against the
        // rolling direction; the front wheels are overwritten again a few lines below.
        if (Brake)
        {
            if (!FollowIn)
            {
                verticalInput = -1;
            }
            if (FollowIn)
            {
                verticalInput = push;
            }
            //sets brake torque to wheels, actually it's like the wheels are being underclocked, force brakes in a way.
            frontRightWheel.motorTorque = frontrightbrake * verticalInput;
            frontLeftWheel.motorTorque = frontleftbrake * verticalInput;
            rearLeftWheel.motorTorque = rearleftbrake * verticalInput;
            rearRightWheel.motorTorque = rearrightbrake * verticalInput;
        }
        else
        {
            verticalInput = verticalInput;
            frontRightWheel.motorTorque = 0f;
            frontLeftWheel.motorTorque = 0f;
            rearLeftWheel.motorTorque = 0f;
            rearRightWheel.motorTorque = 0f;
        }


        //Sets engine torque to wheels, goes forward, by rotating wheels.
        frontLeftWheel.motorTorque = engineTorque * verticalInput * 10;
        frontRightWheel.motorTorque = engineTorque * verticalInput * 10;

        #region MPH Speed


        // Miles per hour along the car's forward axis, as in Update, and it goes negative when
        // reversing.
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

        // The target is flattened to the car's own height so slopes don't change steering.
        // horizontalInput is the sideways share of the distance, from -1 to 1: 3 m right and 4 m
        // ahead gives 3/5 = 0.6. A target at the car's exact position divides zero by zero and
        // gives NaN.
        RelativeWaypointPosition = transform.InverseTransformPoint(new Vector3(target.position.x, transform.position.y, target.position.z));
        horizontalInput = RelativeWaypointPosition.x / RelativeWaypointPosition.magnitude;


        // A target almost beside the car (more than about 64 degrees off its nose) forces full
        // throttle unless it is following.
        if (Mathf.Abs(horizontalInput) > 0.9f && !FollowIn)
        {
            verticalInput = 1f;
        }
        if (speed < 15f)
        {
            verticalInput = 1f;
        }

        if (speed > 999f)
        {
            verticalInput = 0f;
        }

        // A sharp turn above 15 mph cuts throttle to 0.3. Every path sets downForce to 2, so the
        // Inspector value holds only until the first navigation frame.
        if (horizontalInput > 0.7f && speed > 15f)
        {
            maxsteer1 = true;
            verticalInput = 0.3f;
            downForce = 2f;

        }
        else
        {
            downForce = 2f;
            verticalInput = verticalInput;
            maxsteer1 = false;
        }
        if (horizontalInput < -0.7f && speed > 15f)
        {
            maxsteer2 = true;
            verticalInput = 0.3f;
            downForce = 2f;
        }
        else
        {
            downForce = 2f;
            verticalInput = verticalInput;
            maxsteer2 = false;
        }
        {
            // Brake is cleared only below cornerspeed and set only above it; at exactly
            // cornerspeed it keeps its last value.
            if (brakeInput && speed < cornerspeed)
            {
                Brake = false;
            }
        }
        if (brakeInput && speed > cornerspeed)
        {
            Brake = true;
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Collider>().tag == "Brake" && !FollowIn)
        {
            brakeInput = true;
            // Runs every physics step while the car is inside the zone, so the flags stay set
            // until the car exits.
            Brake = true;
        }
        if (other.GetComponent<Collider>().tag == "caution")
        {
            verticalInput = 1f;
            // Shares its drag value with the coasting state in Update; an exit drops drag to 0.01.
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
    void OnTriggerExit(Collider other)
    {
        // Runs for any trigger whatever its tag, so leaving any zone clears all braking and
        // following state.
        cornerspeed = recover;
        brakeInput = false;
        Brake = false;
        FollowIn = false;
        GetComponent<Rigidbody>().drag = 0.01f;

        verticalInput = verticalInput;
        engineTorque = originalpower;
    }
    void OnTriggerEnter(Collider other)
    {
        // Following starts only if the car already had a brake zone set, and the push boost lasts
        // until the next trigger exit.
        if (other.GetComponent<Collider>().tag == "FollowIn" && brakeInput)
        {
            FollowIn = true;
            engineTorque = engineTorque + push;
        }


    }
}
