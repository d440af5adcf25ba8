/*
 * Adds start, stop and a rabbit-mode flag to the engine's throttle and running check.
 */
using VehicleDynamics;

public interface ICraneEngineComponent : IEngine
{
    bool RabbitMode { get; set; }

    void StartEngine();
    void StopEngine();
}
