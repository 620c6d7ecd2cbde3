using System.Collections;
using UnityEngine;

namespace Resource.UI
{
    /// <summary>
    /// A popup made from a prefab: opening shows it, closing removes it (after the animator's
    /// "Close" animation unless instant), so its owner makes a new one to show it again.
    /// </summary>
    public class PopupElement : MonoBehaviour
    {
        /// <summary>
        /// Optional; gets the "Open"/"Opened" and "Close" triggers.
        /// </summary>
        [SerializeField]
        private Animator animator;

        /// <summary>
        /// Seconds the close animation takes before the popup is removed.
        /// </summary>
        [SerializeField]
        private float closeDuration = 0.25f;

        private bool initialized;

        private void Awake()
        {
            Initialize();
        }

        public virtual void Initialize()
        {
            if (!initialized && animator == null)
            {
                animator = GetComponent<Animator>();
            }

            initialized = true;
        }

        /// <summary>
        /// Shows the popup; aInstantly skips the opening animation.
        /// </summary>
        public virtual void Open(bool aInstantly)
        {
            Initialize();
            gameObject.SetActive(true);

            if (animator != null)
            {
                animator.SetTrigger(aInstantly ? "Opened" : "Open");
            }
        }

        /// <summary>
        /// Removes the popup; without aInstantly an animator first plays its "Close" animation.
        /// </summary>
        public virtual void Close(bool aInstantly)
        {
            if (animator != null && !aInstantly && gameObject.activeInHierarchy)
            {
                animator.SetTrigger("Close");
                StartCoroutine(ProcessClose());
            }
            else
            {
                Destroy(gameObject);
            }
        }

        private IEnumerator ProcessClose()
        {
            // Real time, so a popup also closes while the game is paused.
            for (float time = 0f; time < closeDuration; time += Time.unscaledDeltaTime)
            {
                yield return null;
            }

            Destroy(gameObject);
        }
    }
}
