/// <summary>
/// Lets an object receive damage and die, each given a DamageData.
/// </summary>
public interface IDamageable
{
	void TakeDamage(DamageData damageData);
	void Die(DamageData damageData);
}
