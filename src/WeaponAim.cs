/*
 * Each frame, rotates the weapon pivot to point at the mouse and flips the weapon sprite
 * vertically when it points left, so the sprite is not shown upside down.
 */
using JetBrains.Annotations;
using UnityEngine;

public class WeaponAim : MonoBehaviour
{
    [SerializeField] private Camera cam;                   
    [SerializeField] private SpriteRenderer weaponRenderer; 
    [SerializeField] private Transform player; 
    [SerializeField] private Transform weaponPivot;


    private void Awake()
    {
        if (cam == null)
        {
            cam = Camera.main; 
        }
    }

    private void Update()
    {
        // Get mouse position in world space
        Vector2 mousePos2D =
            UnityEngine.InputSystem.Mouse.current.position.ReadValue();

        // Depth is minus the camera's z, e.g. 10 for a camera at z = -10.
        Vector3 mouseScreen =
            new Vector3(mousePos2D.x, mousePos2D.y, -cam.transform.position.z);

        Vector3 mouseWorld = cam.ScreenToWorldPoint(mouseScreen);

        // Direction vector
        Vector2 dir = (Vector2)mouseWorld - (Vector2)weaponPivot.position;

        // Calculate angle in degrees
        float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

        // Apply rotation
        weaponPivot.rotation = Quaternion.Euler(0f, 0f, angle);

        // Compute flip based on angle
        bool shouldFlip = angle > 90f || angle < -90f;

        // E.g. an angle of 135 degrees points up-left and flips the sprite; 45 degrees does not.
        weaponRenderer.flipY = shouldFlip;

        //Debug line shows distance from weapon to player
        Debug.DrawLine(player.position, weaponPivot.position, Color.red);
        // These debug lines show only in the Scene view, or in the Game view with gizmos on.
        Debug.DrawLine(weaponPivot.position,mouseWorld,Color.green);
    }
    public void SetWeaponSprite(Sprite newSprite)
    {
        weaponRenderer.sprite = newSprite;
    }
}
