using UnityEngine;

namespace Resource.Utils
{
    /// <summary>
    /// Helpers for Mecanim animators.
    /// </summary>
    public static class MecanimUtils
    {
        /// <summary>
        /// Plays the state on every layer from a random point of its length, so copies of one object
        /// don't animate in step.
        /// </summary>
        public static void PlayWithStartTime(this Animator aAnimator, string aStateName)
        {
            aAnimator.Play(aStateName, -1, Random.value);
        }

        /// <summary>
        /// When the layer is already in the named state, plays it again from its start and answers
        /// true; otherwise leaves the animator alone and answers false (the caller then triggers it).
        /// </summary>
        public static bool Restart(Animator aAnimator, string aStateName, int aLayer)
        {
            if (aAnimator == null || !aAnimator.GetCurrentAnimatorStateInfo(aLayer).IsName(aStateName))
            {
                return false;
            }

            aAnimator.Play(aStateName, aLayer, 0f);

            return true;
        }
    }
}
