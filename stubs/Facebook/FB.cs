// Stand-in for the Facebook SDK for Unity (Facebook.Unity): initialisation, as the game calls it. There is no Facebook
// app behind it: Init completes at once, with nobody signed in.
namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            onInitComplete?.Invoke();
        }
    }
}
