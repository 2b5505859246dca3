/*
 * Fades every child Graphic together by multiplying each one's starting alpha by the single public
 * value m_fAlpha, which a clip or caller can change. Start caches the graphics and their starting
 * alphas. Update reapplies alpha only on frames where m_fAlpha differs from the last value
 * applied. Once a callback is set and the clip has stopped, Update runs the callback and
 * deactivates the object. SetAnimClip must run before Play for anything to play; with no clip,
 * IsAnimEnd reports true.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FloatTextAnimController : MonoBehaviour 
{
    public UnityAction m_CallBack = null;

    [SerializeField]
    public float m_fAlpha;
    /// <summary>
    /// Starts at -1 so the first Update applies any other m_fAlpha value to every graphic.
    /// </summary>
    private float m_fCurAlpha = -1f;
    private Graphic[] m_GraphicArray = null;
    private Animation m_Anim = null;
    private string m_AnimName = null;
    private Color m_TmpColor;
    private float[] m_GraphicOriginAlpha;

    void Start()
    {
        m_GraphicArray = gameObject.GetComponentsInChildren<Graphic>();
        if (m_GraphicArray != null && m_GraphicArray.Length > 0)
        {
            m_GraphicOriginAlpha = new float[m_GraphicArray.Length];
            for (int i = 0; i <m_GraphicArray.Length; i++) 
            {
                m_GraphicOriginAlpha[i] = m_GraphicArray[i].color.a;
            }
        }
    }

    void Update()
    {
        // With no Animation, IsAnimEnd is true, so a set callback fires on the next frame and the
        // object hides itself.
        if (m_CallBack != null && IsAnimEnd())
        {
            m_CallBack();
            gameObject.SetActive(false);
            return;
        }

        if (m_fCurAlpha == m_fAlpha)
        {
            return;
        }

        m_fCurAlpha = m_fAlpha;

        if (m_GraphicArray == null)
        {
            return;
        }

        for (int i = 0; i < m_GraphicArray.Length; i++)
        {
            m_TmpColor = m_GraphicArray[i].color;
            // Scales the cached alpha rather than the current one, so fades don't compound; e.g. a
            // starting alpha of 0.8 with m_fAlpha 0.5 gives 0.4.
            m_TmpColor.a = m_fCurAlpha * m_GraphicOriginAlpha[i];
            m_GraphicArray[i].color = m_TmpColor;
        }
    }

    void OnDestroy()
    {
        m_GraphicArray = null;
        m_GraphicOriginAlpha = null;
        m_Anim = null;
        m_AnimName = null;
    }

    public Animation SetAnimClip(string animClipName)
    {
        // Clips come from Resources under Anim/; a missing clip returns null and leaves any
        // current clip in place.
        AnimationClip animClip = Resources.Load<AnimationClip>("Anim/" + animClipName);
        if (animClip == null)
        {
            return null;
        }

        m_Anim = ObjectCommon.GetComponentAddIfNotExist<Animation>(this.gameObject);
        if (m_Anim == null)
        {
            return null;
        }

        // Asking for the current clip name again returns the existing Animation; a different name
        // first removes the old clip.
        if (!string.IsNullOrEmpty(m_AnimName))
        {
            if (animClipName.Equals(m_AnimName))
            {
                return m_Anim;
            }
            m_Anim.RemoveClip(m_AnimName);
        }
       
        // The clip is stored under its asset name minus any "(Clone)" suffix; Play and IsAnimEnd
        // use that same name.
        m_AnimName = animClip.name.Replace("(Clone)", string.Empty);
        m_Anim.AddClip(animClip, m_AnimName);
        return m_Anim;
    }

    public void Play()
    {
        // Activates the object first so Update runs and the clip can play.
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        if (m_Anim != null)
        {
            m_Anim.Play(m_AnimName);
        }
    }

    public bool IsAnimEnd()
    {
        if (m_Anim == null)
        {
            return true;
        }
        return !m_Anim.IsPlaying(m_AnimName);
    }

    public void Stop()
    {
        if (m_Anim != null)
        {
            m_Anim.Stop();
        }
    }
}
