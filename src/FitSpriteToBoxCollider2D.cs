using UnityEngine;

/// <summary>
/// Runs in the editor as well, so the scale updates as soon as a field changes.
/// </summary>
[ExecuteAlways]
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
public class FitSpriteToBoxCollider2D : MonoBehaviour
{
    [SerializeField] private bool keepAspectRatio = false;

    private void OnValidate()
    {
        Fit();
    }

    private void Awake()
    {
        Fit();
    }

    private void Fit()
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        BoxCollider2D col = GetComponent<BoxCollider2D>();

        if (sr.sprite == null) return;

        // Desired size from collider: its size as the current scale shows it
        Vector2 targetSize = new Vector2(col.size.x * transform.localScale.x, col.size.y * transform.localScale.y);

        // Original sprite size in world units
        Vector2 spriteSize = sr.sprite.bounds.size;

        // Guards against dividing by a zero-size sprite.
        if (spriteSize.x <= 0 || spriteSize.y <= 0)
            return;

        // Scale factors
        float scaleX = targetSize.x / spriteSize.x;
        // The scale maps sprite size to collider size, e.g. a 2-unit sprite in a 4-unit box gives
        // 2.
        float scaleY = targetSize.y / spriteSize.y;

        if (keepAspectRatio)
        {
            // The smaller factor keeps the whole sprite inside the box, e.g. 2 and 3 give 2.
            float uniformScale = Mathf.Min(scaleX, scaleY);
            transform.localScale = new Vector3(
                uniformScale,
                uniformScale,
                transform.localScale.z
            );
        }
        else
        {
            transform.localScale = new Vector3(
                scaleX,
                scaleY,
                transform.localScale.z
            );
        }

        // The new scale scales the collider too, so its size is set back to the same target.
        col.size = new Vector2(targetSize.x / transform.localScale.x, targetSize.y / transform.localScale.y);
    }
}
