// Stand-in for the platform SDK behind SDKManager: sign-in, payment and share. There is no account, store or share
// service here. The SDK is initialised with its sign-in address (service_conf's login_addr); its sign-in grants one local
// account and sends the game to the game server found there (srv_addr, "sock://host:port"), and its logout signs that
// account out. Without an address the sign-in answers "not signed in". A payment answers "not paid" and a share "not
// signed in". Each answer is the SDK's JSON ({"state":0,...} is success), handed to the caller's callback.
using System;

namespace PlatformSDK
{
    public static class SDK
    {
        public const int StateOK = 0;
        public const int StateNotSignedIn = 1;
        public const int StateNotPaid = 2;

        static string s_LoginAddr = string.Empty;
        static bool s_SignedIn;

        static string Answer(int state, string message) => "{\"state\":" + state + ",\"message\":\"" + message + "\"}";

        public static void Init(string loginAddr, Action<string> done)
        {
            s_LoginAddr = loginAddr ?? string.Empty;
            done("{\"state\":0,\"message\":\"\",\"auto_login\":false}");
        }

        public static void Login(string loginType, Action<string> done)
        {
            s_SignedIn = s_LoginAddr.Length > 0;
            done(s_SignedIn ? "{\"state\":0,\"message\":\"\",\"srv_addr\":\"" + s_LoginAddr + "\"}" : Answer(StateNotSignedIn, "not signed in"));
        }

        public static void Logout(Action<string> done)
        {
            bool signedIn = s_SignedIn;
            s_SignedIn = false;
            done(signedIn ? Answer(StateOK, "") : Answer(StateNotSignedIn, "not signed in"));
        }

        public static void Pay(string payInfo, Action<string> done) => done(Answer(StateNotPaid, "not paid"));
        public static void Share(string platform, int shareType, string title, string titleUrl, string content, string url,
            string imagePath, string imageUrl, string sourceName, string sourceUrl, Action<string> done) => done(Answer(StateNotSignedIn, "not signed in"));
        /// <summary>The url the app was opened with; none here.</summary>
        public static string UrlScheme() => string.Empty;
    }
}
