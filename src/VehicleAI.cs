/*
 * Drives an AI car by turning a direction state into smoothed throttle, steer and brake values
 * that are copied onto the attached VehicleController. In police mode the car follows the
 * waypoints of the scene's RCCAIWaypointsContainer in order and ends the game on reaching
 * finalPoint; otherwise, after a three-second delay, it chases the root of the object tagged
 * Player. FixedUpdate raycasts from dir, which Update keeps aimed at the current goal, and reads
 * the state from marker colliders named l, r, f or b. Once runVehicleReverse has been called, a
 * repeating stall check can switch to REVERSE and set isOut, which routes the car through the
 * nearest helper point and its children before it resumes its goal.
 */
using System.Collections;
using System.Collections.Generic;
using EVP;
using UnityEngine;
using UnityEngine.UI;

public class VehicleAI : MonoBehaviour {
    /// <summary>
    /// Drive modes read in Update: FRONT, LEFT, RIGHT and BACK are set by FindDirection, REVERSE by
    /// the stall check, and DESTROY by DestroyedVehicle.
    /// </summary>
    public enum DirectionState
    {
        FRONT,
        BACK,
        LEFT,
        RIGHT,
        REVERSE,
        DESTROY,
        EMPTY
    }

    [Header("AI Vehicle Controlling parametters")]
    public DirectionState directionState;
    /// <summary>
    /// Update moves these values toward per-state targets, and FixedUpdate copies them to the
    /// VehicleController.
    /// </summary>
    [HideInInspector] [Range(-1, 1)] public float steerInput;
    [HideInInspector] [Range(-1, 1)] public float throttleInput;
    [HideInInspector] [Range(0, 1)] public float brakeInput;
    [HideInInspector] [Range(0, 1)] public float handbrakeInput;

    [HideInInspector] public VehicleController VehicleControlleraAI;
    GameControllerScript gameControllerScript;
    private RCCAIWaypointsContainer waypointsContainer;
    private Rigidbody rb;

    public Transform dir;
    /// <summary>
    /// Distance under which the current waypoint counts as passed, measured in the car's local
    /// space with the waypoint lifted to the car's height, so height differences do not matter.
    /// </summary>
    public int nextWaypointPassRadius = 40;
    /// <summary>
    /// Seconds that REVERSE lasts before delayVehicleDeactive sets FRONT again.
    /// </summary>
    public float delayVehicleDeactiveTime = 4f;
    /// <summary>
    /// Layers that FindDirection's ray can hit; marker colliders must sit on these layers to change
    /// the state.
    /// </summary>
    public LayerMask directionMask;
    public LayerMask obsMask;
    
    /// <summary>
    /// Smoothing rate for the lerps in Update: each frame an input covers dampInput*deltaTime of
    /// the gap to its target, so a rate of 3 at 60 fps closes 5% of the gap per frame.
    /// </summary>
    public float dampInput;

    private int lap;
    private int totalWaypointPassed;
    /// <summary>
    /// Index into waypointsContainer.waypoints; nextWaypoint wraps it to 0 at finalPoint.
    /// </summary>
    public int currentWaypoint;
    private int preWaypoint;

    /// <summary>
    /// Filled in Start from the children of currentHelperPointParent; closeHelperPoint picks the
    /// nearest one each frame.
    /// </summary>
    [HideInInspector] public Transform[] helperPoints;
    /// <summary>
    /// Overwritten by both closeHelperPoint and closeHelperPointChild, so it can hold a top-level
    /// helper point or one of its children.
    /// </summary>
    [HideInInspector] public Transform currentHelperPoint;
    public Transform currentHelperPointParent;
    /// <summary>
    /// Distance at which a helper point counts as reached and helperCounter advances.
    /// </summary>
    public float currentHelperPointNextPointDistance;

    /// <summary>
    /// In police mode, 0 means head for currentHelperPoint itself and n means head for its child n;
    /// reaching childCount ends the detour.
    /// </summary>
    private int helperCounter = 0;
    /// <summary>
    /// True while recovering from a stall; Update then aims at helper points instead of the
    /// waypoint or target.
    /// </summary>
    private bool isOut = false;

