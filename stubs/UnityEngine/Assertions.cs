// Stand-in for Unity's Assertions namespace: one small type so the namespace exists.
using System;

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition) throw new InvalidOperationException(message ?? "Assertion failed");
        }
    }
}
