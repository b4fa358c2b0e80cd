namespace Example
{
    public static class CasketScene
    {
        public static void Build()
        {
        }

    }
}
