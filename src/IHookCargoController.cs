/*
 * The hook's view of its cargo: load readings against the limit, the hooked cargo's id and height,
 * two actions, and events for hooking, release attempts and release.
 */
using System;

public interface IHookCargoController
{
    float MaxLoad { get; }
    float CurrentLoad { get; }
    float CurrentLoadPercent { get; }
    bool CurrentLoadOverload { get; }
    bool CurrentLoadCriticalOverload { get; }
    int CurrentCargoID { get; }
    float CargoHeight { get; }
    event Action<bool> OnCargoReleaseAttempt;
    event Action OnCargoRelease;
    event Action<CraneCargoDescriptor> OnCargoHooked;

    void HookControl();
    void ForceReleaseCargo();
}
