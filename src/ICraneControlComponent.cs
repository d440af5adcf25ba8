/// <summary>
/// The crane control as the vehicle exposes it: read-only readings of the boom, hook, cable, load,
/// cargo and limit switch, plus one method per control axis and the brake, each taking a single
/// input value. CraneScene.Frames calls the four axis methods every frame before the physics step,
/// and Program calls UpdateBrake directly.
/// </summary>
public interface ICraneControlComponent
{
    bool IsCraneLiftActive { get; }
    bool IsCraneBeamsActive { get; }
    bool IsCraneRotationActive { get; }
    bool IsHookActive { get; }
    bool CurrentLoadOverload { get; }
    bool CurrentLoadCriticalOverload { get; }
    float CurrentLoad { get; }
    float LoadRadio { get; }
    float BoomLength { get; }
    float BoomHeight { get; }
    float HookHeight { get; }
    float WindedCable { get; }
    float CurrentLoadPercent { get; }
    float BoomAngleNormalized { get; }
    float MaxLoad { get; }
    bool CraneLimitSwitch { get; }
    int CargoID { get; }
    float CargoHeight { get; }

    void UpdateCraneLift(float inputValue);
    void UpdateBeams(float inputValue);
    void UpdateCraneRotation(float inputValue);
    void UpdateHook(float inputValue);
    void UpdateBrake(float inputValue);
}
