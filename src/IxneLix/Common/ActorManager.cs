/*
 * A singleton that issues actor instances from two pools and takes them back. The six boned
 * instance types draw from the character pool, and ObjectsWithoutBones draws from the item pool.
 * Each instance it issues is parented under one shared root object that survives scene loads, then
 * activated, then told to Create from resource or element data. RemoveInstance clears an instance
 * and returns it to the pool that matches its exact runtime type. The pools are advanced from
 * Unity's per-frame Update, not from OnUpdate.
 */
using UnityEngine;
using IxneLix.Common.Utility;
using IxneLix.Common.Resource;
using IxneLix.Common.Config;

namespace IxneLix.Common
{
    public class ActorManager : MonoBehaviourSingle<ActorManager>
    {
        protected Transform m_RootTran;
        protected MonoBehaviourPool<CK_CharacterInstance> mCharacterPool = new MonoBehaviourPool<CK_CharacterInstance>();
        protected MonoBehaviourPool<CK_ItemInstance> mItemPool = new MonoBehaviourPool<CK_ItemInstance>();

        /// <summary>
        /// The root is created on first access and kept across scene loads. Unity's overloaded null
        /// check also treats a destroyed root as null, so a new root is made on the next access.
        /// </summary>
        protected Transform rootTran
        {
            get
            {
                if (m_RootTran != null) return m_RootTran;
                GameObject nObj = new GameObject("Character_Root");
                if (nObj == null) return null;
                GameObject.DontDestroyOnLoad(nObj);
                m_RootTran = nObj.transform;
                return m_RootTran;
            }
        }

        protected override void OnInit()
        {
        }

        public override void OnUpdate(float deltaTime)
        {
        }

        public override void OnReConnect()
        {

        }

        public override void Clear()
        {

        }

        public CK_ActorInstance GetActorInstance(EInstanceType instanceType, ActorResData actorData)
        {
            CK_ActorInstance actor = null;
            // Any instance type not listed leaves actor null, so the method returns null without
            // touching either pool.
            switch (instanceType)
            {
                case EInstanceType.Player:
                case EInstanceType.NPC:
                case EInstanceType.ObjectsWithBones:
                case EInstanceType.Wing:
                case EInstanceType.Pet:
                case EInstanceType.Mount:
                    actor = mCharacterPool.GetMonoBehaviour();
                    break;
                case EInstanceType.ObjectsWithoutBones:
                    actor = mItemPool.GetMonoBehaviour();
                    break;
            }

            if (actor == null) return null;
            // Parenting and activation happen before Create, so the instance is already active
            // under the root when its creator starts loading.
            actor.tran.parent = rootTran;
            actor.gameObject.SetActive(true);
            actor.Create(instanceType, actorData);
            return actor;
        }

        /// <summary>
        /// This overload reuses the caller's instance as it is: no pooling, no reparenting and no
        /// activation, and actor must not be null.
        /// </summary>
        public CK_ActorInstance GetActorInstance(EInstanceType instanceType, ActorResData actorData, CK_ActorInstance actor)
        {
            actor.Create(instanceType, actorData);
            return actor;
        }

        public CK_ActorInstance GetActorInstance(EInstanceType instanceType, ActorElementData actorElementData)
        {
            CK_ActorInstance actor = null;
            switch (instanceType)
            {
                case EInstanceType.Player:
                case EInstanceType.NPC:
                case EInstanceType.ObjectsWithBones:
                case EInstanceType.Wing:
                case EInstanceType.Pet:
                case EInstanceType.Mount:
                    actor = mCharacterPool.GetMonoBehaviour();
                    break;
                case EInstanceType.ObjectsWithoutBones:
                    actor = mItemPool.GetMonoBehaviour();
                    break;
            }

            if (actor == null) return null;
            actor.tran.parent = rootTran;
            actor.gameObject.SetActive(true);
            actor.Create(instanceType, actorElementData);
            return actor;
        }

        public CK_ActorInstance GetActorInstance(EInstanceType instanceType, ActorElementData actorElementData, CK_ActorInstance actor)
        {
            actor.Create(instanceType, actorElementData);
            return actor;
        }

        /// <summary>
        /// Clear runs with isClearObj false. Pooling uses an exact type match, so an instance of
        /// any other subclass is cleared but sent to neither pool, yet the method still returns
        /// true.
        /// </summary>
        public bool RemoveInstance(CK_ActorInstance actorInstance)
        {
            if (actorInstance == null) return false;
            actorInstance.Clear();
            if (actorInstance.GetType() == typeof(CK_CharacterInstance))
                mCharacterPool.AddToCache((CK_CharacterInstance)actorInstance);

            if (actorInstance.GetType() == typeof(CK_ItemInstance))
                mItemPool.AddToCache((CK_ItemInstance)actorInstance);

            return true;
        }

        /// <summary>
        /// Moves an existing instance under the shared root and resets its local position and
        /// rotation. Scale is left as it is.
        /// </summary>
        public void AddToRoot(CK_ActorInstance actorInstance)
        {
            if (actorInstance == null || actorInstance.tran == null) return;
            actorInstance.tran.parent = rootTran;
            actorInstance.tran.localPosition = Vector3.zero;
            actorInstance.tran.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Unity calls this every frame while the component is enabled, and it is the only place
        /// the two pools are updated.
        /// </summary>
        private void Update()
        {
            mCharacterPool.Update();
            mItemPool.Update();
        }
    }
}
