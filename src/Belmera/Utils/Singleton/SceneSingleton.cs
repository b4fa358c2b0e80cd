using UnityEngine;

namespace Belmera.Utils.Singleton
{
    /// <summary>
    /// The one instance of T in its scene. Instance is set in Awake, before Init runs, stays set while the
    /// object is inactive, and is a real null again once the object is destroyed; it is never created on demand.
    /// </summary>
    public abstract class SceneSingleton<T> : MonoBehaviour where T : SceneSingleton<T>
    {
        public static T Instance { get; private set; }

        private void Awake()
        {
            if (TakeInstance())
            {
                Init();
            }
        }

        /// <summary>
        /// Makes this object the instance; false when it must not be used.
        /// </summary>
        protected virtual bool TakeInstance()
        {
            Instance = (T)this;
            return true;
        }

        protected virtual void Init()
        {
        }

        protected virtual void OnDestroy()
        {
            if (ReferenceEquals(Instance, this))
            {
                Instance = null;
            }
        }
    }
}
