using UnityEngine;
using UnityEngine.Events;

namespace Resource.UI
{
    /// <summary>
    /// A carousel of pages (the children of its content) that slides the content so the current
    /// page sits at the carousel's centre. Its arrow buttons call <see cref="NextScreen"/> and
    /// <see cref="PreviousScreen"/>.
    /// </summary>
    public class ScrollSnapRect : MonoBehaviour
    {
        [System.Serializable]
        public class PageChangedEvent : UnityEvent<int>
        {
        }

        /// <summary>
        /// Holds the pages as children; the carousel's own transform when empty.
        /// </summary>
        [SerializeField]
        private Transform content;

        [SerializeField]
        private int startingPage;

        /// <summary>
        /// Share of the remaining distance the content slides per second.
        /// </summary>
        [SerializeField]
        private float snapSpeed = 10f;

        /// <summary>
        /// Raised with the new page index when the player moves to another page.
        /// </summary>
        [SerializeField]
        private PageChangedEvent onPageChanged = new PageChangedEvent();

        private int currentIndex = -1;

        public int CurrentIndex
        {
            get { return currentIndex; }
        }

        public PageChangedEvent OnPageChanged
        {
            get { return onPageChanged; }
        }

        private Transform Content
        {
            get { return content != null ? content : transform; }
        }

        private int PageCount
        {
            get { return Content.childCount; }
        }

        /// <summary>
        /// Shows the current page (the starting page the first time) at once.
        /// </summary>
        public void Initialize()
        {
            GotoPage(currentIndex < 0 ? startingPage : currentIndex);
            Content.localPosition = TargetPosition();
        }

        /// <summary>
        /// Slides to the page at aIndex (kept within the pages) without raising OnPageChanged.
        /// </summary>
        public void GotoPage(int aIndex)
        {
            currentIndex = Mathf.Clamp(aIndex, 0, Mathf.Max(PageCount - 1, 0));
        }

        public void NextScreen()
        {
            ChangePage(currentIndex + 1);
        }

        public void PreviousScreen()
        {
            ChangePage(currentIndex - 1);
        }

        private void ChangePage(int aIndex)
        {
            int previousIndex = currentIndex;

            GotoPage(aIndex);

            if (currentIndex != previousIndex)
            {
                onPageChanged.Invoke(currentIndex);
            }
        }

        private Vector3 TargetPosition()
        {
            Vector3 position = Content.localPosition;

            if (PageCount > 0)
            {
                position.x = -Content.GetChild(currentIndex).localPosition.x;
            }

            return position;
        }

        private void Update()
        {
            if (PageCount > 0)
            {
                Content.localPosition = Vector3.Lerp(Content.localPosition, TargetPosition(), Mathf.Clamp01(snapSpeed * Time.unscaledDeltaTime));
            }
        }
    }
}
