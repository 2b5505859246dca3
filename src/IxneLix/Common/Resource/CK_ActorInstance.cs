/*
 * Base component for pooled actors. A subclass supplies the creator, which builds the visual model
 * and delivers it to OnActorLoaded. OnActorLoaded parents the model under this transform with the
 * stored scale, position and rotation, then reapplies attachments requested before the model
 * existed. Other instances attached here are tracked, at most one per instance type when added
 * through Attach, and can be parented to bones from the model's CharacterBoneInfo, falling back to
 * this root transform. Requests made before loading are queued in m_WaitProcessPointList and
 * replayed by ResetAttach. Clear restores defaults, destroys the model and drops attachments and
 * the creator so the instance can be pooled again.
 */
using UnityEngine;
using System.Collections.Generic;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;

namespace IxneLix.Common.Resource
{
    public abstract class CK_ActorInstance : MonoBehaviour
    {
        public abstract ActorCreator creator { get; }

        protected Transform mTran;
        /// <summary>
        /// This is cached once, but after Clear destroys the model, the stale transform compares
        /// equal to null and is read again on the next access.
        /// </summary>
        protected Transform mActorTran;
        protected EInstanceType m_instanceType = EInstanceType.Player;
        protected GameObject m_ActorObj;
        protected CharacterBoneInfo m_BoneInfo;
        protected ActorCreator m_Creator;
        /// <summary>
        /// Scale, position and rotation are kept here so ResetTransform can apply them once the
        /// model arrives.
        /// </summary>
        private float m_Scale = 1;
        private Vector3 m_LocalPos = Vector3.zero;
        private Quaternion m_LocalRotation = Quaternion.Euler(0, 0, 0);
        /// <summary>
        /// -1 means no self-offset is pending. SeleOffMoveForIndex stores a bone index here when it
        /// is called before the model exists.
        /// </summary>
        protected int m_SelfOffsetIndex = -1;

        protected List<CK_ActorInstance> m_AttachingInstanceList = new List<CK_ActorInstance>();
        /// <summary>
        /// Attach requests made while m_ActorObj was null, replayed by ResetAttach after loading.
        /// </summary>
        protected List<WaitProcessObjectData> m_WaitProcessPointList = new List<WaitProcessObjectData>();

        public GameObject ActorObj { get { return m_ActorObj; } }
        protected CharacterBoneInfo boneInfo
        {
            get
            {
                return m_BoneInfo;
            }
        }
        public Transform tran
        {
            get
            {
                if (mTran == null) mTran = transform;
                return mTran;
            }
        }
        protected Transform actorTran
        {
            get
            {
                if (mActorTran == null) mActorTran = m_ActorObj == null ? null : m_ActorObj.transform;
                return mActorTran;
            }
        }

        /// <summary>
        /// The value is stored for ResetTransform and applied immediately only if a model already
        /// exists. The same holds for the two setters below.
        /// </summary>
        protected void SetScale(float scale)
        {
            m_Scale = scale;
            if (actorTran != null)
                actorTran.localScale = Vector3.one * m_Scale;
        }

        protected void SetLocalPosition(Vector3 localPosition)
        {
            m_LocalPos = localPosition;
            if (actorTran != null)
                actorTran.localPosition = localPosition;
        }

        protected void SetLocalRotation(Quaternion localRotation)
        {
            m_LocalRotation = localRotation;
            if (actorTran != null)
                actorTran.localRotation = localRotation;
        }

        /// <summary>
        /// The model must be parented and posed before ResetAttach runs, because the attach offsets
        /// are measured from bone positions under that pose. A null object is ignored and changes
        /// nothing.
        /// </summary>
        protected virtual void OnActorLoaded(GameObject gObj)
        {
            if (gObj == null) return;

            m_ActorObj = gObj;
            m_ActorObj.SetActive(true);
            m_BoneInfo = m_ActorObj.GetComponent<CharacterBoneInfo>();
            ResetTransform();
            ResetAttach();

            LayerUtility.SetObjLayer(tran, LayerUtility.UserLayer, true);
        }

