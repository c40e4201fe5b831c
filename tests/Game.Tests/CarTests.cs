using System;
using UnityEngine;
using Xunit;

public class CarTests : SceneTest
{
    static Transform Point(float x, float z)
    {
        Transform point = new GameObject("point").transform;
        point.position = new Vector3(x, 0, z);
        return point;
    }

    static void Hit(Component car, float speed)
    {
        // The collision's relative velocity along x is the given speed; SendMessage hands it to
        // every component of the car.
        car.gameObject.SendMessage("OnCollisionEnter", new Collision { relativeVelocity = new Vector3(speed, 0, 0) });
    }

    /// <summary>The AI car with its waypoint tracker and respawner, navigating toward its first waypoint.</summary>
    static AiCarControllerBangerLessParameters AiCar(params Transform[] waypoints)
    {
        GameObject go = Make("ai");
        WaypointProgressTrackerBanger tracker = go.AddComponent<WaypointProgressTrackerBanger>();
        AiCarControllerBangerLessParameters car = Fill(go.AddComponent<AiCarControllerBangerLessParameters>());
        ResetVehicle reset = go.AddComponent<ResetVehicle>();
        // The tracker moves the controller's target transform, so car.target.position shows the
        // waypoint being steered at.
        tracker.target = car.target;
        tracker.waypoints = waypoints;
        tracker.reachDistance = 2;
        // Only the first safe point is turned 90 degrees about y, so a copied rotation shows which
        // point a reset used.
        reset.safePoints = new[] { Point(10, 0), Point(50, 0) };
        reset.safePoints[0].rotation = Quaternion.Euler(0, 90, 0);
        car.originalpower = 600;
        car.push = 0.5f;
        car.Navigate = true;
        Activate(car);
        return car;
    }

    [Fact]
    public void AiCarSteersAtItsWaypointWithFullThrottleAndMovesOn()
    {
        // The car starts at the origin facing +z, so the first waypoint lies at (3, 0, 4), 5 away.
        // The asserted 0.6 equals 3/5 and the 12 degree steer equals 0.6 × 20. Only the front
        // wheels get torque: 6000, with originalpower 600.
        AiCarControllerBangerLessParameters car = AiCar(Point(3, 4), Point(0, 20), Point(-10, 10));
        Run(0.5f);
        Assert.Equal(0.6f, car.horizontalInput, 4);
        Assert.Equal(12f, car.frontLeftWheel.steerAngle, 3);
        Assert.Equal(12f, car.frontRightWheel.steerAngle, 3);
        Assert.Equal(6000f, car.frontLeftWheel.motorTorque);
        Assert.Equal(6000f, car.frontRightWheel.motorTorque);
        Assert.Equal(0f, car.rearLeftWheel.motorTorque);
        Assert.Equal(24, Physics.solverIterationCount);

        // At (3,0,3) the car is 1 from the waypoint, inside reachDistance 2, so the tracker moves
        // on to (0,20), which lies to the car's left.
        car.transform.position = new Vector3(3, 0, 3);
        Run(0.25f);
        Assert.Equal(new Vector3(0, 0, 20), car.target.position);
        Assert.True(car.horizontalInput < 0);
    }

    [Fact]
    public void TrackerWrapsAfterTheLastWaypoint()
    {
        AiCarControllerBangerLessParameters car = AiCar(Point(0, 5), Point(5, 5));
        WaypointProgressTrackerBanger tracker = car.GetComponent<WaypointProgressTrackerBanger>();
        // From the origin the first waypoint is 5 away, so the index stays 0. At (0,0,4) it is 1
        // away and the index becomes 1. At (5,0,4) the last waypoint is reached and the index
        // wraps to 0.
        Run(0.25f);
        Assert.Equal(0, tracker.currentWaypoint);
        car.transform.position = new Vector3(0, 0, 4);
        Run(0.5f);
        Assert.Equal(1, tracker.currentWaypoint);
        Assert.Equal(new Vector3(5, 0, 5), car.target.position);
        car.transform.position = new Vector3(5, 0, 4);
        Run(0.25f);
        Assert.Equal(0, tracker.currentWaypoint);
        Assert.Equal(new Vector3(0, 0, 5), car.target.position);
    }

