/*
 * Applies player velocity to a Rigidbody2D on PlayerController's behalf. Move sets walking
 * velocity, Crouching and ResetCrouch toggle a speed factor, and Dash sets a burst velocity with
 * invulnerability. While isDashing is true, Move returns early, so the dash velocity is not
 * overwritten until ResetDash runs.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement Instance;
    InputSystem controls;
    Rigidbody2D rigidbody;
    PlayerHealth playerHealth;

    [SerializeField] float dashSpeed = 15f;
    [SerializeField] float dashDuration = 0.5f;
    [SerializeField] float crouchSpeed = 0.5f;
    public bool canMove = true;

    public bool isDashing = false;
    public bool isCrouching = false;

    void Start()
    {
        controls = new InputSystem();
        rigidbody = GetComponent<Rigidbody2D>();
        playerHealth = GetComponent<PlayerHealth>();
        Instance = this;
    }

    void Update()
    {
        
    }

    public void Move(Vector2 moveInput, float currentSpeed)
    {
        if (!canMove)
        {
            rigidbody.linearVelocity = Vector2.zero;
            return;
        }

        if(isDashing) { return; }
        // Crouching scales the speed by crouchSpeed, e.g. 0.5 makes 10 into 5.
        float crouchFactor = isCrouching ? crouchSpeed : 1f;
        // Normalizing keeps diagonals from being faster: input (1, 1) at speed 5 still gives a
        // speed of 5.
        rigidbody.linearVelocity = moveInput.normalized * currentSpeed * crouchFactor;

        if (moveInput.magnitude > 0.1f)
        {
            AudioManager.Instance?.PlayFootstep();
        }
    }

    public void Crouching()
    {
        isCrouching = true;
        // Slows the current velocity at once; Move applies the same factor from the next physics
        // step on.
        rigidbody.linearVelocity *= crouchSpeed;
        Debug.Log("Crouching!");
    }

    public void Dash(Vector2 dashDirection)
    {
         
        if (dashDirection.magnitude <= 0.1f) return;

        AudioManager.Instance?.PlayDash();
        isDashing = true;
        StartCoroutine(playerHealth.IFrames(dashDuration));
        rigidbody.linearVelocity = dashDirection.normalized * dashSpeed;
        // Uses the same duration as IFrames, so invulnerability and the dash end together.
        Invoke(nameof(ResetDash), dashDuration);

        Debug.Log("Dash!");
    }

    public void ResetDash()
    {
        isDashing = false;
    }

    public void ResetCrouch()
    {
        isCrouching = false;
    }
}
