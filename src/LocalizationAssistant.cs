/*
 * Keeps a table of translated strings for one language, loaded from the game config and looked up
 * by text id. Awake picks the system language when that option is on and a config exists for it,
 * and otherwise the default, then loads it. LearnLanguage switches language later, replacing the
 * table and saving the choice to PlayerPrefs under Language.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;
using LuaFramework;


public class LocalizationAssistant : MonoBehaviourSingle<LocalizationAssistant>
{
    private SystemLanguage m_current_language = SystemLanguage.English;

    public SystemLanguage m_default_language = SystemLanguage.English;

    /// <summary>
    /// 语言是否 需要系统自己管理
    /// </summary>
    private bool m_use_system_language_by_default = true;
    public bool Use_System_Language_By_Default
    {
        get
        {
            return m_use_system_language_by_default;
        }
        set
        {
            m_use_system_language_by_default = value;
        }
    }

    public Dictionary<string, string> phrases = new Dictionary<string, string>();

    public SystemLanguage CurrentLanguage
    {
        get { return m_current_language; }
        set { m_current_language = value; }
    }

    void Awake()
    {
        // For example, with the option on and a system language of French that has no
        // french_language config, the default language is used.
        CurrentLanguage = Use_System_Language_By_Default && IsHave(Application.systemLanguage) ? Application.systemLanguage : m_default_language;

        PlayerPrefs.SetString("Language", CurrentLanguage.ToString());

        LearnLanguage(CurrentLanguage);
    }

    public void Initialize()
    {

    }

    /// <summary>
    /// 加载本地化文件
    /// </summary>
    /// <param name="language"></param>
    public void LearnLanguage(SystemLanguage language)
    {
        CurrentLanguage = language;
        PlayerPrefs.SetString("Language", CurrentLanguage.ToString());
        phrases = Load();
    }

    /// <summary>
    /// 从对应语言的配置中加载原文对应的翻译
    /// </summary>
    /// <returns>key为原文，value为翻译文本</returns>
    public Dictionary<string, string> Load()
    {
        Dictionary<string, string> phrases_shadow = new Dictionary<string, string>();

        GameConfigManager l_gameConfigManager = AppFacade.Instance.gameConfigManager;
        // The config name is the language name with _Language appended, lowercased, so English
        // gives english_language; a missing config yields an empty table.
        PBLocalTextList l_PBLocalTextList = l_gameConfigManager.GetXmlByName<PBLocalTextList>(string.Format("{0}_Language", CurrentLanguage.ToString()).ToLower());
        if(l_PBLocalTextList!=null)
        {
            List<PBLocalText> l_list = l_PBLocalTextList.texts;
            for (int i = 0; i < l_list.Count; i++)
            {
                // Dictionary.Add throws on a repeated text_id, so a duplicate id in the config
                // stops the load.
                phrases_shadow.Add(l_list[i].text_id, l_list[i].text);
            }
        }

        return phrases_shadow;
    }

    public string GetStrById(string p_id)
    {
        if (phrases == null || string.IsNullOrEmpty(p_id))
        {
            return string.Empty;
        }

        string l_value = string.Empty;
        // On a miss TryGetValue sets l_value to null, so an unknown id returns null, while a null
        // or empty id returns an empty string.
        if (phrases.TryGetValue(p_id, out l_value))
        {
        }

        return l_value;
    }

    public bool IsHave(SystemLanguage language)
    {
        GameConfigManager l_gameConfigManager = AppFacade.Instance.gameConfigManager;
        // Loads the whole config only to test whether it exists, using the same name rule as Load.
        PBLocalTextList l_PBLocalTextList = l_gameConfigManager.GetXmlByName<PBLocalTextList>(string.Format("{0}_Language", language.ToString()).ToLower());
        if (l_PBLocalTextList != null)
            return true;
        else
            return false;
    }
}
