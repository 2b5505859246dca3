using System.IO;
using JALDATIX;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;
using static Game.Tests.Start.ProgramTests;
using Util = LuaFramework.Util;

namespace Game.Tests.Start
{
    /// <summary>Entities and their object pools as Lua reaches them (NetManagertoLua, EntityManagerToLua, Util).</summary>
    public class EntityTests
    {
        [Fact]
        public void EntityCreatedFromLuaMovesAlongItsPath() => InNewProgram(() =>
        {
            StartProgram();
            string file = Path.Combine(Application.persistentDataPath, "EntityScript.lua");
            File.WriteAllText(file, @"
                EntityScript = {}
                function EntityScript.Create(info)
                    LuaFramework.LuaHelper.GetNetManager():AddRoleEntity(info, 0, 0, 0, 0)
                    EntityManagerToLua.AutoMove(0, 3, 0, 4, 0.1, function() arrived = true end)
                    return EntityManagerToLua.GetUserEntityID()
                end
                function EntityScript.Arrived() return arrived end");
            AppFacade.Instance.LuaManager.RequireFile(file);
            var info = new MemoryStream();
            ProtoBuf.Serializer.Serialize(info, new PBEntityInfo { entity_id = 7, entity_type = EEntityType.ET_User, sheet_id = 1, speed = 2 });

            Assert.Equal(7.0, Util.CallMethod("EntityScript", "Create", new LuaByteBuffer(info.ToArray()))[0]);
            EntityBase user = SingletonBase<EntityManager>.GetInstance().userEntity;
            EngineHost.RunSeconds(1f);
            Vector3 halfway = user.GetPosition();
            Assert.True(halfway.magnitude > 1f && halfway.magnitude < 4f, halfway.ToString());
            Assert.Equal(0.8f, halfway.z / halfway.magnitude, 2);
            Assert.Null(Util.CallMethod("EntityScript", "Arrived")[0]);
            EngineHost.RunSeconds(2f);
            Assert.True((user.GetPosition() - new Vector3(3, 0, 4)).magnitude <= 0.1f);
            Assert.Equal(true, Util.CallMethod("EntityScript", "Arrived")[0]);
        });
    
        [Fact]
        public void PooledObjectOfAnEntityIsTakenAndGivenBack() => InNewProgram(() =>
        {
            StartProgram();
            NetManagertoLua net = AppFacade.Instance.NetManager;
            ObjectPoolManager pools = AppFacade.Instance.ObjPoolManager;
            Assert.Equal(8, net.CreateItemEntity(8, 2));
            net.CreatePool("weeds", 8, 1, 2);

            int id = Util.GetObjByPoolName("weeds");
            GameObject taken = pools.GetObjById("weeds", id);
            Assert.True(taken.activeSelf);
            Util.ReleaseObjByPoolName("weeds", id);
            Assert.False(taken.activeSelf);
            Assert.Null(pools.GetObjById("weeds", id));

            int again = Util.GetObjByPoolName("weeds");
            Assert.NotEqual(id, again);
            Assert.Same(taken, pools.GetObjById("weeds", again));
        });
    }
}
