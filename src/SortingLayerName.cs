/// <summary>
/// Enumerates sorting layer names; Default, valued zero, is the only member.
/// </summary>
public enum SortingLayerName
{
	Default = 0,
}
