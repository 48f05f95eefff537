/*
 * Routes player input to the movement, combat, menu and interaction components. Awake creates the
 * input actions and caches sibling components; OnEnable subscribes handlers and enables the Player
 * map, and OnDisable undoes both. FixedUpdate reads the Move value, passes it with the current
 * speed to PlayerMovement and sets the animator flags. Update flips the sprite toward the pointer.
 * Other code registers the current interaction target through SetInteractable and
 * ClearInteractable.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if several instances exist, the last one to wake is kept.
    /// </summary>
    public static PlayerController Instance;

    private IInteractable currentInteractable;
    private InputSystem controls;
    private Rigidbody2D rigidbody;
    private Camera camera;
    private PlayerMovement movement;
    private PlayerCombat combat;
    public PermaShopNPC shopNPC;

    [SerializeField] public float walkSpeed = 5f;
    [SerializeField] float runSpeed = 10f;
    float speedMultiplier = 1f;

    Vector2 moveInput;
    /// <summary>
    /// Holds either walkSpeed or, while sprint is held, twice the walkSpeed at the time of the
    /// press.
    /// </summary>
    float currentSpeed;

    // The handlers that OnEnable adds, kept so that OnDisable removes the same delegates.
    System.Action<InputAction.CallbackContext> onSprint, onSprintCanceled, onDash, onCrouch, onCrouchCanceled, onAttack,
        onAttackCanceled, onWeapon1, onWeapon2, onUtility1, onUtility2, onMenu, onInteract;

    [SerializeField]
    MenuScript menuScript;

    [SerializeField]
    SpriteRenderer spriteRenderer;

    [SerializeField]
    Animator playerAnimator;

    void Start()
    {
    }
    void Awake()
    {
        Instance = this;

        controls = new InputSystem();
        rigidbody = GetComponent<Rigidbody2D>();
        camera = Camera.main;

        currentSpeed = walkSpeed;

        movement = GetComponent<PlayerMovement>();
        combat = GetComponent<PlayerCombat>();
        shopNPC = GetComponent<PermaShopNPC>();

    }

    void FixedUpdate()
    {
        // Read movement input
        moveInput = controls.Player.Move.ReadValue<Vector2>();

        // Handle movement
        movement.Move(moveInput, currentSpeed);

        // Animation parameters
        bool isWalking = moveInput.magnitude > 0.1f;
        // Sprint sets currentSpeed above walkSpeed (walkSpeed * 2), whatever BuySpeed has raised
        // walkSpeed to.
        bool isRunning = isWalking && currentSpeed > walkSpeed;

        playerAnimator.SetBool("Walking", isWalking);
        playerAnimator.SetBool("Running", isRunning);
    }
    public void SetInteractable(IInteractable interactable)
    {
        currentInteractable = interactable;
    }

    /// <summary>
    /// Clears only if the given object is still current: after entering A and then B, leaving A
    /// keeps B.
    /// </summary>
    public void ClearInteractable(IInteractable interactable)
    {
        if (currentInteractable == interactable)
        {
            currentInteractable = null;
        }
    }

    /// <summary>
    /// Unity calls Awake before OnEnable on the same component, so controls already exists here.
    /// </summary>
    void OnEnable()
    {
        controls.Player.Enable();
        controls.Player.Sprint.performed += onSprint = ctx => currentSpeed = walkSpeed * 2f;
        controls.Player.Sprint.canceled += onSprintCanceled = ctx => currentSpeed = walkSpeed;
        // Dashes in the direction read at the last FixedUpdate.
        controls.Player.Dash.performed += onDash = ctx => movement.Dash(moveInput);
        controls.Player.Crouch.started += onCrouch = ctx => movement.Crouching();
        controls.Player.Crouch.canceled += onCrouchCanceled = ctx => movement.ResetCrouch();

        controls.Player.Attack.started += onAttack = ctx => combat.StartAttack();
        controls.Player.Attack.canceled += onAttackCanceled = ctx => combat.StopAttack();
        controls.Player.Weapon1.performed += onWeapon1 = ctx => combat.SwitchWeapon1();
        controls.Player.Weapon2.performed += onWeapon2 = ctx => combat.SwitchWeapon2();
        controls.Player.Utility1.performed += onUtility1 = ctx => combat.UseUtility1();
        controls.Player.Utility2.performed += onUtility2 = ctx => combat.UseUtility2();

        controls.Player.Menu.performed += onMenu = ctx => menuScript.ToggleMenu();

        controls.Player.Interact.performed += onInteract = ctx =>
        {
            Debug.Log("Interact pressed");
            Debug.Log("Current interactable: " + currentInteractable);
            // Does nothing when no interactable is registered.
            currentInteractable?.Interact();
        };
    }

    void OnDisable()
    {
        controls.Player.Sprint.performed -= onSprint;
        controls.Player.Sprint.canceled -= onSprintCanceled;
        controls.Player.Dash.performed -= onDash;
        controls.Player.Crouch.started -= onCrouch;
        controls.Player.Crouch.canceled -= onCrouchCanceled;

        controls.Player.Attack.started -= onAttack;
        controls.Player.Attack.canceled -= onAttackCanceled;
        controls.Player.Weapon1.performed -= onWeapon1;
        controls.Player.Weapon2.performed -= onWeapon2;
        controls.Player.Utility1.performed -= onUtility1;
        controls.Player.Utility2.performed -= onUtility2;

        controls.Player.Menu.performed -= onMenu;
        controls.Player.Interact.performed -= onInteract;
        controls.Player.Disable();
    }


    void Update()
    {
        Vector2 lookAtMouse = controls.Player.Look.ReadValue<Vector2>();
        // The Look value is used as a screen position; depth is minus the camera's z, e.g. 10 for
        // a camera at z = -10, so the point lands on the z = 0 plane for a camera facing +z.
        Vector3 mousePos = camera.ScreenToWorldPoint(new Vector3(lookAtMouse.x, lookAtMouse.y, -camera.transform.position.z));
        Vector2 lookDir = mousePos - transform.position;

        // A pointer exactly above or below the player (x = 0) counts as left and flips the sprite.
        if (lookDir.x > 0)
        {
            spriteRenderer.flipX = false;
        }
        else
        {
            spriteRenderer.flipX = true;
        }
    }

    /// <summary>
    /// Adds to both speeds, so a held sprint keeps its gain: walking at 5 and sprinting at 10,
    /// adding 1 gives walk 6 and current 11, and releasing sprint sets 6.
    /// </summary>
    public void IncreaseSpeed(float amount)
    {
        walkSpeed += amount;
        currentSpeed += amount;
    }

    }
