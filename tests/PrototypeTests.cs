/*
 * Tests for the prototype movement scripts: the skating hand, the board, the fingerboards, the
 * skate combo, the glider, the hinge and simple force bodies. Most bodies are built without
 * gravity and use ForceMode.VelocityChange, so the asserted velocities are plain sums of the
 * scripted pushes, scaled by drag where drag applies. Tests drive the scripts with simulated axes,
 * keys, buttons and collision messages. Expected numbers use a 0.02-second step per frame.
 */
using UnityEngine;
using Xunit;

public class PrototypeTests : GameTest
{
    /// <summary>
    /// Adds the component to the same GameObject as c, so parts built by one test share one object.
    /// </summary>
    static T With<T>(Component c) where T : Component, new() => c.gameObject.AddComponent<T>();

    static Rigidbody Body(Component c, bool gravity = false)
    {
        var rb = With<Rigidbody>(c);
        // Gravity is off by default, so only the script under test changes the body's velocity.
        rb.useGravity = gravity;
        return rb;
    }

    Player NewPlayer()
    {
        var p = Make<Player>();
        Body(p);
        With<SphereCollider>(p);
        p.handMat = new Material();
        p.m_skateboard = new GameObject("board").transform;
        p.maxForce = 5;
        // VelocityChange makes each push add maxForce straight to the velocity, which keeps the
        // expected values exact.
        p.forceMode = p.downForceMode = ForceMode.VelocityChange;
        p.m_useRaycast = false;
        Engine.Frame();
        return p;
    }

    [Fact]
    public void TheHandPushesAfterTwoSecondsAndTurnsHeldStillOnTheLeftButton()
    {
        var p = NewPlayer();
        // A stay message with no contact point is enough to mark the player as touching the
        // ground.
        p.gameObject.SendMessage("OnCollisionStay", new Collision(new GameObject("ground")));
        Input.SetAxis("Mouse X", 1);
        Engine.Run(1.9f);
        // No push is expected during the first 1.9 seconds even while the mouse moves.
        Assert.Equal(Vector3.zero, p.rb.velocity);
        Engine.Run(0.1f);
        // At the two-second mark one push of maxForce backward along z is expected, damped once by
        // defaultDrag over a 0.02 step.
        Assert.Equal(-p.maxForce / (1 + p.defaultDrag * 0.02f), p.rb.velocity.z, 3);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        var v = p.rb.velocity;
        Engine.Frame();
        // Holding the left button turns the body kinematic, so its velocity stays frozen while the
        // mouse turns it.
        Assert.True(p.rb.isKinematic);
        Assert.Equal(v, p.rb.velocity);
        // Mouse X of 1 over the two frames since the press: 2 × mouseSens × rotationSpeed × 0.02
        // degrees of yaw.
        Assert.Equal(2 * p.mouseSens * p.rotationSpeed * 0.02f, p.transform.eulerAngles.y, 3);
        p.jumping = true;
        p.rootTransform = new GameObject("root").transform;
        // With jumping set, pushes are expected to follow this root's facing; turning the backward
        // -z push by 90° of yaw gives -x, which is checked below.
        p.rootTransform.Rotate(0, 90, 0);
        Input.SetMouseButton(0, false);
        Engine.Frame();
        p.rb.velocity = Vector3.zero;
        Engine.Frame();
        Assert.False(p.rb.isKinematic);
        Assert.True(p.rb.velocity.x < 0 && Mathf.Abs(p.rb.velocity.z) < 1e-3f);
    }

    [Fact]
    public void OnASurfaceTheHandIsRedAndInTheAirBlueAndPulledDown()
    {
        var p = NewPlayer();
        Engine.Run(2);
        // The contact normal (1,1,0) lies 45° from straight up.
        p.gameObject.SendMessage("OnCollisionStay", new Collision(new GameObject("ground"), default, new ContactPoint(Vector3.zero, new Vector3(1, 1, 0))));
        Engine.Frame();
        Assert.Equal((Color.red, p.defaultDrag), (p.handMat.color, p.rb.drag));
        // Less than 44° from the normal shows the board tilted toward the surface, not left
        // upright.
        Assert.True(Vector3.Angle(p.m_skateboard.up, new Vector3(1, 1, 0)) < 44);
        p.gameObject.SendMessage("OnCollisionExit", new Collision(new GameObject("ground")));
        p.rb.velocity = Vector3.zero;
        Engine.Frame();
        Assert.Equal((Color.blue, p.airDrag), (p.handMat.color, p.rb.drag));
        // In the air one frame adds downForceScale downward, damped by airDrag.
        Assert.Equal(-p.downForceScale / (1 + p.airDrag * 0.02f), p.rb.velocity.y, 3);
    }

