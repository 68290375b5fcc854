// A stand-in for the Unity engine: LayerMask, a bit set of layers (bit n is layer n).
namespace UnityEngine
{
    public struct LayerMask
    {
        private int _mask;

        public int value
        {
            get => _mask;
            set => _mask = value;
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask._mask;
        }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask._mask = intVal;
            return mask;
        }
    }
}