    public Transform target;
    public bool isPoliceMode;
    public bool isThiefMode;
    /// <summary>
    /// The chase branch in Update waits for this, so target is not read before getTarget has run.
    /// </summary>
    private bool isGetTargetDone = false;
    /// <summary>
    /// During a detour, coming within this range of the target drops the detour and sets FRONT.
    /// </summary>
    public float distanceFromTarget;

    [Header("AI Vehicle initialization")]

    [Header("AI vehicle setup")]
    public float MaxSpeedForward;
    public float MaxSpeedReverse;
    public float TireFriction;
    public float AntiRoll;

    [Header("AI vehicle motor")]
    public float MaxDriveForce;
    public float MaxDriveSlip;
    public float DriveForceToMaxSlip;

    [Header("AI vehicle braek")]
    public float MaxBrakeForce;
    public float BrakeForceToMaxSlip;

   [Header("Extra Var")]
    [HideInInspector]
    public bool isActive;
    [Tooltip("last point for AI vehicle where game will over")]
    public int finalPoint;
    public Transform ChaseHelperPoint;

    private void Start()
    {
        // Any positive stored value selects police mode; a missing key reads as 0, which gives
        // thief mode.
        if (PlayerPrefs.GetInt("isPoliceMode") > 0) {
            isPoliceMode = true;
            isThiefMode = false;
        } else {
            isPoliceMode = false;
            isThiefMode = true;
        }

        VehicleControlleraAI = GetComponent<VehicleController>();
        waypointsContainer = (RCCAIWaypointsContainer)FindObjectOfType(typeof(RCCAIWaypointsContainer));
        gameControllerScript = (GameControllerScript)FindObjectOfType(typeof(GameControllerScript));
        rb = GetComponent<Rigidbody>();
        if (!isPoliceMode)
        {
            // Only chase mode needs a target. Until it is found, the chase branch in Update does
            // nothing, while FixedUpdate still drives the car.
            Invoke("getTarget", 3f);
        }

        // currentHelperPointParent must be assigned before Start; only its direct children become
        // helper points.
        helperPoints = new Transform[currentHelperPointParent.childCount];
        for (int i = 0; i < helperPoints.Length; i++)
        {
            helperPoints[i] = currentHelperPointParent.GetChild(i);
        }

        // Runs after GetComponent because it writes through VehicleControlleraAI.
        initialize();
    }  

