/*
 * Base for Match3 panels. Awake asks UIPanelManager to preload each name in m_PreLoadPanel. Start
 * wires the optional close button to ClosePanel and to a close sound. OnEnable invokes
 * m_AnimOnShow on every activation. Subclasses override these methods and call the base version
 * first, and the default ClosePanel only deactivates the object.
 */
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace IxneLix.Match3
{
	public class UIPanelBase : MonoBehaviour
	{
		/// <summary>
		/// 关闭界面按钮
		/// </summary>
		public Button m_CloseButton;
		/// PRELOAD PANELS
		public string[] m_PreLoadPanel;

		public UnityEvent m_AnimOnShow;

		protected virtual void Awake()
		{
			foreach (var panel in m_PreLoadPanel)
			{
				LogicSingleton<UIPanelManager>.GetInstance().PreLoadUIPanel(panel);
			}
		}

		protected virtual void Start()
		{
			if (null != m_CloseButton)
			{
				// Subscribed in Start, so this happens once per object rather than on each enable.
				m_CloseButton.onClick.AddListener(ClosePanel);
				m_CloseButton.onClick.AddListener(() =>
				{
					PlaySoundEffect("panel_close");
				});
			}
		}

		// DONNOT DO ANY ANIMATION IN Start/OnEnable
		protected virtual void OnEnable()
		{
			if (null != m_AnimOnShow)
			{
				m_AnimOnShow.Invoke();
			}
		}

		public virtual void ClosePanel()
		{
			gameObject.SetActive(false);
		}

		public void OpenPanel(string panelName)
		{
			LogicSingleton<UIPanelManager>.GetInstance().ShowUIPanel(panelName);
		}

		public void PlaySoundEffect(string audioClipName)
		{
			Debug.Log("Play sound >>> " + audioClipName);
			LuaFramework.Util.PlayEffSound(audioClipName);
		}
	}
}
