/*
 * On every enable, snaps the RectTransform's anchored y to -320 and tweens local y back to 0 with
 * back easing. At the same time it rotates to the euler angles captured in Awake with bounce
 * easing, both over 0.6 seconds.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(RectTransform))]
public class UIOpenEffect : MonoBehaviour
{
	private RectTransform m_RecvTransform;
    Vector3 m_ShowRotation;
	void Awake()
	{
		m_RecvTransform = GetComponent<RectTransform>();
        // Captured once, so later rotation changes do not alter the target angle.
        m_ShowRotation = m_RecvTransform.eulerAngles;
    }

	void Update()
	{

	}

	void OnEnable()
	{
        float timeout = 0.6f;
        Vector2 pos = m_RecvTransform.anchoredPosition;
		// Keeps the current x and replaces only y.
		pos.Set(m_RecvTransform.anchoredPosition.x, -320);
		m_RecvTransform.anchoredPosition = pos;
		m_RecvTransform.DOLocalMoveY(0, timeout).SetEase(Ease.InOutBack).Restart();
        m_RecvTransform.DOLocalRotate(m_ShowRotation, timeout, RotateMode.Fast).SetEase(Ease.OutBounce).Restart();
	}
	
}
