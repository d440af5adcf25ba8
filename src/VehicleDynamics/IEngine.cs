/*
 * The engine contract: a settable throttle and a running check.
 */
namespace VehicleDynamics
{
    public interface IEngine
    {
        float Throttle { get; set; }

        bool IsWorking();
    }
}
