/*
 * Tests for the smaller tools and debug scripts: the spawner, the cargo door, the follow camera,
 * armature pose copying, the trajectory predictor, trails, mouse flicks, simple loggers, audio
 * routing, the free-look gate, texture scrolling and graph demos. Most tests build one component,
 * run a few frames or key taps, then check a transform, a component field or the captured Log
 * text. Expected numbers use a 0.02-second frame step unless a test passes its own step.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests : GameTest
{
    [Fact]
    public void TheSpawnerPutsThePlayerAtTheCheckpointAndAtNumberedSpawnPoints()
    {
        var spawner = Make<Spawner>();
        spawner.playerTransform = new GameObject("player").transform;
        spawner.currentCheckpointTransform = new GameObject("checkpoint").transform;
        spawner.currentCheckpointTransform.position = Vector3.one;
        spawner.spawnManagerValues = ScriptableObject.CreateInstance<CheckpointManagerScriptableObject>();
        spawner.spawnManagerValues.spawnPoints = Enumerable.Range(0, 10).Select(i => new Vector3(i, 0, 0)).ToArray();
        Engine.Frame();
        // On startup the player is moved to the current checkpoint.
        Assert.Equal(Vector3.one, spawner.playerTransform.position);
        Input.Tap(KeyCode.Alpha7);
        // Digit keys pick a spawn point by index, so Alpha7 gives index 7, whose x is 7.
        Assert.Equal(new Vector3(7, 0, 0), spawner.playerTransform.position);
        Input.Tap(KeyCode.Alpha0);
        // Alpha0 picks index 0, not index 10.
        Assert.Equal(Vector3.zero, spawner.playerTransform.position);
    }

    [Fact]
    public void TheCargoDoorShuttlesBetweenItsPoints()
    {
        var cargo = Make<CargoCont>();
        cargo.pos1 = Vector3.up * 10;
        cargo.delayForFirstClose = 1;
        Engine.Run(1.02f);
        // The door is still at its start for the first second of delay.
        Assert.Equal(0, cargo.transform.position.y, 1);
        Engine.Run(2.5f);
        // The clock is now 3.52 seconds: about halfway to pos1, so y is near 5.
        Assert.Equal(5, cargo.transform.position.y, 0);
        Engine.Run(3);
        // At 6.52 seconds it has reached pos1, at y = 10.
        Assert.Equal(cargo.pos1, cargo.transform.position);
        Engine.Run(4);
        // At 10.52 seconds it is on its way back and near y = 5 again.
        Assert.Equal(5, cargo.transform.position.y, 0);
    }

    [Fact]
    public void VTogglesTheCameraFollowAndAnOllieLandingFollowsForAWhile()
    {
        var cam = Make<CamScript>();
        cam.transform.position = Vector3.up * 3;
        cam.parent = new GameObject("board").transform;
        Engine.Frame();
        Input.Tap(KeyCode.V);
        cam.parent.position = new Vector3(5, 9, 0);
        Engine.Frame();
        // In follow mode the camera takes the board's x and z but keeps its own height of 3.
        Assert.Equal(new Vector3(5, 3, 0), cam.transform.position);
        Input.Tap(KeyCode.V);
        cam.parent.position = Vector3.zero;
        Engine.Frame();
        // A second V stops the follow, so the camera stays where it was when the board moves.
        Assert.Equal(new Vector3(5, 3, 0), cam.transform.position);
        cam.gameObject.SendMessage("OllieLanded");
        // A landed ollie parents the camera to the board for cam.t seconds.
        Assert.Same(cam.parent, cam.transform.parent);
        Engine.Run(cam.t + 0.02f);
        // After that time the camera is unparented and toggleV is left set.
        Assert.True(cam.toggleV && cam.transform.parent == null);
    }

    [Fact]
    public void CopyArmaturePoseMovesTurnsAndCopiesBones()
    {
        var fish = Make<Rigidbody>("fish");
        fish.useGravity = false;
        var copy = fish.gameObject.AddComponent<CopyArmaturePose>();
        copy.rb = fish;
        copy.parent = new GameObject("parent").transform;
        copy.transform.position = new Vector3(1, 0, 0);
        copy.transform.parent = copy.parent;
        var bone = Make<CharacterJoint>("Bone");
        bone.transform.parent = fish.transform;
        bone.gameObject.AddComponent<Rigidbody>();
        copy.sourceArmature = new GameObject("source");
        copy.sourceArmature.transform.position = new Vector3(4, 0, 0);
        var sourceBone = new GameObject("Bone").transform;
        sourceBone.parent = copy.sourceArmature.transform;
        sourceBone.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Frame();
        Input.Tap(KeyCode.N);
        // N with no target root only logs an error.
        Assert.Contains("Source or target armature not assigned.", Log);
        copy.targetArmatureRoot = fish.transform;
        Input.Tap(KeyCode.N);
        Engine.Run(copy.transitionDuration);
        // Bones are matched by name ("Bone"), and after transitionDuration the target bone has the
        // source rotation.
        Assert.Equal(sourceBone.rotation, bone.transform.rotation);
        Input.Tap(KeyCode.K);
        Assert.Equal(copy.sourceArmature.transform.position, copy.transform.position);
        copy.transform.rotation = Quaternion.Euler(0, 0, 30);
        Input.Tap(KeyCode.L);
        Assert.Equal(copy.transform.rotation, copy.sourceArmature.transform.rotation);
        copy.transform.rotation = Quaternion.identity;
        Input.Tap(KeyCode.M);
        // M removes the joints; the fish body is set kinematic and then destroyed, which Unity's
        // == reports as null.
        Assert.Null(bone.GetComponent<CharacterJoint>());
        Assert.True(fish.isKinematic && fish == null);
        Engine.Run(copy.mRotDuration);
        // After mRotDuration the body has turned so that its right axis points down.
        Assert.Equal(Vector3.down, copy.transform.right);
    }

    [Fact]
    public void TheTrajectoryPredictorLaunchesFallsAndPredictsItsArc()
    {
        var p = Make<TrajectoryPredictor>();
        p.rb = p.gameObject.AddComponent<Rigidbody>();
        p.rb.useGravity = false;
        p.localGravity = 10;
        p.gravityForceMode = ForceMode.Acceleration;
        Input.Tap(KeyCode.W);
        // Two steps of 0.01 seconds: gravity 10 over 0.02 seconds takes 0.2 off the launch
        // velocity's y.
        Engine.Run(0.02f, 0.01f);
        Assert.Equal(p.initialVelocity + Vector3.down * 10 * 0.02f, p.rb.velocity);
        var arc = p.PredictTrajectory(Vector3.zero, Vector3.forward, -10);
        // Points are 0.1 seconds apart: at t = 0.1, z = 1 × 0.1 and y = ½ × (−10) × 0.1² = −0.05.
        Assert.Equal(new Vector3(0, -5 * 0.01f, 0.1f), arc[1]);
        var wall = Make<BoxCollider>();
        wall.transform.position = new Vector3(0, 0, 20);
        p.layerMask = 1;
        p.sphereRadius = 1;
        // At speed 10 each point is 1 unit further along z, and the radius-1 sphere reaches the
        // wall near z = 20, so the arc stops at 19 points.
        Assert.Equal(19, p.PredictTrajectory(Vector3.zero, Vector3.forward * 10, 0).Count);
    }

    [Fact]
    public void TheTrailKeepsTheLastPositions()
    {
        var trail = Make<PersistentPointsRenderer>();
        var line = trail.gameObject.AddComponent<LineRenderer>();
        trail.updateInterval = 0.1f;
        trail.displayDuration = 1;
        // 150 frames is 3 seconds, much longer than the 1-second display window.
        for (int i = 0; i < 150; i++)
        {
            trail.transform.position = Vector3.right * Time.time;
            Engine.Frame();
        }
        // Points come every 0.1 seconds and last 1 second, so about 10 remain.
        Assert.InRange(line.positionCount, 9, 11);
        // The oldest point kept was recorded about one second ago.
        Assert.InRange(Time.time - line.GetPosition(0).x, 0.8f, 1.05f);
    }

    [Fact]
    public void MouseFlickDetectorLogsTheVelocityOverItsWindow()
    {
        Make<MouseFlickDetector>();
        for (int i = 0; i < 10; i++)
        {
            // 20 pixels per 0.02-second frame is 1000 pixels per second, which is the last logged
            // value.
            Input.mousePosition = new Vector3(20 * i, 0, 0);
            Engine.Frame();
        }
        Assert.Equal(1000, float.Parse(Log.Trim().Split(' ').Last()), 0);
    }

    [Fact]
    public void LoggersTellWhatTheySee()
    {
        var box = Make<CheckInCuboid>();
        Engine.Frame();
        box.transform.position = new Vector3(5, 5, 5.01f);
        Engine.Frame();
        // At its start position the checker logs inside; moving it to (5, 5, 5.01) logs outside.
        Assert.Equal(new[] { "Player is inside the cuboid.", "Player is outside the cuboid." }, Log.Split('\n').Select(s => s.Trim()).Where(s => s != "").ToArray());
        var soup = Make<SoupScript>();
        var water = Make<BoxCollider>();
        water.tag = "Water";
        soup.gameObject.SendMessage("OnTriggerEnter", water);
        soup.gameObject.SendMessage("OnTriggerExit", water);
        Assert.Contains("ENTERING WATER", Log);
        Assert.Contains("EXIT WATER", Log);
        var bottle = Make<WineBottle>();
        Hit(bottle, new GameObject { tag = "Player" }, new Vector3(0, 3, 4));
        // The impulse is logged with two decimal places.
        Assert.Contains("IMPULSE: (0.00, 3.00, 4.00)", Log);
        // This first call comes before the quitting handler is added, so it cannot set the flag.
        Make<QuitApp>().ClickExit();
        bool quit = false;
        Application.quitting += () => quit = true;
        Make<QuitApp>().ClickExit();
        Assert.True(quit);
        Assert.Contains("HI", Log);
    }

    [Fact]
    public void XRoutesEveryAudioSourceToTheTargetGroup()
    {
        var x = Make<X>();
        x.targetMixerGroup = new UnityEngine.Audio.AudioMixerGroup();
        var sources = new[] { Make<AudioSource>(), Make<AudioSource>() };
        Input.Tap(KeyCode.A);
        // A routes every AudioSource in the scene to the target group.
        Assert.All(sources, s => Assert.Same(x.targetMixerGroup, s.outputAudioMixerGroup));
        Assert.Contains("2 AudioSource(s) updated", Log);
    }

    [Fact]
    public void TheFreeLookTurnsOnlyWhileTheMiddleButtonIsHeld()
    {
        var enabler = Make<FreeCamEnabler>();
        enabler.cinemachineFreeLook = Make<Cinemachine.CinemachineFreeLook>();
        enabler.cinemachineFreeLook.m_XAxis.m_MaxSpeed = 300;
        Engine.Frame();
        // On startup the free-look's X speed is zeroed, and the 300 is kept for later.
        Assert.Equal(0, enabler.cinemachineFreeLook.m_XAxis.m_MaxSpeed);
        Input.SetMouseButton(2, true);
        Engine.Frame();
        // Holding the middle mouse button restores the kept speed.
        Assert.Equal(300, enabler.cinemachineFreeLook.m_XAxis.m_MaxSpeed);
    }

    [Fact]
    public void TheTextureScrollsWithTime()
    {
        var scroll = Make<SkrolliShader>();
        scroll.material = new Material();
        Engine.Run(1.5f);
        // The texture offset's y tracks Time.time one-to-one.
        Assert.Equal(Time.time, scroll.material.mainTextureOffset.y);
    }

    [Fact]
    public void GraphDbgDemosLogTheirSamples()
    {
        Make<GraphDbgComponent>();
        Input.SetAxis("Mouse X", 0.25f);
        Engine.Frame();
        Assert.Contains("Graph: 0.25 (", Log);
        var slider = Make<SliderDemoScript>();
        var ui = Make<UnityEngine.UI.Slider>();
        ui.value = 0.75f;
        slider.AddSample(ui);
        Engine.Frame();
        Assert.Contains("Graph: 0.75 (", Log);
        var custom = Make<DemoCustomScript>();
        for (int i = 0; i < 101; i++) custom.AddSample(i);
        // 101 samples from 0 to 100 leave 100 kept, and the last one logged is 100.
        Assert.Equal("[GraphDbg] CustomGraph: 100 (100 of 100 kept)", Log.Trim().Split('\n').Last());
    }
}
