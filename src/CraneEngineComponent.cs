/*
 * A minimal engine: StartEngine and StopEngine flip the flag that IsWorking returns. Throttle and
 * RabbitMode are stored as given, with no range check.
 */
using VehicleDynamics.ComponentBasedModel;

public class CraneEngineComponent : BaseVehicleComponent, ICraneEngineComponent
{
    private bool working;

    public float Throttle { get; set; }
    public bool RabbitMode { get; set; }

    public bool IsWorking()
    {
        return working;
    }
    public void StartEngine()
    {
        working = true;
    }
    public void StopEngine()
    {
        working = false;
    }
}
