namespace Example
{
    public static class SamplesScene
    {
        public static void BuildBasics()
        {
        }

        public static void BuildSequences()
        {
        }
    }
}
