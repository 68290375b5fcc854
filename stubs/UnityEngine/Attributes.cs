// A stand-in for the Unity engine: the serialization attributes.
namespace UnityEngine
{
    [System.AttributeUsage(System.AttributeTargets.Field)]
    public sealed class SerializeField : System.Attribute
    {
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAs : System.Attribute
    {
        public FormerlySerializedAs(string oldName)
        {
        }
    }
}