    [Fact]
    public void AiBrakeZoneFollowInAndTriggerExit()
    {
        AiCarControllerBangerLessParameters car = AiCar(Point(0, 50));
        Rigidbody body = car.GetComponent<Rigidbody>();
        body.velocity = new Vector3(0, 0, 40);
        // In a Brake zone at 40 m/s both axles get negative torque: -6000 at the front and -300 at
        // the rear.
        Touch(car, "OnTriggerStay", "Brake");
        Run(0.5f);
        Assert.True(car.Brake);
        Assert.Equal(-300f, car.rearLeftWheel.motorTorque);
        Assert.Equal(-6000f, car.frontLeftWheel.motorTorque);

        // A FollowIn zone raises engineTorque to 600.5, sets half throttle and puts 150 on the
        // rear wheel.
        Touch(car, "OnTriggerEnter", "FollowIn");
        Run(0.25f);
        Assert.Equal(600.5f, car.engineTorque);
        Assert.Equal(0.5f, car.verticalInput);
        Assert.Equal(150f, car.rearLeftWheel.motorTorque);

        // Leaving FollowIn restores torque 600 and drag 0.01 and clears Brake and FollowIn at
        // once, with no Run.
        Touch(car, "OnTriggerExit", "FollowIn");
        Assert.Equal((600f, 0.01f, false, false), (car.engineTorque, body.drag, car.Brake, car.FollowIn));
        Touch(car, "OnTriggerStay", "Brake");
        // The Brake zone does not brake at 10 m/s but does at 20. 20 m/s times 2.237 is 44.7,
        // shown as 45 MPH.
        body.velocity = new Vector3(0, 0, 10);
        Run(0.5f);
        Assert.False(car.Brake);
        Assert.Equal(0f, car.rearLeftWheel.motorTorque);
        body.velocity = new Vector3(0, 0, 20);
        Run(0.25f);
        Assert.True(car.Brake);
        Assert.Equal("45 MPH", car.mphText.text);
    }

    [Fact]
    public void AiCautionRollingStartAndCoastingWhenNotNavigating()
    {
        AiCarControllerBangerLessParameters car = AiCar(Point(0, 50));
        // A rolling start holds engineTorque at 50 until a startrace zone clears the flag; a
        // caution zone sets drag 0.6.
        car.rollingstart = true;
        Run(0.25f);
        Assert.Equal(50f, car.engineTorque);
        Touch(car, "OnTriggerStay", "startrace");
        Touch(car, "OnTriggerStay", "caution");
        Assert.False(car.rollingstart);
        Assert.Equal(0.6f, car.GetComponent<Rigidbody>().drag);

        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        // With Navigate off, the respawner and tracker are disabled and the car coasts: no torque,
        // cornerspeed 0, and input -0.25, which gives -5 on the same 20 degree scale as above.
        car.Navigate = false;
        Run(0.5f);
        Assert.False(car.GetComponent<ResetVehicle>().enabled || car.GetComponent<WaypointProgressTrackerBanger>().enabled);
        Assert.Equal((-0.25f, 0f, 0f), (car.horizontalInput, car.cornerspeed, car.engineTorque));
        Assert.Equal(0f, car.frontLeftWheel.motorTorque);
        Assert.Equal(-5f, car.frontLeftWheel.steerAngle);
    }

    [Fact]
    public void SlowCarIsMovedToTheNearestSafePointUnlessItPicksUpSpeed()
    {
        AiCarControllerBangerLessParameters car = AiCar(Point(0, 50));
        // The car stands 2 from the first safe point and 38 from the second. Nothing happens for 8
        // s; by 8.5 s it sits on the nearer point with that point's 90 degree turn.
        car.transform.position = new Vector3(12, 0, 0);
        Run(8f);
        Assert.Equal(12f, car.transform.position.x);
        Run(0.5f);
        Assert.Equal(new Vector3(10, 0, 0), car.transform.position);
        Assert.Equal(Quaternion.Euler(0, 90, 0), car.transform.rotation);
        // Placed at 45 right after a reset, the car is left alone for at least another second.
        car.transform.position = new Vector3(45, 0, 0);
        Run(1f);
        Assert.Equal(45f, car.transform.position.x);

        Host.Reset();
        car = AiCar(Point(0, 50));
        // Six slow seconds, then 5 seconds at 10 m/s, never bring a reset, so picking up speed
        // restarts the wait.
        car.transform.position = new Vector3(45, 0, 0);
        Run(6f);
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        Run(5f);
        Assert.Equal(45f, car.transform.position.x);
    }

