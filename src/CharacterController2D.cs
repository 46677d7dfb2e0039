/*
 * Drives a 2D rigidbody character. FixedUpdate decides whether it stands on ground, and Move,
 * called each frame by the caller, applies smoothed horizontal speed, crouching, facing and jumps.
 * Landing refills an optional extra air jump, and gravity_reversed makes jumps push downward.
 * Events report landing and crouch changes.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class CharacterController2D : MonoBehaviour
{
	[SerializeField] private float m_JumpForce = 400f;
	[Range(0, 1)] [SerializeField] private float m_CrouchSpeed = .36f;
	[Range(0, .3f)] [SerializeField] private float m_MovementSmoothing = .05f;
	[SerializeField] private bool m_AirControl = false;
	[SerializeField] private LayerMask m_WhatIsGround;
	[SerializeField] private Transform m_GroundCheck;
	[SerializeField] private Transform m_CeilingCheck;
	[SerializeField] private Collider2D m_CrouchDisableCollider;

	const float k_GroundedRadius = .2f;
	public bool m_Grounded;
	const float k_CeilingRadius = .2f;
	private Rigidbody2D m_Rigidbody2D;
	public bool m_FacingRight = true; 
	private Vector3 m_Velocity = Vector3.zero;

	public bool gravity_reversed;
	[HideInInspector]public bool hasExtraJump;
	/// <summary>
	/// True means the air jump is spent; it starts spent and is refilled only on a landing while
	/// hasExtraJump is set.
	/// </summary>
	bool usedExtraJump = true;

	[Header("Events")]
	[Space]

	public UnityEvent OnLandEvent;

	[System.Serializable]
	public class BoolEvent : UnityEvent<bool> { }

	public BoolEvent OnCrouchEvent;
	private bool m_wasCrouching = false;

	private void Awake()
	{
		m_Rigidbody2D = GetComponent<Rigidbody2D>();

		if (OnLandEvent == null)
			OnLandEvent = new UnityEvent();

		if (OnCrouchEvent == null)
			OnCrouchEvent = new BoolEvent();
	}

	private void FixedUpdate()
	{
		bool wasGrounded = m_Grounded;
		m_Grounded = false;

		Collider2D[] colliders = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
		for (int i = 0; i < colliders.Length; i++)
		{
			// The character's own collider is skipped so it does not count as ground.
			if (colliders[i].gameObject != gameObject)
			{
				m_Grounded = true;
				if (!wasGrounded)
                {
					usedExtraJump = !hasExtraJump;
					OnLandEvent.Invoke();
				}
			}
		}
	}
    
	public void Move(float move, bool crouch, bool jump)
	{
        if (!crouch)
        {
			// Ground overhead forces a crouch even when none is asked for, so the character cannot
			// stand up under a ceiling.
			if (Physics2D.OverlapCircle(m_CeilingCheck.position, k_CeilingRadius, m_WhatIsGround))
			{
				crouch = true;
			}
        }

		if (m_Grounded || m_AirControl)
		{
			if (crouch)
			{
				if (!m_wasCrouching)
				{
					m_wasCrouching = true;
					OnCrouchEvent.Invoke(true);
				}
				move *= m_CrouchSpeed;

				if (m_CrouchDisableCollider != null)
					m_CrouchDisableCollider.enabled = false;
			} else
			{
				if (m_CrouchDisableCollider != null)
					m_CrouchDisableCollider.enabled = true;

				if (m_wasCrouching)
				{
					m_wasCrouching = false;
					OnCrouchEvent.Invoke(false);
				}
			}

			// Move is scaled by 10 to get a speed, so an input of 0.8 gives a target of 8 units
			// per second; the vertical speed is kept as it is.
			Vector3 targetVelocity = new Vector2(move * 10f, m_Rigidbody2D.velocity.y);
			// And then smoothing it out and applying it to the character
			m_Rigidbody2D.velocity = Vector3.SmoothDamp(m_Rigidbody2D.velocity, targetVelocity, ref m_Velocity, m_MovementSmoothing);

			
			if (move > 0 && !m_FacingRight)
			{
				Flip();
			}
			else if (move < 0 && m_FacingRight)
			{
				Flip();
			}
		}

		// A jump works on ground, or in the air while the extra jump is unspent; an air jump marks
		// it spent.
		if ((m_Grounded || !usedExtraJump) && jump)
		{
            if (!m_Grounded)
            {
				usedExtraJump = true;
            }
			m_Grounded = false;

			if (!gravity_reversed)
			{
				// Velocity is cleared first so every jump gets the same height whatever the fall
				// speed.
				m_Rigidbody2D.velocity = Vector2.zero;
				m_Rigidbody2D.AddForce(new Vector2(0f, m_JumpForce)); }
            else
            {
				m_Rigidbody2D.velocity = Vector2.zero;

				m_Rigidbody2D.AddForce(new Vector2(0f, -m_JumpForce));
			}
		}
	}
    private void Flip()
	{
		// Switch the way the player is labelled as facing.
		m_FacingRight = !m_FacingRight;

		// Multiply the player's x local scale by -1.
		Vector3 theScale = transform.localScale;
		theScale.x *= -1;
		transform.localScale = theScale;
	}
}
