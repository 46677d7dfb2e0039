// The example level, built in code where the engine would load a scene: one of each object kind along
// a floor under a ceiling, in the order that walking right reaches them.
using System;
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Colour = GlobalActivation.tagNumbers;

public static class Level
{
    const int Ground = 8, PlayerLayer = 9;

    /// <summary>
    /// Puts the level in the build list twice, as build indexes 0 and 1.
    /// </summary>
    public static void Install()
    {
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(Build);
        SceneManager.scenes.Add(Build);
    }

    public static void Build()
    {
        var soundManager = new GameObject("SoundManager").AddComponent<SoundManager>();
        soundManager.sounds = new[] { "background_music", "button", "laser", "gravity", "low_gravity" }
            .Select(name => new Sound { name = name, clip = new AudioClip { name = name }, volume = 1, pitch = 1, loop = name == "background_music" })
            .ToArray();
        var loader = Make("LevelLoader", 0, 0, "LevelLoader").AddComponent<LevelLoader>();
        loader.animator = loader.gameObject.AddComponent<Animator>();
        Make("GlobalActivation", 0, 0).AddComponent<GlobalActivation>().tagName = Colour.red;

        Box(Make("Floor", 26, -0.5f, layer: Ground), 80, 1);
        Box(Make("Ceiling", 26, 6.5f, layer: Ground), 80, 1);
        Box(Make("LeftWall", -14.5f, 3, layer: Ground), 1, 6);
        Box(Make("RightWall", 66.5f, 3, layer: Ground), 1, 6);
        Box(Make("LowCeiling", -4, 2.4f, layer: Ground), 2, 1);

        var player = Make("Player", 0, 0.9f, "Player", PlayerLayer);
        player.AddComponent<Rigidbody2D>();
        Box(player, 0.8f, 1.8f);
        var controller = player.AddComponent<CharacterController2D>();
        var movement = player.AddComponent<CharacterMovement>();
        Set(controller, "m_GroundCheck", Child("GroundCheck", player, -0.9f).transform);
        Set(controller, "m_CeilingCheck", Child("CeilingCheck", player, 0.9f).transform);
        Set(controller, "m_WhatIsGround", (LayerMask)(1 << Ground));
        Set(controller, "m_CrouchDisableCollider", Box(player, 1, 1));
        Set(movement, "controller", controller);
        Set(movement, "run_speed", 40f);
        movement.landingParticles = Child("LandingParticles", player, -0.9f).AddComponent<ParticleSystem>();
        movement.walkingParticles = Child("WalkingParticles", player, -0.9f).AddComponent<ParticleSystem>();
        controller.OnLandEvent = new UnityEvent();
        controller.OnLandEvent.AddListener(movement.OnLanding);

        var lava = Make("Lava", -9, -2).AddComponent<Lava>();
        Box(lava.gameObject, 6, 2, true);
        lava.end_point = Make("LavaEnd", -9, 0.5f).transform;
        lava.speed = 2;

        Pad<Button>(4, Colour.green, lava);
        Effect<ActivationEffect>("GreenDoor", 7, "Green", 3, 0.5f, 6);
        var defaultDoor = Effect<ActivationEffect>("DefaultDoor", 9, "Default", 3, 0.5f, 6);
        defaultDoor.isDefault = true;
        defaultDoor.defaultlyClosed = false;
        Pad<Button>(12, Colour.red, lava);
        var platform = Effect<Platform>("Platform", 15, "Red", 2.5f, 3, 0.5f);
        Set(platform, "type", 1);
        Block(platform).AddComponent<PlatformCollisionDetection>();
        platform.start = Make("PlatformStart", 15, 2.5f).transform;
        platform.end = Make("PlatformEnd", 19, 2.5f).transform;
        platform.speed = 2;
        Pad<Button>(22, Colour.blue, lava);
        var particles = Make("DoorParticles", 0, 0);
        particles.AddComponent<ParticleSystem>().Play();
        var destructable = Effect<ActivationEffect>("DestructableDoor", 25, "Blue", 3, 0.5f, 6);
        destructable.isDestructable = true;
        destructable.DestructableParticles = particles;

        Pad<GravityButton>(28, Colour.red, lava);
        Beam<Laser>(31, Colour.green, lava);
        Beam<GravityLaser>(34, Colour.red, lava);
        Beam<LowGravityLaser>(37, Colour.red, lava);
        Pad<LowGravityButton>(41, Colour.red, lava);
        Pad<ExtraJumpButton>(44, Colour.red, lava);
        Beam<ExtraJumpLaser>(47, Colour.red, lava);
        Pad<LavaButton>(50, Colour.red, lava);
        Beam<LavaLaser>(53, Colour.red, lava);

        var camera = Make("VirtualCamera", 0, 0).AddComponent<CinemachineVirtualCamera>();
        camera.m_Follow = player.transform;
        camera.m_Lens.OrthographicSize = 6;
        var zone = Make("CameraZone", 56, 3).AddComponent<CameraTrigger>();
        Box(zone.gameObject, 2, 6, true);
        zone.myCinemachine = camera;
        zone.focusPoint = Make("FocusPoint", 59, 3).transform;
        Box(Make("Finish", 61, 3), 1, 6, true).gameObject.AddComponent<Finish>();
    }

    static GameObject Make(string name, float x, float y, string tag = "Untagged", int layer = 0)
    {
        var gameObject = new GameObject(name) { tag = tag, layer = layer };
        gameObject.transform.position = new Vector3(x, y);
        return gameObject;
    }

    static GameObject Child(string name, GameObject parent, float y)
    {
        var child = Make(name, parent.transform.position.x, parent.transform.position.y + y);
        child.transform.SetParent(parent.transform);
        return child;
    }

    static BoxCollider2D Box(GameObject gameObject, float width, float height, bool trigger = false)
    {
        var box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// A button pad set into the floor, its top level with the floor's.
    /// </summary>
    static void Pad<T>(float x, Colour colour, Lava lava) where T : Button, new()
    {
        var button = Make(typeof(T).Name, x, -0.1f, "Button").AddComponent<T>();
        Box(button.gameObject, 1, 0.2f);
        button.tagName = colour;
        button.lava = lava;
    }

    /// <summary>
    /// A laser beam from floor to ceiling.
    /// </summary>
    static void Beam<T>(float x, Colour colour, Lava lava) where T : Laser, new()
    {
        var laser = Make(typeof(T).Name, x, 3).AddComponent<T>();
        Box(laser.gameObject, 0.3f, 6, true);
        laser.tagName = colour;
        laser.lava = lava;
    }

    static T Effect<T>(string name, float x, string tag, float blockY, float width, float height) where T : ActivationEffect, new()
    {
        var effect = Make(name, x, 0, tag).AddComponent<T>();
        var block = Make(name + "Block", x, blockY, layer: Ground);
        Box(block, width, height);
        block.transform.SetParent(effect.transform);
        Set(effect, "block", block);
        return effect;
    }

    static GameObject Block(ActivationEffect effect) => (GameObject)Field(effect, "block").GetValue(effect);

    /// <summary>
    /// Sets a field as the engine's inspector would, private ones and those of base classes too.
    /// </summary>
    static void Set(object target, string name, object value)
    {
        var field = Field(target, name);
        field.SetValue(target, field.FieldType.IsEnum ? Enum.ToObject(field.FieldType, value) : value);
    }

    static FieldInfo Field(object target, string name)
    {
        for (var type = target.GetType(); ; type = type.BaseType)
            if (type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) is FieldInfo field)
                return field;
    }
}