        /// <summary>
        /// The completion callback is OnActorLoaded, so the model is applied to this instance when
        /// the creator finishes. The method returns false when no creator is available.
        /// </summary>
        internal bool Create(EInstanceType instanceType, ActorResData actorResData)
        {
            if (creator == null) return false;

            m_instanceType = instanceType;
            return creator.CreateInstance(actorResData, OnActorLoaded);
        }

        internal bool Create(EInstanceType instanceType, ActorElementData actorElementData)
        {
            if (creator == null) return false;

            m_instanceType = instanceType;
            return creator.CreateInstance(actorElementData, OnActorLoaded);
        }

        /// <summary>
        /// Resets the pose to the defaults and destroys the model. Then it clears every attached
        /// instance and drops the creator, so the next creator access builds a fresh one.
        /// </summary>
        internal virtual void Clear(bool isClearObj = false)
        {
            m_Scale = 1;
            m_LocalPos = Vector3.zero;
            m_LocalRotation = Quaternion.Euler(0, 0, 0);
            m_BoneInfo = null;
            DestroyImmediate(m_ActorObj);
            m_ActorObj = null;
            ClearAttach();

            if (m_Creator != null)
            {
                m_Creator.Clear(isClearObj);
                m_Creator = null;
            }
        }

        public Vector3 SetPostion(Vector3 pos)
        {
            tran.position = pos;
            return pos;
        }

        public Vector3 MoveTo(Vector3 pos)
        {
            return SetPostion(pos);
        }

        /// <summary>
        /// The vector is used as a facing direction, not as Euler angles.
        /// </summary>
        public void SetAngle(Vector3 angle)
        {
            tran.forward = angle;
        }

        /// <summary>
        /// Returns null whenever the model has no CharacterBoneInfo, even with useDefault true.
        /// Otherwise a missing bone falls back to this root transform unless useDefault is false.
        /// </summary>
        public Transform GetBoneByIndex(int index, bool useDefault = true)
        {
            if (boneInfo == null) return null;

            Transform bone = boneInfo.GetBone(index);
            if (!useDefault) return bone;
            return bone == null ? tran : bone;
        }

        protected void ResetTransform()
        {
            if (m_ActorObj == null) return;

            Transform acTran = m_ActorObj.transform;
            acTran.parent = tran;
            acTran.localScale = Vector3.one * m_Scale;
            acTran.localPosition = m_LocalPos;
            acTran.localRotation = m_LocalRotation;
        }

        public virtual bool PlayAnim(string animName, bool crossFade = true, float speed = 1, float crossFadeTime = 0.2f) { return true; }
        public virtual float GetAnimationLength() { return 0; }

        public virtual bool IsPlayOver()
        {
            return true;
        }

        /// <summary>
        /// Only the first instance of the given type is destroyed, cleared and removed. Breaking
        /// right after Remove avoids walking the shifted list.
        /// </summary>
        public void ClearTypeAttach(EInstanceType t_type)
        {
            for (int i = 0; i < m_AttachingInstanceList.Count; i++)
            {
                if (m_AttachingInstanceList[i].m_instanceType == t_type)
                {
                    DestroyImmediate(m_AttachingInstanceList[i].gameObject);
                    m_AttachingInstanceList[i].Clear();
                    m_AttachingInstanceList.Remove(m_AttachingInstanceList[i]);
                    break;
                }
            }
        }

        /// <summary>
        /// Attached instances are cleared and forgotten but not destroyed or returned to a pool.
        /// This instance's pending self-offset is also reset.
        /// </summary>
        public void ClearAttach()
        {
            m_SelfOffsetIndex = -1;
            for (int i = 0; i < m_AttachingInstanceList.Count; i++)
            {
                m_AttachingInstanceList[i].Clear();
                m_AttachingInstanceList[i].m_WaitProcessPointList.Clear();
            }

            m_AttachingInstanceList.Clear();
        }

