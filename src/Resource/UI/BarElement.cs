using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Resource.UI
{
    /// <summary>
    /// A value out of a maximum shown as the fill amount of an Image, which moves toward value / max
    /// (e.g. 25 of 100 fills a quarter).
    /// </summary>
    [System.Serializable]
    public class BarElement
    {
        /// <summary>
        /// The filled image; it also runs the fill animation.
        /// </summary>
        [SerializeField]
        private Image fillImage;

        /// <summary>
        /// How much of the bar the fill moves per second.
        /// </summary>
        [SerializeField]
        private float fillSpeed = 1f;

        private float value;

        private float maxValue = 1f;

        private Coroutine fillCoroutine;

        public float Value
        {
            get { return value; }
            set
            {
                this.value = Mathf.Clamp(value, 0f, maxValue);
                AnimateFill();
            }
        }

        public float MaxValue
        {
            get { return maxValue; }
            set
            {
                maxValue = Mathf.Max(value, 0f);
                this.value = Mathf.Min(this.value, maxValue);
                AnimateFill();
            }
        }

        /// <summary>
        /// The part of the bar shown filled now, from 0 to 1.
        /// </summary>
        public float FillAmount
        {
            get { return fillImage.fillAmount; }
        }

        /// <summary>
        /// Whether the bar shows full.
        /// </summary>
        public bool IsFilled
        {
            get { return fillImage.fillAmount >= 1f; }
        }

        private float TargetFill
        {
            get { return maxValue > 0f ? value / maxValue : 0f; }
        }

        /// <summary>
        /// Sets value and max and shows them at once.
        /// </summary>
        public void Initialize(float aValue, float aMaxValue)
        {
            maxValue = Mathf.Max(aMaxValue, 0f);
            value = Mathf.Clamp(aValue, 0f, maxValue);
            ShowFill(TargetFill);
        }

        /// <summary>
        /// Sets the value to 0 and shows the bar empty at once.
        /// </summary>
        public void Empty()
        {
            value = 0f;
            ShowFill(0f);
        }

        public void Fill()
        {
            Fill(true);
        }

        /// <summary>
        /// Sets the value to the max; animated, the fill moves up from where it is, or from
        /// aStartingValue when that is 0 or more.
        /// </summary>
        public void Fill(bool aAnimate, int aStartingValue = -1)
        {
            value = maxValue;

            if (!aAnimate)
            {
                ShowFill(1f);
                return;
            }

            if (aStartingValue >= 0)
            {
                ShowFill(maxValue > 0f ? Mathf.Clamp01(aStartingValue / maxValue) : 0f);
            }

            AnimateFill();
        }

        /// <summary>
        /// Shows the bar full at once.
        /// </summary>
        public void OnReset()
        {
            value = maxValue;
            ShowFill(1f);
        }

        private void ShowFill(float aFill)
        {
            StopFill();
            fillImage.fillAmount = aFill;
        }

        private void StopFill()
        {
            if (fillCoroutine != null)
            {
                fillImage.StopCoroutine(fillCoroutine);
                fillCoroutine = null;
            }
        }

        private void AnimateFill()
        {
            StopFill();

            // An inactive image runs no coroutines, so it shows the value at once.
            if (!fillImage.gameObject.activeInHierarchy)
            {
                fillImage.fillAmount = TargetFill;
                return;
            }

            fillCoroutine = fillImage.StartCoroutine(ProcessFill());
        }

        private IEnumerator ProcessFill()
        {
            while (fillImage.fillAmount != TargetFill)
            {
                fillImage.fillAmount = Mathf.MoveTowards(fillImage.fillAmount, TargetFill, fillSpeed * Time.unscaledDeltaTime);

                yield return null;
            }

            fillCoroutine = null;
        }
    }
}
