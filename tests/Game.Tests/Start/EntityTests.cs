/*
 * Exercises entity creation, movement, pooling and destruction as Lua scripts reach them, each
 * test inside a fresh program from ProgramTests. Every test starts the program, registers a small
 * Lua module with Require and calls into it through Util.CallMethod. It then checks the C# side:
 * EntityManager's entities, their ActorObj models and ObjectPoolManager's pools. Entity data
 * crosses into Lua as protobuf bytes wrapped in LuaByteBuffer. Numbers come back from Lua as
 * doubles, hence the casts and the 7.0 comparison.
 */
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
            Require("EntityScript", @"
                EntityScript = {}
                function EntityScript.Create(info)
                    LuaFramework.LuaHelper.GetNetManager():AddRoleEntity(info, 0, 0, 0, 0)
                    EntityManagerToLua.AutoMove(0, 3, 0, 4, 0.1, function() arrived = true end)
                    return EntityManagerToLua.GetUserEntityID()
                end
                function EntityScript.Arrived() return arrived end
                function EntityScript.Length() return LuaFramework.Util.GetAnimationLength(7) end");
            var info = new MemoryStream();
            // The info is protobuf-serialised because AddRoleEntity receives bytes from Lua;
            // entity id 7 is what Create must return through GetUserEntityID.
            ProtoBuf.Serializer.Serialize(info, new PBEntityInfo { entity_id = 7, entity_type = EEntityType.ET_User, sheet_id = 1, speed = 2 });

            Assert.Equal(7.0, Util.CallMethod("EntityScript", "Create", new LuaByteBuffer(info.ToArray()))[0]);
            EntityBase user = SingletonBase<EntityManager>.GetInstance().userEntity;
            // The target (3, 0, 4) is 5 units from the origin, so at speed 2 the path takes about
            // 2.5 seconds; after one second the entity lies between 1 and 4 units out and Arrived
            // is still nil.
            EngineHost.RunSeconds(1f);
            Vector3 halfway = user.GetPosition();
            Assert.True(halfway.magnitude > 1f && halfway.magnitude < 4f, halfway.ToString());
            // On the straight line to (3, 0, 4) the ratio z / distance is 4 / 5 = 0.8, compared to
            // two decimal places.
            Assert.Equal(0.8f, halfway.z / halfway.magnitude, 2);
            Assert.Null(Util.CallMethod("EntityScript", "Arrived")[0]);
            // Two more seconds, three in all, passes the 2.5 s the path needs; arrival is accepted
            // within the 0.1 tolerance given to AutoMove.
            EngineHost.RunSeconds(2f);
            Assert.True((user.GetPosition() - new Vector3(3, 0, 4)).magnitude <= 0.1f);
            Assert.Equal(true, Util.CallMethod("EntityScript", "Arrived")[0]);
            Assert.NotNull(user.GetInstance().ActorObj);
            // Lua gets the animation length as a double, so the C# value is widened before
            // comparing.
            Assert.Equal((double)((CharacterEntity)user).GetAnimationLength(), Util.CallMethod("EntityScript", "Length")[0]);

            // the same id again changes the entity; a feature part with id 0 leaves the template's part as it is
            var change = new MemoryStream();
            ProtoBuf.Serializer.Serialize(change, new PBEntityInfo { entity_id = 7, entity_type = EEntityType.ET_User, sheet_id = 1, speed = 2,
                feature = new PBCharFeature { hair = new PBHair { hair_id = 0 } } });
            // Adding id 7 again updates the existing entity, and a hair_id of 0 must leave its
            // model in place.
            LuaHelper.GetNetManager().AddRoleEntity(new LuaByteBuffer(change.ToArray()), 0, 3, 0, 4);
            Assert.NotNull(user.GetInstance().ActorObj);
        });
    
        [Fact]
        public void PooledObjectOfAnEntityIsTakenAndGivenBackFromLua() => InNewProgram(() =>
        {
            StartProgram();
            Require("PoolScript", @"
                PoolScript = {}
                function PoolScript.Create()
                    local net = LuaFramework.LuaHelper.GetNetManager()
                    net:CreatePool('weeds', net:CreateItemEntity(8, 2), 1, 2)
                end
                function PoolScript.Take() return LuaFramework.Util.GetObjByPoolName('weeds') end
                function PoolScript.Give(id) LuaFramework.Util.ReleaseObjByPoolName('weeds', id) end
                function PoolScript.Move(parent, id) LuaFramework.Util.SetParent(parent, id) end");
            ObjectPoolManager pools = AppFacade.Instance.ObjPoolManager;
            Util.CallMethod("PoolScript", "Create");

            // Pool ids return from Lua as doubles and are cast down to int.
            int id = (int)(double)Util.CallMethod("PoolScript", "Take")[0];
            GameObject taken = pools.GetObjById("weeds", id);
            Assert.True(taken.activeSelf);
            var parent = new GameObject("WeedsParent");
            // SetParent is given the parent's name, so the GameObject named WeedsParent must exist
            // before the call.
            Util.CallMethod("PoolScript", "Move", "WeedsParent", id);
            Assert.Same(parent.transform, taken.transform.parent);
            Util.CallMethod("PoolScript", "Give", id);
            Assert.False(taken.activeSelf);
            // After release the id no longer resolves, while the object itself is only deactivated
            // and kept in the pool.
            Assert.Null(pools.GetObjById("weeds", id));

            // Taking again hands out the released object under a new id, so the old id no longer
            // reaches it.
            int again = (int)(double)Util.CallMethod("PoolScript", "Take")[0];
            Assert.NotEqual(id, again);
            Assert.Same(taken, pools.GetObjById("weeds", again));
        });

        [Fact]
        public void ItemEntityGetsItsModelAndLuaDestroysIt() => InNewProgram(() =>
        {
            StartProgram();
            Require("ItemScript", @"
                ItemScript = {}
                function ItemScript.Create() LuaFramework.LuaHelper.GetNetManager():AddItemEntity(9, 2, 1, 0, 2) end
                function ItemScript.Destroy() LuaFramework.Util.DistroyEntity(9) end");
            Util.CallMethod("ItemScript", "Create");
            EntityBase item = SingletonBase<EntityManager>.GetInstance().GetEntity(9);

            // The item's model appears over later frames, so ActorObj is polled with Run before it
            // is read.
            Assert.True(Run(() => item.GetInstance().ActorObj != null, 30));
            GameObject model = item.GetInstance().ActorObj;
            Assert.Equal(new Vector3(1, 0, 2), item.GetPosition());
            Util.CallMethod("ItemScript", "Destroy");
            // Uses == because a destroyed Unity object compares equal to null through Unity's
            // overloaded operator even though the C# reference is still held.
            Assert.True(model == null);
        });
    }
}
