/*
 * Turns four operator inputs into crane motion: it raises the boom by rotating the elbow
 * transform, telescopes it by moving the beam transforms one at a time, slews it by rotating the
 * body, and hoists by changing the linear limit of the hook's ConfigurableJoint. Initialize must
 * run first; until then Update, FixedUpdate and the public Update methods return early. Each
 * frame, Update writes the exposed boom length, working radius and heights into the shared
 * CraneDescriptor and sets a throttle-based speed modifier. HookCargoController reads the
 * descriptor to look up allowed load, and its load percent feeds back through blockInput to refuse
 * several inputs. FixedUpdate pushes wind force onto the hook, and the reset methods restore the
 * poses captured at Initialize when the vehicle spawns.
 */
using System.Linq;
using DiffCollision.ObiRope;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;
using Zenject;
using ForceMode = UnityEngine.ForceMode;

public class CraneControlComponent : BaseVehicleComponent, ICraneControlComponent
{
    #region Injectable Services

    [Inject]
    private SimuZen.Services.IPhysicEnvironmentService physicEnvironmentService;

    #endregion Injectable Services
    /// <summary>
    /// Shared with HookCargoController: this component writes DistanceExposed, Radio and BoomHeight
    /// here, and the load table lookup reads them back.
    /// </summary>
    private CraneDescriptor craneDescriptor;
    private ICraneEngineComponent engine;
    private IHookCargoController hookController;

    private bool initialized = false;

    #region Crane Lift

    [Header("Crane Lift")]
    [SerializeField] private float elbowRotationAcceleration;
    [SerializeField] private float maxElbowRotation;
    [SerializeField] private float minElbowRotation;

    #endregion Crane Lift

    #region Beams

    [Header("Beams")]
    [SerializeField] private float beamAcceleration;
    [SerializeField] private float maxBeamPosition;
    [SerializeField] private float minLength;
    [SerializeField] private float maxLength;
    /// <summary>
    /// Retracted local z of each beam, captured at Initialize; each beam moves between this value
    /// and maxBeamPosition.
    /// </summary>
    private float[] minBeamPositions;
    /// <summary>
    /// Extension of each beam as 0..1; Update sums these and scales the sum into DistanceExposed.
    /// </summary>
    private float[] relativeDistanceBeam;
    /// <summary>
    /// Index of the one beam that moves now; it advances when that beam reaches its extended target
    /// and steps back when it reaches its retracted target.
    /// </summary>
    private int beamId;

    #endregion Beams

    #region Crane Rotation

    [Header("Crane Rotation")]
    [SerializeField] private float craneRotationAcceleration;
    [SerializeField] private float craneRotationThreshold = 0.01f;
    [SerializeField] private float minCraneLiftToRotate = 1.19f;
    [SerializeField] private float addHorizontalForce = 750f;

    /// <summary>
    /// brake, lastValue and time drive the coast-down in DeselerateCraneRotation; lastValue holds
    /// the last non-zero rotation input.
    /// </summary>
    private bool brake;
    private float lastValue;
    private float time;


    #endregion Crane Rotation

    #region Hook

    [Header("Hook")]
    [SerializeField] private float hookSpeed;
    [SerializeField] private ForceMode forceMode;
    [SerializeField] private float commonSpeedBias;
    [SerializeField] private float minCableDistance;
    [SerializeField] private float maxCableDistance;

    /// <summary>
    /// Cable length fed into the hook joint's linear limit; it is kept inside
    /// minCableDistance..maxCableDistance.
    /// </summary>
    private float hookDistance;
    /// <summary>
    /// Set when a shortening request arrives with no cable left to wind in.
    /// </summary>
    private bool _limitSwitch = false;

    private Rigidbody hook;
    private ConfigurableJoint hook_joint = null;

    private float boomAngleNormalized;
    private float hookHeightNormalized;
    private float firstArmNormalized;

    #endregion Hook

    #region General

    [Header("General")]
    [SerializeField][Tooltip("Hook distance + Beams distance")] private float totalDistance;
    /// <summary>
    /// Speed multiplier from CalculateSpeedModifier, applied to slewing and to hook winding.
    /// </summary>
    [SerializeField] private float currentModifier;
    private float _lastRotationY;
    private bool _isRotating;
    private float _lastLiftInput;
    private float _lastExtendInput;
    private float _lastHookInput;
    [SerializeField] private LayerMask allowedLayers;
    [SerializeField] private LayerMask allowedHeightLayers;
    [SerializeField] private float liftingHeight;

