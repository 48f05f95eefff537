/*
 * Shifts a background by a fraction of the camera's movement since Start, for a parallax effect;
 * Start records both starting positions, and LateUpdate uses them every frame.
 */
using UnityEngine;

public class BackgroundScript : MonoBehaviour
{
    [SerializeField] private Transform targetCamera;
    [SerializeField] private Transform background;
    [SerializeField] private float parallaxStrength = 0.2f;

    private Vector3 startCameraPosition;
    private Vector3 startBackgroundPosition;

    void Start()
    {
        if (targetCamera == null)
        {
            targetCamera = Camera.main.transform;
        }

        startCameraPosition = targetCamera.position;
        startBackgroundPosition = background.position;
    }

    void LateUpdate()
    {
        // The offset is measured from the start, not per frame: with strength 0.2, a camera 10
        // units right of its start puts the background 2 units right of its own start.
        Vector3 offset = targetCamera.position - startCameraPosition;

        background.position = new Vector3(
            startBackgroundPosition.x + offset.x * parallaxStrength,
            startBackgroundPosition.y + offset.y * parallaxStrength,
            startBackgroundPosition.z
        );
    }
}
