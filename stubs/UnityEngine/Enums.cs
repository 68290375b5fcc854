// A stand-in for the Unity engine: the plain enums the scripts name.
namespace UnityEngine
{
    public enum SnapAxis
    {
        None = 0,
        X = 1,
        Y = 2,
        Z = 4,
    }
}
