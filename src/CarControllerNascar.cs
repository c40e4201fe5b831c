/*
 * Drives a four-wheel car built on Unity WheelColliders from keyboard axes or four on-screen
 * buttons, and handles track surfaces, checkpoints, crashes and respawns. Update advances the
 * start and off-road timers, reads input into verticalInput and horizontalInput, moves the car to
 * a checkpoint spawn once a reset has set crash, and picks one of two cameras. FixedUpdate
 * rebuilds wheel friction from surface flags set by the trigger callbacks, sets steering from
 * speed, then applies brakes and drag, downforce and motor torque. A hard collision starts
 * ResetCar and an off-road timeout starts Resetoffroad; each ends by setting crash, which Update
 * then acts on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI; 

/// <summary>
/// Every method fetches the Rigidbody with GetComponent, and this attribute makes Unity add one if
/// the car has none.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class CarControllerNascar : MonoBehaviour 
{
    [Header("Current Vehicle Wheel Colliders")]
    [Space(10)]
    public WheelCollider frontLeftWheel;
    public WheelCollider frontRightWheel;
    public WheelCollider rearLeftWheel;
    public WheelCollider rearRightWheel;

    /// <summary>
    /// Recomputed every physics step in FixedUpdate from the car's speed.
    /// </summary>
    public float sideways;

    [Header("Enable Mobile Input Control")]
    [Space(10)]    
    public bool mobileInput = false;

    /// <summary>
    /// Found by scene object name in FindControlButtons, only when mobileInput is true.
    /// </summary>
    private GameObject gasButton;
    private GameObject brakeButton;
    private GameObject leftTurnButton; 
    private GameObject rightTurnButton;

    private CheckInput gasButtonScriptObject;
    private CheckInput brakeButtonScriptObject;
    private CheckInput leftTurnButtonScriptObject;
    private CheckInput rightTurnButtonScriptObject;

    [Tooltip("Power of the Vehicle Engine")]
    [Header("Car Performance Settings")]
    [Space(10)]
    public float engineTorque = 600;
    public float brakingPower = 300;
    /// <summary>
    /// The four per-wheel values are applied in CheckBrakes as motor torque scaled by
    /// verticalInput, but only while brakeInput is true.
    /// </summary>
    public float frontleftbrake = 300;
    public float frontrightbrake = 300;
    public float rearleftbrake = 300;
    public float rearrightbrake = 300;
    /// <summary>
    /// Downforce magnitude from the latest ApplyDownForce call.
    /// </summary>
    private float force;
    /// <summary>
    /// Holds two units in turn. Update stores total speed in MPH, and FixedUpdate stores signed
    /// forward speed in m/s, which is negative when reversing. Each reader sees whichever of the
    /// two ran last.
    /// </summary>
    public float speed;
    /// <summary>
    /// 10 while the car stays inside a trigger tagged "slipstream". Any trigger exit sets it back
    /// to 0, and Update adds it to engineTorque.
    /// </summary>
    public float slipstream;

    [Tooltip("Input sensitivity for the sharpness of the steering")]
    public float steeringSensitivity = 20;
    [Tooltip("Increase for longer suspension, vehicle will ride higher")]
    public float frontSuspHeight = 0.3f;
    public float rearSuspHeight = 0.3f;
    [Tooltip("Raise this value to tighten the suspension, Lower the value to loosen the suspension")]
    public float suspSpring = 35000f;
    [Tooltip("Raise this value to quicken the suspension response")]
    public float suspDamping = 1200f;
    public float suspTarget = 0.5f;
    /// <summary>
    /// The four grip values are used as they stand only in Start. From then on FixedUpdate
    /// overwrites them every step to suit the surface.
    /// </summary>
    public float frontForwardGrip = 2f;
    public float frontSideGrip = 1.5f;
    public float rearForwardGrip = 2f;
    public float rearSideGrip = 1.65f;
    /// <summary>
    /// Scaled by the square of speed in m/s in ApplyDownForce.
    /// </summary>
    public float downForce = 3f;

    /// <summary>
    /// 1 enables the cockpit camera and 2 enables the crash camera. Update leaves both cameras as
    /// they were for any other value.
    /// </summary>
    public float Cameranumber = 1;
    public Text mphText;

    private Rigidbody playerRigidbody;
    private Transform thisTransform;
    public Transform centerOfMassTransform;

    /// <summary>
    /// Ranges from -1 to 1. It comes from the Vertical axis, or it is exactly -1, 0 or 1 when the
    /// buttons are used.
    /// </summary>
    public float verticalInput;
    public float horizontalInput;
    /// <summary>
    /// Pitch rate in degrees per second, applied in FixedUpdate while no surface flag is set.
    /// </summary>
    public float rotateairspeed;
    private bool brakeInput;
    /// <summary>
    /// Set from the Jump button in keyboard mode. In mobile mode CheckInput leaves it alone, so
    /// handbrake and nohandbrake are the only shown setters then.
    /// </summary>
    public bool handbrakeInput;
    /// <summary>
    /// Relative speed in m/s of the most recent collision.
    /// </summary>
    public float collisionforce;
    /// <summary>
    /// Set to true at the end of each reset coroutine. Update clears it once it has moved the car
    /// to a spawn point.
    /// </summary>
    public bool crash = false;
    public AudioSource enginestartAudio;
    public AudioSource playSkidAudio;
    public GameObject enginerolling;
    public bool a1;
    public bool a2;
    public bool a3;
    public bool a4;
    public bool a5;
    public bool a6;
    public bool a7;
    public bool a8;
    /// <summary>
    /// Spawn pose for each checkpoint. Update uses resetN when the flag aN is set.
    /// </summary>
    public Transform reset1;
    public Transform reset2;
    public Transform reset3;
    public Transform reset4;
    public Transform reset5;
    public Transform reset6;
    public Transform reset7;
    public Transform reset8;
    public float carstart;
    public float offroad = 7;
    /// <summary>
    /// Crash threshold in m/s for OnCollisionEnter. It is 50 inside an "excessive" trigger and 100
    /// after any trigger exit. It starts at 0, so before the first exit any collision with non-zero
    /// relative speed counts as a crash.
    /// </summary>
    public float hitcollision;
    /// <summary>
    /// While true, FixedUpdate sets all wheel grip to zero. It stays set until Update teleports the
    /// car.
    /// </summary>
    public bool crashgrip = false;
    /// <summary>
    /// Switches CheckBrakes to its dirt drag rules and dust emission.
    /// </summary>
    public bool dirt;
    /// <summary>
    /// ground, grass and corkscrew are set by OnTriggerStay and are all cleared together by
    /// OnTriggerExit.
    /// </summary>
    public bool ground;
    public bool grass;
    public bool corkscrew;
    public GameObject dirtSmoke;
    /// <summary>
    /// Shown on a crash and hidden again by either reset coroutine.
    /// </summary>
    public GameObject fire;

    public Camera cockpit;
    public Camera crashcam;

    void Awake()
    {       
        // This has to run before the null checks below, because it is the only place the button
        // fields are assigned.
        FindControlButtons();

        if (mobileInput == true)
        {

            if (gasButton == null)
                Debug.LogError("Please Assign the Gas Button object", gasButton);

            if (brakeButton == null)
                Debug.LogError("Please Assign the Brake Button object", brakeButton);

            if (leftTurnButton == null)
                Debug.LogError("Please Assign the Left Turn Button object", leftTurnButton);

            if (rightTurnButton == null)
                Debug.LogError("Please Assign the Right Turn Button object", rightTurnButton);

        }
    }

    /// <summary>
    /// GameObject.Find matches by name and returns only active objects, so the four buttons must be
    /// active when Awake runs.
    /// </summary>
    void FindControlButtons()
    {
        if (mobileInput == true)
        {

            gasButton = GameObject.Find("GasButton");
            brakeButton = GameObject.Find("BrakeButton");
            leftTurnButton = GameObject.Find("LeftTurnButton");
            rightTurnButton = GameObject.Find("RightTurnButton");

            gasButtonScriptObject = gasButton.GetComponent<CheckInput>();
            brakeButtonScriptObject = brakeButton.GetComponent<CheckInput>();
            leftTurnButtonScriptObject = leftTurnButton.GetComponent<CheckInput>();
            rightTurnButtonScriptObject = rightTurnButton.GetComponent<CheckInput>();

        }
    }

    // Use this for initialization
    void Start()
    {
        enginestartAudio.playOnAwake = true;
        Cameranumber = 1;

        // This is a global physics setting, so it affects every Rigidbody in the scene, not only
        // this car.
        Physics.solverIterationCount = 10;
        thisTransform = transform;
        playerRigidbody = GetComponent<Rigidbody>();

        if (centerOfMassTransform != null)
        {
            // centerOfMass is expressed in the Rigidbody's local space. localPosition matches that
            // only when this object is a direct child of the car.
            playerRigidbody.centerOfMass = centerOfMassTransform.transform.localPosition;
        }
        else if (centerOfMassTransform == null)
        {
            Debug.LogError("You need to find the Center Of Mass object and assign it to the CarController.cs script");
        }

        frontLeftWheel.suspensionDistance = frontSuspHeight;
        frontRightWheel.suspensionDistance = frontSuspHeight;
        rearLeftWheel.suspensionDistance = rearSuspHeight;
        rearRightWheel.suspensionDistance = rearSuspHeight;

        // JointSpring is a struct, so each wheel receives its own copy of the same settings.
        JointSpring springs = new JointSpring();
        springs.damper = suspDamping;
        springs.spring = suspSpring;
        springs.targetPosition = suspTarget;
        frontLeftWheel.suspensionSpring = springs;
        frontRightWheel.suspensionSpring = springs;
        rearLeftWheel.suspensionSpring = springs;
        rearRightWheel.suspensionSpring = springs;

        // All four curves have the same extremum and asymptote shape. Only stiffness, which scales
        // the curve, differs between front and rear and between forward and sideways.
        WheelFrictionCurve fFrictionFront = new WheelFrictionCurve();
        WheelFrictionCurve sFrictionFront = new WheelFrictionCurve();
        WheelFrictionCurve fFrictionRear = new WheelFrictionCurve();
        WheelFrictionCurve sFrictionRear = new WheelFrictionCurve();

        fFrictionFront.extremumSlip = 0.4f;
        fFrictionFront.extremumValue = 1;
        fFrictionFront.asymptoteSlip = 0.8f;
        fFrictionFront.asymptoteValue = 0.5f;
        sFrictionFront.extremumSlip = 0.2f;
        sFrictionFront.extremumValue = 1;
        sFrictionFront.asymptoteSlip = 0.5f;
        sFrictionFront.asymptoteValue = 0.75f;

        fFrictionRear.extremumSlip = 0.4f;
        fFrictionRear.extremumValue = 1;
        fFrictionRear.asymptoteSlip = 0.8f;
        fFrictionRear.asymptoteValue = 0.5f;
        sFrictionRear.extremumSlip = 0.2f;
        sFrictionRear.extremumValue = 1;
        sFrictionRear.asymptoteSlip = 0.5f;
        sFrictionRear.asymptoteValue = 0.75f;

        fFrictionFront.stiffness = frontForwardGrip;
        sFrictionFront.stiffness = frontSideGrip;
        fFrictionRear.stiffness = rearForwardGrip;
        sFrictionRear.stiffness = rearSideGrip;
        frontLeftWheel.forwardFriction = fFrictionFront;
        frontLeftWheel.sidewaysFriction = sFrictionFront;
        frontRightWheel.forwardFriction = fFrictionFront;
        frontRightWheel.sidewaysFriction = sFrictionFront;
        rearLeftWheel.forwardFriction = fFrictionRear;
        rearLeftWheel.sidewaysFriction = sFrictionRear;
        rearRightWheel.forwardFriction = fFrictionRear;
        rearRightWheel.sidewaysFriction = sFrictionRear;
    }

    /// <summary>
    /// Started by name from OnCollisionEnter. It waits 5 seconds, then restores the cockpit view
    /// and sets crash so that Update moves the car to the active checkpoint. Because it was started
    /// by name, Update's StopCoroutine("ResetCar") can cancel it while carstart is under 1.
    /// </summary>
    IEnumerator ResetCar()
    {

        yield return new WaitForSeconds(5);


        fire.SetActive(false);
        Cameranumber = 1;
        crash = true;
        // Assigning replaces every constraint flag, so any rotation freezes are dropped as well.
        // The car is teleported by Update while it is held here.
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
        yield return new WaitForSeconds(0.2f);

        // FreezePosition is the X, Y and Z flags combined, so clearing all three leaves the car
        // free to move again.
        GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionX;
        GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionY;
        GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionZ;

        GetComponent<Rigidbody>().drag = 0.1f;
        carstart = 0;
    }

    /// <summary>
    /// Started by name from Update after 7 seconds off the road. Unlike ResetCar, it sets crash
    /// only at the very end, after the freeze has been lifted, and it zeroes carstart in the same
    /// step so that the engine restarts from zero torque.
    /// </summary>
    IEnumerator Resetoffroad()
    {

        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;

        yield return new WaitForSeconds(0.1f);

        fire.SetActive(false);
        GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionX;
        GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionY;
        GetComponent<Rigidbody>().constraints &= ~RigidbodyConstraints.FreezePositionZ;

        Cameranumber = 1;
        yield return new WaitForSeconds(0.2f);
        GetComponent<Rigidbody>().drag = 0.1f;
        carstart = 0;
        crash = true;
    }

    // Update is called once per frame
    void Update()
    {

        // carstart counts the seconds since the last reset and drives the engine start sequence
        // below. offroad counts down and is topped back up to 7 while the car touches asphalt or a
        // corkscrew surface. So after 7 seconds with neither, the off-road reset starts once, and
        // offroad starts over.
        carstart += Time.deltaTime;
        offroad -= Time.deltaTime;
        if (offroad < 0)
        {
            offroad = 7;
            StartCoroutine("Resetoffroad");
        }

        if (ground == true || corkscrew == true)
        {
            offroad = 7;
        }
        // A ResetCar started by a collision in the first second after a reset is cancelled here,
        // before its 5 second wait ends.
        if (carstart < 1)
        {
            StopCoroutine("ResetCar");
        }
        // When carstart is exactly 2.5, neither branch runs and the rolling engine object keeps
        // its previous state.
        if (carstart < 2.5)
        {
            enginerolling.SetActive(false);
        }
        if (carstart > 2.5)
        {
            enginerolling.SetActive(true);
        }

        if (carstart < 3)
        {
            engineTorque = 0;
        }
        else if (carstart >= 3)
        {
            // For example, in a slipstream this gives 260, and CheckMotor turns that into 2600 of
            // rear wheel torque at full throttle.
            engineTorque = 250 + slipstream;
        }
        // At this point speed still holds the signed forward m/s from the last FixedUpdate, and
        // verticalInput holds last frame's input. The skid sound needs input of exactly -1 while
        // both ground and corkscrew are set.
        if (speed > 10 && verticalInput == -1 && ground && corkscrew)
        {
            if (!playSkidAudio.isPlaying)
            {
                playSkidAudio.Play();
            }
            playSkidAudio.volume = 1;
        }            
        else
        {
            playSkidAudio.volume = 0;
        }



        // Each matching block clears crash, so later blocks are skipped and the lowest-numbered
        // set flag wins. For example, if a3 and a5 are both true, the car goes to reset3.
        if (a1 && crash == true)
        {
            enginestartAudio.Play();
            transform.position = reset1.position;
            transform.rotation = reset1.rotation;
            crash = false;
            crashgrip = false;
        }

        if (a2 && crash == true)
        {
            enginestartAudio.Play();
            transform.position = reset2.position;
            transform.rotation = reset2.rotation;
            crash = false;
            crashgrip = false;
        }

        if (a3 && crash == true)
        {
            enginestartAudio.Play();
            transform.position = reset3.position;
            transform.rotation = reset3.rotation;
            crash = false;
            crashgrip = false;
        }

        if (a4 && crash == true)
        {
            enginestartAudio.Play();
            transform.position = reset4.position;
            transform.rotation = reset4.rotation;
            crash = false;
            crashgrip = false;
        }

        if (a5 && crash == true)
        {
            enginestartAudio.Play();
            transform.position = reset5.position;
            transform.rotation = reset5.rotation;
            crash = false;
            crashgrip = false;
        }

        if (a6 && crash == true)
        {
            enginestartAudio.Play();
            transform.position = reset6.position;
            transform.rotation = reset6.rotation;
            crash = false;
            crashgrip = false;
        }

        if (a7 && crash == true)
        {
            enginestartAudio.Play();
            transform.position = reset7.position;
            transform.rotation = reset7.rotation;
            crash = false;
            crashgrip = false;
        }

        if (a8 && crash == true)
        {
            enginestartAudio.Play();
            transform.position = reset8.position;
            transform.rotation = reset8.rotation;
            crash = false;
            crashgrip = false;
        }

        // Input is read after the reset checks. The values read here are what the next FixedUpdate
        // uses.
        CheckInput();

        if (playerRigidbody != null)
        {
            // 2.237 converts metres per second to miles per hour. For example, 20 m/s is shown as
            // about 45 MPH. FixedUpdate works this out again for the steering, then overwrites
            // speed with the signed forward speed in m/s.
            speed = playerRigidbody.velocity.magnitude * 2.237f;

        }

        if (mphText != null)
        {
            // F0 rounds to a whole number, so 44.74 is shown as "45 MPH".
            mphText.text = speed.ToString("F0") + " MPH";
        }

        if (Cameranumber == 1)
        {
            cockpit.enabled = true;
            crashcam.enabled = false;
        }

        if (Cameranumber == 2)
        {
            cockpit.enabled = false;
            crashcam.enabled = true;
        }

    }

    void CheckInput()
    {
        //If mobile input is false, use the below for Keyboard KMB input
        if (mobileInput == true)
        {

            // Order matters. Gas sets 1 or 0 and brake can then override it with -1, so pressing
            // both gives -1. Left sets -1 or 0 and right can then override it with 1, so pressing
            // both gives 1.
            ControlGas(gasButtonScriptObject.isButtonPressed);
            ControlBrakes(brakeButtonScriptObject.isButtonPressed);
            ControlLeftTurn(leftTurnButtonScriptObject.isButtonPressed);
            ControlRightTurn(rightTurnButtonScriptObject.isButtonPressed);

        }
        else
        {
            //Use this for keyboard controls
            verticalInput = Input.GetAxis("Vertical");
            horizontalInput = Input.GetAxis("Horizontal");
            handbrakeInput = Input.GetButton("Jump");
        }
    }

    /// <summary>
    /// Only this method and ControlGas reset their value when the button is released. That is why
    /// they run before ControlRightTurn and ControlBrakes.
    /// </summary>
    void ControlLeftTurn(bool pressed)
    {
        if (pressed)
        {
            horizontalInput = -1.0f;
        }
        else
        {
            horizontalInput = 0.0f;
        }
    }

    /// <summary>
    /// Has no else branch. A released right button relies on ControlLeftTurn having already set the
    /// input to 0.
    /// </summary>
    void ControlRightTurn(bool pressed)
    {
        if (pressed)
        {
            horizontalInput = 1.0f;
        }
    }

    void ControlGas(bool pressed)
    {
        if (pressed)
        {
            verticalInput = 1.0f;
        }
        else
        {
            verticalInput = 0.0f;
        }
    }

    void ControlBrakes(bool pressed)
    {
        if (pressed)
        {
            verticalInput = -1.0f;
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the airborne pitch stays
    /// at rotateairspeed degrees per second whatever the step length. -Vector3.left is the local
    /// right axis.
    /// </summary>
    void FixedUpdate()
    {
        if (ground == false && corkscrew == false && grass == false)
        {
            transform.Rotate(-Vector3.left * rotateairspeed * Time.deltaTime);
        }
        // The surface blocks run in order, and each later one overrides the grip set by the one
        // before. If ground and corkscrew are both set, the corkscrew values win. crashgrip
        // overrides everything. Grass on its own falls into the third block.
        if (ground == true)
        {

            WheelFrictionCurve fFrictionFront = new WheelFrictionCurve();
            WheelFrictionCurve sFrictionFront = new WheelFrictionCurve();
            WheelFrictionCurve fFrictionRear = new WheelFrictionCurve();
            WheelFrictionCurve sFrictionRear = new WheelFrictionCurve();

            fFrictionFront.extremumSlip = 0.4f;
            fFrictionFront.extremumValue = 1;
            fFrictionFront.asymptoteSlip = 0.8f;
            fFrictionFront.asymptoteValue = 0.5f;
            sFrictionFront.extremumSlip = 0.2f;
            sFrictionFront.extremumValue = 1;
            sFrictionFront.asymptoteSlip = 0.5f;
            sFrictionFront.asymptoteValue = 0.75f;

            fFrictionRear.extremumSlip = 0.4f;
            fFrictionRear.extremumValue = 1;
            fFrictionRear.asymptoteSlip = 0.8f;
            fFrictionRear.asymptoteValue = 0.5f;
            sFrictionRear.extremumSlip = 0.2f;
            sFrictionRear.extremumValue = 1;
            sFrictionRear.asymptoteSlip = 0.5f;
            sFrictionRear.asymptoteValue = 0.75f;

            frontForwardGrip = 4.5f;
            frontSideGrip = 1.55f;
            rearForwardGrip = 4.5f;
            // On asphalt the rear side grip of 0.90 is well below the front value of 1.55.
            rearSideGrip = 0.90f;

            fFrictionFront.stiffness = frontForwardGrip;
            sFrictionFront.stiffness = frontSideGrip;
            fFrictionRear.stiffness = rearForwardGrip;
            sFrictionRear.stiffness = rearSideGrip;
            frontLeftWheel.forwardFriction = fFrictionFront;
            frontLeftWheel.sidewaysFriction = sFrictionFront;
            frontRightWheel.forwardFriction = fFrictionFront;
            frontRightWheel.sidewaysFriction = sFrictionFront;
            rearLeftWheel.forwardFriction = fFrictionRear;
            rearLeftWheel.sidewaysFriction = sFrictionRear;
            rearRightWheel.forwardFriction = fFrictionRear;
            rearRightWheel.sidewaysFriction = sFrictionRear;

        }

        if (corkscrew == true)
        {

            WheelFrictionCurve fFrictionFront = new WheelFrictionCurve();
            WheelFrictionCurve sFrictionFront = new WheelFrictionCurve();
            WheelFrictionCurve fFrictionRear = new WheelFrictionCurve();
            WheelFrictionCurve sFrictionRear = new WheelFrictionCurve();

            fFrictionFront.extremumSlip = 0.4f;
            fFrictionFront.extremumValue = 1;
            fFrictionFront.asymptoteSlip = 0.8f;
            fFrictionFront.asymptoteValue = 0.5f;
            sFrictionFront.extremumSlip = 0.2f;
            sFrictionFront.extremumValue = 1;
            sFrictionFront.asymptoteSlip = 0.5f;
            sFrictionFront.asymptoteValue = 0.75f;

            fFrictionRear.extremumSlip = 0.4f;
            fFrictionRear.extremumValue = 1;
            fFrictionRear.asymptoteSlip = 0.8f;
            fFrictionRear.asymptoteValue = 0.5f;
            sFrictionRear.extremumSlip = 0.2f;
            sFrictionRear.extremumValue = 1;
            sFrictionRear.asymptoteSlip = 0.5f;
            sFrictionRear.asymptoteValue = 0.75f;

            frontForwardGrip = 1.5f;
            frontSideGrip = 1f;
            rearForwardGrip = 1.5f;
            rearSideGrip = 1f;

            fFrictionFront.stiffness = frontForwardGrip;
            sFrictionFront.stiffness = frontSideGrip;
            fFrictionRear.stiffness = rearForwardGrip;
            sFrictionRear.stiffness = rearSideGrip;
            frontLeftWheel.forwardFriction = fFrictionFront;
            frontLeftWheel.sidewaysFriction = sFrictionFront;
            frontRightWheel.forwardFriction = fFrictionFront;
            frontRightWheel.sidewaysFriction = sFrictionFront;
            rearLeftWheel.forwardFriction = fFrictionRear;
            rearLeftWheel.sidewaysFriction = sFrictionRear;
            rearRightWheel.forwardFriction = fFrictionRear;
            rearRightWheel.sidewaysFriction = sFrictionRear;
        }

        // Covers grass and airborne driving, where grip is lowest short of a crash.
        if (ground == false && corkscrew == false)
        {

            WheelFrictionCurve fFrictionFront = new WheelFrictionCurve();
            WheelFrictionCurve sFrictionFront = new WheelFrictionCurve();
            WheelFrictionCurve fFrictionRear = new WheelFrictionCurve();
            WheelFrictionCurve sFrictionRear = new WheelFrictionCurve();

            fFrictionFront.extremumSlip = 0.4f;
            fFrictionFront.extremumValue = 1;
            fFrictionFront.asymptoteSlip = 0.8f;
            fFrictionFront.asymptoteValue = 0.5f;
            sFrictionFront.extremumSlip = 0.2f;
            sFrictionFront.extremumValue = 1;
            sFrictionFront.asymptoteSlip = 0.5f;
            sFrictionFront.asymptoteValue = 0.75f;

            fFrictionRear.extremumSlip = 0.4f;
            fFrictionRear.extremumValue = 1;
            fFrictionRear.asymptoteSlip = 0.8f;
            fFrictionRear.asymptoteValue = 0.5f;
            sFrictionRear.extremumSlip = 0.2f;
            sFrictionRear.extremumValue = 1;
            sFrictionRear.asymptoteSlip = 0.5f;
            sFrictionRear.asymptoteValue = 0.75f;

            frontForwardGrip = 1f;
            frontSideGrip = 0.9f;
            rearForwardGrip = 1f;
            rearSideGrip = 0.5f;

            fFrictionFront.stiffness = frontForwardGrip;
            sFrictionFront.stiffness = frontSideGrip;
            fFrictionRear.stiffness = rearForwardGrip;
            sFrictionRear.stiffness = rearSideGrip;
            frontLeftWheel.forwardFriction = fFrictionFront;
            frontLeftWheel.sidewaysFriction = sFrictionFront;
            frontRightWheel.forwardFriction = fFrictionFront;
            frontRightWheel.sidewaysFriction = sFrictionFront;
            rearLeftWheel.forwardFriction = fFrictionRear;
            rearLeftWheel.sidewaysFriction = sFrictionRear;
            rearRightWheel.forwardFriction = fFrictionRear;
            rearRightWheel.sidewaysFriction = sFrictionRear;
        }

        // A stiffness of 0 means the wheels pass on no grip force. CheckBrakes runs later in the
        // same step and can replace this drag of 0.6 with 0.1, for example on asphalt above 15 m/s
        // with no handbrake.
        if (crashgrip == true)
        {
            GetComponent<Rigidbody>().drag = 0.6f;

            WheelFrictionCurve fFrictionFront = new WheelFrictionCurve();
            WheelFrictionCurve sFrictionFront = new WheelFrictionCurve();
            WheelFrictionCurve fFrictionRear = new WheelFrictionCurve();
            WheelFrictionCurve sFrictionRear = new WheelFrictionCurve();

            fFrictionFront.extremumSlip = 0.4f;
            fFrictionFront.extremumValue = 1;
            fFrictionFront.asymptoteSlip = 0.8f;
            fFrictionFront.asymptoteValue = 0.5f;
            sFrictionFront.extremumSlip = 0.2f;
            sFrictionFront.extremumValue = 1;
            sFrictionFront.asymptoteSlip = 0.5f;
            sFrictionFront.asymptoteValue = 0.75f;

            fFrictionRear.extremumSlip = 0.4f;
            fFrictionRear.extremumValue = 1;
            fFrictionRear.asymptoteSlip = 0.8f;
            fFrictionRear.asymptoteValue = 0.5f;
            sFrictionRear.extremumSlip = 0.2f;
            sFrictionRear.extremumValue = 1;
            sFrictionRear.asymptoteSlip = 0.5f;
            sFrictionRear.asymptoteValue = 0.75f;

            frontForwardGrip = 0f;
            frontSideGrip = 0f;
            rearForwardGrip = 0f;
            rearSideGrip = 0f;

            fFrictionFront.stiffness = frontForwardGrip;
            sFrictionFront.stiffness = frontSideGrip;
            fFrictionRear.stiffness = rearForwardGrip;
            sFrictionRear.stiffness = rearSideGrip;
            frontLeftWheel.forwardFriction = fFrictionFront;
            frontLeftWheel.sidewaysFriction = sFrictionFront;
            frontRightWheel.forwardFriction = fFrictionFront;
            frontRightWheel.sidewaysFriction = sFrictionFront;
            rearLeftWheel.forwardFriction = fFrictionRear;
            rearLeftWheel.sidewaysFriction = sFrictionRear;
            rearRightWheel.forwardFriction = fFrictionRear;
            rearRightWheel.sidewaysFriction = sFrictionRear;
        }

        // Lerp clamps its factor to 0..1, so sideways falls from 100 at rest to 10 at a speed of
        // 50 MPH or more.
        speed = playerRigidbody.velocity.magnitude * 2.237f;
        sideways = Mathf.Lerp(100, 10, speed * 0.02f);
        // For example, 40 MPH gives 15 degrees. Below 20 MPH the result is capped at 30, and at 0
        // MPH the division gives positive infinity, which the cap also catches. Above about 85.7
        // MPH the 7 degree floor applies.
        steeringSensitivity = 600 / speed;
        if (steeringSensitivity > 30)
        {
            steeringSensitivity = 30;
        }
        if (steeringSensitivity < 7)
        {
            steeringSensitivity = 7;
        }

        // From here on, speed is signed forward speed in m/s, and the thresholds in CheckBrakes
        // are read in those units.
        speed = Vector3.Dot(GetComponent<Rigidbody>().velocity, transform.forward);
        frontLeftWheel.steerAngle = steeringSensitivity * horizontalInput;


        frontRightWheel.steerAngle = steeringSensitivity * horizontalInput;

        // Brakes run before the motor, and both set rear wheel torque. The motor value is the one
        // that stays.
        CheckBrakes();
        ApplyDownForce();
        CheckMotor();
    }

    public void handbrake()
    {
        handbrakeInput = true;
    }

    public void nohandbrake()
    {
        handbrakeInput = false;

    }

    void CheckMotor()
    {

        // Rear-wheel drive. Negative input reverses the torque. After the start delay, full
        // throttle gives 250 × 1 × 10 = 2500.
        rearLeftWheel.motorTorque = engineTorque * verticalInput * 10;
        rearRightWheel.motorTorque = engineTorque * verticalInput * 10;

    }

    void CheckBrakes()
    {

        if (brakeInput == true)
        {
            frontRightWheel.motorTorque = frontrightbrake * verticalInput;
            frontLeftWheel.motorTorque = frontleftbrake * verticalInput;
            rearLeftWheel.motorTorque = rearleftbrake * verticalInput;
            rearRightWheel.motorTorque = rearrightbrake * verticalInput;
        }
        else
        {
            frontRightWheel.motorTorque = 0;
            frontLeftWheel.motorTorque = 0;
            rearLeftWheel.motorTorque = engineTorque * verticalInput * 10;
            rearRightWheel.motorTorque = engineTorque * verticalInput * 10;
        }



        // If none of the drag rules below match, for example on asphalt at 15 m/s or less with no
        // handbrake, drag and angularDrag keep whatever values they last had.
        if (handbrakeInput == true && dirt == false)
        {
            GetComponent<Rigidbody>().drag = 0.6f;
            GetComponent<Rigidbody>().angularDrag = 0.1f;
        }

        if (handbrakeInput == false && dirt == false && crash == false && speed > 15 && grass == false)
        {
            GetComponent<Rigidbody>().drag = 0.1f;
            // Angular drag grows with forward speed, so 30 m/s gives 4.8. This damps spinning at
            // high speed.
            GetComponent<Rigidbody>().angularDrag = speed * 0.16f;
        }

        if (handbrakeInput == true && dirt == true)
        {
            GetComponent<Rigidbody>().drag = 0.6f;
            GetComponent<Rigidbody>().angularDrag = 0.1f;
        }
        if (handbrakeInput == false && dirt == true)
        {
            GetComponent<Rigidbody>().drag = 0.1f;
            GetComponent<Rigidbody>().angularDrag = speed * 0.1f;
        }

        // Dust is emitted only on dirt at more than 5 m/s forward speed.
        if (dirt == true && speed > 5)
        {
            dirtSmoke.GetComponent<ParticleSystem>().enableEmission = true;
        }
        else
        {
            dirtSmoke.GetComponent<ParticleSystem>().enableEmission = false;
        }

    }

    void ApplyDownForce()
    {
        // sqrMagnitude is in square metres per second. For example, 20 m/s with downForce 3 gives
        // 1200 along the car's local down. It is applied at the transform's position, not at the
        // centre of mass.
        force = downForce * playerRigidbody.velocity.sqrMagnitude;
        playerRigidbody.AddForceAtPosition(force * -thisTransform.up, thisTransform.position);
    }

    /// <summary>
    /// Runs every physics step for each trigger the car overlaps, so the flags below are set again
    /// continuously while the car stays inside. Tag comparisons are exact and case-sensitive.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.GetComponent<Collider>().tag == "slipstream")
        {
            slipstream = 10;
        }


        if (other.GetComponent<Collider>().tag == "Asphalt")
        {
            ground = true;
        }
        if (other.GetComponent<Collider>().tag == "corkscrew")
        {
            corkscrew = true;
        }
        if (other.GetComponent<Collider>().tag == "Grass")
        {
            // Grass drag is set again on every step while the car is inside, and OnTriggerExit
            // sets it back to 0.1.
            GetComponent<Rigidbody>().drag = 0.5f;
            grass = true;
        }


        // Each checkpoint tag N sets aN and clears only aN-1, and "1" clears a8 so the sequence
        // wraps around. Driving backwards leaves the higher flag set. In that case Update picks
        // the lower-numbered spawn.
        if (other.GetComponent<Collider>().tag == "1")
        {
            a1 = true;
            a8 = false;
        }

        if (other.GetComponent<Collider>().tag == "2")
        {
            a2 = true;
            a1 = false;
        }

        if (other.GetComponent<Collider>().tag == "3")
        {
            a3 = true;
            a2 = false;
        }

        if (other.GetComponent<Collider>().tag == "4")
        {
            a4 = true;
            a3 = false;
        }

        if (other.GetComponent<Collider>().tag == "5")
        {
            a5 = true;
            a4 = false;
        }

        if (other.GetComponent<Collider>().tag == "6")
        {
            a6 = true;
            a5 = false;
        }

        if (other.GetComponent<Collider>().tag == "7")
        {
            a7 = true;
            a6 = false;
        }

        if (other.GetComponent<Collider>().tag == "8")
        {
            a8 = true;
            a7 = false;
        }

        if (other.GetComponent<Collider>().tag == "excessive")
        {
            hitcollision = 50;
        }

    }

    /// <summary>
    /// Leaving any trigger clears every surface flag, even while the car is still inside another
    /// surface. The next OnTriggerStay sets those flags again.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
        ground = false;
        corkscrew = false;
        grass = false;
        hitcollision = 100;
        GetComponent<Rigidbody>().drag = 0.1f;
        slipstream = 0;

    }

    void OnCollisionEnter(Collision otherCollider)
    {
        // relativeVelocity is in m/s. For example, a 60 m/s impact crashes inside an "excessive"
        // zone, where the threshold is 50, but not elsewhere, where it is 100.
        collisionforce = otherCollider.relativeVelocity.magnitude;
        if (collisionforce > hitcollision)
        {
            Cameranumber = 2;
            fire.SetActive(true);
            crashgrip = true;
            // Every collision that qualifies starts one more ResetCar, so several can run at once.
            StartCoroutine("ResetCar");

        }

    }

}
