// Stand-in for the IGAWorks Unity plugin for Android, written for this project:
// InitPlugin only logs.
namespace IgaworksUnityAOS
{
    public static class IgaworksUnityPluginAOS
    {
        public static void InitPlugin() => UnityEngine.Debug.Log("[Igaworks] InitPlugin");
    }
}
