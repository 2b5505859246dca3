/*
 * Builds an actor's visual object from resource paths. A creator gathers ActorElement entries,
 * each a path, an asset type and a loaded flag. It asks the bone, mesh or material resource
 * manager to load each one, with OnActorLoaded as the callback. Each callback marks one entry as
 * loaded. Once every entry is loaded, the subclass's OnGenerate assembles m_ActorObj, and that
 * object goes to the completion callback stored by CreateInstance. ActorItemCreator fills the list
 * from a mesh path and a material path, releases the previous data's resources, then builds the
 * mesh object and puts the material on it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace IxneLix.Common.Resource
{
    public abstract class ActorCreator
    {
        /// <summary>
        /// Entries waiting to load. OnGenerate runs only once every entry's loaded flag is true.
        /// </summary>
        protected List<ActorElement> m_ActorElementList = new List<ActorElement>();
        protected ActorElementData mActorElementData;
        protected ActorResData m_ActorResData;
        protected GameObject gameObject;
        protected GameObject m_ActorObj;
        protected EActorType mActorType;
        protected ActorLoadComplete m_ResCompleteFun;

        /// <summary>
        /// Reading this property never yields null, because an empty data object is created and
        /// stored on first read. The backing field can still be null.
        /// </summary>
        public ActorElementData ActorElementData { get { return mActorElementData == null ? mActorElementData = new ActorElementData() : mActorElementData; } }
        public ActorResData actorResData { get { return m_ActorResData == null ? m_ActorResData = new ActorResData() : m_ActorResData; } }

        protected abstract EActorType GetActorType();

        protected abstract void OnGenerate();

        /// <summary>
        /// The base versions do nothing and report success. Subclasses override the one matching
        /// the data they build from.
        /// </summary>
        internal virtual bool CreateInstance(ActorResData resData, ActorLoadComplete fun)
        {
            return true;
        }

        internal virtual bool CreateInstance(ActorElementData actorElementData, ActorLoadComplete fun)
        {
            return true;
        }

        public virtual void Clear(bool isClearObj = false)
        {

        }

        /// <summary>
        /// Bone, mesh and material entries each go to their own resource manager. Any other asset
        /// type gets no load call here. Entries come through AddResData, which rejects empty paths,
        /// so the skip only matters for entries added some other way.
        /// </summary>
        protected bool CreateActorByList()
        {
            for (int i = 0; i < m_ActorElementList.Count; i++)
            {
                if (string.IsNullOrEmpty(m_ActorElementList[i].resPath))
                {
                    continue;
                }
                if (m_ActorElementList[i].assetType == EAssetType.Asset_Bone)
                {
                    ActorResMgr<ActorBoneResMgr>.GetInstance().LoadRes(m_ActorElementList[i].resPath, GetActorType(), OnActorLoaded);
                }
                else if (m_ActorElementList[i].assetType == EAssetType.Asset_Mesh)
                {
                    ActorResMgr<ActorMeshResMgr>.GetInstance().LoadRes(m_ActorElementList[i].resPath, GetActorType(), OnActorLoaded);
                }
                else if (m_ActorElementList[i].assetType == EAssetType.Asset_Material)
                {
                    ActorResMgr<ActorMatResMgr>.GetInstance().LoadRes(m_ActorElementList[i].resPath, GetActorType(), OnActorLoaded);
                }
            }

            return true;
        }

        /// <summary>
        /// A non-null key marks the first unloaded entry with that path as loaded, then calls
        /// itself with null to check for completion. For example, with entries [mesh A, material
        /// B], the callback for A leaves B pending and returns, and the callback for B triggers
        /// OnGenerate. When two entries share a path, each callback marks only one of them.
        /// </summary>
        protected void OnActorLoaded(string key)
        {
            // An empty list returns here, so OnGenerate is never reached for an empty build.
            if (m_ActorElementList.Count < 1)
                return;
            if (!string.IsNullOrEmpty(key))
            {
                for (int i = 0; i < m_ActorElementList.Count; i++)
                {
                    if (m_ActorElementList[i].loaded)
                        continue;
                    else if (m_ActorElementList[i].resPath != key)
                        continue;

                    m_ActorElementList[i].loaded = true;
                    OnActorLoaded(null);
                    break;
                }
            }
            else
            {
                for (int i = 0; i < m_ActorElementList.Count; i++)
                {
                    if (m_ActorElementList[i].loaded == false)
                        return;
                }

                OnGenerate();

                if (m_ResCompleteFun != null)
                {
                    // The callback runs only if OnGenerate produced an object. Any exception from
                    // it is logged rather than passed back into the resource manager that called
                    // in.
                    try
                    {
                        if (m_ActorObj != null)
                        {
                            m_ResCompleteFun(m_ActorObj);
                        }
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogError(e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Bone and animation types hold one slot each. A new key replaces the existing entry of
        /// that type in place, with loaded reset to false. Other types are always appended,
        /// duplicates included. An empty key adds nothing and returns false.
        /// </summary>
        protected bool AddResData(string key, EAssetType assetType)
        {

            if (string.IsNullOrEmpty(key)) return false;

            ActorElement actorElement = null;
            for (int i = 0; i < m_ActorElementList.Count; i++)
            {
                if (m_ActorElementList[i].assetType == assetType)
                {
                    if (assetType == EAssetType.Asset_Bone || assetType == EAssetType.Asset_Anim)
                    {
                        actorElement = new ActorElement();
                        actorElement.resPath = key;
                        actorElement.loaded = false;
                        actorElement.assetType = assetType;
                        m_ActorElementList[i] = actorElement;
                        return true;
                    }
                }
            }
            actorElement = new ActorElement();
            actorElement.resPath = key;
            actorElement.loaded = false;
            actorElement.assetType = assetType;
            m_ActorElementList.Add(actorElement);
            return true;
        }

        /// <summary>
        /// An entry is added for each non-empty path among mesh and material. The method returns
        /// true even when neither is added.
        /// </summary>
        protected bool CreateForActorElementData(ActorElementData elementData)
        {
            if (elementData == null) return false;
            string meshPath = elementData.mesh;
            string matPath = elementData.material;

            if (!string.IsNullOrEmpty(meshPath))
            {
                AddResData(meshPath, EAssetType.Asset_Mesh);
            }
            if (!string.IsNullOrEmpty(matPath))
            {
                AddResData(matPath, EAssetType.Asset_Material);
            }

            return true;
        }
    }

    public class ActorItemCreator : ActorCreator
    {
        /// <summary>
        /// Holds the data replaced by the latest CreateInstance, so OnGenerate can release its
        /// resources once the new ones have loaded.
        /// </summary>
        protected ActorElementData m_ActorOldElementData;


        public override void Clear(bool isClearObj = false)
        {
            base.Clear(isClearObj);
            ClearRes(ref mActorElementData, isClearObj);
        }

        /// <summary>
        /// The material is always released. The mesh is released, and m_ActorObj destroyed and
        /// nulled, only when isClearObj is true.
        /// </summary>
        protected void ClearRes(ref ActorElementData resData, bool isClearObj = false)
        {
            if (resData == null)
                return;
            string meshPath = resData.mesh;
            string matPath = resData.material;
            if (!string.IsNullOrEmpty(matPath))
            {
                ActorResMgr<ActorMatResMgr>.GetInstance().RemoveElement(matPath, gameObject);
            }
            if (isClearObj)
            {
                if (!string.IsNullOrEmpty(meshPath))
                {
                    ActorResMgr<ActorMeshResMgr>.GetInstance().RemoveElement(meshPath, gameObject);
                }
                UnityEngine.Object.DestroyImmediate(m_ActorObj);
                m_ActorObj = null;
            }
        }

        /// <summary>
        /// Releasing the old data with isClearObj true destroys the current object, so the mesh
        /// below is fetched again. On a first build the old data is null, nothing is released, and
        /// m_ActorObj is still null. The material goes on the first MeshRenderer found on the
        /// object or its children.
        /// </summary>
        protected override void OnGenerate()
        {
            if (mActorElementData == null) return;
            if (string.IsNullOrEmpty(mActorElementData.mesh)) return;
            ClearRes(ref m_ActorOldElementData, true);

            if (m_ActorObj == null)
            {
                GameObject meshObj = ActorResMgr<ActorMeshResMgr>.GetInstance().GetActorElement(mActorElementData.mesh, gameObject, true) as GameObject;
                if (meshObj == null) return;
                m_ActorObj = meshObj;
            }
            if (m_ActorObj == null) return;
            MeshRenderer meshRenderer = m_ActorObj.GetComponentInChildren<MeshRenderer>();
            if (meshRenderer == null) return;
            Material mat = ActorResMgr<ActorMatResMgr>.GetInstance().GetActorElement(mActorElementData.material, gameObject, false) as Material;
            meshRenderer.material = mat;
        }

        protected override EActorType GetActorType()
        {
            return EActorType.Item_Type;
        }

        /// <summary>
        /// The order matters. The old data is saved before being overwritten, so OnGenerate can
        /// release it. The list is cleared before rebuilding, so loaded flags from an earlier build
        /// cannot count toward this one.
        /// </summary>
        internal override bool CreateInstance(ActorElementData actorElementData, ActorLoadComplete fun)
        {
            if (actorElementData == null)
                return false;

            m_ActorOldElementData = mActorElementData;
            mActorElementData = actorElementData;
            m_ResCompleteFun = fun;
            m_ActorElementList.Clear();
            CreateForActorElementData(mActorElementData);

            CreateActorByList();

            return true;
        }
    }

}