    /// <summary>The AI car that takes damage, racing against a player of the given grade.</summary>
    static AiCarControllerBangertestBD DamageCar(int grade, float targetX = 5)
    {
        GameObject go = Make("bd");
        WaypointProgressTrackerBanger tracker = go.AddComponent<WaypointProgressTrackerBanger>();
        AiCarControllerBangertestBD car = Fill(go.AddComponent<AiCarControllerBangertestBD>());
        tracker.target = car.target;
        tracker.waypoints = new[] { Point(targetX, 50) };
        car.CircuitID = Make("circuit");
        car.CircuitID.AddComponent<CircuitIdProgression>().grade = grade;
        car.originalpower = 600;
        car.Navigate = true;
        // Damage levels sit 100 apart; the damage case passes one per hit.
        car.damagelevel1 = 100;
        car.damagelevel2 = 200;
        car.damagelevel3 = 300;
        car.damagelevel4 = 400;
        return car;
    }

    [Fact]
    public void DamageCarSetsUpItsWheelsAndCornersByThePlayersGrade()
    {
        AiCarControllerBangertestBD car = DamageCar(1);
        car.frontSuspHeight = 0.4f;
        car.rearSuspHeight = 0.2f;
        car.suspSpring = 30000;
        car.suspDamping = 1000;
        car.frontForwardGrip = 2.5f;
        car.rearSideGrip = 1.7f;
        Activate(car);
        Run(0.25f);
        // The asserted wheel values come from the fields set above; the front sideways grip reads
        // 1.5 and the rear forward grip 2 without being set here.
        Assert.Equal((0.4f, 0.2f), (car.frontRightWheel.suspensionDistance, car.rearLeftWheel.suspensionDistance));
        Assert.Equal((30000f, 1000f, 0.5f), (car.rearRightWheel.suspensionSpring.spring, car.rearRightWheel.suspensionSpring.damper, car.rearRightWheel.suspensionSpring.targetPosition));
        Assert.Equal((2.5f, 1.5f), (car.frontLeftWheel.forwardFriction.stiffness, car.frontLeftWheel.sidewaysFriction.stiffness));
        Assert.Equal((2f, 1.7f), (car.rearRightWheel.forwardFriction.stiffness, car.rearRightWheel.sidewaysFriction.stiffness));
        Assert.Equal(0.05f, car.GetComponent<Rigidbody>().drag);
        // At grade 1, cornerspeed reads 30 first and 15 a quarter second later.
        Run(0.25f);
        Assert.Equal(30f, car.cornerspeed);
        Run(0.25f);
        Assert.Equal(15f, car.cornerspeed);

        // By 0.75 s, grades 0 to 5 give 10, 15, 20, 25, 30 and 30; grades 4 and 5 share a value.
        float[] corners = { 10, 15, 20, 25, 30, 30 };
        for (int grade = 0; grade < corners.Length; grade++)
        {
            Host.Reset();
            car = DamageCar(grade);
            Activate(car);
            Run(0.75f);
            Assert.Equal(corners[grade], car.cornerspeed);
        }
    }

