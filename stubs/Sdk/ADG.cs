// Stand-in for the ADG (AdGeneration) Unity SDK, written for this project: each class only
// keeps whether its ad would be on screen. The rectangle classes are global, as callers expect.
namespace ADG
{
    public static class ADGUnitySDK
    {
        public static string AdType;
        public static bool IsShown { get; private set; }
        public static int Loads { get; private set; }

        public static void initADG()
        {
            IsShown = true;
            UnityEngine.Debug.Log("[ADG] ADGUnitySDK initADG " + AdType + ": shown");
        }

        public static void loadADG() => Load("loadADG");
        public static void loadInterADG() => Load("loadInterADG");

        private static void Load(string what)
        {
            Loads++;
            UnityEngine.Debug.Log("[ADG] ADGUnitySDK " + what);
        }
    }
}

public static class ADGUnityRectSDK
{
    public static int[] Margin;
    public static bool IsShown { get; private set; }

    public static void initADG() => Set(true, "initADG");
    public static void pauseADG() => Set(false, "pauseADG");
    public static void showADG() => Set(true, "showADG");
    public static void hideADG() => Set(false, "hideADG");

    private static void Set(bool shown, string what)
    {
        IsShown = shown;
        UnityEngine.Debug.Log("[ADG] ADGUnityRectSDK " + what + ": " + (shown ? "shown" : "hidden"));
    }
}

public static class ADGUnityGameRectSDK
{
    public static string AdType;
    public static int[] Margin;
    public static bool IsShown { get; private set; }

    public static void initADG() => Set(true, "initADG " + AdType);
    public static void pauseADG() => Set(false, "pauseADG");
    public static void showADG() => Set(true, "showADG");
    public static void hideADG() => Set(false, "hideADG");

    private static void Set(bool shown, string what)
    {
        IsShown = shown;
        UnityEngine.Debug.Log("[ADG] ADGUnityGameRectSDK " + what + ": " + (shown ? "shown" : "hidden"));
    }
}
