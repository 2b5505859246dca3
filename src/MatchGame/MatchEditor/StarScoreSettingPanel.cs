/*
 * Edits the current level's three star scores through three input fields. Start fills the fields
 * from level_goal.star_scores. Finishing an edit parses that field's text and writes the value
 * into the matching list slot, and the close button hides the panel.
 */
using IxneLix;
using IxneLix.Common;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace MatchGame.MatchEditor
{
    public class StarScoreSettingPanel : UIBase
    {
        private InputField m_input_1;
        private InputField m_input_2;
        private InputField m_input_3;

        private Button close_btn;

        void Start()
        {
            m_input_1 = transform.Find("bg/input_1").GetComponent<InputField>();
            m_input_2 = transform.Find("bg/input_2").GetComponent<InputField>();
            m_input_3 = transform.Find("bg/input_3").GetComponent<InputField>();
            close_btn = transform.Find("bg/close_btn").GetComponent<Button>();

            m_input_1.onEndEdit.AddListener(a => {OnScoreChange(m_input_1);});
            m_input_2.onEndEdit.AddListener(a => {OnScoreChange(m_input_2);});
            m_input_3.onEndEdit.AddListener(a => {OnScoreChange(m_input_3);});
            close_btn.onClick.AddListener(OnClose);

            SetDisplayData();
        }

        private void OnScoreChange(InputField input)
        {
            int sid = -1;
            int score = -1;

            // The field is matched by reference to slot 0, 1 or 2. Text that isn't an int leaves
            // the stored score unchanged, so "12a" writes nothing.
            if(input==this.m_input_1)
            {
                sid = 0;
            }
            else if(input==this.m_input_2)
            {
                sid = 1;
            }
            else if(input==this.m_input_3)
            {
                sid = 2;
            }
            if(!int.TryParse(input.text, out score))
            {
                return;
            }
            SetScoreData(sid,score);
        }
        
        private void SetScoreData(int index,int score)
        {
            // An index outside the list shows a tip and writes nothing. For example, with only two
            // stored scores, the third field's edit is rejected here.
            if((index<0)||(index>SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_goal.star_scores.Count-1))
            {
                SingletonBase<EditorUIMgr>.GetInstance().ShowTip("The resource path does not contain this image",true);
                return;
            }
            // A negative score wraps in the uint cast, so -5 is stored as 4294967291.
            SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_goal.star_scores[index] = (uint)score;
        }

        private void SetDisplayData()
        {
            // star_scores needs at least three entries, or the indexer throws when the panel
            // starts.
            m_input_1.text = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_goal.star_scores[0].ToString();
            m_input_2.text = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_goal.star_scores[1].ToString();
            m_input_3.text = SingletonBase<EditorLevelDataMgr>.GetInstance().CurrentLevel.level_goal.star_scores[2].ToString();
        }

        private void OnClose()
        {
            SingletonBase<EditorUIMgr>.GetInstance().HideUI("UIScorePanel",false,false);
        }

    }

}
