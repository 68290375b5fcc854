/// <summary>
/// Maps layer names to integer layer indices, declared out of numeric order.
/// </summary>
public enum LayerName
{

IgnoreRaycast = 2,
Default = 0,
TransparentFX = 1,
Water = 4,
UI = 5,
Ground = 6,
Character = 10,
Grabbable = 11,
}
