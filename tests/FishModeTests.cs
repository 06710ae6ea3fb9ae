/*
 * Exercises the fish's special modes through keys, mouse axes and frames: the ground flick made by
 * MouseFlickCube, super mode fed by the blue slider, the slowdown slingshot with its drawn arc,
 * and gull flight. Each test starts from NewFish, which leaves the fish grounded and still. Swipe
 * builds a flick cube for the fish and feeds it four frames of a hard leftward drag with the right
 * button held, then returns the cube for checking.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FishModeTests : FishTest
{
    /// <summary>
    /// The right button is left held after the drag; Mouse X is zeroed so later frames add no drag.
    /// </summary>
    MouseFlickCube Swipe()
    {
        var flick = Level.Flick(fish);
        Engine.Frame();
        Input.SetMouseButton(1, true);
        Input.SetAxis("Mouse X", -20);
        Frames(4);
        Input.SetAxis("Mouse X", 0);
        return flick;
    }

    [Fact]
    public void AFastLeftSwipeOnTheGroundFlicksTheFishUp()
    {
        NewFish();
        var flick = Swipe();
        Assert.True(flick.areWeFlicking);
        // Frames run until the flick ends, capped at 50 so a flick that never ends fails the next
        // assert instead of looping forever.
        for (int i = 0; i < 50 && flick.areWeFlicking; i++) Engine.Frame();
        Assert.False(flick.areWeFlicking);
        Assert.Equal(3.6f, flick.dist, 3);
        Assert.Same(flick.audioClip, flick.audioSource.played.Single());
        Assert.Equal(0.5f, flick.audioSource.volume);
        Engine.Frame();
        // The frame after the flick sets upward velocity to flick1JumpForce × dist / 2; a force of
        // 10, for example, gives 10 × 3.6 / 2 = 18.
        Assert.Equal(flick.flick1JumpForce * 3.6f / 2, rb.velocity.y, 3);
        var line = flick.GetComponent<LineRenderer>();
        // The line renderer draws the launch as a vertical segment as long as the upward speed.
        Assert.Equal(new Vector3(0, rb.velocity.y, 0), line.GetPosition(1) - line.GetPosition(0));
        Engine.Run(0.1f);
        Assert.True(fish.animator.GetCurrentAnimatorStateInfo(flick.pectoralFinIndex).IsName("PectoralFinFlick"));
    }

    [Fact]
    public void ReleasingTheButtonMidFlickAlsoPushesForward()
    {
        NewFish();
        var flick = Swipe();
        // Releasing mid-flick gives y velocity flick1JumpForce × 1.8, half of 3.6, and adds
        // flick2JumpForce × 1.8 along z.
        Input.SetMouseButton(1, false);
        Engine.Frame();
        // z is sampled after the release frame, so only the forward push of the following frame is
        // measured.
        float z = rb.velocity.z;
        Engine.Frame();
        Assert.Equal(flick.flick1JumpForce * 1.8f, rb.velocity.y, 3);
        Assert.Equal(flick.flick2JumpForce * 1.8f, rb.velocity.z - z, 3);
    }

    [Fact]
    public void NoFlickWhilePausedInSlingshotModeOrInTheAir()
    {
        NewFish();
        // Paused, in slowdown mode, and airborne after a ground exit: in each case a full swipe
        // must leave areWeFlicking false.
        PauseMenuManager.isPaused = true;
        Assert.False(Swipe().areWeFlicking);
        Engine.Reset();
        NewFish();
        fish.toggleSlowMoMode = true;
        Assert.False(Swipe().areWeFlicking);
        Engine.Reset();
        NewFish();
        Hit(fish, ground, message: "OnCollisionExit");
        Assert.False(Swipe().areWeFlicking);
    }

    /// <summary>
    /// Tolerance for comparing orbit radii, which are sums of floats.
    /// </summary>
    static bool Near(float a, float b) => Mathf.Abs(a - b) < 1e-3f;

    [Fact]
    public void AFullBarMakesTheFishSuperUntilItDrains()
    {
        NewFish();
        // The radii are saved so they can be checked growing by orbitRadIncrement in super mode
        // and returning afterwards.
        var radii = fish.freeLookCamera.m_Orbits.Select(o => o.m_Radius).ToArray();
        fish.blueSlider.value = fish.blueSliderMax;
        Engine.Frame();
        Assert.True(fish.textE.activeSelf);
        Input.Tap(KeyCode.E);
        Assert.True(fish.toggleSuperMode && fish.particleSystem.isPlaying);
        Assert.Equal(fish.transform.position + fish.auraOffset, fish.particleSystem.transform.position);
        Assert.Equal(2, fish.weight);
        // The lightsaber sound is scheduled lightsaberSoundDelay after the current DSP time,
        // compared to one decimal.
        Assert.Equal(AudioSettings.dspTime + fish.lightsaberSoundDelay, fish.lightsaberAudioSource.scheduledAt, 1);
        // After 2.1 seconds the grow-in is complete: scale at weight 2, camera Y axis at 1, and
        // the bar drained by more than 4.
        Engine.Run(2.1f);
        Assert.Equal(Vector3.one * fish.Weight2Scale(2), fish.transform.localScale);
        Assert.Equal(1, fish.freeLookCamera.m_YAxis.Value, 3);
        Assert.Equal(radii.Select(r => r + fish.orbitRadIncrement), fish.freeLookCamera.m_Orbits.Select(o => o.m_Radius), Near);
        Assert.True(fish.blueSlider.value < fish.blueSliderMax - 4);
        // A bar at 0.5 runs out within 2.3 seconds, which ends super mode and undoes weight,
        // scale, camera axis and radii.
        fish.blueSlider.value = 0.5f;
        Engine.Run(2.3f);
        Assert.False(fish.toggleSuperMode || fish.particleSystem.isPlaying || fish.lightsaberAudioSource.isPlaying);
        Assert.Equal((1f, Vector3.one * fish.Weight2Scale(1)), (fish.weight, fish.transform.localScale));
        Assert.Equal(0.5f, fish.freeLookCamera.m_YAxis.Value, 3);
        Assert.Equal(radii, fish.freeLookCamera.m_Orbits.Select(o => o.m_Radius), Near);
    }

    [Fact]
    public void TheSlingshotAimsShowsTheArcAndLaunchesOnce()
    {
        NewFish();
        // VelocityChange makes the launch velocity equal the force vector; the force starts 5
        // below the maximum so the Mouse Y drag can be seen reaching the cap.
        fish.slowMoSlingshotForceMode = ForceMode.VelocityChange;
        fish.slowMoSlingshotForce = fish.slowMoSlingshotMaxForce - 5;
        Input.Tap(KeyCode.Alpha5);
        Assert.True(fish.slowMoModeVCam.activeSelf && !fish.freeLookCamera.enabled);
        Assert.Equal(fish.transform.position, fish.slingshotAim.position);
        // The aim is tilted up 25 degrees, so forward.y is sin 25° ≈ 0.4226.
        Assert.Equal(Mathf.Sin(25 * Mathf.Deg2Rad), fish.slingshotAim.forward.y, 4);
        // The arc is recomputed from the same start, velocity and gravity the fish uses, so point
        // 7 of the drawn line must match it.
        var arc = fish.PredictTrajectory(fish.transform.position + Vector3.up * fish.upFactor, fish.slingshotAim.forward * fish.slowMoSlingshotForce, -fish.fishLocalGravity);
        Assert.Equal(fish.numberOfPoints, fish.trajectoryLineRenderer.positionCount);
        Assert.Equal(arc[7], fish.trajectoryLineRenderer.GetPosition(7));
        // A wall at point 10 of the arc, on layer 3 which layerMask now covers, cuts the drawn
        // line to 10 points.
        var wall = Make<BoxCollider>();
        wall.transform.position = arc[10];
        wall.gameObject.layer = 3;
        fish.layerMask = 1 << 3;
        Input.SetMouseButton(1, true);
        Input.SetAxis("Mouse Y", 10);
        Engine.Frame();
        Assert.Equal(fish.slowMoSlingshotMaxForce, fish.slowMoSlingshotForce);
        Assert.Equal(10, fish.trajectoryLineRenderer.positionCount);
        // E only stores the launch force; the body gets it as velocity on the next frame.
        Input.Tap(KeyCode.E);
        Assert.Equal(fish.slingshotAim.forward * fish.slowMoSlingshotMaxForce, fish.slowMoSlingshotForceToApply);
        Engine.Frame();
        Assert.Equal(fish.slingshotAim.forward * fish.slowMoSlingshotMaxForce, rb.velocity);
        Input.Tap(KeyCode.Alpha5);
        Assert.True(!fish.slowMoModeVCam.activeSelf && fish.freeLookCamera.enabled);
    }

    [Fact]
    public void BTurnsTheFishIntoAFlyingGull()
    {
        NewFish();
        // Unit forces as velocity changes make a frame's velocity a plain sum: -2 on y from flight
        // gravity, 3 forward, and 1 more per held direction key.
        fish.flyVerticalForce = fish.flyHorizontalForce = 1;
        fish.flightLocalGravity = 2;
        fish.flyForwardForce = 3;
        fish.flyVerticalForceMode = fish.flyHorizontalForceMode = fish.localGravityForceMode = fish.flyForwardForceMode = ForceMode.VelocityChange;
        Input.Tap(KeyCode.B);
        Assert.False(fish.fishBoardObj.activeSelf || fish.fishCam.activeSelf);
        Assert.True(fish.gullTransform.gameObject.activeSelf && fish.flyCam.activeSelf);
        // Step zeroes velocity, holds the key for two frames, zeroes again and checks the third
        // frame alone, so the result is one frame's change.
        void Step(KeyCode key, Vector3 expected)
        {
            rb.velocity = Vector3.zero;
            Input.SetKey(key, true);
            Engine.Frame();
            Engine.Frame();
            rb.velocity = Vector3.zero;
            Engine.Frame();
            Input.SetKey(key, false);
            Assert.Equal(expected, rb.velocity);
        }
        Step(KeyCode.None, new Vector3(0, -2, 3));
        // W adds -1 on y (-2 - 1 = -3), S adds +1 (-1), and A and D move x by -1 and +1.
        Step(KeyCode.W, new Vector3(0, -3, 3));
        Step(KeyCode.S, new Vector3(0, -1, 3));
        Step(KeyCode.A, new Vector3(-1, -2, 3));
        Step(KeyCode.D, new Vector3(1, -2, 3));
        // With flyLimitVelocity 1 the same (0, -2, 3) is scaled to length 1: about (0, -0.555,
        // 0.832), since its length is √13 ≈ 3.606.
        fish.flyLimitVelocity = 1;
        Step(KeyCode.None, new Vector3(0, -2, 3).normalized);
        // Shift with A turns instead, by flyTurnSpeed per second over one 0.02-second frame.
        Input.SetKey(KeyCode.LeftShift, true);
        Input.SetKey(KeyCode.A, true);
        Engine.Frame();
        Assert.Equal(fish.flyTurnSpeed * 0.02f, fish.transform.eulerAngles.y, 3);
        Input.SetKey(KeyCode.LeftShift, false);
        // Holding H switches the body's drag to airDrag.
        Input.SetKey(KeyCode.H, true);
        Engine.Frame();
        Assert.Equal(fish.airDrag, rb.drag);
        Input.Tap(KeyCode.B);
        Assert.True(fish.fishBoardObj.activeSelf && fish.fishCam.activeSelf);
        Assert.False(fish.gullTransform.gameObject.activeSelf || fish.flyCam.activeSelf);
    }
}
