/*
 * Holds shared session state, keeping the current level in both LevelData and PBLevelSetting form.
 * SetLevelData(LevelData) keeps the two forms in step by converting through ChangeDataToBP, while
 * the PBLevelSetting overload replaces only the setting. SaveFile writes a setting as XML into a
 * test folder under streaming assets. The front-booster list records boosters chosen before a
 * level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IxneLix.Common.Config;
using MatchGame.MatchEditor;
using System.IO;
using System.Xml.Serialization;
using IxneLix.Common.Game;

public class GlobalProfileData : SingletonBase<GlobalProfileData>
{
    public int CurLevelIndex;
    private PBLevelSetting m_CurData;
    public LevelData LevelData;
    public bool[] UseBoosters;
    public PBMatch3Replay ReplayData;
    public enum PlayState
    {
        E_Editor = 1,
        E_Game = 2
    };

    /// <summary>
    /// Defaults to E_Game, so play mode applies until something sets GameState.
    /// </summary>
    private PlayState m_gamestate = PlayState.E_Game;

    public PlayState GameState
    {
        get
        {
            return m_gamestate;
        }
        set
        {
            m_gamestate = value;
        }
    }

    public List<PBBoostersProduct> BoostersProducts = new List<PBBoostersProduct>();

    public void SetLevelData(PBLevelSetting p_ldata)
    {
        // LevelData is left as it was, so after this call GetData may not match LevelData.
        m_CurData = p_ldata;
    }

    public void SetLevelData(LevelData p_ldata)
    {
        LevelData = p_ldata;
        m_CurData = ChangeDataToBP(p_ldata);
    }

    public PBLevelSetting ChangeDataToBP(LevelData p_data)
    {
        var t_setting = p_data.SaveToPB(p_data.LevelId);
        return t_setting;
    }

    public PBLevelSetting LoadData(string name)
    {
        return null;
    }

    public void SaveFile(PBLevelSetting p_pb, string p_name)
    {
        // The folder is made first because FileMode.Create creates the file, overwriting any old
        // one, but does not create missing directories.
        var t_dicpath = string.Format("{0}{1}", Application.streamingAssetsPath, "/test");
        if (!Directory.Exists(t_dicpath))
        {
            Directory.CreateDirectory(t_dicpath);
        }

        var t_path = string.Format("{0}{1}{2}", Application.streamingAssetsPath, "/test/", p_name);
        /*为了可读性*/
        var t_xmlSerializer = new XmlSerializer(p_pb.GetType());
        var t_fileStream = new FileStream(t_path, FileMode.Create);
        var t_streamWriter = new StreamWriter(t_fileStream, System.Text.Encoding.UTF8);
        var t_xmlSerializerNamespaces = new XmlSerializerNamespaces();
        // Mapping an empty prefix to an empty namespace stops the serializer adding the default
        // xsi and xsd declarations to the root element.
        t_xmlSerializerNamespaces.Add(string.Empty, string.Empty);
        t_xmlSerializer.Serialize(t_streamWriter, p_pb, t_xmlSerializerNamespaces);
        t_streamWriter.Close();
        t_fileStream.Close();
    }

    public PBLevelSetting GetData()
    {
        return m_CurData;
    }

    public void ClearData()
    {
        // CurLevelIndex, the stored setting and UseBoosters are not reset here.
        EditorLevelDataMgr.GetInstance().CurrentLevel = new LevelData();
        _useFrontBoosters.Clear();
    }

    private List<eBoosterType> _useFrontBoosters = new List<eBoosterType>(); // 局外道具使用记录

    // 获取局外道具记录
    public List<eBoosterType> GetUseFrontBoosters()
    {
        return _useFrontBoosters;
    }
    // 添加局外道具记录
    public void AddUseFrontBooster(eBoosterType booster)
    {
        // Repeated adds of the same type are ignored, so each booster appears at most once.
        if (!_useFrontBoosters.Contains(booster))
        {
            _useFrontBoosters.Add(booster);
        }
    }
    // 移除局外道具记录
    public void RemoveUseFrontBooster(eBoosterType booster)
    {
        _useFrontBoosters.Remove(booster);
    }
    // 清空局外道具记录
    public void ClearUseFrontBoosters()
    {
        _useFrontBoosters.Clear();
    }
}