    private void Update()
    {

        if (isActive)
        {
            if (directionState != DirectionState.DESTROY)
            {
                // Resets currentHelperPoint to the nearest top-level helper point each frame; the
                // chase branch may then replace it with one of that point's children.
                closeHelperPoint();

                if (isPoliceMode)
                {
                    nextWaypoint();

                    if (!isOut)
                    {
                        // dir is not re-aimed while reversing, and FixedUpdate also skips
                        // FindDirection in REVERSE.
                        if (directionState != VehicleAI.DirectionState.REVERSE)
                        {
                            dir.LookAt(waypointsContainer.waypoints[currentWaypoint].position);
                        }

                        Debug.DrawLine(transform.position, waypointsContainer.waypoints[currentWaypoint].position);
                    }
                    else
                    {
                        // Detour step 0 aims at the helper point itself. Each point reached within
                        // currentHelperPointNextPointDistance advances the counter, and the
                        // children are then visited in index order.
                        if (helperCounter < 1)
                        {
                            dir.LookAt(currentHelperPoint.position);

                            if (Vector3.Distance(transform.position, currentHelperPoint.position) < currentHelperPointNextPointDistance)
                            {
                                helperCounter++;
                            }
                        }
                        else if (helperCounter < currentHelperPoint.childCount)
                        {
                            dir.LookAt(currentHelperPoint.GetChild(helperCounter).position);

                            if (Vector3.Distance(transform.position, currentHelperPoint.GetChild(helperCounter).position) < currentHelperPointNextPointDistance)
                            {
                                helperCounter++;
                            }
                        }
                        else
                        {
                            // Every child has been visited, so the next frame aims at the waypoint
                            // again.
                            isOut = false;
                            helperCounter = 0;
                        }

                        Debug.DrawLine(transform.position, currentHelperPoint.position);
                    }
                }
                else if (isGetTargetDone)
                {

                    if(!isOut)
                    {
                        if (directionState != VehicleAI.DirectionState.REVERSE)
                        {
                            dir.LookAt(target.position);
                        }

                        Debug.DrawLine(transform.position, target.position);
                    }
                    else
                    {
                        if (helperCounter < 1)
                        {
                            // If the target is already close, the detour ends early and the car
                            // drives straight.
                            if (Vector3.Distance(transform.position, target.position) < distanceFromTarget)
                            {
                                directionState = DirectionState.FRONT;
                                isOut = false;
                            }

                            // Replaces currentHelperPoint with its nearest child and helperCounter
                            // with that child's index; if the point has no children, both stay as
                            // they were.
                            closeHelperPointChild(currentHelperPoint);

                            dir.LookAt(currentHelperPoint.position);

                            Debug.DrawLine(transform.position, currentHelperPoint.position);

                            if (Vector3.Distance(transform.position, currentHelperPoint.position) < currentHelperPointNextPointDistance)
                            {
                                helperCounter++;
                            }
                        }
                        else
                        {
                            // Stored before closeHelperPointChild overwrites currentHelperPoint,
                            // so the children are those of the top-level point chosen this frame.
                            Transform helperParent = currentHelperPoint;
                            closeHelperPointChild(helperParent);

                            // helperCounter now holds the nearest child's index, so the car aims
                            // at the closest child; a childless helper point fails this test and
                            // ends the detour.
                            if (helperCounter < helperParent.childCount)
                            {
                                if (Vector3.Distance(transform.position, target.position) < distanceFromTarget)
                                {
                                    directionState = DirectionState.FRONT;
                                    isOut = false;
                                }

                                dir.LookAt(helperParent.GetChild(helperCounter).position);

                                if (Vector3.Distance(transform.position, helperParent.GetChild(helperCounter).position) < currentHelperPointNextPointDistance)
                                {
                                    helperCounter++;
                                }
                            }
                            else
                            {
                                isOut = false;
                                helperCounter = 0;
                            }
                        }
                    }

                }

                // The lerps approach the targets gradually instead of setting them; FRONT aims for
                // straight steering, full throttle and no brake.
                if (directionState == DirectionState.FRONT)
                {
                    steerInput = Mathf.Lerp(steerInput, 0, dampInput * Time.deltaTime);
                    brakeInput = Mathf.Lerp(brakeInput, 0, dampInput * Time.deltaTime);
                    throttleInput = Mathf.Lerp(throttleInput, 1, dampInput * Time.deltaTime);
                }
                else if (directionState == DirectionState.LEFT)
                {
                    steerInput = Mathf.Lerp(steerInput, -1f, dampInput * Time.deltaTime);
                    // Chase cars brake lightly in turns, while police cars release the brake.
                    if(!isPoliceMode)
                    {
                        brakeInput = Mathf.Lerp(brakeInput, 0.2f, dampInput * Time.deltaTime);
                    }
                    else
                    {
                        brakeInput = Mathf.Lerp(brakeInput, 0f, dampInput * Time.deltaTime);
                    }
                    
                    throttleInput = Mathf.Lerp(throttleInput, 0.2f, dampInput * Time.deltaTime);
                }
                else if (directionState == DirectionState.RIGHT)
                {
                    steerInput = Mathf.Lerp(steerInput, 1f, dampInput * Time.deltaTime);
                    throttleInput = Mathf.Lerp(throttleInput, 0.5f, dampInput * Time.deltaTime);
                    if (!isPoliceMode)
                    {
                        brakeInput = Mathf.Lerp(brakeInput, 0.2f, dampInput * Time.deltaTime);
                    }
                    else
                    {
                        brakeInput = Mathf.Lerp(brakeInput, 0f, dampInput * Time.deltaTime);
                    }
                }
                else if (directionState == DirectionState.BACK)
                {
                    // BACK still uses forward throttle, pairing full left steer with half brake
                    // rather than a negative throttle.
                    steerInput = Mathf.Lerp(steerInput, -1f, dampInput * Time.deltaTime);
                    brakeInput = Mathf.Lerp(brakeInput, 0.5f, dampInput * Time.deltaTime);
                    throttleInput = Mathf.Lerp(throttleInput, 1, dampInput * Time.deltaTime);
                }
                else if (directionState == VehicleAI.DirectionState.REVERSE)
                {
                    closeHelperPoint();

                    // Set directly with no smoothing: full negative throttle, full steer and no
                    // brake.
                    steerInput = -1f;
                    throttleInput = -1f;
                    brakeInput = 0f;

                    // Ends REVERSE early if the ray straight ahead hits a Player-tagged collider;
                    // otherwise delayVehicleDeactive ends it.
                    faceing();
                }
            }
            else
            {
                // Destroyed cars coast down: steer and throttle decay to 0 and brake rises to 1 at
                // a fixed rate of 3. The values are pushed here because FixedUpdate skips DESTROY,
                // and handbrake is left as it was.
                dampInput = 3f;

                steerInput = Mathf.Lerp(steerInput, 0, dampInput * Time.deltaTime);
                brakeInput = Mathf.Lerp(brakeInput, 1, dampInput * Time.deltaTime);
                throttleInput = Mathf.Lerp(throttleInput, 0, dampInput * Time.deltaTime);
                Accelerator();
                Steering();
                Brake();
            }
        }
    }