    [Fact]
    public void TheBoardAlignsToTheGroundBelowWithItsYawZeroed()
    {
        var p = NewPlayer();
        p.m_useRaycast = true;
        var ground = Make<BoxCollider>();
        ground.transform.position = Vector3.down * 2;
        p.transform.Rotate(10, 30, 0);
        p.m_skateboard.Rotate(0, 0, 45);
        // The ground is 2 units down, so the raycast hits it; the board's local rotation is
        // expected to level out with no roll and no yaw, despite the player's own tilt.
        Engine.Run(2.02f);
        Assert.Equal(Quaternion.identity, p.m_skateboard.localRotation);
        ground.gameObject.SetActive(false);
        p.m_skateboard.Rotate(0, 0, 45);
        var tilted = p.m_skateboard.localRotation;
        // With the ground gone the raycast finds nothing, so the board must keep its last
        // rotation.
        Engine.Frame();
        Assert.Equal(tilted, p.m_skateboard.localRotation);
    }

    RotateWithMouse NewHand()
    {
        var hand = Make<RotateWithMouse>();
        Body(hand);
        hand.forceMode = ForceMode.VelocityChange;
        hand.handTransform = new GameObject("h").transform;
        // Puts the hand 3 units from the body along z; the left/right mirror test below depends on
        // that distance.
        hand.handTransform.position = new Vector3(0, 0, 3);
        hand.cameraTransform = new GameObject("cam").transform;
        // The camera is a child of the hand, so the mirror test can check that it keeps its world
        // position.
        hand.cameraTransform.parent = hand.transform;
        hand.cameraTransform.position = new Vector3(1, 2, 3);
        Engine.Frame();
        return hand;
    }

    [Fact]
    public void TheMouseMovesTheHandBackwardInLeftHandUseAndForwardInRightHandUse()
    {
        var hand = NewHand();
        var rb = hand.GetComponent<Rigidbody>();
        Input.SetAxis("Mouse X", 200);
        Engine.Frame();
        Engine.Frame();
        // A large mouse swing is capped at maxForce, pushing backward in left-hand use.
        Assert.Equal(-hand.maxForce, rb.velocity.z, 3);
        Input.SetAxis("Mouse X", 0);
        Engine.Frame();
        rb.velocity = Vector3.zero;
        var cam = hand.cameraTransform.position;
        // Expected body x after the mirror: current x plus the 3-unit distance to the hand, which
        // is 3.
        float x = hand.transform.position.x + (hand.transform.position - hand.handTransform.position).magnitude;
        Input.Tap(KeyCode.T);
        Input.SetAxis("Mouse X", 200);
        // Pressing T mirrors the body by setting its x scale to -1.
        Assert.Equal(-1, hand.transform.localScale.x);
        Assert.Equal(cam, hand.cameraTransform.position);
        Assert.Same(hand.transform, hand.cameraTransform.parent);
        Assert.Equal(x, hand.transform.position.x, 3);
        Engine.Frame();
        rb.velocity = Vector3.zero;
        Engine.Frame();
        // In right-hand use the same mouse motion pushes forward along +z.
        Assert.Equal(hand.maxForce, rb.velocity.z, 3);
        Input.SetMouseButton(0, true);
        Engine.Frame();
        var v = rb.velocity;
        Engine.Frame();
        Assert.NotEqual(0, hand.transform.eulerAngles.y);
        Assert.Equal(v, rb.velocity);
        Input.SetMouseButton(0, false);
        Input.SetAxis("Mouse X", 0);
        Input.Tap(KeyCode.G);
        rb.velocity = Vector3.zero;
        Engine.Frame();
        // G turns on automatic movement, at a speed of moveAutoMultiplier × sensitivity per frame.
        Assert.Equal(hand.moveAutoMultiplier * hand.sensitivity, rb.velocity.magnitude, 3);
    }

