/*
 * Sets up the shared fish fixture and checks its basic controls: mouse pushing and turning, its
 * own gravity, returns to the start, scene reloads, slowdown, ragdoll and camera keys.
 * FishTest.NewFish builds the fish with Level.Fish one unit up and turns off both Unity gravity
 * and the fish's own. It makes pushes velocity changes, so each push reads back directly as
 * velocity. It then runs one frame and sends a ground contact, so every test starts grounded and
 * still.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The fish, laid out by the start's own level builder; it floats still unless a test says otherwise.</summary>
public abstract class FishTest : GameTest
{
    protected fishPlayer fish;
    protected Rigidbody rb;
    /// <summary>
    /// Ground contact comes only from messages sent with this object on layer 7; it carries no
    /// collider.
    /// </summary>
    protected readonly GameObject ground = new GameObject("ground") { layer = 7 };

    protected void NewFish()
    {
        fish = Level.Fish(Vector3.up);
        rb = fish.GetComponent<Rigidbody>();
        rb.useGravity = false;
        fish.fishLocalGravity = 0;
        fish.forceMode = ForceMode.VelocityChange;
        Engine.Frame();
        Hit(fish, ground, message: "OnCollisionStay");
    }

    protected static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Frame();
    }
}

public class FishTests : FishTest
{
    [Fact]
    public void SidewaysMousePushesTheFishForwardWithinMaxForceUnlessTheTailIsBent()
    {
        NewFish();
        // Two frames of Mouse X -1 push the fish forward along z, capped at maxForce.
        Input.SetAxis("Mouse X", -1);
        Frames(2);
        Assert.Equal(new Vector3(0, 0, fish.maxForce), rb.velocity);
        // With the right button held the push changes: after velocity is cleared, one frame of
        // Mouse X 1 gives -highSens along z.
        Input.SetMouseButton(1, true);
        Input.SetAxis("Mouse X", 1);
        Engine.Frame();
        rb.velocity = Vector3.zero;
        Engine.Frame();
        Assert.Equal(-fish.highSens, rb.velocity.z, 3);
    }

    [Fact]
    public void TheLeftButtonTurnsTheFishAndItsOwnGravityPullsItDown()
    {
        NewFish();
        // Gravity 100 as an acceleration over two 0.02-second frames gives -100 × 0.02 × 2 = -4 on
        // y; the turn shows only on the second frame, at rotationSpeed × 0.02 degrees.
        fish.fishLocalGravity = 100;
        fish.gravityForceMode = ForceMode.Acceleration;
        Input.SetMouseButton(0, true);
        Input.SetAxis("Mouse X", 1);
        Engine.Frame();
        Assert.Equal(0, fish.transform.eulerAngles.y, 3);
        Engine.Frame();
        Assert.Equal(fish.rotationSpeed * 0.02f, fish.transform.eulerAngles.y, 3);
        Assert.Equal(-100 * 0.02f * 2, rb.velocity.y, 3);
    }

    [Fact]
    public void TheFishGoesBackToTheStartOnOPastEndXAndWhenRestarted()
    {
        NewFish();
        // Away moves the fish off the start and gives it speed, so each return to the start is
        // visible.
        void Away() { fish.transform.position = new Vector3(5, 5, 5); rb.velocity = Vector3.one; }
        Away();
        Input.Tap(KeyCode.O);
        Assert.Equal((fish.startingPos, Vector3.zero), (fish.transform.position, rb.velocity));
        Away();
        // With endX 10 the fish at x 5 is sent back; -30000 then puts endX out of reach, so the
        // restarted flag alone is tested next.
        fish.endX = 10;
        Engine.Frame();
        Assert.Equal((fish.startingPos, Vector3.zero), (fish.transform.position, rb.velocity));
        fish.endX = -30000;
        Away();
        fish.restarted = true;
        Engine.Frame();
        Assert.Equal((fish.startingPos, Vector3.zero), (fish.transform.position, rb.velocity));
        Assert.False(fish.restarted);
    }

    [Fact]
    public void RAndTReloadTheActiveScene()
    {
        int loads = 0;
        // Loads are counted: Engine.Frame carries out the Restaurant load, making one, and each
        // reload adds one, so R brings the count to 2 and T to 3.
        SceneManager.sceneLoaded += (s, m) => loads++;
        SceneManager.LoadScene("Restaurant");
        Engine.Frame();
        NewFish();
        Input.Tap(KeyCode.R);
        Assert.Equal((2, "Restaurant"), (loads, SceneManager.GetActiveScene().name));
        Assert.True(fish == null);
        NewFish();
        Input.Tap(KeyCode.T);
        Assert.Equal(3, loads);
    }

    [Fact]
    public void KeySixSlowsTimeAndFixedStepsAlikeAndRestoresThem()
    {
        NewFish();
        Input.Tap(KeyCode.Alpha6);
        // Alpha6 scales the 0.02 fixed step by the same timeScale; a second tap restores 1 and
        // 0.02.
        Assert.Equal((fish.timeScale, 0.02f * fish.timeScale), (Time.timeScale, Time.fixedDeltaTime));
        Input.Tap(KeyCode.Alpha6);
        Assert.Equal((1f, 0.02f), (Time.timeScale, Time.fixedDeltaTime));
    }

    [Fact]
    public void KeySevenRagdollsTheFishAndBack()
    {
        NewFish();
        var head = fish.headBone;
        var tail = fish.tailBone;
        // The first tap turns off the body collider and animator, frees each bone and hinges it to
        // the body with spring 500; the second tap undoes each of these.
        Input.Tap(KeyCode.Alpha7);
        Assert.False(fish.bodyCapsuleCollider.enabled || fish.animator.enabled);
        foreach (var bone in new[] { head, tail })
        {
            Assert.True(bone.GetComponent<CapsuleCollider>().enabled && bone.GetComponent<LocalGravity>().enabled);
            Assert.False(bone.GetComponent<Rigidbody>().isKinematic);
            Assert.Same(rb, bone.GetComponent<HingeJoint>().connectedBody);
            Assert.Equal(500, bone.GetComponent<HingeJoint>().spring.spring);
        }
        Input.Tap(KeyCode.Alpha7);
        Assert.True(fish.bodyCapsuleCollider.enabled && fish.animator.enabled);
        foreach (var bone in new[] { head, tail })
        {
            Assert.False(bone.GetComponent<CapsuleCollider>().enabled || bone.GetComponent<LocalGravity>().enabled);
            Assert.True(bone.GetComponent<Rigidbody>().isKinematic);
            Assert.Null(bone.GetComponent<HingeJoint>().connectedBody);
            Assert.Equal(0, bone.GetComponent<HingeJoint>().spring.spring);
        }
    }

    [Fact]
    public void KeyOneMovesTheCameraAndKeyTwoSwitchesTheSecurityView()
    {
        NewFish();
        // The culling mask is saved so switching back must restore it exactly; the security view
        // clears only the ignoreCam2 layer bit.
        int mask = fish.camera.cullingMask;
        Input.Tap(KeyCode.Alpha1);
        // Alpha1 moves the camera's Y axis to 1 over about two seconds, and a second tap returns
        // it to 0.5.
        Engine.Run(2.1f);
        Assert.Equal(1, fish.freeLookCamera.m_YAxis.Value, 3);
        Input.Tap(KeyCode.Alpha1);
        Engine.Run(2.1f);
        Assert.Equal(0.5f, fish.freeLookCamera.m_YAxis.Value, 3);
        Input.Tap(KeyCode.Alpha2);
        Assert.True(fish.secCam1.activeSelf && fish.secCamVolume.enabled && fish.dateText.enabled && fish.camText.enabled);
        Assert.False(fish.freeLookCamera.enabled);
        Assert.Equal(mask & ~(1 << LayerMask.NameToLayer("ignoreCam2")), fish.camera.cullingMask);
        Input.Tap(KeyCode.Alpha2);
        Assert.False(fish.secCam1.activeSelf || fish.secCamVolume.enabled || fish.dateText.enabled || fish.camText.enabled);
        Assert.True(fish.freeLookCamera.enabled);
        Assert.Equal(mask, fish.camera.cullingMask);
    }
}
