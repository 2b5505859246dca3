/*
 * Loading screen whose open animation is chosen each time it is shown. OnShow stores an optional
 * animation name passed as the first argument, and PlayOpenAnim plays that clip, or nothing if no
 * name was given. PlayAnimation lets other panels run further clips and wait for them, as
 * UILevelPreview does before closing it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxneLix.Common.Config;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using UnityEngine;
using LuaFramework;
using Random = UnityEngine.Random;

namespace IxneLix.Common.Game
{
    public class UILoading : UIBase
    {
        /// <summary>
        /// A static field shared by all instances; this class neither sets nor reads it.
        /// </summary>
        public static ILoadingProgress LoadingProgress;
        
        private Animation _animation;
        
        private string _openAnim;

        public UILoading()
        {
        }

        public override void OnInit()
        {
            _animation = GetComponent<Animation>();
        }

        public override void OnShow(params object[] param)
        {
            // Reset so that a showing without arguments does not replay the previous clip.
            _openAnim = null;
            
            if (param.Length > 0)
            {
                // A non-string first argument becomes null through the as cast, so no animation
                // plays.
                _openAnim = param[0] as string;
            }
        }

        public override IEnumerator PlayOpenAnim()
        {
            if (string.IsNullOrEmpty(_openAnim))
            {
                yield break;
            }
            yield return YieldPlayAnimation(_animation, _openAnim);
        }

        public override IEnumerator PlayCloseAnim()
        {
            yield return null;
        }

        public override void OnClose()
        {
        }

        public IEnumerator PlayAnimation(string animName)
        {
            yield return YieldPlayAnimation(_animation, animName);
        }

        public override void OnShowAnimFinished()
        {
        }
        
        
    }
}
