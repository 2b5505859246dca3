/*
 * Keeps the option node passed through the panel manager while the panel is enabled and drops it
 * on disable, so an enable without a parameter leaves it null.
 */
using IxneLix.Common.Config;
using TaskLogic;
using UnityEngine;
using UnityEngine.UI;

namespace IxneLix.Match3
{
    public class OptionalDialogUIPanel : UIPanelBase
    {
        OptionSelectNode m_DialogData;

        protected override void OnEnable()
        {
            base.OnEnable();
            object data = LogicSingleton<UIPanelManager>.GetInstance().GetLastParam();
            if (null == data)
            {
                return;
            }

            SetDialogData(data as OptionSelectNode);
        }

        void OnDisable()
        {
            m_DialogData = null;
        }

        public void SetDialogData(OptionSelectNode data)
        {
            m_DialogData = data;
        }
    }
}
