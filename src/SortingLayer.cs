/// <summary>
/// Holds sorting layer identifiers as integer constants; only Default, zero, exists.
/// </summary>
public static class SortingLayer
{
	public const int Default = 0;

}
