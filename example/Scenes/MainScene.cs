namespace Example
{
    public static class MainScene
    {
        public static void Build()
        {
        }

    }
}