        public CK_ActorInstance GetAttachInstance(EInstanceType t_type)
        {
            for (int i = 0; i < m_AttachingInstanceList.Count; i++)
            {
                if (m_AttachingInstanceList[i].m_instanceType == t_type)
                {
                    return m_AttachingInstanceList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Records the instance for its type, replacing any earlier one, without moving any
        /// transform.
        /// </summary>
        public void Attach(EInstanceType t_type, CK_ActorInstance attachingIns)
        {
            bool isCover = false;
            for (int i = 0; i < m_AttachingInstanceList.Count; i++)
            {
                if (m_AttachingInstanceList[i].m_instanceType == t_type)
                {
                    m_AttachingInstanceList[i] = attachingIns;
                    isCover = true;
                    break;
                }
            }

            if (!isCover)
            {
                m_AttachingInstanceList.Add(attachingIns);
            }
        }

        /// <summary>
        /// The instance is recorded like Attach records it, then parented straight to this root
        /// transform at offSet, with identity local rotation and unit scale, never to a bone.
        /// attackedIndex only has to be 0 or more.
        /// </summary>
        public bool AttachMount(int attackedIndex, EInstanceType t_type, CK_ActorInstance attachingIns, Vector3 offSet, int attachingIndex = -1)
        {
            if (attachingIns == null || attackedIndex < 0) return false;

            bool isCover = false;
            for (int i = 0; i < m_AttachingInstanceList.Count; i++)
            {
                if (m_AttachingInstanceList[i].m_instanceType == t_type)
                {
                    m_AttachingInstanceList[i] = attachingIns;
                    isCover = true;
                    break;
                }
            }

            if (!isCover)
            {
                m_AttachingInstanceList.Add(attachingIns);
            }

            bool result = AttachObject(tran, attachingIns.tran, offSet);
            return result;
        }

        /// <summary>
        /// The attaching instance first shifts its own model so its bone attachingIndex sits at its
        /// origin. If this model is not loaded yet, the request is queued, false is returned, and
        /// ResetAttach replays it after loading.
        /// </summary>
        public bool Attach(int attackedIndex, EInstanceType t_type, CK_ActorInstance attachingIns, Vector3 offSet, int attachingIndex = -1)
        {
            if (attachingIns == null || attackedIndex < 0) return false;

            bool isCover = false;
            for (int i = 0; i < m_AttachingInstanceList.Count; i++)
            {
                if (m_AttachingInstanceList[i].m_instanceType == t_type)
                {
                    m_AttachingInstanceList[i] = attachingIns;
                    isCover = true;
                    break;
                }
            }

            if (!isCover)
            {
                m_AttachingInstanceList.Add(attachingIns);
            }


            attachingIns.SeleOffMoveForIndex(attachingIndex);
            if (m_ActorObj == null)
            {
                WaitProcessObjectData waitPoint = new WaitProcessObjectData(attachingIns.tran, string.Empty, true, attackedIndex, offSet, t_type);
                m_WaitProcessPointList.Add(waitPoint);
                return false;
            }
            else
            {
                bool result = AttachingSth(attachingIns.tran, attackedIndex, true, offSet);
                return result;
            }
        }

        /// <summary>
        /// Without a model, the object goes to the root and the result is false. With a model,
        /// isFollowRotate parents it to the bone so it moves with it. Otherwise it is parented to
        /// the root at the bone's current position plus offSet. For example, a bone at local
        /// (0,1.5,0) with offset (0,0.2,0) gives (0,1.7,0).
        /// </summary>
        public virtual bool AttachingSth(Transform trans, int attachedPointIndex, bool isFollowRotate, Vector3 offSet)
        {
            if (tran == null || trans == null) return false;
            if (m_ActorObj == null)
            {
                AttachObject(tran, trans, offSet);
                return false;
            }
            // A missing bone yields this root transform, so null here only means the model has no
            // CharacterBoneInfo. Either way the object ends up on the root with the plain offset.
            Transform nodeTran = GetBoneByIndex(attachedPointIndex);
            if (nodeTran == null)
            {
                AttachObject(tran, trans, offSet);
            }
            else
            {
                if (isFollowRotate)
                {
                    AttachObject(nodeTran, trans, offSet);
                }
                else
                {
                    AttachObject(tran, trans, tran.InverseTransformPoint(nodeTran.position) + offSet);
                }
            }

            return true;
        }

        /// <summary>
        /// The offset is in the parent's local space, so the parent's scale applies to it. Local
        /// rotation and scale are reset so the object takes the parent's orientation and size.
        /// </summary>
        private bool AttachObject(Transform attachedNodeTran, Transform attachTran, Vector3 offset)
        {
            if (attachedNodeTran == null || attachTran == null) return false;
            attachTran.parent = attachedNodeTran;
            attachTran.transform.localPosition = offset;
            attachTran.localRotation = Quaternion.identity;
            attachTran.localScale = Vector3.one;

            return true;
        }

        /// <summary>
        /// Shifts and rotates this instance's own model so the chosen bone becomes the attach
        /// point. Rotation becomes this transform's local rotation times the inverse of the bone's
        /// local rotation. Position becomes the negation of the bone's position in this transform's
        /// space. With the model at zero local position, a bone at (0,0.8,0) gives (0,-0.8,0),
        /// putting the bone at the origin.
        /// </summary>
        protected bool SeleOffMoveForIndex(int attachPointIndex)
        {
            if (attachPointIndex < 0) return false;

            // Before loading, the index is only stored, and ResetAttach applies it once the model
            // arrives.
            if (m_ActorObj == null)
            {
                m_SelfOffsetIndex = attachPointIndex;
                return false;
            }

            if (actorTran == null) return false;

            m_SelfOffsetIndex = -1;
            Transform nodeTran = GetBoneByIndex(attachPointIndex);
            if (nodeTran == null) return false;
            Quaternion boneInverseRotation = Quaternion.Inverse(nodeTran.localRotation);
            SetLocalRotation(mTran.localRotation * boneInverseRotation);
            Vector3 offSet = mTran.transform.InverseTransformPoint(nodeTran.transform.position);
            SetLocalPosition(-offSet);

            return true;
        }

        /// <summary>
        /// The pending self-offset is applied first, then each queued attach is replayed. Mount
        /// entries go to the attached Mount instance's AttachingSth, so the object is placed on
        /// that instance's bone rather than on this one's.
        /// </summary>
        protected void ResetAttach()
        {
            SeleOffMoveForIndex(m_SelfOffsetIndex);

            for (int i = 0; i < m_WaitProcessPointList.Count; i++)
            {
                WaitProcessObjectData waitPoint = m_WaitProcessPointList[i];
                if (waitPoint == null)
                    continue;

                if (waitPoint.m_type == EInstanceType.Mount)
                {
                    CK_ActorInstance ins = GetAttachInstance(waitPoint.m_type);
                    if (ins != null)
                        ins.AttachingSth(waitPoint.m_ObjTran, waitPoint.m_PointIndex, waitPoint.m_IsFollow, waitPoint.m_Offset);
                }
                else
                    AttachingSth(waitPoint.m_ObjTran, waitPoint.m_PointIndex, waitPoint.m_IsFollow, waitPoint.m_Offset);
            }
        }

        /// <summary>
        /// Sets the world position to this root's position plus a world-space offset, and
        /// optionally copies its rotation, without parenting.
        /// </summary>
        public bool MoveObjectToPosition(Transform trans, Vector3 offset, bool isFollowRotate = false)
        {
            if (trans == null || tran == null) return false;

            MoveObject(mTran, trans, offset, isFollowRotate);
            return true;
        }

        /// <summary>
        /// Returns false only when the model has no bone info, because a missing bone falls back to
        /// this root transform.
        /// </summary>
        public bool MoveObjectToPosition(int moveToNodeIndex, Transform trans, Vector3 offset, bool isFollowRotate = false)
        {
            Transform moveToNode = GetBoneByIndex(moveToNodeIndex);
            if (moveToNode == null) return false;
            MoveObject(moveToNode, trans, offset, isFollowRotate);
            return true;
        }

        private bool MoveObject(Transform endTran, Transform movedingTran, Vector3 offset, bool isFollowRotate = false)
        {
            if (endTran == null || movedingTran == null) return false;
            movedingTran.position = endTran.position + offset;
            if (isFollowRotate)
            {
                movedingTran.rotation = endTran.rotation;
            }

            return true;
        }
    }
}
