/*
 * Plays one animation clip (from Resources Anim/<name>) on its object and calls m_CallBack once the clip has ended,
 * then hides the object. SetAnimClip must run before Play.
 */
using UnityEngine;
using UnityEngine.Events;

public class BaseAnimController : MonoBehaviour
{
    public UnityAction m_CallBack = null;

    private Animation m_Anim = null;
    private string m_AnimName = null;

    /// <summary>
    /// Polls every frame. The callback fires in the first frame where IsAnimEnd is true, and that
    /// includes a frame before Play or one where no clip was ever loaded.
    /// </summary>
    void Update()
    {
        if (m_CallBack != null && IsAnimEnd())
        {
            // The callback is cleared before it runs, so it fires once. A callback that it sets
            // itself is kept for a later end.
            UnityAction callBack = m_CallBack;
            m_CallBack = null;
            callBack();
            gameObject.SetActive(false);
        }
    }

    public Animation SetAnimClip(string animClipName)
    {
        // A missing clip returns null before anything changes, so any earlier clip and name stay
        // loaded.
        AnimationClip animClip = Resources.Load<AnimationClip>("Anim/" + animClipName);
        if (animClip == null)
            return null;
        m_Anim = ObjectCommon.GetComponentAddIfNotExist<Animation>(gameObject);
        // Asking for the clip already loaded returns at once. A different name removes the old
        // clip first, so the component holds one clip at a time.
        if (!string.IsNullOrEmpty(m_AnimName))
        {
            if (animClipName.Equals(m_AnimName))
                return m_Anim;
            m_Anim.RemoveClip(m_AnimName);
        }
        m_AnimName = animClipName;
        m_Anim.AddClip(animClip, m_AnimName);
        return m_Anim;
    }

    public void Play()
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);
        if (m_Anim != null)
            m_Anim.Play(m_AnimName);
    }

    public bool IsAnimEnd()
    {
        return m_Anim == null || !m_Anim.IsPlaying(m_AnimName);
    }
}
