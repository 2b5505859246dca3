// Stand-in for the platform SDK behind SDKManager: sign-in, payment and share. There is no account, store or share
// service here. The SDK initialises; nobody is signed in, so a login, a logout and a share answer "not signed in" and a
// payment "not paid". Each answer is the SDK's JSON ({"state":0,...} is success), handed to the caller's callback.
using System;

namespace PlatformSDK
{
    public static class SDK
    {
        public const int StateOK = 0;
        public const int StateNotSignedIn = 1;
        public const int StateNotPaid = 2;

        static string Answer(int state, string message) => "{\"state\":" + state + ",\"message\":\"" + message + "\"}";

        public static void Init(string loginAddr, Action<string> done) => done("{\"state\":0,\"message\":\"\",\"auto_login\":false}");
        public static void Login(string loginType, Action<string> done) => done(Answer(StateNotSignedIn, "not signed in"));
        public static void Logout(Action<string> done) => done(Answer(StateNotSignedIn, "not signed in"));
        public static void Pay(string payInfo, Action<string> done) => done(Answer(StateNotPaid, "not paid"));
        public static void Share(string platform, int shareType, string title, string titleUrl, string content, string url,
            string imagePath, string imageUrl, string sourceName, string sourceUrl, Action<string> done) => done(Answer(StateNotSignedIn, "not signed in"));
        /// <summary>The url the app was opened with; none here.</summary>
        public static string UrlScheme() => string.Empty;
    }
}
