/// <summary>
/// Contract for objects that accept float amounts of damage and of healing.
/// </summary>
public interface IDamageable {
    void TakeDamage(float damage);
    void HealDamage(float heal);
}
