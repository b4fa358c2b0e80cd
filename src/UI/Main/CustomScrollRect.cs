/*
 * Keeps a separate scrollbar and a ScrollRect in step, with the bar value inverted against the
 * vertical position, and offers fixed-size scroll steps.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zenritix.UI.Main
{
    public class CustomScrollRect : MonoBehaviour
    {
        [SerializeField]
        private ScrollRect _scrollRect;

        [SerializeField]
        private Scrollbar _scrollBar;

        public void ScrollUp()
        {
            // Each step moves a tenth of the normalized range, where 1 is the top.
            _scrollRect.verticalNormalizedPosition += 0.1f;
        }

        public void ScrollDown()
        {
            _scrollRect.verticalNormalizedPosition -= 0.1f;
        }

        public void OnScrollBarMoved()
        {
            _scrollRect.verticalNormalizedPosition = 1 - _scrollBar.value;
        }

        private void Update()
        {
            // Runs every frame, so the bar follows the rect. A bar value of 0 matches the top.
            _scrollBar.value = 1 - _scrollRect.verticalNormalizedPosition;
        }
    }
}