    [Fact]
    public void TheSpeedBoostEventMovesTheHandForTSeconds()
    {
        var hand = NewHand();
        hand.speedBoostCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
        hand.SpeedBoostEvent();
        Engine.Run(3);
        // The curve adds nothing, so after three seconds the hand has moved forwardSpeedFaster × t
        // back along z, to whole-unit precision.
        Assert.Equal(-hand.forwardSpeedFaster * hand.t, hand.transform.position.z, 0);
    }

    [Fact]
    public void PlayerScriptMovesOnItsOwnAndTimesTheDrumCombo()
    {
        var p = Make<playerScript>();
        p.animator = With<Animator>(p);
        p.camera1 = Make<Camera>();
        p.camera2 = Make<Camera>();
        Engine.Run(1);
        // The script moves back along z at moveForwardSpeed per second without any input.
        Assert.Equal(-p.moveForwardSpeed, p.transform.position.z, 3);
        Input.SetKey(KeyCode.LeftShift, true);
        Engine.Run(1);
        // Holding LeftShift adds fasterSpeed, so the second second covers moveForwardSpeed +
        // fasterSpeed.
        Assert.Equal(-p.moveForwardSpeed - p.fasterSpeed, p.transform.position.z, 3);
        Input.Tap(KeyCode.LeftAlt);
        Assert.False(p.camera1.enabled);
        Assert.True(p.camera2.enabled);
        p.animator.SetTrigger("3");
        Input.Tap(KeyCode.Alpha1);
        // After a "3", tapping 1 is expected to set trigger "1" and clear "3".
        Assert.True(p.animator.GetBool("1") && !p.animator.GetBool("3"));
        Input.Tap(KeyCode.Alpha3);
        Assert.True(p.animator.GetBool("3"));
        p.animator.ResetTrigger("3");
        Engine.Run(0.1f);
        Input.Tap(KeyCode.Alpha3);
        // Once 0.1 seconds have passed since the 1, tapping 3 no longer fires, so the combo window
        // has closed.
        Assert.False(p.animator.GetBool("3"));
    }

    [Fact]
    public void TheFingerboardOlliesOnlyWithinTheWindowOfATailUp()
    {
        var board = Make<fingerboardController>();
        board.animator = With<Animator>(board);
        board.obj = board.gameObject;
        var rb = Body(board);
        board.m_event = new UnityEngine.Events.UnityEvent();
        bool invoked = false;
        board.m_event.AddListener(() => invoked = true);
        Engine.Frame();
        Input.Tap(KeyCode.A);
        // A raises the tail, playing the animation forward at animSpeed.
        Assert.Equal((board.animSpeed, true), (board.animator.GetFloat("Speed"), board.animator.GetBool("Tail")));
        Input.Tap(KeyCode.D);
        Assert.True(board.animator.GetBool("Ollie") && board.animator.enabled);
        Input.Tap(KeyCode.A);
        Input.Tap(KeyCode.A);
        // A second tap of A is expected to play the tail animation backward at -animSpeed.
        Assert.Equal(-board.animSpeed, board.animator.GetFloat("Speed"));
        Input.Tap(KeyCode.D);
        // D at this point hands the board to physics: the animator turns off and gravity turns on.
        Assert.False(board.animator.enabled);
        Assert.True(rb.useGravity);
        Input.Tap(KeyCode.C);
        Assert.True(board.animator.GetBool("Idle") && board.animator.enabled);
        Assert.False(rb.useGravity);
        // The animation-event method name is sent as a message; it is expected to invoke m_event.
        board.gameObject.SendMessage("NewEvent");
        Assert.True(invoked);
    }

