/*
 * Builds a skinned character on top of ActorCreator. CreateInstance records the new resource data,
 * keeps the previous set in m_ActorOldResData, and queues the skeleton plus each element's mesh
 * and material for loading. When OnGenerate runs, it releases the previous set, obtains the
 * skeleton object and caches its transforms. Then, for each of the four element slots, it takes a
 * pooled mesh, sets its material, parents it under the skeleton and rebinds its bones by index.
 * ClearRes returns every pooled piece to ActorBoneResMgr, ActorMeshResMgr and ActorMatResMgr,
 * keyed by this gameObject, and destroys the part objects it created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using IxneLix.Common.Load;

namespace IxneLix.Common.Resource
{
    public class CharacterCreator : ActorCreator
    {
         #region vaild
        /// <summary>
        /// Every transform under the skeleton in GetComponentsInChildren order, root first;
        /// BoneIndex entries are indices into this array.
        /// </summary>
        protected  Transform[] mAllBones;
        /// <summary>
        /// Read from the skeleton object in OnGenerate; GetBoneByIndex returns null until then.
        /// </summary>
        protected  CharacterBoneInfo m_BoneInfo;
        /// <summary>
        /// Part objects built by OnCreateForElement; ClearRes destroys them, including parts that
        /// turned out to have no SkinnedMeshRenderer.
        /// </summary>
        protected  List<GameObject> m_actpart = new List<GameObject>();
        #endregion vaild
        /// <summary>
        /// Resource data replaced by the last CreateInstance call, kept so OnGenerate can release
        /// its pooled elements once the new set is being built.
        /// </summary>
        protected ActorResData m_ActorOldResData;
        /// <summary>
        /// Clears the base state, then releases the current resource set; isClearObj also destroys
        /// the skeleton object.
        /// </summary>
        public override void Clear(bool isClearObj = false)
        {
            base.Clear(isClearObj);
            ClearRes(ref m_ActorResData, isClearObj);
        }

        protected void ClearRes(ref ActorResData resData, bool isClearObj = false)
        {
            if(resData == null)
            {
                return;
            }
            // Each release passes the same path and this gameObject that OnGenerate and
            // OnCreateForElement passed when fetching the element.
            if(!string.IsNullOrEmpty(resData.ActorBone))
            {
                ActorBoneResMgr.GetInstance().RemoveElement(resData.ActorBone, gameObject);
            }

            // Casting 0 to 3 covers the four element slots; a slot without data is skipped.
            for(int i = 0; i < 4; i++)
            {
                EActorElementType eType = (EActorElementType)i;
                ActorElementData elementData = resData.GetElementData(eType);
                if(elementData == null)
                {
                    continue;
                }
                string meshPath = elementData.mesh;
                string matPath = elementData.material;
                if (!string.IsNullOrEmpty (meshPath)) {
                    ActorMeshResMgr.GetInstance ().RemoveElement (meshPath, gameObject);
                }
                if (!string.IsNullOrEmpty (matPath)) {
                    ActorMatResMgr.GetInstance ().RemoveElement (matPath, gameObject);
                }
            }
			


            // m_actpart holds whatever parts were built last, so they are destroyed whichever
            // resource set was passed in.
            for (int i = 0; i < m_actpart.Count; i++) {
                if (m_actpart [i] != null) {
                    UnityEngine.Object.DestroyImmediate (m_actpart [i]);
                    m_actpart [i] = null;
                }
            }
            m_actpart.Clear();
            // Passing false keeps the skeleton object so OnGenerate can reuse it.
            if (isClearObj) {
                UnityEngine.Object.DestroyImmediate (m_ActorObj);
                m_ActorObj = null;
            }

        }

        protected override EActorType GetActorType () 
		{
            return EActorType.Character_Type;
        }

		protected override void OnGenerate ()
		{
            // Releasing the old set first returns its pooled meshes and materials and destroys the
            // old parts before new ones are taken; m_ActorObj is kept.
            ClearRes(ref m_ActorOldResData, false);

            // An existing skeleton object is reused; a new one is fetched only when m_ActorObj is
            // null.
            if (m_ActorObj == null)
            {
                m_ActorObj = ActorBoneResMgr.GetInstance().GetActorElement(m_ActorResData.ActorBone, gameObject, true) as GameObject;
            }

            if (m_ActorObj == null)
            {
                return;
            }

            m_BoneInfo = m_ActorObj.GetComponent<CharacterBoneInfo>();
            mAllBones = m_ActorObj.GetComponentsInChildren<Transform>();
            // SaveBoneTrf is given the same array used for bone binding below.
            SaveBoneTrf sbt = m_ActorObj.AddComponent<SaveBoneTrf>();
            sbt.m_bonetrf =mAllBones;

			// The return value of OnCreateForElement is ignored, so a failed slot leaves the other
			// slots built.
			for (int i = 0; i < 4; i++) {
				EActorElementType eType = (EActorElementType)i;
				ActorElementData elementData = m_ActorResData.GetElementData (eType);
				OnCreateForElement (elementData, eType);
			}
		}

		protected bool OnCreateForElement(ActorElementData elementData, EActorElementType elementType)
		{
            // A missing slot counts as success because there is nothing to build.
            if (elementData == null)
            {
                return true;
            }
			GameObject pObj =  ActorMeshResMgr.GetInstance().GetActorElement(elementData.mesh, gameObject, true) as GameObject;
            if (pObj == null)
            {
                return false;
            }
            pObj.SetActive(true);
			pObj.name = elementType.ToString ();
			// Recorded before the renderer check so ClearRes still destroys a part without a
			// SkinnedMeshRenderer.
			m_actpart.Add (pObj);
            SkinnedMeshRenderer smr = pObj.GetComponent<SkinnedMeshRenderer>();
            if (smr == null)
            {
                return false;
            }
            Material mat = ActorMatResMgr.GetInstance().GetActorElement(elementData.material, gameObject, false )as Material;
            smr.material = mat;
            // Zeroing local position and rotation puts the part at the skeleton root, where
            // binding to the shared bones then drives it.
            pObj.transform.parent = m_ActorObj.transform;
            pObj.transform.localPosition = Vector3.zero;
            pObj.transform.localEulerAngles = Vector3.zero;
            SetElementBone(smr);
            return true;
		}

		protected bool SetElementBone(SkinnedMeshRenderer smr)
        {
            if (smr == null || mAllBones == null || mAllBones.Length < 1)
            {
                return false;
            }

            BoneIndex bi =     smr.gameObject.GetComponent<BoneIndex>();

            if (bi == null)
            {
                return false;
            }
            // mBoneIndex is a ';'-separated list of indices into mAllBones, e.g. "0;4;9" binds
            // mAllBones[0], [4] and [9] in that order; every entry must parse as an integer or
            // Convert.ToInt32 throws.
            string[] boneMap = bi.mBoneIndex.Split(';');
			List<Transform> listBone = new List<Transform> ();
            foreach (string bindex in boneMap)
            {
                int nbindex = Convert.ToInt32(bindex);
                // With 12 cached transforms, an entry of 12 or more is logged and left out of the
                // bone list.
                if (nbindex >= mAllBones.Length)
                {
                    Debug.LogWarning("bone index out of bound " + nbindex + "," + mAllBones.Length);
                    continue;
                }
				listBone.Add (mAllBones[nbindex]);
            }
			smr.bones = listBone.ToArray();
            return true;

        }

		/// <summary>
		/// Fails for null data or data without a skeleton path and leaves current state untouched;
		/// otherwise the current data moves into m_ActorOldResData before loading starts.
		/// </summary>
		internal override bool CreateInstance(ActorResData resData, ActorLoadComplete fun)
		{
            if (resData == null || string.IsNullOrEmpty(resData.ActorBone) )
            {
                return false;
            }
			m_ResCompleteFun = fun;
            m_ActorOldResData = m_ActorResData;
			m_ActorResData = resData;
            m_ActorElementList.Clear();
            // The skeleton is queued first, then each present element via
            // CreateForActorElementData, before CreateActorByList starts the load.
            AddResData(resData.ActorBone, EAssetType.Asset_Bone);
			for (int i = 0; i < 4; i++)
			{
				EActorElementType eType = (EActorElementType)i;
				ActorElementData elementData = resData.GetElementData(eType);
                if (elementData == null)
                {
                    continue;
                }
				CreateForActorElementData(elementData);
			}
            CreateActorByList();
			return true;
		}

        /// <summary>
        /// Returns false when the attachment or the bone at attachNodeIndex is missing; otherwise
        /// the attachment is reparented under that bone and its position and rotation reset.
        /// </summary>
        protected bool AttackObjectToObject(int attachNodeIndex, Transform attchmentTran,int attchmentIndexe)
        {
            if (attchmentTran == null)
            {
                return false;
            }
			Transform attachNodeTran = GetBoneByIndex(attachNodeIndex);
            if (attachNodeTran == null)
            {
                return false;
            }
            attchmentTran.parent = attachNodeTran;
            attchmentTran.localPosition = Vector3.zero;
            attchmentTran.localRotation = Quaternion.identity;
            return true;
        }

        /// <summary>
        /// Index lookup goes through CharacterBoneInfo rather than mAllBones.
        /// </summary>
        public Transform GetBoneByIndex(int index)
        {
            if (m_BoneInfo == null)
            {
                return null;
            }
			Transform bone = m_BoneInfo.GetBone (index);
            return bone;

        }
    }
}