    [Fact]
    public void DamageLevelsCutPowerAndTheLastStopsTheCar()
    {
        PlayerPrefs.SetFloat("damage", 1);
        AiCarControllerBangertestBD car = DamageCar(4);
        Activate(car);
        Run(0.25f);
        Assert.Equal(600f, car.engineTorque);
        // A hit at 38 does not start the bighit sound. Each 101 hit then passes the next level,
        // 100, 200, 300 and 400, cutting power to 125, 100, 75 and finally 0, which also turns
        // Navigate off.
        Hit(car, 38);
        Assert.False(car.bighit.isPlaying);
        foreach (float power in new[] { 125f, 100f, 75f, 0f })
        {
            Hit(car, 101);
            Run(0.25f);
            Assert.Equal(power, car.engineTorque);
        }
        Assert.False(car.Navigate);
        Assert.True(car.bighit.isPlaying);

        Host.Reset();
        // With the damage pref at 2 and damage set on the car, a single 500 hit leaves carhealth
        // at 0.
        PlayerPrefs.SetFloat("damage", 2);
        car = DamageCar(4);
        car.damage = true;
        Activate(car);
        Run(0.25f);
        Hit(car, 500);
        Assert.Equal(0f, car.carhealth);
    }

    [Fact]
    public void StuckCarReversesOutAfterTwentySecondsTowardItsLastSteer()
    {
        // The waypoint 5 to the right or left sets the reverse steer. After 20.25 s standing
        // still, the car stops navigating and backs out with verticalInput -4. It steers away from
        // the target's side: -1 when the target is on the right.
        foreach (float side in new[] { 5f, -5f })
        {
            Host.Reset();
            AiCarControllerBangertestBD car = DamageCar(4, side);
            Activate(car);
            Run(20f);
            Assert.True(car.Navigate);
            Run(0.25f);
            Assert.False(car.Navigate || car.GetComponent<WaypointProgressTrackerBanger>().enabled);
            Assert.Equal((-4f, side > 0 ? -1f : 1f), (car.verticalInput, car.horizontalInput));
            // It navigates again after 1.5 s and reverses again a quarter second later, still
            // stuck; a second at 5 m/s brings back navigation and the tracker.
            Run(1.5f);
            Assert.True(car.Navigate);
            Run(0.25f);
            Assert.False(car.Navigate);
            car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 5);
            Run(1f);
            Assert.True(car.Navigate && car.GetComponent<WaypointProgressTrackerBanger>().enabled);
        }

