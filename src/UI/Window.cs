/*
 * Provides modal windows that share a stack, so opening a window hides the current one and closing
 * it restores the previous one. The static _currentWindow and _windowsStack are shared by all
 * windows. The BlackRect singleton is shown when the first window opens and hidden when the last
 * one closes. Showing and hiding animate the _window child's scale over 0.1 seconds, and the hide
 * deactivates the child at the end.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Belmera.Utils.Singleton;

namespace Zenritix.UI
{
    public class Window : MonoBehaviour
    {
        [SerializeField]
        protected GameObject _window;

        private static Stack<Window> _windowsStack;
        private static Window _currentWindow;

        private Sequence _hideSequence;

        public virtual void Show()
        {
            if ( _currentWindow != null )
            {
                if ( _windowsStack == null )
                {
                    _windowsStack = new Stack<Window>();
                }
                // The previous window is pushed before it is hidden, so Close can pop it and show
                // it again.
                _windowsStack.Push( _currentWindow );
                _currentWindow.AnimatedHide();
            }
            else
            {
                SceneSingleton<BlackRect>.Instance.Show();
            }
            _currentWindow = this;
            AnimatedShow();
        }

        private void OnDestroy()
        {
            // Destroying any window clears the shared stack and the current window for every
            // window.
            if ( _windowsStack != null )
            {
                _windowsStack.Clear();
            }
            _currentWindow = null;
        }

        public virtual void Close()
        {
            AnimatedHide();
            _currentWindow = null;
            if ( _windowsStack != null && _windowsStack.Count > 0 )
            {
                _currentWindow = _windowsStack.Pop();
                _currentWindow.AnimatedShow();
            }
            else
            {
                SceneSingleton<BlackRect>.Instance.Hide();
            }
        }

        private void AnimatedShow()
        {
            // A hide still running would deactivate the window once it has shrunk, so it is stopped.
            _hideSequence?.Kill();
            _window.SetActive( true );
            var sequence = DOTween.Sequence();
            _window.transform.localScale = Vector3.zero;
            sequence.Append( _window.transform.DOScale( 1, 0.1f ) );
            sequence.Play();
        }

        private void AnimatedHide()
        {
            // Only the hide sequence is stored, so AnimatedShow can kill it before its deactivate
            // callback fires.
            var sequence = _hideSequence = DOTween.Sequence();
            sequence.Append( _window.transform.DOScale( 0, 0.1f ) );
            sequence.AppendCallback( () => _window.SetActive( false ) );
            sequence.Play();
        }
    }
}