    [Fact]
    public void TheNewFingerboardSlapsAndLands()
    {
        var board = Make<fingerBoardControllerNEW>();
        board.animator = With<Animator>(board);
        var slaps = With<AudioSource>(board);
        board.audioSource2 = Make<AudioSource>();
        board.slapClip1 = new AudioClip();
        board.slapClip2 = new AudioClip();
        board.particleSystemObj = Make<ParticleSystem>().gameObject;
        board.particleSystemObj2 = Make<ParticleSystem>().gameObject;
        board.bone5Transform = new GameObject("bone5").transform;
        board.bone5Transform.position = new Vector3(1, 2, 3);
        board.m_event = new UnityEngine.Events.UnityEvent();
        Engine.Frame();
        Input.Tap(KeyCode.A);
        // The first A tap plays no slap; the second one does.
        Assert.Empty(slaps.played);
        Input.Tap(KeyCode.A);
        // The slap clip is picked from the two given clips, so either may be set.
        Assert.Contains(slaps.clip, new[] { board.slapClip1, board.slapClip2 });
        foreach (var obj in new[] { board.particleSystemObj, board.particleSystemObj2 })
            Assert.True(obj.GetComponent<ParticleSystem>().isPlaying && obj.transform.position == board.bone5Transform.position);
        Input.Tap(KeyCode.C);
        Assert.True(board.animator.GetBool("Idle"));
        board.particleSystemObj2.GetComponent<ParticleSystem>().Stop();
        // The landing event restarts the second particle system, which was stopped just before.
        board.gameObject.SendMessage("ollieLandedEvent");
        Assert.True(board.particleSystemObj2.GetComponent<ParticleSystem>().isPlaying);
        board.gameObject.SendMessage("ollieLandEvent");
        Assert.True(board.audioSource2.isPlaying);
    }

    [Fact]
    public void TheSkateComboRunsTailAirKickLandWithinItsWindows()
    {
        var skate = Make<skateScript>();
        var animator = With<Animator>(skate);
        skate.kickToLandWindow = 2;
        Engine.Frame();
        bool Is(string s) => animator.GetCurrentAnimatorStateInfo(0).IsName(s);
        // The combo starts at rest in the "land" state.
        Assert.True(Is("land"));
        Input.Tap(KeyCode.D);
        // D alone gives "tail" (checked at the end); A right after it moves on to "air".
        Input.Tap(KeyCode.A);
        Assert.True(Is("air"));
        Input.Tap(KeyCode.X);
        Assert.True(Is("kick"));
        Engine.Run(1);
        Input.SetKey(KeyCode.A, true);
        // A is held while D is tapped; within kickToLandWindow of the kick this lands the combo.
        Input.Tap(KeyCode.D);
        Assert.True(Is("land"));
        Input.SetKey(KeyCode.A, false);
        // A missed window drops the combo back to rest, and D starts a new one.
        var (d, a, x) = (KeyCode.D, KeyCode.A, KeyCode.X);
        foreach (var keys in new[] { new[] { d }, new[] { d, a }, new[] { d, a, x } })
        {
            foreach (var key in keys) Input.Tap(key);
            // 2.1 seconds is past the 2-second window, so each partial combo is expected to fall
            // back to "land".
            Engine.Run(2.1f);
            Assert.True(Is("land"));
        }
        Input.Tap(KeyCode.D);
        Assert.True(Is("tail"));
    }

    [Fact]
    public void TheFingerStaysBetweenItsHeights()
    {
        var hand = Make<handControl>();
        hand.indexFinger = new GameObject("finger");
        var rb = hand.indexFinger.AddComponent<Rigidbody>();
        rb.position = Vector3.up;
        rb.useGravity = false;
        hand.liftForceAmount = 50;
        Input.SetKey("3", true);
        Engine.Run(2);
        // While "3" is held the finger is pushed down, and is expected to stop at minYPosition
        // rather than pass it.
        Assert.Equal(hand.minYPosition, rb.position.y, 3);
        Input.SetKey("3", false);
        Engine.Run(5);
        Assert.Equal(hand.maxYPosition, rb.position.y, 3);
    }

