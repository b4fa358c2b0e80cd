// Stand-in for Unity's Assertions namespace: one small type so the namespace exists.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