    /// <summary>
    /// Raw horizontal hook distance 2.5..90 maps linearly to 3..74 for Radio without clamping; e.g.
    /// 46.25 gives 3 + 43.75/87.5 × 71 = 38.5.
    /// </summary>
    float minRadio = 2.5f;
    float maxRadio = 90;
    float minScaledRadio = 3;
    float maxScaledRadio = 74;

    #endregion General

    #region SpeedModifier

    [Header("SpeedModifier")]
    [SerializeField] private float minModifier = 1;
    [SerializeField] private float maxModifier = 1.5f;

    #endregion SpeedModifier

    #region Reset

    private Vector3 initialElbowAngle;
    private Quaternion initialCraneRotation;
    private Vector3 hookPosition;
    private Quaternion hookRotation;
    private Vector3 originalAnchor;
    private Vector3 originalConnectedAnchor;
    private Vector3 originalTargetPosition;
    private float originalLinearLimit;
    /// <summary>
    /// True while load percent is at or above overloadValue; it refuses boom lifting, beam
    /// extension, hook shortening and active slewing.
    /// </summary>
    private bool blockInput = false;

    #endregion Reset

    #region Thresholds

    [SerializeField] private float hookThreshold = 0.001f;
    [SerializeField] private float cargoThreshold = 0.1f;
    /// <summary>
    /// Percent threshold compared with hookController.CurrentLoadPercent in CheckCriticalOverload.
    /// </summary>
    [SerializeField] private int overloadValue = 130;

    #endregion Thresholds

    #region Wind Accumulator

    private DragForceManager dragForceManager;

    [SerializeField] private float windMod;
    [SerializeField] private bool disableWind;

    #endregion Wind Accumulator

    public float CraneBoomTelescopicInput { get; private set; }
    public float CraneBoomLiftInput { get; private set; }
    public float CraneRotationInput { get; private set; }
    public float CraneHookLiftInput { get; private set; }
    public bool IsCraneLiftActive => IsCraneLiftMoving();
    public bool IsCraneBeamsActive => IsCraneBeamsMoving();
    public bool IsCraneRotationActive => _isRotating;
    public bool IsHookActive => IsCraneHookMoving();
    public bool CurrentLoadOverload => hookController.CurrentLoadOverload;
    public bool CurrentLoadCriticalOverload => hookController.CurrentLoadCriticalOverload;
    public ICraneEngineComponent Engine => engine;

    public float CurrentLoad => hookController.CurrentLoad;
    public float CurrentLoadWithHookWeight => CurrentLoad + craneDescriptor.HookWeight;
    public float LoadRadio => craneDescriptor.Radio;
    public float BoomLength => craneDescriptor.DistanceExposed;
    public float BoomHeight => craneDescriptor.BoomHeight;
    public float HookHeight => liftingHeight;
    public float WindedCable => hookDistance;
    public float CurrentLoadPercent => hookController.CurrentLoadPercent;
    public float BoomAngleNormalized => boomAngleNormalized;
    public float HookHeightNormalized => hookHeightNormalized;
    public float FirstArmNormalized => firstArmNormalized;
    public float MaxLoad => hookController.MaxLoad;
    public bool CraneLimitExtended => hookController.CurrentLoad != 0 && hookController.CurrentLoad >= hookController.MaxLoad;
    public bool CraneLimitSwitch => _limitSwitch;
    public int CargoID => hookController.CurrentCargoID;
    public float CargoHeight => hookController.CargoHeight;

