/*
 * Controls one character slot in a conversation: it loads the character's Spine skeleton and name
 * plate, then for each dialog step picks the plain or the option bubble, brings the character
 * forward, plays a matching animation and shows the bubble. The slot remembers whether its
 * character is already on stage and in front, so a first line plays an entrance, a changed
 * expression fades out and back in, and a repeated one just talks. InitCharacterData must run
 * before CharacterTalk, which reads the stored character data. WaitAside returns the slot to its
 * saved draw order and shaded tint when another actor speaks.
 */
using DG.Tweening;
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using GameLogic.UIControl;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using TaskLogic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Animation = Spine.Animation;

namespace IxneLix.Match3
{
    public class ConversationActor : MonoBehaviour
    {
        public DialogBox m_NormalDialogBox;
        public DialogBox m_OptionalDialogBox;
        /// <summary>
        /// Bubble used for the current line; comparing it with the two boxes decides whether the
        /// bubble has to pop out again.
        /// </summary>
        DialogBox m_TalkingDialogBox;

        public SkeletonGraphic m_CharAnim;

        public UnityEvent m_AminEnterScene;

        public GameObject[] m_DialogBoxObjects;
        [Tooltip("玩家说话时需要放大的倍数")]
        public float m_FrontTalkerScale;

        /// <summary>
        /// Tint the skeleton had at Awake, reapplied by WaitAside to shade a character who is not
        /// speaking.
        /// </summary>
        Color m_ShadowColor;

        int m_CharId;

        /// <summary>
        /// Draw-order position at Awake, so a character sent aside returns to its place after
        /// SetAsLastSibling moved it to the front.
        /// </summary>
        int m_NormalSiblingIndex;
        CharacterNode m_CharData;
        PBDialogStep m_DialogStep;
        
        /// <summary>
        /// m_CharacterInside becomes true once the character has talked and is reset by
        /// InitCharacterData; m_FrontTalker tracks whether the character is currently scaled up in
        /// front.
        /// </summary>
        bool m_CharacterInside;
        bool m_FrontTalker;
        bool m_PopOutBox;
        string m_LastAnimName;
        string m_SpineAnimName;

        private void Awake()
        {
            m_ShadowColor = m_CharAnim.color;
            m_NormalSiblingIndex = m_CharAnim.rectTransform.GetSiblingIndex();
        }

        public void InitCharacterData(CharacterNode charData)
        {
            m_CharAnim.skeletonDataAsset = charData.m_AnimAvatar;
            m_CharAnim.Initialize(true);

            m_CharData = charData;

            if(null != m_NormalDialogBox)
            {
                m_NormalDialogBox.FillNameBox(charData);
            }

            m_CharId = charData.m_TmpCharId;

            m_CharacterInside = false;
            m_FrontTalker = false;
            m_LastAnimName = string.Empty;
            m_SpineAnimName = string.Empty;

            m_CharAnim.gameObject.SetActive(false);
        }

        public void CharacterTalk(PBDialogStep dialogStep, bool anotherChar)
        {
            if(null == dialogStep)
            {
                return;
            }
            m_DialogStep = dialogStep;

            m_PopOutBox = anotherChar;
            // Keeping the previous animation name lets the check below tell whether the expression
            // changed between two lines.
            m_LastAnimName = m_SpineAnimName;
            m_SpineAnimName = m_DialogStep.GetSpineAnimationName(false);

            // Option steps go to the optional bubble, as does every step when no normal bubble is
            // assigned. Switching bubbles forces m_PopOutBox, so the new bubble plays its restart
            // event even for the same speaker.
            bool noOption = null != m_NormalDialogBox && !m_DialogStep.HasOptions();

            if(noOption)
            {
                if(m_TalkingDialogBox != m_NormalDialogBox)
                {
                    m_PopOutBox = true;
                    m_TalkingDialogBox = m_NormalDialogBox;
                }
            }
            else
            {
                m_OptionalDialogBox.FillNameBox(m_CharData, true);

                if(m_TalkingDialogBox != m_OptionalDialogBox)
                {
                    m_PopOutBox = true;
                    m_TalkingDialogBox = m_OptionalDialogBox;
                }
            }

            m_TalkingDialogBox.FillTalkWords(dialogStep);

            m_CharAnim.rectTransform.SetAsLastSibling();
            m_CharAnim.gameObject.SetActive(true);

            m_CharAnim.color = Color.white;

            // Three cases. On a first appearance the neutral animation plays and the entrance
            // event fires. A new speaker, or an unchanged animation, talks at once. The same
            // speaker with a new animation fades out for 0.3 s, and the fade-in then calls
            // StartTalk.
            if (m_CharacterInside)
            {
                if(anotherChar || m_LastAnimName == m_SpineAnimName)
                {
                    StartTalk();
                }
                else
                {
                    AnimCharacterFadeOut();
                }
            }
            else
            {
                PlayCharAnimation(true);
                m_AminEnterScene.Invoke();
            }
        }

        public void StartTalk()
        {
            // Scaling up and moving to the front only happen when not already in front, so
            // consecutive lines by one speaker don't restart the 0.1 s scale tween.
            if(!m_FrontTalker)
            {
                m_CharAnim.rectTransform.SetAsLastSibling();
                m_CharAnim.rectTransform.DOScale(m_FrontTalkerScale, 0.1f);
                m_CharAnim.CrossFadeColor(Color.white, 0f, false, true);
            }

            m_CharacterInside = true;
            m_FrontTalker = true;
            PlayCharTalking();
            ShowTalkBox();
        }

