// Stand-in for the SocialConnector sharing plugin, written for this project:
// nothing is posted; the last shared text and image size are kept.
namespace SocialConnector
{
    public static class SocialConnector
    {
        public static string LastText { get; private set; }
        public static int LastImageBytes { get; private set; }

        public static void Share(string text) => Share(text, string.Empty, null, 0);

        public static void Share(string text, string url, byte[] image, int length)
        {
            LastText = text;
            LastImageBytes = image == null ? 0 : image.Length;
            UnityEngine.Debug.Log("[Share] " + text + " (image: " + LastImageBytes + " bytes)");
        }
    }
}
