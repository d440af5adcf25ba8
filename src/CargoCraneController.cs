/*
 * Gives each cargo box its side of the crane interaction. Every Update it casts a ray down from
 * the centre of its underside against groundLayers and stores the distance in its descriptor's
 * Height. The public methods swap its trigger's material, attach it to a hook or detach it, and
 * test whether it lies wholly in the download zone. All of them rely on the references Awake
 * caches.
 */
using UnityEngine;

public class CargoCraneController : MonoBehaviour
{
    [SerializeField] private CraneCargoDescriptor craneCargoDescriptor;
    [SerializeField] private Material contactMat;
    [SerializeField] private Material defaultMat;
    [SerializeField] private Collider downloadZone;
    [SerializeField] private LayerMask groundLayers;

    private Rigidbody body;
    private Collider cargoCollider;
    private Renderer triggerRenderer;
    private bool hooked;

    public CraneCargoDescriptor CraneCargoDescriptor => craneCargoDescriptor;

    private void Awake()
    {
        body = GetComponent<Rigidbody>();
        cargoCollider = GetComponent<Collider>();
        triggerRenderer = GetComponentInChildren<Renderer>();
    }
    private void Update()
    {
        Bounds bounds = cargoCollider.bounds;
        Vector3 underside = bounds.center - new Vector3(0, bounds.extents.y, 0);
        // Height keeps its last value when the ray hits nothing.
        if (Physics.Raycast(new Ray(underside, Vector3.down), out RaycastHit below, float.PositiveInfinity, groundLayers))
        {
            craneCargoDescriptor.Height = below.distance;
        }
    }
    public void SetTriggerContactMat()
    {
        triggerRenderer.material = contactMat;
    }
    public void SetTriggerDefaultMat()
    {
        triggerRenderer.material = defaultMat;
    }
    public void CollectCargo(Transform hook)
    {
        // Made kinematic so physics leaves it alone while it rides on the hook; SetParent keeps
        // its world position.
        body.isKinematic = true;
        transform.SetParent(hook);
        hooked = true;
    }
    public bool IsHooked()
    {
        return hooked;
    }
    public void ReleaseCargo()
    {
        transform.SetParent(null);
        body.isKinematic = false;
        hooked = false;
    }
    public bool IsCargoCompletelyInsideDownloadZone()
    {
        Bounds zone = downloadZone.bounds;
        Bounds cargo = cargoCollider.bounds;
        // For axis-aligned boxes, both corners inside means the whole box is inside. A 1 m cargo
        // centred at (0, 0.5, 20) spans (-0.5, 0, 19.5) to (0.5, 1, 20.5), which lies within the
        // zone.
        return zone.Contains(cargo.min) && zone.Contains(cargo.max);
    }
}
