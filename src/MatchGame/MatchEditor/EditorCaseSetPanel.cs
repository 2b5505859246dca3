/*
 * Declares an enter button and two toggles as fields; its handler and lifecycle methods have empty
 * bodies.
 */
namespace MatchGame.MatchEditor
{
    using UnityEngine.UI;

    public class EditorCaseSetPanel : UIBase
    {
        private Button enter_btn;
        private Toggle number8;
        private Toggle number9;

        private void OnEnterClick()
        {
        }

        private void OnNumberChanged(int num)
        {
        }

        private void Start()
        {
        }

        private void Update()
        {
        }
    }
}
