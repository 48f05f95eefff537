using UnityEngine;

public class Projectile : MonoBehaviour
{
    [SerializeField] protected float lifetime = 3f;
    [SerializeField] protected int damage = 1;

    // Which GameObject spawned this projectile
    public GameObject owner;

    public void SetDamage(int dmg)
    {
        damage = dmg;
    }

    protected virtual void Start()
    {
        Destroy(gameObject, lifetime);
    }

    /// <summary>
    /// Hits on the owner or its children are ignored so a projectile cannot strike whoever fired
    /// it.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Ignore anything that's the owner or a child of the owner
        if (owner != null)
        {
            // Direct match
            if (collision.gameObject == owner) return;

            // Child objects of the owner
            if (collision.transform.IsChildOf(owner.transform)) return;

            // Collider's own transform is the owner's
            if (collision.GetComponentInParent<Transform>() == owner.transform) return;
        }

        // Destroy on hit wall
        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall"))
        {
            // Walls absorb the projectile before any damage check.
            Destroy(gameObject);
            return;
        }

        // Damage valid targets
        IDamageable damageable = collision.GetComponentInParent<IDamageable>();
        // Searches parents so a collider on a child part still reaches the damageable root;
        // non-damageable, non-wall objects are passed through.
        if (damageable != null)
        {
            damageable.Damage(damage);
            Destroy(gameObject);
        }
    }
}
