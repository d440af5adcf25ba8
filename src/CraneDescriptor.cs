/*
 * Bundles what a crane is built from: its pivot transforms, beam chain, hook weight and
 * load-limits table, all read-only to others. It adds three settable values, Radio,
 * DistanceExposed and BoomHeight. CraneVehicle passes the same instance to both the hook
 * controller and the crane control, so both see the same settable values.
 */
using UnityEngine;

[System.Serializable]
public class CraneDescriptor
{
    [SerializeField] private Transform elbow;
    [SerializeField] private Transform body;
    [SerializeField] private Transform hook;
    [SerializeField] private Transform radioPivot;
    [SerializeField] private Transform rayPivot;
    [SerializeField] private Transform rayBoomPivot;
    [SerializeField] private Transform[] beams;
    [SerializeField] private float hookWeight;
    [SerializeField] private LoadLimitsTableScriptableObject loadLimitsTable;

    public Transform Elbow => elbow;
    public Transform Body => body;
    public Transform Hook => hook;
    public Transform RadioPivot => radioPivot;
    public Transform RayPivot => rayPivot;
    public Transform RayBoomPivot => rayBoomPivot;
    public Transform[] Beams => beams;
    public float HookWeight => hookWeight;
    public LoadLimitsTableScriptableObject LoadLimitsTableScriptableObject => loadLimitsTable;
    public float Radio { get; set; }
    public float DistanceExposed { get; set; }
    public float BoomHeight { get; set; }
}
