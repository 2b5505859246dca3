/*
 * Loading screen that shows a progress value from 0 to 100 on a slider and as a percentage text.
 * Progress arrives in two ways: map-load progress events registered in OnInit, and polling of the
 * static loader each frame while it is set and unfinished. Update refreshes both widgets every
 * frame, whether or not the value changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

namespace IxneLix.Common.Game
{
	using UnityEngine;
	using IxneLix.Common.ClientEvents;
	using IxneLix.Common.Utility;

    public class UIMetaGameLoading : UIBase
    {
        /// <summary>
        /// Static, so every instance shares one loader; code elsewhere assigns it.
        /// </summary>
        public static ILoadingProgress loader = null;

        public Slider slider_progress;
        public Text text_progress;

        private int progress = 0;

        public int Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
            }
        }

        public override void OnClose()
        {
        }

        /// <summary>
        /// Appends a percent sign to the integer, so 42 gives "42%".
        /// </summary>
        public string GetPrecent(int value) 
        {
            return string.Format("{0}%", value.ToString());
        }

        public override void OnInit()
        {
            IxneLix.Common.Utility.MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Map_LoadProgress, HandleProgressUpdate);
            IxneLix.Common.Utility.MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Map_LoadFinished, HandleMapLoadFinish);
        }
        
        public void HandleProgressUpdate(ClientEvent evt)
        {
            // The event's first parameter is read as the new progress value.
            progress = evt.GetParameter<int>(0);
            UpdateSlider();
        }

        public void HandleMapLoadFinish(ClientEvent evt)
        {
        }

        public void Update()
        {
            if (loader != null && !loader.IsFinished())
            {
                // GetPercent is multiplied by 10 and truncated, so 7.56 gives 75.
                progress = ((int)(loader.GetPercent() * 10));
            }

            UpdateSlider();
        }

        public void UpdateSlider()
        {
            slider_progress.value = Progress;
            text_progress.text = GetPrecent(Progress);
        }

        public override void OnShow(params object[] param)
        {
            // Sets the slider range to 0 to 100 and shows 0. The progress field itself is not
            // reset, so the next Update shows its current value.
            slider_progress.maxValue = 100;
            slider_progress.value = 0;
            text_progress.text = GetPrecent(0);
        }

        public override void OnShowAnimFinished()
        {
        }

        /// <summary>
        /// Both animations finish after a single frame.
        /// </summary>
        public override IEnumerator PlayCloseAnim()
        {
            yield return null;
        }

        public override IEnumerator PlayOpenAnim()
        {
            yield return null;
        }
    }
}
