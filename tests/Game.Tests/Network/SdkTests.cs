using System.Collections.Generic;
using LitJson;
using Xunit;

namespace Game.Tests.Network
{
    public class SdkTests
    {
        class Answer { public int state { get; set; } public string message { get; set; } }

        [Fact]
        public void LoginPayAndShareComeBackNotSignedInOrNotPaid()
        {
            var answers = new Dictionary<string, Answer>();
            SDKManager sdk = SDKManager.instance;
            sdk.SetLoginFinishDelegate(json => answers["login"] = JsonMapper.ToObject<Answer>(json));
            sdk.SDKLogin();
            sdk.OnPayFinished = json => answers["pay"] = JsonMapper.ToObject<Answer>(json);
            sdk.SDKPay("{\"product_id\":\"gold_100\"}");
            sdk.OnShareFinished = json => answers["share"] = JsonMapper.ToObject<Answer>(json);
            ShareManager.instance.ShareImage("wechat", "http://127.0.0.1/share.png");

            Assert.NotEqual(0, answers["login"].state);
            Assert.Equal("not signed in", answers["login"].message);
            Assert.NotEqual(0, answers["pay"].state);
            Assert.Equal("not paid", answers["pay"].message);
            Assert.NotEqual(0, answers["share"].state);
            Assert.Equal("not signed in", answers["share"].message);
        }
    }
}
