namespace Belmera.Utils.Singleton
{
    /// <summary>
    /// A singleton that lives as long as the application: it survives scene loads, and any later copy
    /// (a scene loaded again that holds one too) is destroyed before its Init runs.
    /// </summary>
    public abstract class ApplicationSingleton<T> : SceneSingleton<T> where T : ApplicationSingleton<T>
    {
        protected override bool TakeInstance()
        {
            if (Instance != null && !ReferenceEquals(Instance, this))
            {
                Destroy(gameObject);
                return false;
            }
            DontDestroyOnLoad(gameObject);
            return base.TakeInstance();
        }
    }
}
