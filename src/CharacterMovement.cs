/*
 * Reads player input each frame, hands it to CharacterController2D, and switches walking dust on
 * and off from speed and ground contact. Its public methods, called by buttons and lasers, set
 * normal, low or reversed gravity and grant or remove the extra jump. They work from the gravity
 * scale saved in Start.
 */
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
    public ParticleSystem landingParticles;
    public ParticleSystem walkingParticles;
    [SerializeField] private CharacterController2D controller;
    [Range(0f, 40f)] [SerializeField] private float run_speed;
    [Range(0f, 1f)] public float lowGravityScale = 0.5f;
    private float horizontal_move = 0f;
    private bool jump;
    private bool particles_running;

    Rigidbody2D rb;
    float init_gravity_scale;
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        init_gravity_scale = rb.gravityScale;
    }

    void Update()
    {
        // With run_speed 40 and full right input this is 40; LateUpdate scales it by
        // fixedDeltaTime, 0.02 by default, to 0.8.
        horizontal_move = Input.GetAxisRaw("Horizontal") * run_speed;
        // GetButtonDown is true only in the frame of the press; LateUpdate passes it on once and
        // then clears it.
        jump = Input.GetButtonDown("Jump");
    }
    
    void LateUpdate()
    {
        // Fixed delta time keeps the move scale independent of frame rate.
        controller.Move(horizontal_move * Time.fixedDeltaTime, false, jump);
        jump = false;
        if (horizontal_move != 0 && !particles_running && controller.m_Grounded)
        {
            walkingParticles.Play();
            particles_running = true;
        }
        if(horizontal_move == 0 || !controller.m_Grounded)
        {
            if (particles_running)
            {
                walkingParticles.Stop();
                particles_running = false;
            }
        }
    }
    public void setLowGravity()
    {
        FindObjectOfType<SoundManager>().Play("low_gravity");
        // Reversed gravity is overwritten back to positive without clearing gravity_reversed.
        rb.gravityScale = init_gravity_scale * lowGravityScale;
    }
    public void revertGravity()
    {
        if (!controller.gravity_reversed)
        {
            FindObjectOfType<SoundManager>().Play("gravity");
            rb.gravityScale = -init_gravity_scale;
            // The 180 degree turn also mirrors the sprite left to right, so the facing flag is
            // toggled to keep Flip consistent.
            transform.eulerAngles = new Vector3(0f, 0f, 180f);
            controller.m_FacingRight = !controller.m_FacingRight;
            controller.gravity_reversed = true;
        }
    }
    public void setNormalGravity()
    {
        if (controller.gravity_reversed)
        {
            FindObjectOfType<SoundManager>().Play("gravity");
            transform.eulerAngles = new Vector3(0f, 0f, 0f);
            controller.m_FacingRight=!controller.m_FacingRight;
        }
        // These two lines run even when gravity was not reversed, so they also undo low gravity.
        controller.gravity_reversed = false;
        rb.gravityScale = init_gravity_scale;
    }

    public void addDoubleJump()
    {
        controller.hasExtraJump = true;
    }
    public void removeDoubleJump() 
    {
        controller.hasExtraJump = false;
    }
    public void OnLanding()
    {
        landingParticles.Play();
    }
}
