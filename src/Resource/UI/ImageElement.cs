using UnityEngine;
using UnityEngine.UI;

namespace Resource.UI
{
    /// <summary>
    /// An Image that shows one of two sprites: normal (e.g. an earned star) or disabled.
    /// </summary>
    [System.Serializable]
    public class ImageElement
    {
        public enum TransitionState
        {
            Normal,
            Disabled
        }

        [SerializeField]
        private Image image;

        /// <summary>
        /// When left empty, the image's own sprite at <see cref="Initialize"/> is taken.
        /// </summary>
        [SerializeField]
        private Sprite normalSprite;

        [SerializeField]
        private Sprite disabledSprite;

        public void Initialize()
        {
            if (normalSprite == null)
            {
                normalSprite = image.sprite;
            }
        }

        /// <summary>
        /// Shows the sprite of aState.
        /// </summary>
        public void Display(TransitionState aState)
        {
            image.sprite = aState == TransitionState.Normal ? normalSprite : disabledSprite;
        }
    }
}
