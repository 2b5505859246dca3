/*
 * Opens the UI panel registered as "p_focusPanel" when the action starts, then succeeds on its
 * first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using TaskLogic;
using static NetManagertoLua;
using IxneLix.Match3;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;


namespace BehaviorDesigner.Runtime.Tasks
{
    public class GameEnd : PersistentAction
    {
        public GameEnd()
        {
        }

        public override void OnStartAction()
        {
            MonoBehaviourSingle<IxneLix.Common.Game.UIManager>.GetInstance().OpenUI("p_focusPanel");
        }

        public override TaskStatus OnUpdateAction()
        { 
            // The panel was opened in OnStartAction, so this success does not wait for anything on
            // the panel.
            return TaskStatus.Success;
        }

        public override void PreExport()
        {

        }
    }
}