    [Fact]
    public void TheGliderFliesTurnsAndRespawns()
    {
        var glider = Make<Glider>();
        glider.rb = Body(glider);
        // All four forces add straight to the velocity, so each Step below sees exact per-frame
        // sums.
        glider.forceMode = glider.localGravityForceMode = glider.upForceMode = glider.downForceWMode = ForceMode.VelocityChange;
        glider.rot = new Vector3(0, 90, 0);
        glider.endPoint = new Vector3(-100, 0, 0);
        // Holds the key for one frame, then sets the velocity and runs one more frame, so the
        // assert sees one frame of forces from that known start.
        void Step(KeyCode key, Vector3 velocity, Vector3 expected)
        {
            Input.SetKey(key, true);
            Engine.Frame();
            glider.rb.velocity = velocity;
            Engine.Frame();
            Input.SetKey(key, false);
            Assert.Equal(expected, glider.rb.velocity);
        }
        Step(KeyCode.None, Vector3.zero, new Vector3(0, -10, 10));
        Step(KeyCode.S, Vector3.zero, new Vector3(0, 10, 10));
        Step(KeyCode.W, Vector3.zero, new Vector3(0, -30, 10));
        // Q is expected to cancel the sideways and vertical velocity, leaving only the forward 10.
        Step(KeyCode.Q, new Vector3(5, 5, 0), new Vector3(0, 0, 10));
        Input.SetKey(KeyCode.D, true);
        Engine.Run(1);
        // Holding D for a second is expected to turn the glider by rot, 90° of yaw.
        Assert.Equal(90, glider.transform.eulerAngles.y, 1);
        // Beyond endPoint on x, the glider should go back to spawnPoint with its velocity cleared.
        glider.transform.position = new Vector3(-101, 0, 0);
        glider.rb.velocity = Vector3.zero;
        Engine.Frame();
        Assert.Equal((glider.spawnPoint, Vector3.zero), (glider.transform.position, glider.rb.velocity));
    }

    [Fact]
    public void TheHingeTurnsWithTheRightButtonAndPushesItsMiddleOnContact()
    {
        var hinge = Make<HingeTest>();
        hinge.rb = Body(hinge);
        hinge.rb.velocity = new Vector3(3, 0, 4);
        hinge.pressTorque = Vector3.up;
        hinge.torqueForceMode = hinge.midForceMode = ForceMode.VelocityChange;
        hinge.mat = new Material();
        // Only layer 3 counts as contact; the box made later is put on that layer.
        hinge.layerMask = 1 << 3;
        hinge.applyForceToMid = true;
        hinge.midRb = Make<Rigidbody>("mid");
        hinge.midRb.useGravity = false;
        Input.SetMouseButton(1, true);
        Input.SetAxis("Mouse X", 10);
        Engine.Frame();
        Engine.Frame();
        Assert.Equal(Color.blue, hinge.mat.color);
        // Right button with Mouse X of 10 gives a yaw spin of -10 × mouseSens × 0.02 in one step;
        // blue shows no contact yet.
        Assert.Equal(-10 * hinge.mouseSens * 0.02f, hinge.rb.angularVelocity.y, 3);
        Make<BoxCollider>().gameObject.layer = 3;
        Engine.Frame();
        Assert.Equal(Color.red, hinge.mat.color);
        // On contact the material turns red and the middle body gets an upward velocity of 3 ×
        // midMultiplier.
        Assert.Equal(3 * hinge.midMultiplier, hinge.midRb.velocity.y, 3);
    }

    [Fact]
    public void BoneTorqueLocalGravityAndDoorsPushTheirBodies()
    {
        var torque = Make<BoneTorque>();
        torque.rb = Body(torque);
        torque.torqueToApply = Vector3.right;
        torque.torqueForceMode = ForceMode.Impulse;
        var gravity = Make<LocalGravity>();
        gravity.rb = Body(gravity);
        gravity.localGravity = Vector3.down * 50;
        gravity.forceMode = ForceMode.Acceleration;
        var door = Make<Door>();
        door.rb = Body(door);
        door.doorForce = Vector3.forward;
        door.doorTorque = Vector3.up;
        door.doorForceMode = ForceMode.VelocityChange;
        Engine.Run(0.1f);
        // A unit impulse on each 0.02 step over 0.1 seconds adds up to an angular velocity of 5.
        Assert.Equal(5, torque.rb.angularVelocity.x, 3);
        // An acceleration of -50 over 0.1 seconds gives -5 in y.
        Assert.Equal(-50 * 0.1f, gravity.rb.velocity.y, 3);
        Hit(door, new GameObject("box"));
        // Only a collider tagged Player opens the door; the untagged box must leave it still.
        Assert.Equal(Vector3.zero, door.rb.velocity);
        Hit(door, new GameObject("fish") { tag = "Player" });
        Assert.Equal((Vector3.forward, Vector3.up), (door.rb.velocity, door.rb.angularVelocity));
    }
}