        Host.Reset();
        AiCarControllerBangertestBD rolling = DamageCar(4);
        Activate(rolling);
        // At 2 m/s the car counts as moving and does not reverse within 20.5 s.
        rolling.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 2);
        Run(20.5f);
        Assert.True(rolling.Navigate);
    }

    [Fact]
    public void FinishedCarSlowsThenStops()
    {
        AiCarControllerBangertestBD car = DamageCar(4);
        Activate(car);
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
        // At 10 m/s a finished car brakes with input -0.5 and steeringSensitivity 10; 10 × 2.237
        // is 22.4, shown as 22 MPH. Once it stops, engineTorque and originalpower both become 0.
        car.finished = true;
        Run(0.5f);
        Assert.Equal((-0.5f, 10f), (car.verticalInput, car.steeringSensitivity));
        Assert.Equal("22 MPH", car.mphText.text);
        car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        Run(0.5f);
        Assert.Equal((0f, 0f), (car.engineTorque, car.originalpower));
    }

    static readonly string[] Buttons = { "GasButton", "BrakeButton", "LeftTurnButton", "RightTurnButton" };

    /// <summary>The stock car on the asphalt, with its checkpoints' reset poses and, for touch, its four buttons.</summary>
    static CarControllerNascar StockCar(bool mobile = false)
    {
        // The buttons are made before the car, so they are in the scene when the car is built and
        // woken; the test later finds them by name.
        if (mobile)
        {
            foreach (string button in Buttons)
            {
                new GameObject(button).AddComponent<CheckInput>();
            }
        }
        CarControllerNascar car = Build<CarControllerNascar>("car");
        car.mobileInput = mobile;
        car.hitcollision = 100;
        car.dirtSmoke.AddComponent<ParticleSystem>();
        car.fire.SetActive(false);
        car.reset1.position = new Vector3(10, 0, 0);
        car.reset1.rotation = Quaternion.Euler(0, 90, 0);
        car.reset2.position = new Vector3(20, 0, 0);
        Activate(car);
        Touch(car, "OnTriggerStay", "Asphalt");
        return car;
    }

    [Fact]
    public void StockCarHasNoPowerForThreeSecondsThenDrivesItsRearWheels()
    {
        Input.Set("Vertical", 1);
        Input.Set("Horizontal", 1);
        CarControllerNascar car = StockCar();
        // No power before 3 s: the enginerolling object is still off at 2.25 s and rear torque is
        // 0 at 2.75 s. By 3.25 s only the rear wheels carry 2500.
        Run(2.25f);
        Assert.False(car.enginerolling.activeSelf);
        Run(0.5f);
        Assert.Equal(0f, car.rearLeftWheel.motorTorque);
        Run(0.5f);
        Assert.Equal(2500f, car.rearLeftWheel.motorTorque);
        Assert.Equal(2500f, car.rearRightWheel.motorTorque);
        Assert.Equal(0f, car.frontLeftWheel.motorTorque);
        Assert.True(car.enginerolling.activeSelf && car.cockpit.enabled);
        Assert.Equal((0.3f, 35000f), (car.rearLeftWheel.suspensionDistance, car.rearLeftWheel.suspensionSpring.spring));

        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Run(0.5f);
        Assert.Equal("45 MPH", car.mphText.text);
        // At 20 m/s, or 44.74 mph, the steer angle is 600 over that speed, about 13.4 degrees. Two
        // extra FixedUpdate calls leave it unchanged, so it is set from speed, not accumulated.
        Assert.Equal(600f / (20 * 2.237f), car.frontLeftWheel.steerAngle, 3);
        Assert.Equal(0.1f, car.GetComponent<Rigidbody>().drag);
        Assert.Equal(3.2f, car.GetComponent<Rigidbody>().angularDrag, 4);
        car.gameObject.SendMessage("FixedUpdate", null);
        car.gameObject.SendMessage("FixedUpdate", null);
        Assert.Equal(600f / (20 * 2.237f), car.frontLeftWheel.steerAngle, 3);
    }

    [Fact]
    public void TouchButtonsDriveTheStockCar()
    {
        CarControllerNascar car = StockCar(true);
        CheckInput[] buttons = Array.ConvertAll(Buttons, b => GameObject.Find(b).GetComponent<CheckInput>());
        buttons[0].OnPointerDown(null);
        buttons[2].OnPointerDown(null);
        Run(0.25f);
        // With all four buttons held, the input reads (-1, 1); releasing all of them returns it to
        // zero.
        Assert.Equal((1f, -1f), (car.verticalInput, car.horizontalInput));
        buttons[1].OnPointerDown(null);
        buttons[3].OnPointerDown(null);
        Run(0.25f);
        Assert.Equal((-1f, 1f), (car.verticalInput, car.horizontalInput));
        foreach (CheckInput button in buttons)
        {
            button.OnPointerUp(null);
        }
        Run(0.25f);
        Assert.Equal((0f, 0f), (car.verticalInput, car.horizontalInput));

        // The handbrake at 20 m/s gives drag 0.6 and angular drag 0.1. Releasing it on dirt gives
        // 0.1 and 2 and turns on the dirt smoke emission.
        car.handbrake();
        car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 20);
        Run(0.25f);
        Assert.Equal((0.6f, 0.1f), (car.GetComponent<Rigidbody>().drag, car.GetComponent<Rigidbody>().angularDrag));
        car.nohandbrake();
        car.dirt = true;
        Run(0.25f);
        Assert.Equal((0.1f, 2f), (car.GetComponent<Rigidbody>().drag, car.GetComponent<Rigidbody>().angularDrag));
        Assert.True(car.dirtSmoke.GetComponent<ParticleSystem>().enableEmission);
    }

    [Fact]
    public void GripFollowsTheSurfaceAndSlipstreamAddsPower()
    {
        CarControllerNascar car = StockCar();
        Run(0.25f);
        // Each surface sets the grip of both axles. Asphalt gives 4.5 front forward and 0.9 rear
        // sideways, corkscrew 1.5 and 1, and grass 1 and 0.5 plus drag 0.5. Each surface is left
        // with OnTriggerExit before the next one is entered.
        Assert.Equal((4.5f, 0.9f), (car.frontLeftWheel.forwardFriction.stiffness, car.rearRightWheel.sidewaysFriction.stiffness));
        Touch(car, "OnTriggerExit", "Asphalt");
        Touch(car, "OnTriggerStay", "corkscrew");
        Run(0.25f);
        Assert.Equal((1.5f, 1f), (car.frontLeftWheel.forwardFriction.stiffness, car.rearRightWheel.sidewaysFriction.stiffness));
        Touch(car, "OnTriggerExit", "corkscrew");
        Touch(car, "OnTriggerStay", "Grass");
        Run(0.25f);
        Assert.Equal((1f, 0.5f), (car.frontLeftWheel.forwardFriction.stiffness, car.rearRightWheel.sidewaysFriction.stiffness));
        Assert.Equal(0.5f, car.GetComponent<Rigidbody>().drag);

        Input.Set("Vertical", 1);
        // Three seconds in a slipstream at full throttle bring rear torque to 2600, against 2500
        // without it.
        Touch(car, "OnTriggerStay", "slipstream");
        Run(3f);
        Assert.Equal(2600f, car.rearLeftWheel.motorTorque);
    }

    [Fact]
    public void HardCrashShowsTheCrashCameraThenReturnsTheCarToItsLastCheckpoint()
    {
        CarControllerNascar car = StockCar();
        Run(3.25f);
        // Checkpoint 1 makes reset1 the return pose. A hit of 100, equal to hitcollision, does
        // nothing; 120 exceeds it and crashes the car: fire, crash camera, no cockpit, no grip,
        // drag 0.6.
        Touch(car, "OnTriggerStay", "1");
        Hit(car, 100);
        Run(0.25f);
        Assert.False(car.fire.activeSelf || car.crashcam.enabled);
        Hit(car, 120);
        Run(0.25f);
        Assert.True(car.fire.activeSelf && car.crashcam.enabled && !car.cockpit.enabled);
        Assert.Equal((0f, 0f), (car.frontLeftWheel.forwardFriction.stiffness, car.rearLeftWheel.sidewaysFriction.stiffness));
        Assert.Equal(0.6f, car.GetComponent<Rigidbody>().drag);
        // The car stays at the origin for 4.5 s. A quarter second later the fire is out and the
        // car is frozen. Another quarter second later it stands on reset1 with the 90 degree turn,
        // cockpit and engine start sound on, constraints cleared. Grip returns a quarter second
        // after that, with engineTorque still 0.
        Run(4.5f);
        Assert.Equal(Vector3.zero, car.transform.position);
        Run(0.25f);
        Assert.False(car.fire.activeSelf);
        Assert.Equal(RigidbodyConstraints.FreezePosition, car.GetComponent<Rigidbody>().constraints);
        Run(0.25f);
        Assert.Equal(new Vector3(10, 0, 0), car.transform.position);
        Assert.Equal(Quaternion.Euler(0, 90, 0), car.transform.rotation);
        Assert.True(car.cockpit.enabled && car.enginestartAudio.isPlaying);
        Assert.Equal(RigidbodyConstraints.None, car.GetComponent<Rigidbody>().constraints);
        Run(0.25f);
        Assert.Equal(4.5f, car.frontLeftWheel.forwardFriction.stiffness);
        Assert.Equal(0f, car.engineTorque);
    }

    [Fact]
    public void SevenSecondsOffTheTrackReturnTheCar()
    {
        CarControllerNascar car = StockCar();
        // Checkpoint 2 makes reset2 the return pose. After 7 s off the asphalt the car has not
        // moved; a second later it is on reset2 at x 20. The count then starts over, so another
        // second leaves it at 25.
        Touch(car, "OnTriggerStay", "2");
        Run(1f);
        Touch(car, "OnTriggerExit", "Asphalt");
        Run(7f);
        Assert.Equal(Vector3.zero, car.transform.position);
        Run(1f);
        Assert.Equal(new Vector3(20, 0, 0), car.transform.position);
        car.transform.position = new Vector3(25, 0, 0);
        Run(1f);
        Assert.Equal(25f, car.transform.position.x);
    }
}
