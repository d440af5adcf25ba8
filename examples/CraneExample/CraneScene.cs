/*
 * Builds a complete crane level in code and runs it without the editor. The constructor lays out
 * the level, the crane hierarchy and two cargo boxes, and fills their private fields through
 * Serialize. It then injects every MonoBehaviour from a DiContainer whose one binding is the wind
 * service, and runs Awake, Start and one frame. Frames advances the simulation with one set of
 * control inputs and leaves a text summary of the crane's readings in ReadOuts.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using DiffCollision.ObiRope;
using SimuZen.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

// Unity's part: builds the crane as its prefab would and the level around it, sets the serialized fields as Unity's
// serializer would, injects the scene as Zenject's scene context would, calls Awake and Start, and runs the frames.
public class CraneScene
{
    /// <summary>
    /// Layer 2 is Unity's built-in Ignore Raycast layer, so the triggers and the download zone on
    /// it stay outside the ground and cargo masks.
    /// </summary>
    private const int IgnoreRaycastLayer = 2;
    /// <summary>
    /// These layers give the masks used below: ground alone is 1 &lt;&lt; 8 = 256, and ground plus
    /// cargo is 256 + 512 = 768.
    /// </summary>
    private const int GroundLayer = 8;
    private const int CargoLayer = 9;

    private readonly Scene scene = SceneManager.CreateScene("Crane");
    private readonly Material defaultMat = new Material { name = "default" };
    private readonly Material contactMat = new Material { name = "contact" };
    /// <summary>
    /// Set in the constructor before either cargo is built, because Cargo serializes it into each
    /// CargoCraneController.
    /// </summary>
    private readonly Collider downloadZone;

    public CraneScene()
    {
        // GameObjects add themselves to the active scene when they are constructed, so this scene
        // must be active before the first Create for the objects to belong to it.
        SceneManager.SetActiveScene(scene);
        // A 1 m slab centred at y -0.5, so its top face is at y 0, where the cargo boxes rest.
        Box(Create("Ground", null, new Vector3(0, -0.5f, 0), GroundLayer), new Vector3(200, 1, 200), false);
        DragForceManager wind = Create("Wind", null, Vector3.zero, 0).AddComponent<DragForceManager>();
        Serialize(wind, ("windDirection", new Vector3(1, 0, 0)), ("windSpeed", 5f));
        // A 4 × 20 × 4 trigger spanning x -2 to 2, y 0 to 20 and z 18 to 22.
        // IsCargoCompletelyInsideDownloadZone needs both corners of a cargo's bounds inside this
        // span.
        downloadZone = Box(Create("DownloadZone", null, new Vector3(0, 10, 20), IgnoreRaycastLayer), new Vector3(4, 20, 4), true);

        GameObject crane = Create("Crane", null, Vector3.zero, 0);
        // Offsets add up down the chain. The body is at y 2 and the elbow 13 higher at y 15. Each
        // beam then sits 2 m further along z, so before any movement the third beam is at (0, 15,
        // 6) and the hook hangs 5 m below it at (0, 10, 6), over LightCargo.
        Body = Create("Body", crane.transform, new Vector3(0, 2, 0), 0).transform;
        Transform elbow = Create("Elbow", Body, new Vector3(0, 13, 0), 0).transform;
        Beams = new Transform[3];
        for (int i = 0; i < Beams.Length; i++)
        {
            Beams[i] = Create("Beam" + (i + 1), i == 0 ? elbow : Beams[i - 1], new Vector3(0, 0, 2), 0).transform;
        }
        GameObject hook = Create("Hook", Beams[2], new Vector3(0, -5, 0), 0);
        Hook = hook.AddComponent<Rigidbody>();
        Hook.mass = 50;
        hook.AddComponent<ConfigurableJoint>().linearLimit = new SoftJointLimit { limit = 5 };
        Transform rayPivot = Create("RayPivot", hook.transform, new Vector3(0, -0.25f, 0), 0).transform;
        // A 0.6 m trigger cube centred on the hook, carrying a HookTriggerRelay. On the Ignore
        // Raycast layer it is left out of rays masked to ground and cargo.
        Box(Create("Trigger", hook.transform, Vector3.zero, IgnoreRaycastLayer), new Vector3(0.6f, 0.6f, 0.6f), true).gameObject.AddComponent<HookTriggerRelay>();

        // There are five rows, one per radius value in order, and each row holds three max
        // weights, one per length value. Radius 10 with length 20 reads row 2, column 2, which is
        // 12.
        LoadLimitsTableScriptableObject chart = new LoadLimitsTableScriptableObject
        {
            radiusValues = new List<float> { 5, 10, 15, 20, 25 },
            lengthValues = new List<float> { 10, 20, 30 },
            rows = new List<Row>
            {
                new Row { maxWeights = new List<float> { 20, 16, 12 } },
                new Row { maxWeights = new List<float> { 14, 12, 10 } },
                new Row { maxWeights = new List<float> { 9, 8, 7 } },
                new Row { maxWeights = new List<float> { 5, 4.5f, 4 } },
                new Row { maxWeights = new List<float> { 3, 3, 2.5f } }
            }
        };
        CraneDescriptor descriptor = new CraneDescriptor();
        Serialize(descriptor, ("elbow", elbow), ("body", Body), ("hook", hook.transform), ("radioPivot", Body), ("rayPivot", rayPivot),
            ("rayBoomPivot", Beams[2]), ("beams", Beams), ("hookWeight", 300f), ("loadLimitsTable", chart));
        CraneControlComponent control = crane.AddComponent<CraneControlComponent>();
        // The length range 10 to 30 spans the chart's length values. The masks need explicit
        // LayerMask casts because FieldInfo.SetValue applies no user-defined conversion from int.
        Serialize(control, ("elbowRotationAcceleration", 50f), ("maxElbowRotation", 0f), ("minElbowRotation", -75f),
            ("beamAcceleration", 5f), ("maxBeamPosition", 8f), ("minLength", 10f), ("maxLength", 30f), ("craneRotationAcceleration", 1f),
            ("hookSpeed", 0.125f), ("commonSpeedBias", 1f), ("maxCableDistance", 14f), ("currentModifier", 1f), ("windMod", 2f),
            ("allowedLayers", (LayerMask)((1 << GroundLayer) | (1 << CargoLayer))), ("allowedHeightLayers", (LayerMask)(1 << GroundLayer)));
        Vehicle = crane.AddComponent<CraneVehicle>();
        Serialize(Vehicle, ("craneDescriptor", descriptor), ("engine", crane.AddComponent<CraneEngineComponent>()),
            ("hookCargoController", crane.AddComponent<HookCargoController>()), ("craneControl", control));

        // Both boxes are 1 m tall and centred at y 0.5, so their undersides rest on the ground.
        // The light one starts under the hook at z 6, and the heavy one is 6 m further out.
        LightCargo = Cargo("LightCargo", 1, 1000, new Vector3(0, 0.5f, 6), new Vector3(1, 1, 1));
        HeavyCargo = Cargo("HeavyCargo", 2, 12000, new Vector3(0, 0.5f, 12), new Vector3(2, 1, 2));

        DiContainer container = new DiContainer();
        container.BindInstance<IPhysicEnvironmentService>(new PhysicEnvironmentService(wind));
        // Every MonoBehaviour under every root, children included, is injected before the Awake
        // and Start broadcasts, so injected members are set when those methods run.
        foreach (GameObject root in scene.GetRootGameObjects())
        {
            foreach (MonoBehaviour behaviour in root.GetComponentsInChildren<MonoBehaviour>())
            {
                container.Inject(behaviour);
            }
        }
        Broadcast("Awake");
        Broadcast("Start");
        // One frame with no input fills ReadOuts, which Program prints straight after
        // construction.
        Frames(1);
    }

    public CraneVehicle Vehicle { get; }
    public Transform Body { get; }
    public Transform[] Beams { get; }
    public Rigidbody Hook { get; }
    public CargoCraneController LightCargo { get; }
    public CargoCraneController HeavyCargo { get; }
    public string ReadOuts { get; private set; }

    /// <summary>
    /// Looks up non-public instance fields on the target's own runtime type. A field name that is
    /// public, misspelt or private to a base class makes GetField return null, and the call then
    /// throws a NullReferenceException.
    /// </summary>
    public static void Serialize(object target, params (string Field, object Value)[] fields)
    {
        foreach ((string field, object value) in fields)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }

    public static string MaterialOf(CargoCraneController cargo) => cargo.GetComponentInChildren<Renderer>().material.name;

    // Each frame: the vehicle's input, the physics step, FixedUpdate, Update, and the read-outs.
    public void Frames(int count, float lift = 0, float extend = 0, float rotate = 0, float hook = 0)
    {
        ICraneControlComponent crane = Vehicle.CraneControl;
        for (int frame = 0; frame < count; frame++)
        {
            // The same inputs go in every frame, so a value is held for the whole count. A count
            // of zero or less runs nothing and leaves ReadOuts as it was.
            crane.UpdateCraneLift(lift);
            crane.UpdateBeams(extend);
            crane.UpdateCraneRotation(rotate);
            crane.UpdateHook(hook);
            Physics.Simulate(Time.fixedDeltaTime);
            Broadcast("FixedUpdate");
            Broadcast("Update");
            ReadOuts = string.Format(CultureInfo.InvariantCulture,
                "boom angle {0:F2}, boom length {1:F2} m, radius {2:F2} m, boom height {3:F2} m, hook height {4:F2} m, cable {5:F2} m, body {6:F1} deg\n" +
                "load {7:F0} kg, max load {8:F0} kg, load {9:F1} %, overload {10}, critical overload {11}, limit switch {12}, cargo {13} at {14:F2} m\n" +
                "active: lift {15}, beams {16}, rotation {17}, hook {18}; trigger material: light cargo {19}, heavy cargo {20}",
                crane.BoomAngleNormalized, crane.BoomLength, crane.LoadRadio, crane.BoomHeight, crane.HookHeight, crane.WindedCable, Body.localEulerAngles.y,
                crane.CurrentLoad, crane.MaxLoad, crane.CurrentLoadPercent, crane.CurrentLoadOverload, crane.CurrentLoadCriticalOverload, crane.CraneLimitSwitch,
                crane.CargoID, crane.CargoHeight, crane.IsCraneLiftActive, crane.IsCraneBeamsActive, crane.IsCraneRotationActive, crane.IsHookActive,
                MaterialOf(LightCargo), MaterialOf(HeavyCargo));
        }
    }

    private void Broadcast(string message)
    {
        foreach (GameObject root in scene.GetRootGameObjects())
        {
            root.BroadcastMessage(message);
        }
    }

    private static GameObject Create(string name, Transform parent, Vector3 localPosition, int layer)
    {
        GameObject gameObject = new GameObject(name) { layer = layer };
        gameObject.transform.SetParent(parent, false);
        gameObject.transform.localPosition = localPosition;
        return gameObject;
    }

    private static BoxCollider Box(GameObject gameObject, Vector3 size, bool isTrigger)
    {
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    private CargoCraneController Cargo(string name, int id, float weight, Vector3 position, Vector3 size)
    {
        GameObject cargo = Create(name, null, position, CargoLayer);
        Box(cargo, size, false);
        cargo.AddComponent<Rigidbody>();
        Serialize(cargo.AddComponent<MultiTag>(), ("tags", new[] { Tags.CraneLoadable }));
        // The trigger is raised 0.3 m and made 0.6 m taller, which keeps its bottom flush with the
        // cargo's. A 1 m box centred at 0.5 spans 0 to 1, and its 1.6 m trigger centred at 0.8
        // spans 0 to 1.6.
        GameObject trigger = Create("Trigger", cargo.transform, new Vector3(0, 0.3f, 0), IgnoreRaycastLayer);
        Box(trigger, size + new Vector3(0.2f, 0.6f, 0.2f), true);
        trigger.AddComponent<Renderer>().material = defaultMat;
        CraneCargoDescriptor descriptor = new CraneCargoDescriptor();
        Serialize(descriptor, ("id", id), ("weight", weight));
        CargoCraneController controller = cargo.AddComponent<CargoCraneController>();
        // groundLayers includes the cargo layer, so a box stacked on another measures its height
        // to the box beneath it.
        Serialize(controller, ("craneCargoDescriptor", descriptor), ("contactMat", contactMat), ("defaultMat", defaultMat),
            ("downloadZone", downloadZone), ("groundLayers", (LayerMask)((1 << GroundLayer) | (1 << CargoLayer))));
        return controller;
    }
}
