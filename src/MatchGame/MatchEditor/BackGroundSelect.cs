/*
 * Fills a dropdown with every configured level background, labelled "index:name", and shows the
 * chosen one as the texture of a sibling RawImage. A dropdown change and the editor's load-end
 * event both go through SetBackGround, which stores the name in m_cur_bg and requests the texture.
 * The load callback then applies the texture and moves the dropdown to the option whose label
 * matches. Start registers the load-end handler and OnDestroy removes it.
 */
using UnityEngine;
using IxneLix.Common.Resource;
using UnityEngine.UI;
using System.Collections.Generic;

namespace MatchGame.MatchEditor
{
    public class BackGroundSelect : MonoBehaviour
    {
        Dropdown backgrounds;

        RawImage image;

        private List<IxneLix.Common.Config.PBLevelBackground> b_g;

        private List<Dropdown.OptionData> data = new List<Dropdown.OptionData>();
        
        private string m_cur_bg = string.Empty;

        void Start()
        {
            backgrounds = transform.Find("Dropdown").GetComponent<Dropdown>();
            image = transform.parent.Find("background").GetComponent<RawImage>();
            backgrounds.ClearOptions();
            // b_g keeps config order, so a dropdown index is also an index into b_g, which
            // OnBackSelect relies on.
            b_g = EditorChipResourceMgr.GetInstance().m_chip_editordefin.backgrounds;
            for (int i = 0; i < b_g.Count; i++)
            {
                string value = string.Format("{0}:{1}", i, b_g[i].name);
                Dropdown.OptionData d1 = new Dropdown.OptionData(value);
                data.Add(d1);
            }

            backgrounds.AddOptions(data);
            backgrounds.onValueChanged.AddListener((a) => 
            {
               OnBackSelect(backgrounds);
            });
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Editor_LoadEnd, OnLevelLoaed);
        }

        void OnBackSelect(Dropdown value)
        {
     
            string sp_name = b_g[value.value].name;
            SetBackGround(sp_name);
        }

        void OnLevelLoaed(IxneLix.Common.ClientEvents.ClientEvent eve)
        {
            List<string> bgs = EditorLevelDataMgr.GetInstance().CurrentLevel.level_background;
            // Picks one of the level's own backgrounds at random; Random.Range with ints excludes
            // the upper bound, so 3 entries give index 0, 1 or 2. An empty list falls back to the
            // first configured background.
            string bg = bgs.Count > 0 ? bgs[Random.Range(0, bgs.Count)] : b_g[0].name;

            SetBackGround(bg);
        }

        void SetBackGround(string spName)
        {
            m_cur_bg = spName;
            IxneLix.Common.Utility.MonoBehaviourSingle<UIResMgr>.GetInstance().LoadTexture(spName, OnTextureLoadComplete);
        }

        void OnTextureLoadComplete(Texture tex)
        {
            if (tex == null)
            {
                Debug.LogError("the background picture was not be find");
                return;
            }
            image.texture = tex;
            for (int i = 0; i < backgrounds.options.Count; i++)
            {
                if (backgrounds.options[i].text == string.Format("{0}:{1}", i, m_cur_bg))
                {
                    // Assigning value raises onValueChanged when the index differs, which reloads
                    // the same name once; on that second callback the index already matches, so no
                    // further event fires.
                    backgrounds.value = i;
                }
            }
        }

        void OnDestroy()
        {
            IxneLix.Common.Utility.MonoBehaviourSingle<IxneLix.Common.ClientEvents.ClientEventManager>.instance.UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Editor_LoadEnd, OnLevelLoaed, true);
        }
    }

    
}
