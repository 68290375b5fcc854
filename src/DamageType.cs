/// <summary>
/// Enumerates damage categories; Normal, valued zero, is the only member.
/// </summary>
public enum DamageType
{
	Normal = 0,
}
