using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Resource.UI
{
    /// <summary>
    /// A cooldown timer shown by an Image whose fill is the part of the cooldown still to run
    /// (full when it starts, empty when it is over).
    /// </summary>
    [System.Serializable]
    public class CooldownElement
    {
        /// <summary>
        /// The overlay image; it also runs the timer.
        /// </summary>
        [SerializeField]
        private Image cooldownImage;

        private float cooldown;

        private bool isOnCooldown;

        private Coroutine cooldownCoroutine;

        /// <summary>
        /// Raised when a started cooldown has run its full time.
        /// </summary>
        public event Action OnCooldownComplete;

        public bool IsOnCooldown
        {
            get { return isOnCooldown; }
        }

        /// <summary>
        /// Sets the cooldown length in seconds of game time and clears any running one.
        /// </summary>
        public void Initialize(float aCooldown)
        {
            cooldown = aCooldown;
            ClearCooldown();
        }

        /// <summary>
        /// Starts the cooldown from its full length.
        /// </summary>
        public void StartCooldown()
        {
            Stop();
            isOnCooldown = true;
            cooldownImage.fillAmount = 1f;
            cooldownCoroutine = cooldownImage.StartCoroutine(ProcessCooldown());
        }

        /// <summary>
        /// Ends the cooldown at once without raising <see cref="OnCooldownComplete"/>.
        /// </summary>
        public void ClearCooldown()
        {
            Stop();
            isOnCooldown = false;
            cooldownImage.fillAmount = 0f;
        }

        /// <summary>
        /// Back to the state after Initialize: not on cooldown.
        /// </summary>
        public void Reset()
        {
            ClearCooldown();
        }

        private void Stop()
        {
            if (cooldownCoroutine != null)
            {
                cooldownImage.StopCoroutine(cooldownCoroutine);
                cooldownCoroutine = null;
            }
        }

        private IEnumerator ProcessCooldown()
        {
            float remaining = cooldown;

            while (remaining > 0f)
            {
                yield return null;

                remaining -= Time.deltaTime;
                cooldownImage.fillAmount = cooldown > 0f ? Mathf.Clamp01(remaining / cooldown) : 0f;
            }

            cooldownCoroutine = null;
            isOnCooldown = false;

            if (OnCooldownComplete != null)
            {
                OnCooldownComplete();
            }
        }
    }
}
