/*
 * Wires the crane's parts together at Start. The hook controller gets the descriptor first, then
 * the crane control gets the descriptor, engine and hook controller, and then Spawn runs. Spawn
 * calls OnStartSpawn on the engine and then on the control, and Program's spawn command calls it
 * again later. The parts are exposed only through their interfaces.
 */
using UnityEngine;

public class CraneVehicle : MonoBehaviour
{
    [SerializeField] private CraneDescriptor craneDescriptor;
    [SerializeField] private CraneEngineComponent engine;
    [SerializeField] private HookCargoController hookCargoController;
    [SerializeField] private CraneControlComponent craneControl;

    public ICraneControlComponent CraneControl => craneControl;
    public IHookCargoController HookController => hookCargoController;
    public ICraneEngineComponent Engine => engine;

    private void Start()
    {
        hookCargoController.Initialize(craneDescriptor);
        craneControl.Initialize(craneDescriptor, engine, hookCargoController);
        Spawn();
    }
    public void Spawn()
    {
        engine.OnStartSpawn();
        craneControl.OnStartSpawn();
    }
}
