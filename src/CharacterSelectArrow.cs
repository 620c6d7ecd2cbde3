/*
 * Plays this arrow's configured sound effect through the shared audio manager when a
 * character-select arrow is pressed. It keeps no other state.
 */
using UnityEngine;
using Resource;

public class CharacterSelectArrow : MonoBehaviour
{
    #region Serialized Variables

    [SerializeField] private AudioClipExtended pressArrowSFX;

    #endregion // Serialized Variables

    #region Public Functions

    public void PressArrow()
    {
        Singleton<AudioManager>.Instance.PlaySoundEffectOneShot(this.pressArrowSFX.Clip, this.pressArrowSFX.Volume);
    }

    #endregion // Public Functions
}
