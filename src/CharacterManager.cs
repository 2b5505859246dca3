/*
 * Keeps live character instances keyed by id, together with per-character graph nodes loaded from
 * the "Character Graph" resource in Start. Characters are created on demand from a node's prefab,
 * get the node's AI config when registered, and are placed at login by InitCharacters. Awake hooks
 * bubble, dialog-animation and enter-game events to this class. RegisterCharacter and
 * GetCharacterNode read the node table, so Start must have run before them.
 */
using IxneLix.Common.Config;
using IxneLix.Match3;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using System.Collections.Generic;
using TaskLogic;
using UnityEngine;
using System.Linq;

public class CharacterManager : Manager {

  /// <summary>
  /// 存储角色类
  /// </summary>
  Dictionary<int, TaskLogic.CharacterNode> characterNodeDic;
  /// <summary>
  /// Exists from construction; the node table above stays null until Start, so node lookups before
  /// then throw.
  /// </summary>
  Dictionary<int, CharacterBase> characterDic;

  public bool CharacterMove {
    get;
    set;
  }

  private CharacterBase currentBubbleCharacter;
  public CharacterBase CurrentBubbleCharacter
  {

    get
    {
      return currentBubbleCharacter;
    }

    set
    {
      currentBubbleCharacter = value;
    }
  }
  #region 接口实现
  public CharacterManager() {
    characterDic = new Dictionary<int, CharacterBase>();
  }

