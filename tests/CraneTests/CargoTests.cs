/*
 * Cargo tests drive a started crane scene frame by frame with stick inputs, then check what the
 * hook controller and the crane read-outs report. Each scene starts with the engine running.
 * Paying the cable out brings the hook onto the light cargo, and HookControl toggles between
 * hooking and releasing. The tests check which material the cargo's renderer shows, the hook
 * events, the load figures taken from the load chart, release only inside the download zone, and
 * the inputs that a critical overload blocks.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CargoTests
{
    /// <summary>
    /// Sixty-six frames of paying out at the idle rate of 0.125 per frame take the winded cable
    /// from 5 to 13.25, which leaves the hook touching the light cargo.
    /// </summary>
    private static CraneScene LoweredOntoLightCargo()
    {
        CraneScene scene = CraneTests.Started();
        scene.Frames(66, hook: -1);
        return scene;
    }

    [Fact]
    public void LoadableCargoAtTheHookGetsTheContactMaterialAndTheDefaultWhenTheHookLeaves()
    {
        CraneScene scene = LoweredOntoLightCargo();
        Assert.Equal("contact", CraneScene.MaterialOf(scene.LightCargo));
        scene.Frames(10, hook: 1);
        Assert.Equal("default", CraneScene.MaterialOf(scene.LightCargo));

        // Moves the heavy cargo so that paying out and then extending the boom brings the hook
        // over it.
        scene.HeavyCargo.transform.localPosition = new Vector3(0, 0.5f, 7.5f);
        scene.Frames(10, hook: -1);
        scene.Frames(10, extend: 1, hook: -1);
        scene.Vehicle.HookController.HookControl();
        Assert.Equal("contact", CraneScene.MaterialOf(scene.HeavyCargo));
        Assert.True(scene.HeavyCargo.IsHooked());
    }

    [Fact]
    public void ColliderThatIsNotATriggerOrNotLoadableIsIgnored()
    {
        CraneScene scene = CraneTests.Started();
        // The test treats the second collider among the cargo's children as its trigger and turns
        // that trigger into a solid collider, so the hook should not register the cargo.
        Collider trigger = scene.LightCargo.gameObject.GetComponentsInChildren<Collider>()[1];
        trigger.isTrigger = false;
        scene.Frames(66, hook: -1);
        Assert.Equal("default", CraneScene.MaterialOf(scene.LightCargo));

        scene.Frames(10, hook: 1);
        trigger.isTrigger = true;
        // Restores the trigger but overwrites the serialized tags with only Player, so the cargo
        // is no longer loadable and HookControl must leave it unhooked.
        CraneScene.Serialize(scene.LightCargo.GetComponent<MultiTag>(), ("tags", new[] { Tags.Player }));
        scene.Frames(10, hook: -1);
        scene.Vehicle.HookController.HookControl();
        Assert.Equal("default", CraneScene.MaterialOf(scene.LightCargo));
        Assert.False(scene.LightCargo.IsHooked());
    }

    [Fact]
    public void HookedCargoHangsFromTheHookWithItsLoadFiguresAndIsNotLoweredOnTheGround()
    {
        CraneScene scene = LoweredOntoLightCargo();
        ICraneControlComponent crane = scene.Vehicle.CraneControl;
        CraneCargoDescriptor hooked = null;
        scene.Vehicle.HookController.OnCargoHooked += cargo => hooked = cargo;
        scene.Vehicle.HookController.HookControl();
        scene.Frames(1);
        Assert.Equal(1, hooked.ID);
        Assert.Equal((1000f, 14000f, false, false, 1), (crane.CurrentLoad, crane.MaxLoad, crane.CurrentLoadOverload, crane.CurrentLoadCriticalOverload, crane.CargoID));
        // The percentage is checked against 1300 of 14000, about 9.286 percent, not against the
        // 1000 reported as CurrentLoad.
        Assert.Equal(1300f / 14000 * 100, crane.CurrentLoadPercent, 3);

        float cable = crane.WindedCable;
        scene.Frames(5, hook: -1);
        // Paying out while the hooked cargo rests on the ground leaves the winded cable unchanged.
        Assert.Equal(cable, crane.WindedCable);

        scene.Frames(8, hook: 1);
        scene.Frames(1);
        // Eight frames of winding in at 0.125 per frame lift the cargo 1 unit, and the cargo is
        // now parented to the hook.
        Assert.Equal(1f, crane.CargoHeight, 3);
        Assert.Equal(scene.Hook.transform, scene.LightCargo.transform.parent);

        ((HookCargoController)scene.Vehicle.HookController).CraneDescriptor.LoadLimitsTableScriptableObject.radiusValues.RemoveRange(2, 3);
        scene.Frames(60, extend: 1);
        Assert.Equal((0f, true, true), (crane.MaxLoad, crane.CurrentLoadOverload, crane.CurrentLoadCriticalOverload));
    }

    [Fact]
    public void CargoIsReleasedOnlyWhollyInsideTheDownloadZone()
    {
        CraneScene scene = LoweredOntoLightCargo();
        IHookCargoController hook = scene.Vehicle.HookController;
        List<bool> attempts = new List<bool>();
        int releases = 0;
        hook.OnCargoReleaseAttempt += attempts.Add;
        hook.OnCargoRelease += () => releases++;
        hook.HookControl();
        scene.Frames(20, hook: 1);
        hook.HookControl();
        Assert.True(scene.LightCargo.IsHooked());

        scene.Frames(140, extend: 1);
        hook.HookControl();
        scene.Frames(1);
        // The first HookControl hooks the cargo, the second fails outside the zone (false), and
        // the third succeeds after extending (true), so only one release event fires.
        Assert.Equal(new[] { false, true }, attempts);
        Assert.Equal(1, releases);
        Assert.False(scene.LightCargo.IsHooked());
        Assert.Equal(0f, scene.Vehicle.CraneControl.CurrentLoad);
    }

    [Fact]
    public void CriticalOverloadBlocksTheInputsThatWorsenItAndTheCargoDropsAnywhere()
    {
        CraneScene scene = CraneTests.Started();
        ICraneControlComponent crane = scene.Vehicle.CraneControl;
        scene.Frames(10, lift: 1);
        scene.Frames(60, extend: 1);
        scene.Frames(96, hook: -1);
        scene.Vehicle.HookController.HookControl();
        scene.Frames(1);
        // Lifting, extending and paying out far enough puts the hook on the heavy cargo at a
        // radius where hooking it trips both overload flags at once.
        Assert.True(crane.CurrentLoadOverload && crane.CurrentLoadCriticalOverload);

        (float, float, float) before = (crane.WindedCable, crane.BoomLength, scene.Body.localEulerAngles.y);
        scene.Frames(10, hook: 1);
        scene.Frames(10, extend: 1);
        scene.Frames(10, rotate: 1);
        // Winding in, extending and slewing would each worsen the overload, so cable, boom length
        // and body yaw all stay where they were.
        Assert.Equal(before, (crane.WindedCable, crane.BoomLength, scene.Body.localEulerAngles.y));

        scene.Vehicle.HookController.HookControl();
        // While critically overloaded, HookControl releases the cargo even though it is outside
        // the download zone.
        Assert.False(scene.HeavyCargo.IsHooked());
    }
}
