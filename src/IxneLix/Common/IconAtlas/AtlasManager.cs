/*
 * Builds and caches one render-texture icon atlas per group name, sized from the atlas group
 * config entry whose level matches the static Level. Init must run first: it creates the cache and
 * installs LoadRenderTextureAtlas as UIIcon's atlas loader, so icons request their atlases through
 * GetAtlas. Each new atlas loads its icons through UIResMgr, either by name or by URL.
 * ReleaseAllAtlas disposes every cached atlas.
 */
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using UnityEngine;

namespace IxneLix.Common.IconAtlas
{
    public class AtlasManager : SingletonBase<AtlasManager>
    {
        private Dictionary<string, RenderTextureAtlas> m_RenderTextureAtlases;
        /// <summary>
        /// Static and read on every lookup. Changing it affects only atlases built afterwards,
        /// because cached ones are returned as they are.
        /// </summary>
        public static int Level = 0;

        protected PBAtlasGroupConfig m_AtlasGroupConfig;

        public AtlasManager()
        {

        }

        protected PBAtlasGroupConfig atlasGroupConfig
        {
            get
            {
                if (m_AtlasGroupConfig == null)
                {
                    // Loaded from the config named atlas_group_config on first use; a null result
                    // is not kept, so the load is tried again next time.
                    m_AtlasGroupConfig = AppFacade.Instance.gameConfigManager.GetXmlByName<PBAtlasGroupConfig>(
                        "atlas_group_config");
                }
                return m_AtlasGroupConfig;
            }
        }

        public void Init()
        {
            // Until Init runs the cache is null, so GetAtlas cannot be used and ReleaseAllAtlas
            // does nothing.
            this.m_RenderTextureAtlases = new Dictionary<string, RenderTextureAtlas>();
            UIIcon.loadRenderTextureAtlas = new UIIcon.LoadRenderTextureAtlas(LoadRenderTextureAtlas);
        }

        public void Clear()
        {
            this.ReleaseAllAtlas();
        }

        private RenderTextureAtlas LoadRenderTextureAtlas(string group, bool isurl)
        {
            if (string.IsNullOrEmpty(group))
            {
                return null;
            }

            return GetAtlas(group, isurl);
        }

        public RenderTextureAtlas GetAtlas(string group, bool isurl)
        {
            RenderTextureAtlas renderTextureAtlas = null;
            // The cache key is the group alone, so once a group is built, later calls get the same
            // atlas whatever isurl they pass.
            if (m_RenderTextureAtlases.TryGetValue(group, out renderTextureAtlas))
            {
                return renderTextureAtlas;
            }

            var atlasLevel = GetAtlasLevel(group);
            // A group with no matching level entry gets no atlas and nothing is cached, so each
            // request repeats the search.
            if (atlasLevel == null)
            {
                return null;
            }

            if (isurl)
            {
                renderTextureAtlas = new RenderTextureAtlas(atlasLevel.atlasWidth, atlasLevel.atlasHeight,
                    RenderTextureFormat.ARGB32,
                    atlasLevel.iconWidth, atlasLevel.iconHeight, 1,
                    LoadUrlIcon);
            }
            else
            {
                renderTextureAtlas = new RenderTextureAtlas(atlasLevel.atlasWidth, atlasLevel.atlasHeight,
                    RenderTextureFormat.ARGB32,
                    atlasLevel.iconWidth, atlasLevel.iconHeight, 1,
                    LoadIcon);
            }

            m_RenderTextureAtlases.Add(group, renderTextureAtlas);
            return renderTextureAtlas;
        }

        private void LoadIcon(string name, System.Action<Texture, bool> callback)
        {
            UIResMgr.GetInstance().LoadIcon(name, callback);
        }

        private void LoadUrlIcon(string url, System.Action<Texture, bool> callback)
        {
            UIResMgr.GetInstance().LoadUrlIcon(url, callback);
        }

        public void ReleaseAllAtlas()
        {
            if (m_RenderTextureAtlases != null)
            {
                foreach (var item in this.m_RenderTextureAtlases)
                {
                    // Each atlas is disposed before the dictionary is emptied, so the next
                    // GetAtlas builds fresh ones.
                    item.Value.Dispose();
                }
                this.m_RenderTextureAtlases.Clear();
            }
        }

        private PBAtlasLevel GetAtlasLevel(string group)
        {
            if (atlasGroupConfig == null || atlasGroupConfig.atlas_groups == null)
            {
                return null;
            }

            PBAtlasGroup atlasGroup = null;
            PBAtlasLevel level = null;

            // Scans the groups in order and returns the first level whose value equals Level
            // within a group whose key matches. For Level 0 and a group with levels 1 and 0, the
            // second entry is returned.
            for (int i = 0; i < atlasGroupConfig.atlas_groups.Count; i++)
            {
                atlasGroup = atlasGroupConfig.atlas_groups[i];
                if (atlasGroup == null || !atlasGroup.key.Equals(group))
                {
                    continue;
                }

                for (int j = 0; j < atlasGroup.level.Count; j++)
                {
                    level = atlasGroup.level[j];
                    if (level == null)
                    {
                        continue;
                    }

                    if (level.value == Level)
                    {
                        return level;
                    }
                }
            }

            return null;
        }
    }
}
