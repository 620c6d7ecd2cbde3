using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Resource.UI
{
    /// <summary>
    /// Fades a CanvasGroup (or, without one, a Graphic) between hidden (alpha 0, object inactive) and
    /// shown (alpha 1). Fading in covers: e.g. a black overlay faded in hides the screen.
    /// </summary>
    [System.Serializable]
    public class FadeElement
    {
        [SerializeField]
        private CanvasGroup canvasGroup;

        [SerializeField]
        private Graphic graphic;

        /// <summary>
        /// Runs the fades; when empty, the graphic or a MonoBehaviour on the faded object is used.
        /// </summary>
        [SerializeField]
        private MonoBehaviour coroutineRunner;

        /// <summary>
        /// Alpha change per second when a fade is asked for with a rate of 0 or less.
        /// </summary>
        [SerializeField]
        private float defaultRate = 1f;

        private Coroutine fadeCoroutine;

        private GameObject Target
        {
            get { return canvasGroup != null ? canvasGroup.gameObject : graphic.gameObject; }
        }

        private float Alpha
        {
            get { return canvasGroup != null ? canvasGroup.alpha : graphic.color.a; }
            set
            {
                if (canvasGroup != null)
                {
                    canvasGroup.alpha = value;
                }
                else
                {
                    Color color = graphic.color;
                    color.a = value;
                    graphic.color = color;
                }
            }
        }

        private MonoBehaviour Runner
        {
            get
            {
                if (coroutineRunner == null)
                {
                    coroutineRunner = graphic != null ? graphic : Target.GetComponent<MonoBehaviour>();
                }

                return coroutineRunner;
            }
        }

        public void FadeIn()
        {
            FadeIn(-1f, null);
        }

        /// <summary>
        /// Shows the object and raises its alpha to 1 at aRate per second (0 or less: the default
        /// rate), then calls aOnComplete.
        /// </summary>
        public void FadeIn(float aRate, Action aOnComplete)
        {
            StartFade(1f, aRate, aOnComplete);
        }

        public void FadeOut()
        {
            FadeOut(-1f, null);
        }

        /// <summary>
        /// Lowers the alpha to 0 at aRate per second (0 or less: the default rate), hides the
        /// object, then calls aOnComplete.
        /// </summary>
        public void FadeOut(float aRate, Action aOnComplete = null)
        {
            StartFade(0f, aRate, aOnComplete);
        }

        /// <summary>
        /// Fades in at the default rate; yield it from a coroutine to wait until the element covers.
        /// </summary>
        public IEnumerator FadeInAsync()
        {
            StopFade();

            return ProcessFade(1f, defaultRate, null);
        }

        /// <summary>
        /// Sets the alpha at once; 0 hides the object.
        /// </summary>
        public void FadeInstantly(float aAlpha)
        {
            StopFade();
            Target.SetActive(true);
            Alpha = aAlpha;
            Target.SetActive(aAlpha > 0f);
        }

        private void StartFade(float aAlpha, float aRate, Action aOnComplete)
        {
            StopFade();
            // The object is shown first, since a runner on it only runs coroutines while active.
            Target.SetActive(true);
            fadeCoroutine = Runner.StartCoroutine(ProcessFade(aAlpha, aRate > 0f ? aRate : defaultRate, aOnComplete));
        }

        private void StopFade()
        {
            if (fadeCoroutine != null && coroutineRunner != null)
            {
                coroutineRunner.StopCoroutine(fadeCoroutine);
            }

            fadeCoroutine = null;
        }

        private IEnumerator ProcessFade(float aAlpha, float aRate, Action aOnComplete)
        {
            Target.SetActive(true);

            while (Alpha != aAlpha)
            {
                Alpha = Mathf.MoveTowards(Alpha, aAlpha, aRate * Time.unscaledDeltaTime);

                yield return null;
            }

            fadeCoroutine = null;
            Target.SetActive(aAlpha > 0f);

            if (aOnComplete != null)
            {
                aOnComplete();
            }
        }
    }
}
