// A stand-in for the Unity engine: the animation components, which hold their clips and play nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;

        public bool Play() => clip != null;
    }

    /// <summary>
    /// A named blank placeholder for an animation.
    /// </summary>
    public class AnimationClip : Object
    {
        public AnimationClip(string name)
        {
            this.name = name;
        }
    }
}
