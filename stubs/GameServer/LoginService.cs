// Stand-in for the game's login/save server: the body is a CSMsgRequest with a Fixed32 length prefix, the reply a bare
// SCMsgResponse. A login by device finds or opens the account and answers with the player data last saved for it
// (the account alone for a new player); a save keeps the player data under the next save version.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using IxneLix.Common.Config;
using ProtoBuf;

namespace GameServer
{
    public class LoginService
    {
        /// <summary>The error of a request the server can't serve (an unknown message or account); OK is 0.</summary>
        public const int Refused = 1;

        public class Account
        {
            public PBUserAccount info;
            public PBPlayerProfile profile;
            public string version = string.Empty;
        }

        readonly Dictionary<string, Account> m_ByDevice = new Dictionary<string, Account>();
        readonly Dictionary<uint, Account> m_ById = new Dictionary<uint, Account>();
        uint m_NextUserId = 10001;

        public Account Find(uint userId) { lock (this) return m_ById.TryGetValue(userId, out var a) ? a : null; }

        public byte[] Handle(byte[] body)
        {
            var request = Serializer.DeserializeWithLengthPrefix<CSMsgRequest>(new MemoryStream(body), PrefixStyle.Fixed32);
            var response = new SCMsgResponse { error = (int)EMsgSID.OK };
            lock (this)
            {
                if (request.msgid == (int)EMsgCID.CS_LOGIN_CHECK_ACCOUNT)
                    response.msg = ToBytes(LoginCheck(Serializer.Deserialize<CSLoginCheckAccount>(new MemoryStream(request.msg))));
                else if (request.msgid == (int)EMsgCID.CS_SAVE_PLAYER_DATA && m_ById.TryGetValue((uint)request.accountId, out var account))
                    response.msg = ToBytes(Save(account, Serializer.Deserialize<CSSavePlayerData>(new MemoryStream(request.msg))));
                else
                    response.error = Refused;
            }
            return ToBytes(response);
        }

        SCPlayerData LoginCheck(CSLoginCheckAccount login)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            bool isNew = !m_ByDevice.TryGetValue(login.accountId, out var account);
            if (isNew)
            {
                account = new Account { info = new PBUserAccount { user_id = m_NextUserId++, user_name = login.accountName, firstLoginTime = now } };
                m_ByDevice[login.accountId] = account;
                m_ById[account.info.user_id] = account;
            }
            if (isNew || DateTimeOffset.FromUnixTimeSeconds(account.info.lastLoginTime).Date != DateTimeOffset.FromUnixTimeSeconds(now).Date)
                account.info.loginTotalDays++;
            account.info.lastLoginTime = now;
            var profile = account.profile ?? new PBPlayerProfile();
            profile.account = account.info;
            return new SCPlayerData
            {
                playerData = profile,
                serverTime = (ulong)now,
                bNewPlayer = isNew,
                localVersion = account.version,
                userMd5Code = Md5(ToBytes(profile)),
            };
        }

        SCSavePlayerData Save(Account account, CSSavePlayerData save)
        {
            account.profile = save.playerData;
            account.version = NextVersion(string.CompareOrdinal(save.version, account.version) > 0 ? save.version : account.version);
            return new SCSavePlayerData { saveVersion = account.version };
        }

        /// <summary>"1.0.4" -> "1.0.5" (the last number counts the saves).</summary>
        static string NextVersion(string version)
        {
            if (string.IsNullOrEmpty(version)) return "1.0.1";
            int dot = version.LastIndexOf('.');
            int.TryParse(version.Substring(dot + 1), out int n);
            return version.Substring(0, dot + 1) + (n + 1);
        }

        static string Md5(byte[] data)
        {
            using (var md5 = MD5.Create()) return BitConverter.ToString(md5.ComputeHash(data)).Replace("-", "").ToLowerInvariant();
        }

        internal static byte[] ToBytes<T>(T pb)
        {
            var ms = new MemoryStream();
            Serializer.Serialize(ms, pb);
            return ms.ToArray();
        }
    }
}
