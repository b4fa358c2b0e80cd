using UnityEngine;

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
            basics.cubeA = Cube("CubeA");
            basics.cubeB = Cube("CubeB");
        }

        public static void BuildSequences()
        {
            Kit.Add<Sequences>(Kit.Obj("Sequences")).target = Cube("Cube");
        }

        /// <summary>
        /// A cube as Unity makes one: with its collider, so it shows on the screen.
        /// </summary>
        private static Transform Cube(string name)
        {
            return Kit.Add<Collider>(Kit.Obj(name)).transform;
        }
    }
}
