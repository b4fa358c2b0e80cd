namespace Example
{
    /// <summary>
    /// The DOTween samples, each with the objects it moves.
    /// </summary>
    public static class SamplesScene
    {
        public static void BuildBasics()
        {
            Basics basics = Kit.Add<Basics>(Kit.Obj("Basics"));
            basics.cubeA = Kit.Obj("CubeA").transform;
            basics.cubeB = Kit.Obj("CubeB").transform;
        }

        public static void BuildSequences()
        {
            Kit.Add<Sequences>(Kit.Obj("Sequences")).target = Kit.Obj("Cube").transform;
        }
    }
}