    private void FixedUpdate()
    {

        if (isActive && directionState != DirectionState.DESTROY)
        {
            // Skipped in REVERSE so that a marker hit cannot cut the reverse short.
            if (directionState != VehicleAI.DirectionState.REVERSE)
            {
                FindDirection();
            }
            // Pushes all four inputs to the VehicleController on each physics step.
            Accelerator();
            Steering();
            Brake();
            Handbrake();
        }
    }

    void Accelerator() { VehicleControlleraAI.throttleInput = throttleInput; }
    void Steering() { VehicleControlleraAI.steerInput = steerInput; }
    void Brake() { VehicleControlleraAI.brakeInput = brakeInput; }
    void Handbrake() { VehicleControlleraAI.handbrakeInput = handbrakeInput; }

    /// <summary>
    /// Casts 100 units along dir's forward on directionMask. A collider named l, r, f or b sets
    /// LEFT, RIGHT, FRONT or BACK; a miss or any other name keeps the current state.
    /// </summary>
    private void FindDirection()
    {
        RaycastHit hit;
        if (Physics.Raycast(dir.transform.position, dir.transform.forward, out hit, 100f, directionMask))
        {
            if (hit.collider.name == "l") { directionState = DirectionState.LEFT; }
            else if (hit.collider.name == "r") { directionState = DirectionState.RIGHT; }
            else if (hit.collider.name == "f") { directionState = DirectionState.FRONT; }
            else if (hit.collider.name == "b") { directionState = DirectionState.BACK; }
        }
    }

    /// <summary>
    /// For example, with a radius of 40, a waypoint 30 units away at any bearing counts as passed
    /// and the index advances.
    /// </summary>
    private void nextWaypoint()
    {
        Vector3 tp = transform.InverseTransformPoint(new Vector3(waypointsContainer.waypoints[currentWaypoint].position.x, transform.position.y, waypointsContainer.waypoints[currentWaypoint].position.z));

        if (tp.magnitude < nextWaypointPassRadius)
        {
            currentWaypoint++;
            totalWaypointPassed++;
            // The index wraps before the game-over call.
            if (currentWaypoint >= finalPoint)
            {
                currentWaypoint = 0;
                lap++;
                CallGameOver();
            }
        }
    }

    /// <summary>
    /// Called by name through runVehicleReverse's InvokeRepeating. If the body moves slower than 1
    /// unit per second, it starts reversing, begins the helper-point detour and schedules the
    /// return to FRONT.
    /// </summary>
    private void isVehcleDeactive()
    {
        if (directionState != DirectionState.DESTROY)
        {
            if (rb.velocity.magnitude < 1f)
            {
                directionState = DirectionState.REVERSE;
                isOut = true;
                StartCoroutine(delayVehicleDeactive());
            }
        }
    }

    bool delayForWhileBool;
    /// <summary>
    /// Clears delayForWhileBool three seconds after it is started.
    /// </summary>
    IEnumerator delayForWhile()
    {
        yield return new WaitForSeconds(3f);
        delayForWhileBool = false;
    }

    IEnumerator delayVehicleDeactive()
    {
        // Reverse always ends after delayVehicleDeactiveTime even if the player was never faced,
        // unless the car was destroyed meanwhile.
        yield return new WaitForSeconds(delayVehicleDeactiveTime);
        if (directionState != DirectionState.DESTROY)
        {
            directionState = DirectionState.FRONT;
        }
    }

