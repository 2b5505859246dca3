using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests.Town
{
    public class CharacterTests
    {
        [Fact]
        public void ResidentComesFromTheGraphAndWalksAroundTheFence()
        {
            Town.Start();
            Town.LoadMap();
            // entering the town (as its loading screen announces it) puts the residents at their login points
            MonoBehaviourSingle<ClientEventManager>.instance.PushEvent(NetManagertoLua.GameEventID.E_Map_EnterGame, true, 0f);
            var bob = AppFacade.Instance.CharacterManager.GetCharacter(1);
            Assert.NotNull(bob);
            Assert.Equal("Bob", AppFacade.Instance.CharacterManager.GetCharacterNode(1).m_CharName);
            var grids = MapManager.gridContainer;
            Assert.Equal(8, grids.GetGridIndexByPos(bob.transform.position));

            // to point 2 on the same row: grid 13 on the way is fenced off (the newbie profile), so the path goes round
            var target = MonoBehaviourSingle<NavigationPointManager>.instance.GetNavPoint(2).position;
            bob.Move(target, true);
            Assert.True(bob.IsNavgation);
            bool crossedFence = false;
            Assert.True(EngineHost.RunUntil(() =>
            {
                crossedFence |= grids.GetGridIndexByPos(bob.transform.position) == 13;
                return !bob.IsNavgation;
            }, 900));
            Assert.False(crossedFence);
            Assert.Equal(14, grids.GetGridIndexByPos(bob.transform.position));
            Assert.True(Vector2.Distance(bob.transform.position, target) < 0.05f);

            // from grid 0 the way round the fence to grid 14 is the shortest, along the first row
            var path = new PathFindingTool(grids[0].pivot, grids[14].pivot, grids).GetPath();
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 14 }, path.Select(g => grids.GetGridIndexByPos(g.pivot)));
        }
    }
}
