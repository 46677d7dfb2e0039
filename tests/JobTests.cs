// The game's jobs, played through the example level as the engine would play it: one test a job,
// then the rules that the jobs rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Colour = GlobalActivation.tagNumbers;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly StringWriter output = new StringWriter();

    public JobTests()
    {
        Engine.Reset();
        Level.Install();
        Console.SetOut(output);
        SceneManager.LoadScene(0);
        Frames(1);
    }

    static GameObject Player => GameObject.FindWithTag("Player");
    static CharacterController2D Controller => Player.GetComponent<CharacterController2D>();
    static Rigidbody2D Body => Player.GetComponent<Rigidbody2D>();
    static Vector3 Position => Player.transform.position;
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    static void Frames(int count, params string[] keys)
    {
        Input.held = new HashSet<string>(keys);
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    static void Place(float x, float y = 0.9f)
    {
        Player.transform.position = new Vector3(x, y);
        Body.velocity = Vector2.zero;
        Frames(2);
    }

    static void Stand<T>() where T : Component => Place(Object.FindObjectOfType<T>().transform.position.x);

    static void Press(Colour colour) => Place(GameObject.FindGameObjectsWithTag("Button").Select(g => g.GetComponent<Button>())
        .First(b => b.GetType() == typeof(Button) && b.tagName == colour).transform.position.x);

    static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    static GameObject Block(string tag) => Get<GameObject>(GameObject.FindWithTag(tag).GetComponent<ActivationEffect>(), "block");

    int Count(string line) => output.ToString().Split(Environment.NewLine).Count(l => l == line);

    [Fact]
    public void Run_eases_the_speed_faces_the_way_and_plays_walking_particles_on_the_ground()
    {
        var walking = Player.GetComponent<CharacterMovement>().walkingParticles;
        Frames(1, "right");
        Assert.InRange(Body.velocity.x, 1, 7);
        Frames(10, "d");
        Assert.InRange(Body.velocity.x, 7.9f, 8);
        Assert.True(walking.isPlaying);
        Frames(10, "left");
        Assert.True(Player.transform.localScale.x < 0);
        Assert.False(Controller.m_FacingRight);
        Frames(1);
        Assert.False(walking.isPlaying);
        Frames(5, "a");
        Assert.True(walking.isPlaying);
        Frames(1, "a", "space");
        Frames(5, "a");
        Assert.False(walking.isPlaying);
    }

    [Fact]
    public void Jump_rises_once_and_lands_with_particles_and_a_low_ceiling_holds_a_crouch()
    {
        var landing = Player.GetComponent<CharacterMovement>().landingParticles;
        Frames(1, "space");
        Frames(45);
        Assert.InRange(Position.y, 3.8f, 4.2f);
        landing.Stop();
        Frames(1, "space");
        Frames(1);
        Assert.True(Body.velocity.y < 0);
        Frames(60);
        Assert.True(Controller.m_Grounded);
        Assert.True(landing.isPlaying);
        Assert.Equal(0.9f, Position.y, 2);

        bool crouching = false;
        Controller.OnCrouchEvent.AddListener(value => crouching = value);
        Place(-4);
        Frames(10, "left");
        Assert.True(crouching);
        Assert.False(Get<Collider2D>(Controller, "m_CrouchDisableCollider").enabled);
        Assert.InRange(Body.velocity.x, -2.9f, -2.8f);
    }

    [Fact]
    public void Coloured_buttons_open_doors_break_destructables_and_start_platforms()
    {
        var platform = Block("Red").transform;
        float start = platform.position.x;
        Frames(5);
        Assert.True(platform.position.x > start);
        Assert.True(Block("Green").activeSelf);
        Assert.True(Block("Default").activeSelf);

        Press(Colour.green);
        Assert.Equal(1, Count("Sound: button"));
        Assert.False(Block("Green").activeSelf);
        Assert.False(Block("Default").activeSelf);
        float stopped = platform.position.x;
        Frames(5);
        Assert.Equal(stopped, platform.position.x);

        var door = GameObject.FindWithTag("Blue");
        Press(Colour.blue);
        Assert.True(door == null);
        var particles = GameObject.Find("DoorParticles(Clone)");
        Assert.True(particles.GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal(25, particles.transform.position.x);
    }

    [Fact]
    public void Platform_carries_its_rider_back_and_forth_and_lets_go()
    {
        var block = Block("Red").transform;
        Place(block.position.x, 3.65f);
        float offset = Position.x - block.position.x;
        Frames(30);
        Assert.Equal(offset, Position.x - block.position.x, 3);
        Frames(100);
        Assert.True(block.position.x < 19);
        Assert.Equal(offset, Position.x - block.position.x, 3);
        Frames(40, "left");
        Frames(10);
        float left = Position.x;
        Frames(20);
        Assert.Equal(0.9f, Position.y, 2);
        Assert.Equal(left, Position.x);
    }

    [Fact]
    public void Gravity_buttons_and_lasers_reverse_or_lower_gravity_until_the_next_one()
    {
        Stand<GravityButton>();
        Assert.Equal(-1, Body.gravityScale);
        Assert.Equal(180, Player.transform.eulerAngles.z);
        Assert.False(Controller.m_FacingRight);
        Assert.Equal(1, Count("Sound: gravity"));
        Frames(60);
        Assert.Equal(5.1f, Position.y, 2);
        Stand<Laser>();
        Assert.Equal(1, Body.gravityScale);
        Assert.Equal(0, Player.transform.eulerAngles.z);
        Assert.True(Controller.m_FacingRight);
        Stand<GravityLaser>();
        Assert.True(Controller.gravity_reversed);
        Stand<LowGravityButton>();
        Assert.Equal(0.5f, Body.gravityScale);
        Assert.False(Controller.gravity_reversed);
        Stand<LowGravityLaser>();
        Assert.Equal(0.5f, Body.gravityScale);
        Assert.Equal(2, Count("Sound: low_gravity"));
    }

    [Fact]
    public void Extra_jump_gives_one_air_jump_renewed_on_landing_until_the_next_button()
    {
        Stand<ExtraJumpButton>();
        for (int landing = 0; landing < 2; landing++)
        {
            Frames(1, "space");
            Frames(45);
            Frames(1, "space");
            Frames(1);
            Assert.True(Body.velocity.y > 7);
            Frames(20);
            Frames(1, "space");
            Frames(1);
            Assert.True(Body.velocity.y < 0);
            Frames(100);
            Assert.True(Controller.m_Grounded);
        }
        Press(Colour.green);
        Assert.False(Controller.hasExtraJump);
        Stand<ExtraJumpLaser>();
        Assert.True(Controller.hasExtraJump);
    }

    [Fact]
    public void Laser_acts_once_then_is_gone()
    {
        var laser = Object.FindObjectOfType<Laser>();
        Stand<Laser>();
        Assert.Equal(1, Count("Sound: laser"));
        Assert.False(Block("Green").activeSelf);
        Assert.True(laser == null);
        Place(laser.transform.position.x);
        Assert.Equal(1, Count("Sound: laser"));
    }

    [Fact]
    public void Lava_rises_to_its_end_and_restarts_the_level_on_touch()
    {
        var lava = Object.FindObjectOfType<Lava>();
        Stand<LavaButton>();
        Frames(50);
        Assert.InRange(lava.transform.position.y, -0.1f, 0.3f);
        Frames(20);
        Assert.Equal(0.5f, lava.transform.position.y);
        Place(lava.transform.position.x);
        Assert.Equal(1, Count("Animator: Start"));
        Frames(50);
        Assert.Equal(2, Count("Scene 0 loaded"));

        Frames(1);
        Stand<LavaLaser>();
        lava = Object.FindObjectOfType<Lava>();
        Assert.True(lava.going_up);
        Press(Colour.red);
        Assert.False(lava.going_up);
    }

    [Fact]
    public void Finish_and_the_n_p_r_keys_change_level_through_the_fade()
    {
        Stand<Finish>();
        Place(55);
        Stand<Finish>();
        Assert.Equal(1, Count("Animator: Start"));
        Frames(44);
        Assert.Equal(0, Scene);
        Frames(2);
        Assert.Equal(1, Scene);
        Assert.Equal(1, Count("Animator: End"));
        Frames(50);
        foreach (var (key, scene) in new[] { ("p", 0), ("n", 1), ("r", 1) })
        {
            Frames(1, key);
            Frames(105);
            Assert.Equal(scene, Scene);
        }
        Assert.Equal(4, Count("Animator: End"));
        Assert.Equal(2, Count("Scene 1 loaded") - 1);
    }

    [Fact]
    public void Camera_zone_follows_its_focus_point_and_eases_the_size()
    {
        var zone = Object.FindObjectOfType<CameraTrigger>();
        var camera = Object.FindObjectOfType<CinemachineVirtualCamera>();
        Stand<CameraTrigger>();
        Assert.Same(zone.focusPoint, camera.m_Follow);
        Frames(25);
        Assert.Equal(9, camera.m_Lens.OrthographicSize, 1);
        Frames(30);
        Assert.Equal(12, camera.m_Lens.OrthographicSize, 1);
    }

    [Fact]
    public void Sound_manager_gives_each_sound_a_source_and_warns_of_unknown_names()
    {
        var manager = Object.FindObjectOfType<SoundManager>();
        Assert.All(manager.sounds, sound =>
        {
            Assert.Same(sound.clip, sound.source.clip);
            Assert.Equal((sound.volume, sound.pitch, sound.loop), (sound.source.volume, sound.source.pitch, sound.source.loop));
        });
        Assert.Equal(manager.sounds.Length, manager.sounds.Select(sound => sound.source).Distinct().Count());
        Assert.Equal(1, Count("Sound: background_music"));
        manager.Play("gravity");
        Assert.Equal(1, Count("Sound: gravity"));
        manager.Play("missing");
        Assert.Equal(1, Count("Warning: Sound missing not found!"));
    }

    // The rules that the jobs rest on.

    [Fact]
    public void Each_press_undoes_the_last_ones_effects_and_a_destructable_door_waits_for_its_colour()
    {
        Press(Colour.green);
        Press(Colour.red);
        Assert.True(Block("Green").activeSelf);
        Assert.False(Block("Default").activeSelf);
        Assert.True(Block("Blue").activeSelf);
        Stand<GravityButton>();
        Press(Colour.green);
        Assert.Equal(1, Body.gravityScale);
        Assert.True(GameObject.FindWithTag("Blue") != null);
    }

    [Fact]
    public void Level_keys_do_nothing_while_a_change_runs()
    {
        Frames(1, "n");
        Frames(30);
        Frames(1, "n");
        Frames(40);
        Frames(1, "r");
        Frames(40);
        Assert.Equal(1, Count("Animator: Start"));
        Assert.Equal(1, Scene);
    }

    [Fact]
    public void A_second_level_loader_or_sound_manager_removes_itself()
    {
        var loader = GameObject.FindWithTag("LevelLoader");
        var manager = Object.FindObjectOfType<SoundManager>();
        Frames(1, "n");
        Frames(55);
        Assert.Equal(1, Scene);
        Assert.Same(loader, Assert.Single(GameObject.FindGameObjectsWithTag("LevelLoader")));
        Assert.Same(manager, Object.FindObjectOfType<SoundManager>());
        Assert.Equal(1, Count("Sound: background_music"));
    }

    [Fact]
    public void Without_a_level_loader_finish_and_lava_are_inert()
    {
        Engine.Reset();
        SceneManager.scenes[0] = () =>
        {
            Level.Build();
            Object.Destroy(GameObject.FindWithTag("LevelLoader"));
        };
        SceneManager.LoadScene(0);
        Frames(1);
        Assert.Equal(2, Count("LevelLoader instance is missing on this scene"));
        Stand<Finish>();
        Stand<LavaButton>();
        Frames(80);
        Place(Object.FindObjectOfType<Lava>().transform.position.x);
        Frames(60);
        Assert.Equal(0, Count("Animator: Start"));
        Assert.Equal(2, Count("Scene 0 loaded"));
        Assert.DoesNotContain("Error:", output.ToString());
    }
}