    /// <summary>
    /// Linear scan for the helper point nearest the car. The large start value lets the first point
    /// win, and on equal distances the earlier point is kept; with an empty array,
    /// currentHelperPoint is unchanged.
    /// </summary>
    public void closeHelperPoint()
    {
        float closeValue = 10000000000f;
        Vector3 pos = transform.position;

        foreach (Transform t in helperPoints)
        {
            float distance = Vector3.Distance(pos, t.position);

            if (distance < closeValue)
            {
                closeValue = distance;
                currentHelperPoint = t;
            }
        }
    }

    /// <summary>
    /// Same nearest search over parent's direct children, which also stores the winner's index in
    /// helperCounter; count advances for every child, whether or not it wins.
    /// </summary>
    public void closeHelperPointChild(Transform parent)
    {
        int count = 0;
        Transform[] children = new Transform[parent.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = parent.GetChild(i);
        }

        float closeValue = 10000000000f;
        Vector3 pos = transform.position;

        foreach (Transform t in children)
        {
            float distance = Vector3.Distance(pos, t.position);

            if (distance < closeValue)
            {
                closeValue = distance;
                currentHelperPoint = t;
                helperCounter = count;
            }

            count++;
        }
    }

    private void getTarget()
    {
        // Uses the root of the first Player-tagged object found, so an object with that tag must
        // exist when this runs.
        target = GameObject.FindWithTag("Player").transform;
        target = target.root;
        isGetTargetDone = true;
    }

    public void DestroyedVehicle()
    {
        // Stops the steering logic; Update's DESTROY branch then ramps the brake to full.
        directionState = DirectionState.DESTROY;
    }

    /// <summary>
    /// Copies the inspector tuning onto the VehicleController, then caps antiRoll at 1 and
    /// tireFriction at 2, so a TireFriction of 3 is written as 2. No lower bounds are applied.
    /// </summary>
    void initialize()
    {
        VehicleControlleraAI.maxDriveForce = MaxDriveForce;
        VehicleControlleraAI.maxDriveSlip = MaxDriveSlip;
        VehicleControlleraAI.driveForceToMaxSlip = DriveForceToMaxSlip;
        VehicleControlleraAI.tireFriction = TireFriction;
        VehicleControlleraAI.maxSpeedForward = MaxSpeedForward;
        VehicleControlleraAI.maxSpeedReverse = MaxSpeedReverse;
        VehicleControlleraAI.antiRoll = AntiRoll;

        VehicleControlleraAI.maxBrakeForce = MaxBrakeForce;
        VehicleControlleraAI.brakeForceToMaxSlip = BrakeForceToMaxSlip;

        if (VehicleControlleraAI.antiRoll > 1) { VehicleControlleraAI.antiRoll = 1; }
        if (VehicleControlleraAI.tireFriction > 2) { VehicleControlleraAI.tireFriction = 2; }
    }

    public float checkRadius;
    private bool isNeedToReverse;

    /// <summary>
    /// Sphere-casts checkRadius along the car's forward on all layers. Returns true only when the
    /// first hit is not tagged Player, and false for a Player hit or no hit.
    /// </summary>
    bool isSomethingBetween()
    {
        bool isObs = false;

        RaycastHit hit;
        if (Physics.SphereCast(transform.position, checkRadius, transform.forward, out hit, 10000f))
        {
            if (hit.transform.tag == "Player")
            {
                isObs = false;
                Debug.Log("there is nothing between us");
            }
            else
            {
                Debug.Log("there is something between us");
                isObs = true;
            }
        }

        return isObs;
    }

    public void runVehicleReverse()
    {
        // Starts the stall check after 10 seconds and repeats it every 5 seconds; each further
        // call adds another repeating check.
        InvokeRepeating("isVehcleDeactive", 10f, 5f);
    }

    public void faceing()
    {
        // Casts 10000 units straight ahead on all layers, so any other collider in front blocks
        // the Player hit and REVERSE keeps running.
        Ray ray = new Ray(transform.position, transform.forward);
        Debug.DrawRay(transform.position, transform.forward * 10000, Color.cyan);
        RaycastHit hit;

        if (Physics.Raycast(ray, out hit, 10000f))
        {
            if (hit.collider.tag == "Player")
            {
                Debug.Log("i am facing you");
                directionState = DirectionState.FRONT;
                isOut = false;
            }
        }
    }

    private void CallGameOver()
    {
        // Uses the GameControllerScript found once in Start.
        gameControllerScript.gameOver();
    }

}
