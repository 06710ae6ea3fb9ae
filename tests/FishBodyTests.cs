/*
 * Drives a fish laid out by NewFish through collision and trigger messages sent straight to its
 * object, key and mouse input, and engine frames, then checks its sounds, pushes, health, tail
 * pose, animation layers, HUD and level moves. Every test but the last calls NewFish first; the
 * last needs only an object with audio. On and Audible build the other body on a chosen layer or
 * tag. Hit wraps that body in a Collision whose contact point is (1,2,3) and whose impulse lies
 * along z.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FishBodyTests : FishTest
{
    /// <summary>
    /// Builds a body with a Rigidbody on the given layer and tag; layer and tag are what the tests
    /// vary to reach each different reaction of the fish.
    /// </summary>
    static GameObject On(int layer, string tag = "Untagged")
    {
        var go = new GameObject("thing") { layer = layer, tag = tag };
        go.AddComponent<Rigidbody>();
        return go;
    }

    /// <summary>
    /// A cooldown of -1 keeps every play outside the cooldown, so a hit can be expected to give
    /// exactly one play; the last test raises it to 1 to see plays skipped.
    /// </summary>
    static ObjectWithAudio Audible(int layer)
    {
        var o = On(layer).AddComponent<ObjectWithAudio>();
        o.audioSource = o.gameObject.AddComponent<AudioSource>();
        o.clips = new[] { new AudioClip() };
        o.cooldown = -1;
        return o;
    }

    /// <summary>
    /// Sets a fixed contact point (1,2,3) so the window sound's position can be compared with it;
    /// the impulse lies on z alone, so its magnitude equals the number passed.
    /// </summary>
    void Hit(GameObject other, float impulse = 0, string message = "OnCollisionEnter") =>
        fish.gameObject.SendMessage(message, new Collision(other, new Vector3(0, 0, impulse), new ContactPoint(new Vector3(1, 2, 3), Vector3.up)));

    [Fact]
    public void HitsPlaySoundsAndKnockOverWaiters()
    {
        NewFish();
        // Set after NewFish and before the hit, so the 0.3 volume checked below must be read from
        // the Vol preference no earlier than the hit.
        PlayerPrefs.SetFloat("Vol", 0.3f);
        Hit(On(13));
        Assert.Equal(new Vector3(1, 2, 3), fish.windowAudioSource.transform.position);
        Assert.Equal(0.3f, fish.windowAudioSource.volume);
        Assert.True(fish.windowAudioSource.isPlaying);
        // Layers 16 and 17 each make the hit object's own ObjectWithAudio play a single clip.
        foreach (int layer in new[] { 16, 17 })
        {
            var audible = Audible(layer);
            Hit(audible.gameObject);
            Assert.Single(audible.audioSource.played);
        }
        // Three waiters, matched to layers 8, 9 and 10 through i; each holder gets a kinematic
        // bone named SkelMesh_Waiter, which the hit must make dynamic while the hit body itself is
        // sent straight down at fishImpactForce.
        fish.waiterObjs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            fish.waiterObjs[i] = new GameObject("Waiter");
            var bone = Make<Rigidbody>("SkelMesh_Waiter");
            bone.isKinematic = true;
            bone.transform.parent = fish.waiterObjs[i].transform;
            var waiter = On(8 + i);
            Hit(waiter);
            Assert.False(bone.isKinematic);
            Assert.Equal(Vector3.down * fish.fishImpactForce, waiter.GetComponent<Rigidbody>().velocity);
        }
    }

    [Fact]
    public void FoodIsPushedByTheThresholdRules()
    {
        NewFish();
        // VelocityChange makes the push read back directly as velocity, and turning gravity off
        // below keeps gravity out of that reading.
        fish.foodForceMode = ForceMode.VelocityChange;
        fish.foodRandom = 2;
        // Each pair is an impulse and the speed it should give with foodRandom at 2: a weak hit
        // (100) gives 0.5, a middle one (300) gives 1, and a strong one (700) passes the impulse
        // through as 700.
        foreach (var (impulse, push) in new[] { (100f, 0.5f), (300f, 1f), (700f, 700f) })
        {
            var food = On(15);
            food.GetComponent<Rigidbody>().useGravity = false;
            Hit(food, impulse);
            Assert.Equal(push, food.GetComponent<Rigidbody>().velocity.magnitude, 3);
        }
    }

    [Fact]
    public void TraysBowlsDeathAndWater()
    {
        NewFish();
        // The tray starts kinematic so its switch to dynamic on contact is visible, and the exit
        // message must make it kinematic again.
        var tray = On(0, "Tray");
        tray.GetComponent<Rigidbody>().isKinematic = true;
        Hit(tray);
        Assert.True(fish.collidingWithTray && !tray.GetComponent<Rigidbody>().isKinematic);
        Hit(tray, message: "OnCollisionExit");
        Assert.True(tray.GetComponent<Rigidbody>().isKinematic);
        Hit(On(0, "Bowl"));
        Assert.True(fish.collidingWithBowl && !fish.collidingWithTray);
        // A Die hit alone leaves the fish at (9,9,9); only after X has been tapped does the next
        // Die hit send it back to startingPos.
        var die = On(0, "Die");
        fish.transform.position = Vector3.one * 9;
        Hit(die);
        Assert.Equal(Vector3.one * 9, fish.transform.position);
        Input.Tap(KeyCode.X);
        Hit(die);
        Assert.Equal(fish.startingPos, fish.transform.position);
        // Water is recognised by the Water tag on a trigger collider; enter and exit flip inWater.
        var water = Make<BoxCollider>("Water");
        water.tag = "Water";
        fish.gameObject.SendMessage("OnTriggerEnter", water);
        Assert.True(fish.inWater);
        fish.gameObject.SendMessage("OnTriggerExit", water);
        Assert.False(fish.inWater);
    }

    [Fact]
    public void OutOfWaterTheFishDriesOutAndInWaterItRecovers()
    {
        NewFish();
        fish.minVignetteIntensity = 0.2f;
        fish.maxVignetteIntensity = 0.6f;
        fish.volume.profile.TryGet(out UnityEngine.Rendering.Universal.Vignette vignette);
        // NewFish sends no water trigger, so this second of frames is spent on dry ground and
        // dries the fish.
        Engine.Run(1);
        Assert.Equal(99, fish.health, 1);
        Assert.Equal(98, fish.progressBar.value);
        fish.health = 50;
        // Select is lazy, so ToList is what runs the 400 frames, one per sample; that many frames
        // let the pulsing vignette reach both ends, 0.2 and 0.6.
        var seen = Enumerable.Range(0, 400).Select(i => { Engine.Frame(); return vignette.intensity.value; }).ToList();
        Assert.Equal(0.2f, seen.Min(), 2);
        Assert.Equal(0.6f, seen.Max(), 2);
        // A Water-tagged trigger counts as water even on an object with no name; six seconds in it
        // are enough to reach maxHealth from 50.
        fish.gameObject.SendMessage("OnTriggerEnter", new GameObject { tag = "Water" }.AddComponent<BoxCollider>());
        Engine.Run(6);
        Assert.Equal(fish.maxHealth, fish.health);
        // With inWater cleared and health nearly gone, two frames must be enough for the fish to
        // be destroyed.
        fish.inWater = false;
        fish.health = 0.01f;
        Engine.Frame();
        Engine.Frame();
        Assert.True(fish == null);
    }

    [Fact]
    public void TheRightButtonBendsTheTailAndRisingBendsItDown()
    {
        NewFish();
        // The exit from the ground leaves the fish airborne for the rest of this test.
        Hit(ground, message: "OnCollisionExit");
        fish.currentPoseWeight = 0;
        // Starting from a pose weight of 0, one frame of Mouse X 0.1 with the right button held
        // must raise the New Float parameter to 0.4.
        Input.SetMouseButton(1, true);
        Input.SetAxis("Mouse X", 0.1f);
        Engine.Frame();
        Assert.Equal(0.4f, fish.animator.GetFloat("New Float"), 3);
        var floor = Make<BoxCollider>();
        // The floor sits below tailBone007 by the sphere radius plus half the downward cast
        // length, on layer 3 which layerMask007 now covers, so the tail's cast meets it and the
        // pose is held at tailPoseMinClamp.
        floor.transform.position = fish.tailBone007.position + Vector3.down * (fish.tailBone007SphereRadius + fish.tailSphereCastDownRay / 2);
        floor.gameObject.layer = 3;
        fish.layerMask007 = 1 << 3;
        Input.SetAxis("Mouse X", -0.1f);
        Engine.Frame();
        Assert.Equal(fish.tailPoseMinClamp, fish.animator.GetFloat("New Float"), 3);
        // With the floor off, the button released and a large upward velocity, one 0.02-second
        // frame lowers the pose by 0.02 × 2 = 0.04 below the clamp, a rate of 2 per second.
        floor.enabled = false;
        Input.SetMouseButton(1, false);
        rb.velocity = Vector3.up * 2000;
        Engine.Frame();
        Assert.Equal(fish.tailPoseMinClamp - 0.02f * 2, fish.animator.GetFloat("New Float"), 3);
    }

    [Fact]
    public void IdleAnimationKeys()
    {
        NewFish();
        var animator = fish.animator;
        // With shift held, Alpha1 plays TailFlick on layer 0 and takes layer 1's weight to 0.
        Input.SetKey(KeyCode.LeftShift, true);
        Input.Tap(KeyCode.Alpha1);
        Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("TailFlick"));
        Assert.Equal(0, animator.GetLayerWeight(1));
        // The layer indexes are moved to 2 and 3 so that Alpha2 and Alpha3 can be seen raising
        // those two layers.
        fish.fullBodyBreathingLayerIndex = 2;
        fish.dorsalFinLayerIndex = 3;
        Input.Tap(KeyCode.Alpha2);
        Input.Tap(KeyCode.Alpha3);
        Assert.Equal((1f, 1f), (animator.GetLayerWeight(2), animator.GetLayerWeight(3)));
        Input.Tap(KeyCode.Alpha4);
        Assert.True(animator.GetCurrentAnimatorStateInfo(fish.pectoralFinIndex).IsName("PectoralFinFlick"));
        // Alpha0 leaves idle mode and gives layer 1 its full weight back.
        Input.Tap(KeyCode.Alpha0);
        Assert.False(fish.toggleIdleMode);
        Assert.Equal(1, animator.GetLayerWeight(1));
        // Once layer 0 is in another state, Alpha1 no longer starts TailFlick, even with shift
        // still held.
        animator.Play("Other", 0);
        Input.Tap(KeyCode.Alpha1);
        Assert.False(animator.GetCurrentAnimatorStateInfo(0).IsName("TailFlick"));
        Input.SetKey(KeyCode.LeftShift, false);
        // Without shift, Alpha4 still plays PectoralFinFlick on pectoralFinIndex.
        animator.Play("Other", fish.pectoralFinIndex);
        Input.Tap(KeyCode.Alpha4);
        Assert.True(animator.GetCurrentAnimatorStateInfo(fish.pectoralFinIndex).IsName("PectoralFinFlick"));
    }

    [Fact]
    public void OnTheGroundTheFishIsRedAndInTheAirBlueWithLowSensitivity()
    {
        NewFish();
        Engine.Frame();
        Assert.Equal((Color.red, fish.highSens, "0"), (fish.fishMat.color, fish.sensitivity, fish.airTimeText.text));
        // Holding Y drops the sensitivity to lowSens even on the ground.
        Input.SetKey(KeyCode.Y, true);
        Engine.Frame();
        Assert.Equal(fish.lowSens, fish.sensitivity);
        Input.SetKey(KeyCode.Y, false);
        Hit(ground, message: "OnCollisionExit");
        Engine.Frame();
        Assert.Equal((Color.blue, fish.highSens), (fish.fishMat.color, fish.sensitivity));
        // 0.12 fits six 0.02-second frames in the air: the frame after the exit plus the five of
        // Run(0.1f).
        Engine.Run(0.1f);
        Assert.Equal(fish.lowSens, fish.sensitivity);
        Assert.Equal(0.12f, float.Parse(fish.airTimeText.text), 3);
        fish.transform.Rotate(0, 30, 0);
        // After a 30-degree yaw, one frame of Mouse X 0.7 must show a turn angle near 30 and an
        // average velocity near 0.1.
        Input.SetAxis("Mouse X", 0.7f);
        Engine.Frame();
        float angle = float.Parse(fish.turnAngleText.text), average = float.Parse(fish.avgVelocityText.text);
        Assert.True(Mathf.Abs(angle - 30) + Mathf.Abs(average - 0.1f) < 0.01f);
        Assert.Equal("0", fish.Text.text);
    }

    [Fact]
    public void GuideTailPushLevelsAndSpeedBoost()
    {
        NewFish();
        Input.Tap(KeyCode.G);
        Assert.True(fish.guideObj.activeSelf && fish.toggleGuideActive);
        // With the push along +x as a velocity change and the tail bone one unit forward, F adds
        // tailForceMultiplier along x and the same amount of yaw spin.
        fish.tailForceDir = Vector3.right;
        fish.tailForceMode = ForceMode.VelocityChange;
        fish.tailBone007.localPosition = Vector3.forward;
        Input.Tap(KeyCode.F);
        Assert.Equal(Vector3.right * fish.tailForceMultiplier, rb.velocity);
        Assert.Equal(fish.tailForceMultiplier, rb.angularVelocity.y, 3);
        // Each level load must place the body at its stored start and zero its velocity.
        fish.restaurantLevelStartingPos = new Vector3(50, 1, 0);
        fish.loadRestaurantLevel();
        Assert.Equal((fish.restaurantLevelStartingPos, Vector3.zero), (rb.position, rb.velocity));
        fish.tutorialLevelStartingPos = new Vector3(-50, 1, 0);
        fish.loadTutorialLevel();
        Assert.Equal(fish.tutorialLevelStartingPos, rb.position);
        // A flat zero curve, with spin and rotation cleared, leaves the boost moving the fish
        // along -z; after three seconds z is compared with -forwardSpeedFaster × fish.t to whole
        // units only.
        fish.speedBoostCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
        rb.angularVelocity = Vector3.zero;
        rb.rotation = Quaternion.identity;
        fish.gameObject.SendMessage("SpeedBoostEvent");
        Engine.Run(3);
        Assert.Equal(-fish.forwardSpeedFaster * fish.t, rb.position.z, 0);
    }

    [Fact]
    public void ObjectsWithAudioSkipAboutHalfThePlaysWithinTheCooldown()
    {
        var o = Audible(0);
        o.cooldown = 1;
        // A fixed seed makes the 200 back-to-back calls repeatable; about half play within the
        // cooldown, and 70 to 130 allows for chance.
        Random.InitState(7);
        for (int i = 0; i < 200; i++) o.PlayAudioClip();
        Assert.InRange(o.audioSource.played.Count, 70, 130);
        o.audioSource.played.Clear();
        // Calls spaced 1.1 seconds apart fall past the 1-second cooldown, so each of the 20 plays.
        for (int i = 0; i < 20; i++)
        {
            Engine.Run(1.1f);
            o.PlayAudioClip();
        }
        Assert.Equal(20, o.audioSource.played.Count);
    }
}
