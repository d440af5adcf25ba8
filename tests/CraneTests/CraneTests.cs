/*
 * Crane tests build a scene, optionally start the engine, and step frames with lift, extend,
 * rotate and hook inputs. They then compare the crane's read-outs and the transforms of the beams,
 * body and hook rigidbody with values reached at known per-frame rates. Spawn resets cargo, cable,
 * boom and slewing. Throttle and rabbit mode raise the rates, and limit switches stop movement at
 * the ends of travel. Wind pushes the hook in each physics step.
 */
using Xunit;

public class CraneTests
{
    /// <summary>
    /// Shared by the cargo tests as well, so every scene it returns already has the engine running.
    /// </summary>
    public static CraneScene Started()
    {
        CraneScene scene = new CraneScene();
        scene.Vehicle.Engine.StartEngine();
        return scene;
    }

    [Fact]
    public void SpawnReleasesTheCargoAndPutsHookBeamsSlewingAndBoomBack()
    {
        CraneScene scene = Started();
        ICraneControlComponent crane = scene.Vehicle.CraneControl;
        scene.Frames(66, hook: -1);
        scene.Vehicle.HookController.HookControl();
        scene.Frames(10, lift: 1);
        scene.Frames(20, hook: 1);
        scene.Frames(20, extend: 1);
        scene.Frames(10, rotate: 1);

        scene.Vehicle.Spawn();
        scene.Frames(1);

        Assert.False(scene.LightCargo.IsHooked());
        // Spawn returns the crane to its starting state: no load, 5 units of cable, boom length 10
        // and the first beam at z = 2.
        Assert.Equal((0f, 5f, 10f, 2f), (crane.CurrentLoad, crane.WindedCable, crane.BoomLength, scene.Beams[0].localPosition.z));
        Assert.Equal((0f, 0f), (crane.BoomAngleNormalized, scene.Body.localEulerAngles.y));
    }

    [Fact]
    public void NothingMovesWithTheEngineOffAndThrottleOrRabbitModeSpeedTheCraneUp()
    {
        CraneScene scene = new CraneScene();
        ICraneControlComponent crane = scene.Vehicle.CraneControl;
        ICraneEngineComponent engine = scene.Vehicle.Engine;
        scene.Frames(10, lift: 1, extend: 1, rotate: 1, hook: -1);
        // With the engine off, every input is ignored and the starting values stay as they are.
        Assert.Equal((0f, 10f, 5f), (crane.BoomAngleNormalized, crane.BoomLength, crane.WindedCable));

        engine.StartEngine();
        scene.Frames(4, hook: -1);
        // At idle the cable pays out 0.125 per frame: 5 + 4 × 0.125 = 5.5.
        Assert.Equal(5.5f, crane.WindedCable);
        engine.Throttle = 1;
        scene.Frames(1);
        scene.Frames(4, hook: -1);
        // With full throttle the rate is 0.1875 per frame, so four frames add 0.75 to reach 6.25.
        Assert.Equal(6.25f, crane.WindedCable);
        engine.Throttle = 0;
        engine.RabbitMode = true;
        scene.Frames(1);
        scene.Frames(4, hook: -1);
        // Rabbit mode with zero throttle gives the same 0.1875 per frame: 6.25 + 0.75 = 7.
        Assert.Equal(7f, crane.WindedCable);
        engine.StopEngine();
        scene.Frames(4, hook: -1);
        Assert.Equal(7f, crane.WindedCable);
    }

    [Fact]
    public void BoomLiftMovesTheElbowWithinItsLimitsAndBoomAngleFollows()
    {
        CraneScene scene = Started();
        ICraneControlComponent crane = scene.Vehicle.CraneControl;
        scene.Frames(15, lift: 1);
        // The boom angle rises 0.2 in 15 frames, so the full range takes 75 frames, and 100 frames
        // in either direction saturate at 1 or 0.
        Assert.Equal(0.2f, crane.BoomAngleNormalized, 3);
        scene.Frames(100, lift: 1);
        Assert.Equal(1f, crane.BoomAngleNormalized, 3);
        scene.Frames(100, lift: -1);
        Assert.Equal(0f, crane.BoomAngleNormalized, 3);
    }