    /// <summary>
    /// The engine argument is cast to ICraneEngineComponent, so a different engine type throws
    /// here. The beam, elbow, body and hook joint state captured below are what the reset methods
    /// restore later.
    /// </summary>
    public void Initialize(CraneDescriptor craneDescriptor, VehicleDynamics.IEngine engine, IHookCargoController hookController)
    {
        this.craneDescriptor = craneDescriptor;
        this.engine = (ICraneEngineComponent)engine;
        this.hookController = hookController;

        dragForceManager = physicEnvironmentService.WindManager;

        hookDistance = 0;
        beamId = 0;
        relativeDistanceBeam = new float[craneDescriptor.Beams.Length];
        minBeamPositions = new float[craneDescriptor.Beams.Length];
        for (int i = 0; i < craneDescriptor.Beams.Length; i++)
        {
            minBeamPositions[i] = craneDescriptor.Beams[i].localPosition.z;
        }
        initialElbowAngle = craneDescriptor.Elbow.localEulerAngles;
        initialCraneRotation = craneDescriptor.Body.localRotation;

        hook = craneDescriptor.Hook.GetComponent<Rigidbody>();
        hookPosition = hook.transform.localPosition;
        hookRotation = hook.transform.localRotation;
        hook_joint = craneDescriptor.Hook.GetComponent<ConfigurableJoint>();
        originalAnchor = hook_joint.anchor;
        originalConnectedAnchor = hook_joint.connectedAnchor;
        originalTargetPosition = hook_joint.targetPosition;
        originalLinearLimit = hook_joint.linearLimit.limit;

        initialized = true;
    }
    /// <summary>
    /// Cargo is released first so that the hook reset does not teleport a load still attached to
    /// it; the remaining resets only touch their own transforms.
    /// </summary>
    public override void OnStartSpawn()
    {
        if (initialized)
        {
            ForceCargoRelease();
            HookReset();
            BeamsReset();
            CraneRotationReset();
            CraneLiftReset();
        }
    }
    private void Update()
    {
        if (!initialized) return;

        // With three beams whose extensions sum to 1.5, Scale(1.5, 0, 3, minLength, maxLength)
        // yields the midpoint of minLength..maxLength.
        craneDescriptor.DistanceExposed = Scale(relativeDistanceBeam.Sum(), 0, relativeDistanceBeam.Length, minLength, maxLength);
        CalculateCableDistance();
        CalculateSpeedModifier();
        CalculateElevation();
        CalculateRadio();
        CalculateBoomHeight();
        // Runs after the other calculations, so blockInput reflects the load percent
        // HookCargoController last computed.
        CheckCriticalOverload();

        firstArmNormalized = relativeDistanceBeam[0];
    }
    private void FixedUpdate()
    {
        if (!initialized) return;

        CalculateWind();
    }
    private void CheckCriticalOverload()
    {
        blockInput = hookController.CurrentLoadPercent >= overloadValue;
    }
    /// <summary>
    /// The input is stored before any guard so the activity properties still see it. A negative
    /// input counts as lifting and needs clearance: either an empty hook more than hookThreshold
    /// above what is below it, or a load whose CargoHeight exceeds cargoThreshold; lifting is also
    /// refused while blockInput is set.
    /// </summary>
    public void UpdateCraneLift(float inputValue)
    {
        CraneBoomLiftInput = inputValue;

        if (!initialized) return;
        if (!engine.IsWorking()) return;

        bool hookAvailabilityIsUp = (CurrentLoad == 0) && (Mathf.Abs(liftingHeight) > hookThreshold);
        bool hookAvailabilityIsDown = CurrentLoad != 0 && Mathf.Abs(CargoHeight) > cargoThreshold;
        bool isLifting = inputValue < 0;
        bool canLift = hookAvailabilityIsUp || hookAvailabilityIsDown;

        if (isLifting)
        {
            if (!canLift || blockInput)
                return;
        }

        // localEulerAngles returns 0..360, so 350 becomes -10 here, letting the clamp against
        // signed limits work.
        float currentAngle = craneDescriptor.Elbow.localEulerAngles.x;
        if (currentAngle > 180f)
        {
            currentAngle -= 360f;
        }

        // Input is negated, so a negative input increases the angle; the step scales with frame
        // time.
        float elbowRotationDelta = elbowRotationAcceleration * -inputValue * Time.deltaTime;

        float clampedElbowRotation = Mathf.Clamp(currentAngle + elbowRotationDelta, minElbowRotation, maxElbowRotation);

        Vector3 newRotation = craneDescriptor.Elbow.localEulerAngles;
        newRotation.x = clampedElbowRotation;

        // Maps |angle| with maxElbowRotation as 0 and |minElbowRotation| as 1, clamped.
        boomAngleNormalized = Normalize(Mathf.Abs(newRotation.x), maxElbowRotation, Mathf.Abs(minElbowRotation));
        craneDescriptor.Elbow.localEulerAngles = newRotation;
    }
    /// <summary>
    /// Positive input extends and negative input retracts. Extending is refused with the limit
    /// switch set when no cable is paid out, and also while blockInput is set; retracting needs the
    /// same hook clearance as lifting.
    /// </summary>
    public void UpdateBeams(float inputValue)
    {
        CraneBoomTelescopicInput = inputValue;

        if (!initialized) return;
        if (!engine.IsWorking()) return;

        if (inputValue < 0 || inputValue > 0)
        {
            if (inputValue > 0 && hookDistance <= 0) { _limitSwitch = true; return; } else _limitSwitch = false;

            bool hookAvailabilityIsUp = (CurrentLoad == 0) && (Mathf.Abs(liftingHeight) > hookThreshold);
            bool hookAvailabilityIsDown = CurrentLoad != 0 && Mathf.Abs(CargoHeight) > cargoThreshold;
            bool isLifting = inputValue < 0;
            bool canLift = hookAvailabilityIsUp || hookAvailabilityIsDown;

            if (isLifting && !canLift)
                return;

            float acceleration = beamAcceleration * Time.deltaTime;
            bool isIncreasing = inputValue > 0;
            if (isIncreasing && blockInput)
                return;

            Transform beamTransform = craneDescriptor.Beams[beamId];
            // Extending drives the current beam toward maxBeamPosition; retracting drives it back
            // to its own captured minimum.
            float targetZ = isIncreasing ? maxBeamPosition : minBeamPositions[beamId];
            Vector3 currentLocalPos = beamTransform.localPosition;
            Vector3 target = new Vector3(currentLocalPos.x, currentLocalPos.y, targetZ);

            beamTransform.localPosition = Vector3.MoveTowards(currentLocalPos, target, acceleration);
            relativeDistanceBeam[beamId] = Normalize(beamTransform.localPosition.z, minBeamPositions[beamId], maxBeamPosition);

            // Moves the cable at half hook speed while the boom telescopes, shortening it on
            // extension and lengthening it on retraction.
            UpdateHookAuto(inputValue);

            // Once the beam sits on its target, the index moves to the next beam when extending or
            // the previous beam when retracting, clamped to the array, so the last beam keeps the
            // index at either end.
            if (Mathf.Approximately(beamTransform.localPosition.z, targetZ))
                beamId = Mathf.Clamp(beamId + (isIncreasing ? 1 : -1), 0, craneDescriptor.Beams.Length - 1);
        }
    }
    /// <summary>
    /// Rotation is refused while braked or while the elbow is within minCraneLiftToRotate degrees
    /// of level. Releasing the input after movement, or being overload-blocked, switches to the
    /// coast-down instead.
    /// </summary>
    public void UpdateCraneRotation(float inputValue)
    {
        CraneRotationInput = inputValue;

        if (!initialized) return;
        if (!engine.IsWorking()) return;
        if (brake) return;

        float currentAngle = craneDescriptor.Elbow.localEulerAngles.x;
        if (currentAngle > 180f)
        {
            currentAngle -= 360f;
        }

        if (Mathf.Abs(currentAngle) < Mathf.Abs(minCraneLiftToRotate)) return;

        if ((inputValue == 0 && lastValue != 0) || blockInput)
        {
            DeselerateCraneRotation();
            return;
        }

        lastValue = inputValue;
        time = 0;
        // Yaw is sampled before rotating, so IsCraneRotationMoving measures the turn made by this
        // call.
        _lastRotationY = craneDescriptor.Body.eulerAngles.y;

        float turnAcceleration = craneRotationAcceleration * inputValue;
        Vector3 rotation = new Vector3(0, turnAcceleration, 0);
        // The turn per call is craneRotationAcceleration × input × currentModifier degrees and is
        // not scaled by frame time.
        craneDescriptor.Body.Rotate(rotation * currentModifier, Space.Self);

        // An empty hook gets a world X push opposite in sign to the input, with the configured
        // ForceMode.
        if (hookController.CurrentLoad <= 0)
            hook.AddForce(new Vector3(-inputValue * addHorizontalForce, 0, 0), forceMode);

        _isRotating = IsCraneRotationMoving();
    }
    /// <summary>
    /// Each call adds frame time and rotates by Lerp(lastValue, 0, time/10) ×
    /// craneRotationAcceleration, without the speed modifier. For lastValue 1 at time 0.5 the
    /// factor is 0.95; at time 1 it is 0.9, after which lastValue and time are cleared and coasting
    /// stops.
    /// </summary>
    private void DeselerateCraneRotation()
    {
        time += Time.deltaTime;
        float initialValue = lastValue;
        float finalValue = 0;
        float turnAcceleration = Mathf.Lerp(initialValue, finalValue, time / 10) * craneRotationAcceleration;
        Vector3 rotation = new Vector3(0, turnAcceleration, 0);
        craneDescriptor.Body.Rotate(rotation, Space.Self);

        if (time >= 1)
        {
            lastValue = 0;
            time = 0;
        }
    }
    /// <summary>
    /// Negative input pays out cable, only with the same clearance used for lifting; positive input
    /// winds it in unless blocked, and sets the limit switch once the cable is at 0. Each call
    /// moves hookSpeed × commonSpeedBias × currentModifier, e.g. 0.01 × 1 × 1.5 = 0.015,
    /// independent of frame time.
    /// </summary>
    public void UpdateHook(float inputValue)
    {
        CraneHookLiftInput = inputValue;

        if (!initialized) return;
        if (!engine.IsWorking()) return;

        // SoftJointLimit is a struct, so the copy is edited and then assigned back to the joint.
        var limit = hook_joint.linearLimit;
        if (inputValue < 0 || inputValue > 0)
        {
            if (inputValue < 0)
            {
                bool hookAvailabilityIsUp = (CurrentLoad == 0) && (Mathf.Abs(liftingHeight) > hookThreshold);
                bool hookAvailabilityIsDown = CurrentLoad != 0 && Mathf.Abs(CargoHeight) > cargoThreshold;

                if (hookAvailabilityIsUp || hookAvailabilityIsDown)
                {
                    hookDistance += hookSpeed * commonSpeedBias * currentModifier;
                    _limitSwitch = false;
                }
            }
            if (inputValue > 0)
            {
                if (!blockInput)
                {
                    if (hookDistance > 0)
                    {
                        hookDistance -= hookSpeed * commonSpeedBias * currentModifier;
                        _limitSwitch = false;
                    }
                    else _limitSwitch = true;
                }
            }
            hookDistance = Mathf.Clamp(hookDistance, minCableDistance, maxCableDistance);
            hookHeightNormalized = Normalize(hookDistance, minCableDistance, maxCableDistance);
            limit.limit = hookDistance;
            hook_joint.linearLimit = limit;
        }
    }
    /// <summary>
    /// Cable change driven by beam motion at half of UpdateHook's step. Paying out happens only
    /// while the hook is at least 0.3 above world zero.
    /// </summary>
    private void UpdateHookAuto(float value)
    {
        var limit = hook_joint.linearLimit;

        if (value < 0 && hook.transform.position.y >= 0.3f)
            hookDistance += hookSpeed / 2 * commonSpeedBias * currentModifier;

        if (value > 0 && hookDistance >= 0)
            hookDistance -= hookSpeed / 2 * commonSpeedBias * currentModifier;


        hookDistance = Mathf.Clamp(hookDistance, minCableDistance, maxCableDistance);
        hookHeightNormalized = Normalize(hookDistance, minCableDistance, maxCableDistance);
        limit.limit = hookDistance;
        hook_joint.linearLimit = limit;
    }
    /// <summary>
    /// Only an input of exactly 1 engages the brake; any other value releases it.
    /// </summary>
    public void UpdateBrake(float inputValue)
    {
        if (!initialized) return;
        if (!engine.IsWorking()) return;

        brake = inputValue == 1;
    }
    /// <summary>
    /// Moving means a non-zero input, an elbow angle not exactly at either limit, and the same sign
    /// as the previous read. The read stores the input, so the result depends on how often the
    /// property is polled, and Mathf.Sign treats 0 as positive.
    /// </summary>
    private bool IsCraneLiftMoving()
    {
        bool inputFlag = CraneBoomLiftInput != 0;
        bool isMax = craneDescriptor.Elbow.localEulerAngles.x == maxElbowRotation || craneDescriptor.Elbow.localEulerAngles.x == minElbowRotation;
        bool signEqual = Mathf.Sign(CraneBoomLiftInput) == Mathf.Sign(_lastLiftInput);
        _lastLiftInput = CraneBoomLiftInput;
        return inputFlag && !isMax && signEqual;
    }
    /// <summary>
    /// Same pattern as IsCraneLiftMoving, using the exposed length against minLength and maxLength.
    /// </summary>
    private bool IsCraneBeamsMoving()
    {
        bool inputFlag = CraneBoomTelescopicInput != 0;
        bool isMax = craneDescriptor.DistanceExposed == maxLength || craneDescriptor.DistanceExposed == minLength;
        bool signEqual = Mathf.Sign(CraneBoomTelescopicInput) == Mathf.Sign(_lastExtendInput);
        _lastExtendInput = CraneBoomTelescopicInput;

        return inputFlag && !isMax && signEqual;
    }
    /// <summary>
    /// Same pattern as IsCraneLiftMoving, using the cable length against its clamp bounds.
    /// </summary>
    private bool IsCraneHookMoving()
    {
        bool inputFlag = CraneHookLiftInput != 0;
        bool isMax = hookDistance == maxCableDistance || hookDistance == minCableDistance;
        bool signEqual = Mathf.Sign(CraneHookLiftInput) == Mathf.Sign(_lastHookInput);
        _lastHookInput = CraneHookLiftInput;

        return inputFlag && !isMax && signEqual;
    }
    private bool IsCraneRotationMoving()
    {
        float currentRotationY = craneDescriptor.Body.eulerAngles.y;

        return Mathf.Abs(_lastRotationY - currentRotationY) > craneRotationThreshold;
    }
    /// <summary>
    /// Throttle 0..1 maps to minModifier..maxModifier; with the defaults, throttle 0.5 gives 1.25.
    /// RabbitMode forces the maximum.
    /// </summary>
    private void CalculateSpeedModifier()
    {
        if (!engine.RabbitMode)
            currentModifier = Scale(engine.Throttle, 0.0f, 1f, minModifier, maxModifier);
        else
            currentModifier = maxModifier;
    }
    /// <summary>
    /// Horizontal distance only: both points are flattened to y = 0 before measuring.
    /// </summary>
    private void CalculateRadio()
    {
        Vector3 position1 = new Vector3(craneDescriptor.RadioPivot.position.x, 0, craneDescriptor.RadioPivot.position.z);
        Vector3 position2 = new Vector3(hook.transform.position.x, 0, hook.transform.position.z);
        craneDescriptor.Radio = Scale(Vector3.Distance(position1, position2), minRadio, maxRadio, minScaledRadio, maxScaledRadio);
    }
    /// <summary>
    /// BoomHeight keeps its previous value when the ray hits nothing in allowedHeightLayers.
    /// </summary>
    private void CalculateBoomHeight()
    {
        if (Physics.Raycast(new Ray(craneDescriptor.RayBoomPivot.position, Vector3.down), out RaycastHit _hit, float.PositiveInfinity, allowedHeightLayers))
        {
            craneDescriptor.BoomHeight = _hit.distance;
        }
    }
    /// <summary>
    /// If the first hit below RayPivot is tagged Player, a second ray starts 0.1 below that hit to
    /// reach what lies beneath it. liftingHeight is then the full pivot-to-ground distance;
    /// otherwise it is the first hit distance, and nothing changes on a miss.
    /// </summary>
    private void CalculateElevation()
    {
        if (Physics.Raycast(new Ray(craneDescriptor.RayPivot.position, Vector3.down), out RaycastHit antenna, float.PositiveInfinity, allowedLayers))
        {
            if (antenna.collider.gameObject.tag == Tags.Player)
            {
                if (Physics.Raycast(new Ray(antenna.point - new Vector3(0, 0.1f, 0), Vector3.down), out RaycastHit ground, float.PositiveInfinity, allowedLayers))
                {
                    liftingHeight = Vector3.Distance(craneDescriptor.RayPivot.position, ground.point);
                }
            }
            else
            {
                liftingHeight = antenna.distance;
            }
        }
    }
    /// <summary>
    /// The force points along the wind velocity with size speed² × windMod; for example, wind of 4
    /// with windMod 0.5 gives 8. It is applied at the hook's world centre of mass.
    /// </summary>
    private void CalculateWind()
    {
        if (disableWind)
            return;

        Vector3 hookLocalZeroPosition = hook.transform.TransformVector(Vector3.zero);
        Vector3 massCenter = hook.worldCenterOfMass + hookLocalZeroPosition;

        Vector3 craneWind = dragForceManager.FinalVelocity;
        float craneWindMagnitude = craneWind.sqrMagnitude;
        Vector3 forceFallDown = (craneWind.normalized * craneWindMagnitude) * windMod;

        hook.AddForceAtPosition(forceFallDown, massCenter, forceMode);

    }
    /// <summary>
    /// Returns 0..1 clamped; e.g. (7, 5, 9) gives 0.5.
    /// </summary>
    public float Normalize(float valor, float min, float max)
    {
        return (Mathf.Clamp01((valor - min) / (max - min)));
    }
    /// <summary>
    /// Linear remap without clamping, so inputs outside min..max extrapolate past the new range.
    /// </summary>
    public float Scale(float valor, float min, float max, float nuevoMin, float nuevoMax)
    {
        return nuevoMin + (valor - min) / (max - min) * (nuevoMax - nuevoMin);
    }
    public void CalculateCableDistance()
    {
        totalDistance = hookDistance + craneDescriptor.DistanceExposed;
    }
    [ContextMenu("00_Reset Cargo")]
    private void ForceCargoRelease()
    {
        hookController.ForceReleaseCargo();
    }
    /// <summary>
    /// The hook is made kinematic and its velocities zeroed while it is teleported, and
    /// SyncTransforms pushes the moved transform into physics before it turns dynamic again.
    /// hookDistance is set to the captured joint limit so later winding starts from that length.
    /// </summary>
    [ContextMenu("01_Reset Hook")]
    private void HookReset()
    {
        hook.isKinematic = true;
        hook.transform.localPosition = hookPosition;
        hook.transform.localRotation = hookRotation;
        hook_joint.autoConfigureConnectedAnchor = true;
        hook_joint.anchor = originalAnchor;
        hook_joint.connectedAnchor = originalConnectedAnchor;
        var limit = hook_joint.linearLimit;
        limit.limit = originalLinearLimit;
        hook_joint.linearLimit = limit;
        hookDistance = originalLinearLimit;
        hook_joint.targetPosition = originalTargetPosition;
        hook.velocity = Vector3.zero;
        hook.angularVelocity = Vector3.zero;
        Physics.SyncTransforms();
        hook.isKinematic = false;
        hook_joint.autoConfigureConnectedAnchor = false;
        hook_joint.connectedAnchor = originalConnectedAnchor;
    }
    /// <summary>
    /// Snaps every beam to its retracted position, which normalizes to 0, and restarts telescoping
    /// at the first beam.
    /// </summary>
    [ContextMenu("02_Reset Beams")]
    private void BeamsReset()
    {
        for (int i = 0; i < craneDescriptor.Beams.Length; i++)
        {
            var beam = craneDescriptor.Beams[i];

            float targetZ = minBeamPositions[i];
            Vector3 currentLocalPos = beam.localPosition;
            Vector3 target = new Vector3(currentLocalPos.x, currentLocalPos.y, targetZ);
            beam.localPosition = target;
            relativeDistanceBeam[i] = Normalize(targetZ, minBeamPositions[i], maxBeamPosition);
        }

        beamId = 0;
    }
    /// <summary>
    /// Also clears the coast-down state so no leftover deceleration turns the restored body.
    /// </summary>
    [ContextMenu("03_Reset Crane Rotation")]
    private void CraneRotationReset()
    {
        craneDescriptor.Body.localRotation = initialCraneRotation;
        _lastRotationY = initialCraneRotation.eulerAngles.y;
        lastValue = 0;
        time = 0;
        _isRotating = false;
    }
    [ContextMenu("04_Reset Crane Lift")]
    private void CraneLiftReset()
    {
        hook.isKinematic = true;
        craneDescriptor.Elbow.localEulerAngles = initialElbowAngle;
        boomAngleNormalized = 0;
        hook.isKinematic = false;
    }
}
