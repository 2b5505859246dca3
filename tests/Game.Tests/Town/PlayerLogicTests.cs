/*
 * Checks PlayerLogic for a new player: currencies, life refill over time, and what survives a
 * reload. Each test starts from a fresh profile through Town.Start and reloads by calling Release
 * and then Init on LogicMain with the same looper object. The second test inserts a quest the task
 * sheet no longer has and checks that the other quests keep running.
 */
using System;
using IxneLix.Common.BI;
using IxneLix.Common.Config;
using IxneLix.Match3;
using UnityEngine;
using Xunit;

namespace Game.Tests.Town
{
    public class PlayerLogicTests
    {
        [Fact]
        public void NewPlayerSpendsEarnsGetsLivesBackAndKeepsTheProfile()
        {
            var looper = Town.Start();
            var player = LogicSingleton<PlayerLogic>.GetInstance();
            var balance = player.BalanceLogic;
            // A fresh profile starts on MapTest with 100 coins and quest 1001 begun.
            Assert.Equal("MapTest", player.MapLogic.MapId);
            Assert.Equal(100, balance.GetMoney(ECurrencyXType.Currency_Coin));
            Assert.True(player.TaskLogic.GetPlayerTask(1001).IsState(ETaskXState.TS_Began));

            // Stars start at 5: 5 - 2 gives the 3 checked below.
            Assert.False(balance.HasEnoughMoneyFor(ECurrencyXType.Currency_Star, 6));
            balance.AddMoney(ECurrencyXType.Currency_Star, -2, eBITokenActionSource.BeginQuest);
            balance.AddMoney(ECurrencyXType.Currency_Coin, 25, eBITokenActionSource.Auto);
            Assert.Equal(3, balance.GetMoney(ECurrencyXType.Currency_Star));
            Assert.Equal(125, balance.GetMoney(ECurrencyXType.Currency_Coin));

            // two lives lost an hour ago come back (one per 30 minutes, game_config) as the game ticks
            balance.AddMoney(ECurrencyXType.Currency_Heart, -2, eBITokenActionSource.Auto);
            // ToFileTime counts 100 ns ticks, so dividing by TicksPerSecond gives seconds. Going
            // back 3610 s makes two full 1800 s refills due (3 + 2 = 5); the extra 10 s keeps the
            // second one from landing on the boundary.
            player.PlayerData.balance.lives_cd_timepoint = DateTime.Now.ToFileTime() / TimeSpan.TicksPerSecond - 3600 - 10;
            LogicSingleton<LogicMain>.GetInstance().TickUpdate(looper);
            Assert.Equal(5, balance.GetMoney(ECurrencyXType.Currency_Heart));
            // Hearts stay capped at 5, so these three extra lives are dropped.
            balance.AddMoney(ECurrencyXType.Currency_Heart, 3, eBITokenActionSource.Auto);
            Assert.Equal(5, balance.GetMoney(ECurrencyXType.Currency_Heart));

            // Release followed by Init on the same looper reloads the player, and the values set
            // above must still be there.
            LogicSingleton<LogicMain>.GetInstance().Release();
            LogicSingleton<LogicMain>.GetInstance().Init(looper);
            player = LogicSingleton<PlayerLogic>.GetInstance();
            Assert.Equal(3, player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Star));
            Assert.Equal(125, player.BalanceLogic.GetMoney(ECurrencyXType.Currency_Coin));
            // After the reload the task state shows quest 1008 as begun.
            Assert.True(player.TaskLogic.GetPlayerTask(1008).IsState(ETaskXState.TS_Began));
        }

        [Fact]
        public void AQuestSavedFromAnOlderTaskSheetLeavesTheOthersRunning()
        {
            var looper = Town.Start();
            // the profile holds a begun quest that the task sheet no longer has
            LogicSingleton<PlayerLogic>.GetInstance().PlayerData.task_data.quests.Insert(0, new PBTaskRecord { task_id = 999999, task_state = ETaskXState.TS_Began });
            LogicSingleton<LogicMain>.GetInstance().Release();
            LogicSingleton<LogicMain>.GetInstance().Init(looper);
            var tasks = LogicSingleton<PlayerLogic>.GetInstance().TaskLogic;
            // Called with null; quest 1001 must still be begun afterwards.
            tasks.CheckAutoRunningTask(null);
            Assert.True(tasks.GetPlayerTask(1001).IsState(ETaskXState.TS_Began));
        }
    }
}