    [Fact]
    public void BeamsRunOutOneAfterAnotherWindingTheHookUntilTheLimitSwitchStopsThem()
    {
        CraneScene scene = Started();
        ICraneControlComponent crane = scene.Vehicle.CraneControl;
        scene.Frames(30, extend: 1);
        Assert.Equal(5f, scene.Beams[0].localPosition.z, 3);
        Assert.Equal(2f, scene.Beams[1].localPosition.z);
        Assert.Equal(13.33f, crane.BoomLength, 2);
        // During the first 30 frames only the first beam moves, from 2 to 5 at 0.1 per frame,
        // while the winded cable falls from 5 to 3.125 at 0.0625 per frame.
        Assert.Equal(3.125f, crane.WindedCable);

        scene.Frames(40, extend: 1);
        Assert.Equal(8f, scene.Beams[0].localPosition.z, 3);
        // The second beam starts moving only once the first reaches its end at z = 8.
        Assert.True(scene.Beams[1].localPosition.z > 2);

        scene.Frames(20, extend: 1);
        float length = crane.BoomLength;
        scene.Frames(5, extend: 1);
        Assert.True(crane.CraneLimitSwitch);
        // At full extension the limit switch trips and further extend input no longer changes the
        // boom length.
        Assert.Equal(length, crane.BoomLength);

        scene.Frames(10, extend: -1);
        Assert.False(crane.CraneLimitSwitch);
        // Retracting clears the limit switch, and the cable has kept winding in, down to 0.625.
        Assert.Equal(0.625f, crane.WindedCable);
    }

    [Fact]
    public void BodyTurnsOnlyWithTheBoomRaisedAndTheBrakeOffEasesOffAndPushesTheEmptyHook()
    {
        CraneScene scene = Started();
        ICraneControlComponent crane = scene.Vehicle.CraneControl;
        scene.Frames(10, rotate: 1);
        Assert.Equal(0f, scene.Body.localEulerAngles.y);

        scene.Frames(10, lift: 1);
        crane.UpdateBrake(1);
        scene.Frames(10, rotate: 1);
        Assert.Equal(0f, scene.Body.localEulerAngles.y);

        crane.UpdateBrake(0);
        scene.Frames(10, rotate: 1);
        // With the boom raised and the brake off, the body slews 1 degree per frame, and the hook
        // swings the opposite way on x.
        Assert.Equal(10f, scene.Body.localEulerAngles.y, 3);
        Assert.True(crane.IsCraneRotationActive);
        Assert.True(scene.Hook.velocity.x < 0);

        scene.Frames(60);
        float eased = scene.Body.localEulerAngles.y;
        // After input stops, the body keeps turning and slows down, ending between 50 and 60
        // degrees and then holding still.
        Assert.InRange(eased, 50f, 60f);
        scene.Frames(5);
        Assert.Equal(eased, scene.Body.localEulerAngles.y);
    }

    [Fact]
    public void WinchPaysOutAndWindsInWithinItsLimitsAndTripsTheLimitSwitchAtTheTop()
    {
        CraneScene scene = Started();
        ICraneControlComponent crane = scene.Vehicle.CraneControl;
        scene.Frames(8, hook: -1);
        Assert.Equal(6f, crane.WindedCable);
        scene.Frames(100, hook: -1);
        // Paying out saturates at a maximum of 13.75 units, well short of the 18.5 that 100 more
        // frames at the idle rate would reach.
        Assert.Equal(13.75f, crane.WindedCable);

        scene.Frames(120, hook: 1);
        Assert.Equal(0f, crane.WindedCable);
        // Winding fully in reaches 0 and trips the limit switch, and a single payout frame clears
        // it again.
        Assert.True(crane.CraneLimitSwitch);
        scene.Frames(1, hook: -1);
        Assert.False(crane.CraneLimitSwitch);
    }

    [Fact]
    public void ReadOutsFollowTheCraneEachFrame()
    {
        CraneScene scene = Started();
        ICraneControlComponent crane = scene.Vehicle.CraneControl;
        Assert.Equal(5.84f, crane.LoadRadio, 2);
        // Read-outs are valid before any frame runs: boom height 15 and hook height 8.75 with 5
        // units of cable.
        Assert.Equal((15f, 8.75f, 5f), (crane.BoomHeight, crane.HookHeight, crane.WindedCable));

        scene.Frames(60, extend: 1);
        Assert.Equal(10.71f, crane.LoadRadio, 2);
        Assert.Equal(12.5f, crane.HookHeight, 3);
        Assert.True(crane.IsCraneBeamsActive);
        scene.Frames(1);
        // The beams-active flag is true only in a frame with extend input and clears on the next
        // idle frame.
        Assert.False(crane.IsCraneBeamsActive);
    }

    [Fact]
    public void WindPushesTheHookEachPhysicsStepUnlessDisabled()
    {
        CraneScene scene = new CraneScene();
        float before = scene.Hook.velocity.x;
        scene.Frames(1);
        // Even with the engine off, the wind adds 0.02 to the hook's x velocity in one frame.
        Assert.Equal(before + 0.02f, scene.Hook.velocity.x, 4);

        // Sets the serialized disableWind field, after which a frame leaves the hook's x velocity
        // unchanged.
        CraneScene.Serialize(scene.Vehicle.GetComponent<CraneControlComponent>(), ("disableWind", true));
        before = scene.Hook.velocity.x;
        scene.Frames(1);
        Assert.Equal(before, scene.Hook.velocity.x);
    }
}
