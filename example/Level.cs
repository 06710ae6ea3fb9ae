using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Rendering;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>Lays out the race level "2kgRace" in code, as its scene would, and plays the engine's
/// part of contacts with the ground, the scale and the burgers.</summary>
public class Level
{
    public Race race;
    public PauseMenuManager pause;
    public BurgerSoundManager sound;
    public fishPlayer fish;
    public MouseFlickCube flick;
    public CollectableBurger[] burgers;
    public Scale scale;
    public TextMeshProUGUI alert, winTime;

    public const float FishRadius = 0.5f;
    readonly HashSet<Collider> touching = new HashSet<Collider>();

    static T Make<T>(string name, Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go.AddComponent<T>();
    }

    static TextMeshProUGUI Text(string name) => Make<TextMeshProUGUI>(name);

    static GameObject Screen(string name, bool active)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        return go;
    }

    /// <summary>A head or tail bone: kinematic, its collider and gravity off until the ragdoll.</summary>
    static GameObject Bone(string name, Transform parent)
    {
        var rb = Make<Rigidbody>(name, parent);
        rb.isKinematic = true;
        var bone = rb.gameObject;
        bone.AddComponent<CapsuleCollider>().enabled = false;
        bone.AddComponent<HingeJoint>();
        var gravity = bone.AddComponent<LocalGravity>();
        gravity.rb = rb;
        gravity.localGravity = Vector3.down * 10;
        gravity.enabled = false;
        return bone;
    }

    /// <summary>The fish with every object its Start and Update look up.</summary>
    public static fishPlayer Fish(Vector3 position)
    {
        var go = new GameObject("Fish") { tag = "Player" };
        go.transform.position = position;
        var rb = go.AddComponent<Rigidbody>();
        var body = go.AddComponent<CapsuleCollider>();
        body.radius = FishRadius;
        body.height = 2 * FishRadius;
        go.AddComponent<AudioSource>();
        var fish = go.AddComponent<fishPlayer>();
        var t = go.transform;
        fish.bodyCapsuleCollider = body;
        fish.fishLocalGravity = 20;
        fish.gravityForceMode = ForceMode.Acceleration;
        fish.headBone = Bone("Head", t);
        fish.tailBone = Bone("Tail", t);
        fish.tailBone007 = new GameObject("Tail.007").transform;
        fish.tailBone007.parent = t;
        fish.tailForcePos = fish.tailBone007;
        fish.animator = go.AddComponent<Animator>();
        fish.fishMat = new Material();
        fish.startingPos = position;
        fish.defaultFixedDeltaTime = 0.02f;

        fish.camera = Make<Camera>("Main Camera", t);
        fish.cameraTransform = fish.camera.transform;
        fish.freeLookCamera = Make<CinemachineFreeLook>("FreeLook");
        fish.fishCam = fish.freeLookCamera.gameObject;
        fish.flyCam = Screen("FlyCam", false);
        fish.slowMoModeVCam = Screen("SlowMoCam", false);
        fish.slingshotAim = new GameObject("Aim").transform;
        fish.trajectoryLineRenderer = Make<LineRenderer>("Trajectory");
        fish.secCam1 = Screen("SecurityCam1", false);
        fish.secCam1.tag = "cam1";
        fish.secCamVolume = Make<Volume>("SecurityVolume");
        fish.volume = Make<Volume>("Volume");
        fish.volume.profile = ScriptableObject.CreateInstance<VolumeProfile>();
        fish.volume.profile.components.Add(ScriptableObject.CreateInstance<Vignette>());

        fish.gullTransform = new GameObject("Gull").transform;
        fish.gullTransform.parent = t;
        fish.gullTransform.gameObject.SetActive(false);
        fish.fishBoardObj = new GameObject("Board");
        fish.fishBoardObj.transform.parent = t;
        fish.handTransform = new GameObject("Hand").transform;
        fish.guideObj = Screen("Guide", false);
        fish.particleSystem = Make<ParticleSystem>("Aura");
        fish.particleSystemObj = fish.particleSystem.gameObject;
        fish.lightsaberAudioSource = Make<AudioSource>("Lightsaber");
        fish.windowAudioSource = Make<AudioSource>("WindowAudio");

        fish.blueSlider = Make<Slider>("BlueBar");
        fish.textE = Screen("E", false);
        fish.progressBar = Make<Slider>("Health");
        fish.progressBar.maxValue = fish.maxHealth;
        fish.Text = Text("Jumps");
        fish.turnAngleText = Text("TurnAngle");
        fish.avgVelocityText = Text("AvgVelocity");
        fish.airTimeText = Text("AirTime");
        fish.dateText = Text("Date");
        fish.camText = Text("Cam");
        return fish;
    }

    /// <summary>The flick detector on its "Force line" object, jumping the fish.</summary>
    public static MouseFlickCube Flick(fishPlayer fish)
    {
        var flick = Make<MouseFlickCube>("Force line");
        flick.gameObject.AddComponent<LineRenderer>();
        flick.fishRb = fish.GetComponent<Rigidbody>();
        flick.jumpForceMode = ForceMode.VelocityChange;
        flick.flick1JumpForce = 5;
        flick.flick2JumpForce = 2;
        flick.text1 = Text("AxisRaw");
        flick.mat = new Material();
        flick.animator = fish.animator;
        flick.audioSource = flick.gameObject.AddComponent<AudioSource>();
        flick.audioClip = new AudioClip { name = "Flick1" };
        flick.audioClip2 = new AudioClip { name = "Flick2" };
        return flick;
    }

    /// <summary>The race: HUD, pause menu, sound, the fish with its flick, two burgers and the scale.</summary>
    public static Level Race()
    {
        var level = new Level();
        var winScreen = Screen("WinScreen", true);
        level.winTime = Text("WinTime");
        level.alert = Text("Alert");

        level.race = Make<Race>("Race");
        level.race.countdownText = Text("Countdown");
        level.race.timerText = Text("Timer");
        level.race.burgersFoundText = Text("Burgers");
        level.race.winScreen = winScreen;

        level.pause = Make<PauseMenuManager>("PauseMenuManager");
        level.pause.pauseMenu = Screen("PauseMenu", false);
        level.pause.arrow = Screen("Arrow", false);
        level.pause.arrowToggle = Make<Toggle>("ArrowToggle");
        level.pause.loadingScreen = Screen("LoadingScreen", false);
        level.pause.audioMixer = new AudioMixer();

        level.sound = Make<BurgerSoundManager>("BurgerSoundManager");
        level.sound.audioSource = level.sound.gameObject.AddComponent<AudioSource>();

        var ground = Make<BoxCollider>("Ground");
        ground.gameObject.layer = 7;
        ground.transform.position = new Vector3(0, -0.5f, 0);
        ground.size = new Vector3(1000, 1, 1000);

        level.fish = Fish(new Vector3(0, FishRadius, 0));
        level.flick = Flick(level.fish);

        level.burgers = new[] { 8f, 11f }.Select(z =>
        {
            var burger = Make<CollectableBurger>("Burger");
            burger.transform.position = new Vector3(0, FishRadius, z);
            burger.gameObject.AddComponent<BoxCollider>();
            burger.gameObject.AddComponent<MeshRenderer>();
            burger.alertText = level.alert;
            return burger;
        }).ToArray();

        level.scale = Make<Scale>("Scale");
        level.scale.transform.position = new Vector3(0, 0.05f, 3);
        var pad = level.scale.gameObject.AddComponent<BoxCollider>();
        pad.size = new Vector3(4, 0.1f, 3);
        level.scale.gameObject.AddComponent<MeshRenderer>();
        level.scale.defaultScaleTex = new Texture2D { name = "ScaleDefault" };
        level.scale.winScaleTex = new Texture2D { name = "ScaleWin" };
        level.scale.timerText = level.race.timerText;
        level.scale.freeLookcam = level.fish.freeLookCamera;
        level.scale.alertText = level.alert;
        level.scale.fishPlayerObj = level.fish.gameObject;
        level.scale.winScreen = winScreen;
        level.scale.winCam = Screen("WinCam", false);
        level.scale.winCam.AddComponent<CinemachineVirtualCamera>();
        level.scale.winScreenTimeText = level.winTime;
        level.scale.pauseMenuManager = level.pause;
        level.scale.winPos = new Vector3(0, 1, 3);
        return level;
    }

    /// <summary>The engine's contacts for the fish: the ground holds it up with some friction, and
    /// every collider it starts, keeps or stops touching gets OnCollisionEnter, Stay or Exit, as
    /// does the fish.</summary>
    public void Contacts(float friction = 2)
    {
        var rb = fish.GetComponent<Rigidbody>();
        if (rb.position.y < FishRadius)
        {
            rb.position = new Vector3(rb.position.x, FishRadius, rb.position.z);
            var v = rb.velocity;
            float keep = Mathf.Clamp01(1 - friction * Time.deltaTime);
            rb.velocity = new Vector3(v.x * keep, v.y < 0 ? 0 : v.y, v.z * keep);
        }
        var now = Physics.OverlapSphere(rb.position, FishRadius + 0.01f).Where(c => c.gameObject != fish.gameObject && c.transform.root != fish.transform).ToList();
        foreach (var c in now)
            Send(c, touching.Add(c) ? "OnCollisionEnter" : "OnCollisionStay", rb);
        foreach (var c in touching.Except(now).ToList())
        {
            touching.Remove(c);
            Send(c, "OnCollisionExit", rb);
        }
    }

    void Send(Collider other, string message, Rigidbody rb)
    {
        var point = new ContactPoint(rb.position + Vector3.down * FishRadius, Vector3.up);
        other.gameObject.SendMessage(message, new Collision(fish.gameObject, rb.velocity * rb.mass, point));
        fish.gameObject.SendMessage(message, new Collision(other.gameObject, rb.velocity * rb.mass, point));
    }
}