  public void Awake() {
    //显示角色气泡
    ClientEventManager.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Task_SetConversionBubble, ShowImageBubble);
    //关闭角色气泡
    ClientEventManager.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Task_FinishConversation, CloseImageBubble);
    //角色播放动画
    ClientEventManager.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Task_DialogAnim, CharacterConversationAnim);
    //刷新角色列表
    ClientEventManager.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Map_EnterGame, (ClientEvent a) => { InitCharacters(); });
  }

  public void Start()
  {
    //初始化配置角色表、角色节点表
    characterNodeDic = new Dictionary<int, CharacterNode>();
    CharacterGraph graph = Resources.Load<CharacterGraph>("Character Graph");
    foreach (CharacterNode node in graph.nodes)
    {
      // Add throws if two graph nodes share an m_TmpCharId.
      characterNodeDic.Add(node.m_TmpCharId, node);
    }
  }

  #endregion
  #region 角色数据
  public void RegisterCharacter(int id, CharacterBase character) {
    // An existing entry is replaced without destroying its old object.
    if (characterDic.ContainsKey(id)) {
      characterDic[id] = character;
    }
    else {
      characterDic.Add(id, character);
    }
    if (characterNodeDic.ContainsKey(id)) {
      character.RegisterAIConfig(characterNodeDic[id]);
    }
  }

  public Vector3 GetCharacterPos(int id) {
    if (characterDic.ContainsKey(id)) {
      return characterDic[id].transform.position;
    }
    else {
      // positiveInfinity marks an unknown id, since Vector3 cannot be null.
      return Vector3.positiveInfinity;
    }
  }

  public CharacterBase GetCharacter(int id) {
    if (characterDic.ContainsKey(id)) {
      return characterDic[id];
    }
    else {
      return null;
    }
  }

  public PBCharacter GetCharacterData(int id) {
    var character = AppFacade.Instance.gameConfigManager.GetISheetById<PBCharacter>(id);
    return character;
  }

  public CharacterNode GetCharacterNode(int id) {
    if (characterNodeDic.ContainsKey(id)) {
      return characterNodeDic[id];
    }
    else {
      return null;
    }
  }
  #endregion
  #region 实例角色
  /// <summary>
  /// Returns the registered instance when there is one. Otherwise it creates one only when both a
  /// config row and a node prefab exist, and returns null in every other case.
  /// </summary>
  public CharacterBase GetOrNewCharacter(int id) {
    var noHeroCharacterBase = this.CharacterManager.GetCharacter(id);
    if (noHeroCharacterBase == null) {
      var character = GetCharacterData(id);
      if (character != null) {
        var characterNode = GetCharacterNode(id);
        var characterPrefabObj = characterNode != null ? characterNode.m_CharPrefeb : null;
        if (characterPrefabObj != null) {
          var prefabCharacterObj = GameObject.Instantiate(characterPrefabObj);
          // The prefab's own Character component is used when present; otherwise one is added.
          Character characterInstance = prefabCharacterObj.GetComponent<Character>();
          noHeroCharacterBase = characterInstance;
          if (!characterInstance) {
            noHeroCharacterBase = prefabCharacterObj.AddComponent<Character>();
          }
          noHeroCharacterBase.Id = id;
          RegisterCharacter(id, noHeroCharacterBase);
        }
      }
    }
    return noHeroCharacterBase;
  }

  public void RemoveCharacter(int id) {
    CharacterBase character;
    // An unknown id does nothing; a known one has its bubble closed before its object is destroyed
    // and its entry removed.
    if (characterDic.TryGetValue(id, out character)) {
      if (character.IsBubble) {
        character.CloseBubble();
      }
      Object.Destroy(character.gameObject);
      characterDic.Remove(id);
    }
  }

  public void ShowImageBubble(ClientEvent evt) //显示对话气泡
  {
    int id = evt.GetParameter<int>(0);
    var characterBase = GetCharacter(id);
    // For an unknown id the previous bubble stays open. Otherwise at most one character shows a
    // bubble at a time.
    if (characterBase == null) { return; }
    if (currentBubbleCharacter != null)
    {
      currentBubbleCharacter.CloseBubble();
    }
    currentBubbleCharacter = characterBase;
    currentBubbleCharacter.ShowBubble(1, string.Empty, string.Empty, true);
  }

  public void CloseImageBubble(ClientEvent evt)
  {
    //关上一个气泡
    if (currentBubbleCharacter != null)
    {
      currentBubbleCharacter.CloseBubble();
    }
  }

  /// <summary>
  /// 播放有趣对话
  /// </summary>
  public void CharacterConversationAnim(ClientEvent evt)
  {
    PBDialogStep eventConfig = evt.GetParameter<IxneLix.Common.Config.PBDialogStep>(0);
    // A zero waypoint or turn point means no move or turn.
    if (eventConfig.m_AnimChar != null)
    {
      CharacterBase mCharacter = GetCharacter(eventConfig.m_AnimChar.m_TmpCharId);
      if (mCharacter == null)
      {
        return;
      }
      if (!string.IsNullOrEmpty(eventConfig.m_AnimName))
      {
        mCharacter.PlayAnim(eventConfig.m_AnimName, null);
      }
      if (eventConfig.m_MoveWayPoint != 0)
      {
        mCharacter.Move(eventConfig.m_MoveWayPoint, true);
      }
      if (eventConfig.m_TurnAroundPoint != 0)
      {
          mCharacter.Turn(eventConfig.m_TurnAroundPoint, false);
      }
    }
  }
  #endregion

  #region 初始化
  public void ShowAllCharacters(bool state)
  {
    // The loop works on a copy because RemoveCharacter changes the dictionary while the loop runs.
    var characterList = characterDic.Values.ToList();
    if (!state)
    {
      for (int i = 0; i < characterList.Count; i++)
      {
        var character = characterList[i];
        // Hiding removes characters the player no longer owns and only deactivates the rest.
        if (!LogicSingleton<PlayerLogic>.GetInstance().CharacterLogic.HasCharacterData(character.Id))
        {
          RemoveCharacter(character.Id);
          continue;
        }
        character.gameObject.SetActive(false);
      }
    }
    else
    {
      foreach (var character in characterList)
      {
        // Only characters that were hidden get a new random position when shown again.
        if (!character.gameObject.activeSelf)
        {
          character.gameObject.SetActive(true);
          character.SetRandomPos();
        }
      }
    }
  }
  /// <summary>
  /// 初始化角色
  /// </summary>
  public void InitCharacters() {
    var model = LogicSingleton<PlayerLogic>.GetInstance().PlayerData;
    var characterData = model.character_datas;
    // The login config row is read by a fixed id; it gives the camera point and the weighted
    // character groups.
    var initConfig = AppFacade.Instance.gameConfigManager.GetISheetById<IxneLix.Common.Config.PBLoginInitConfig>(990000001);
    var camPoint = MonoBehaviourSingle<NavigationPointManager>.instance.GetNavPoint(initConfig.cameraPointId);
    // move=false keeps Update firing move callbacks during this pan.
    MonoBehaviourSingle<CameraController>.instance.MoveToPos(camPoint.position,false);
    MonoBehaviourSingle<CameraController>.instance.AutoScale();
    var characterConfig = GetLoginCharacter(initConfig.characters);
    var rate = Random.Range(0, 100);
    // Rolls 0–99 against greet_rate, so a greet_rate of 30 greets on 30 rolls out of 100.
    bool isGreet = characterConfig != null && rate < characterConfig.greet_rate;
    int randomIndex = characterConfig == null ? 0 : Random.Range(0, characterConfig.characterId.Count);
    for (int i = 0; characterConfig != null && i < characterConfig.characterId.Count; i++)
    {
      var id = characterConfig.characterId[i];
      // Characters the player does not own are skipped; if the randomly chosen greeter is one of
      // them, no bubble greeting happens.
      if (characterData.Find(a => a.character_id == id) == null) continue;
      var character = InitCharacter(id);
      // characterPointId is indexed in parallel with characterId and must be at least as long.
      var point = MonoBehaviourSingle<NavigationPointManager>.GetInstance().GetNavPoint(characterConfig.characterPointId[i]);
      character.SetPosition(point.position);
      character.Turn(character.transform.position + Vector3.down, false);
      if (isGreet)
      {
        character.PlayAnim("Hello", null);
        if (i == randomIndex)
        {
          currentBubbleCharacter = character;
          character.Greet();
        }
      }
    }
    // Owned characters outside the chosen group are created afterwards; those already placed above
    // are skipped.
    foreach (var d in characterData)
    {
      //如果已创建角色包含了已有角色，则跳过此角色的创建
      if (characterDic.ContainsKey(d.character_id))
        continue;
      var character = InitCharacter(d.character_id);
      // The integer overload of Random.Range excludes the upper bound, so each component is −1, 0
      // or 1.
      var p = new Vector3(Random.Range(-1, 2), Random.Range(-1, 2));
      character.Turn(character.transform.position + p, false);
    }
  }
  /// <summary>
  /// 实例角色并设置角色初始位置
  /// </summary>
  public CharacterBase InitCharacter(int id)
  {
    // Expects an id that has both a config row and a node prefab; otherwise GetOrNewCharacter
    // returns null.
    var character = GetOrNewCharacter(id);
    character.SetRandomPos();
    return character;
  }
  /// <summary>
  /// 根据角色出现概率排序获取角色配置
  /// </summary>
  /// <returns></returns>
  public IxneLix.Common.Config.PBLoginCharacter GetLoginCharacter(List<IxneLix.Common.Config.PBLoginCharacter> characters)
  {
    // A weighted pick: the roll is compared with each display_rate and reduced by it. Example with
    // rates 50, 30, 20 and a roll of 65: 65 is not below 50, so it becomes 15, which is below 30,
    // and the second entry is chosen. Rolls beyond the sum of the rates return null.
    var randomIndex = Random.Range(0, 100);
    foreach (var c in characters)
    {
      if (randomIndex < c.display_rate)
      {
        return c;
      }
      randomIndex -= c.display_rate;
    }
    return null;
  }

  public void Clear() {
    if (characterDic != null) {
      // The values are copied first because RemoveCharacter removes entries during the loop.
      CharacterBase[] chars = characterDic.Values.ToArray();
      for (int i = 0; i < chars.Length; i++) {
        RemoveCharacter(chars[i].Id);
      }
      characterDic.Clear();
    }
  }
  #endregion
}
