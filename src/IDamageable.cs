/// <summary>methods needed to be damageable</summary>
public interface IDamageable
{
    public int Health { get; set; }

    /// <summary>
    /// Takes an amount to remove rather than a new value, so callers never set Health directly for
    /// hits.
    /// </summary>
    public void Damage(int damageAmount);
}