        public void AnimCharacterFadeOut()
        {
            // Tweens alpha to 0 over 0.3 s; on completion AminCharacterFadeIn starts talking with
            // the new animation and tweens alpha back to 1 over another 0.3 s.
            DOTween.ToAlpha(() => m_CharAnim.color, x => m_CharAnim.color = x, 0, 0.3f).OnComplete(AminCharacterFadeIn);
        }

        public void AminCharacterFadeIn()
        {
            StartTalk();
            DOTween.ToAlpha(() => m_CharAnim.color, x => m_CharAnim.color = x, 1, 0.3f);
        }

        public void ShowTalkBox()
        {
            SetBoxEnabled(true);
            m_TalkingDialogBox.StartTalk(m_PopOutBox);
        }

        public void WaitAside()
        {
            Debug.LogFormat("Char [{0}] wait", m_CharData.m_CharName);
            m_CharAnim.color = m_ShadowColor;
            m_CharAnim.rectTransform.SetSiblingIndex(m_NormalSiblingIndex);
            m_CharAnim.rectTransform.DOScale(1f, 0.3f);
            m_FrontTalker = false;
            SetBoxEnabled(false);
        }

        /// <summary>
        /// With no normal bubble, only the optional bubble's objects follow enable. Otherwise the
        /// bubble matching the current step follows enable and the other one is hidden. The shared
        /// m_DialogBoxObjects follow enable in every case.
        /// </summary>
        public void SetBoxEnabled(bool enable = true)
        {
            if(null == m_NormalDialogBox)
            {
                m_OptionalDialogBox.SetRelateObjectEnabled(enable);
            }
            else
            {
                if (null != m_DialogStep && m_DialogStep.HasOptions())
                {
                    m_NormalDialogBox.SetRelateObjectEnabled(false);
                    m_OptionalDialogBox.SetRelateObjectEnabled(enable);
                }
                else
                {
                    m_NormalDialogBox.SetRelateObjectEnabled(enable);
                    m_OptionalDialogBox.SetRelateObjectEnabled(false);
                }
            }

            for (int j = 0; j < m_DialogBoxObjects.Length; j++)
            {
                m_DialogBoxObjects[j].SetActive(enable);
            }
        }

        #region 动画逻辑

        void PlayCharTalking()
        {
            PlayCharAnimation();

            // Tells the client event system that this character's speech bubble is on, passing the
            // character id.
            UIPanelManager.PushClientEvent(NetManagertoLua.GameEventID.E_Task_SetConversionBubble, true, m_CharId);
        }

        /// <summary>
        /// Lookup falls back in order: the step's own animation, then the neutral one (skipped when
        /// forceNeutral already chose it), then the neutral name requested with a second true
        /// argument. If none exists, a warning is logged and the current animation keeps playing.
        /// forceNeutral also overwrites m_SpineAnimName, so the next line compares against the
        /// neutral name.
        /// </summary>
        protected void PlayCharAnimation(bool forceNeutral = false)
        {
            if (null == m_DialogStep)
            {
                return;
            }

            if (forceNeutral)
            {
                m_SpineAnimName = m_DialogStep.GetSpineAnimationName(true);
            }

            string animName = m_SpineAnimName;
            Animation anim = m_CharAnim.SkeletonData.FindAnimation(animName);
            if (anim == null && !forceNeutral)
            {
                Debug.LogFormat("anim [{0}] not exist for player {1}", animName, m_CharData.m_NickName);
                anim = m_CharAnim.SkeletonData.FindAnimation(m_DialogStep.GetSpineAnimationName(true));
            }

            if(null == anim)
            {
                anim = m_CharAnim.SkeletonData.FindAnimation(m_DialogStep.GetSpineAnimationName(true, true));
            }

            if (null == anim)
            {
                Debug.LogWarningFormat("anim [{0}] not exist for player {1}", animName, m_CharData.m_NickName);
                return;
            }

            PlayCharAnimation(anim);
        }

        IEnumerator CoPlayCharAnimation(Animation anim)
        {
            // Sets an empty animation with zero mix on track 0 and waits for it to complete before
            // looping the requested animation.
            var track = m_CharAnim.AnimationState.SetEmptyAnimation(0, 0);
            yield return new WaitForSpineAnimationComplete(track);
            m_CharAnim.AnimationState.SetAnimation(0, anim, true);
        }

        void PlayCharAnimation(Animation anim)
        {
            if(null == anim)
            {
                return;
            }

            m_CharAnim.AnimationState.SetAnimation(0, anim, true);
        }

        void StopCharAnimation()
        {
            if (null == m_CharAnim)
            {
                return;
            }

            if(null == m_CharAnim.AnimationState)
            {
                return;
            }

            // Clearing tracks stops any looping animation before ClearCharacterData removes the
            // skeleton asset.
            m_CharAnim.AnimationState.ClearTracks();

            if(null == m_CharAnim.Skeleton)
            {
                return;
            }
        }

        #endregion

        public void ClearCharacterData()
        {
            StopCharAnimation();
            // With the asset dropped, InitCharacterData must assign a new one before this slot can
            // talk again.
            m_CharAnim.skeletonDataAsset = null;

            this.SetBoxEnabled(false);
            this.m_CharAnim.gameObject.SetActive(false);
        }
    }
}
