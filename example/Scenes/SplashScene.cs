namespace Example
{
    public static class SplashScene
    {
        public static void Build()
        {
        }

        public static void BuildManagers()
        {
        }
    }
}
