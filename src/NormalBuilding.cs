/*
 * Controls which appearance a map building shows and handles its click, hold and release input.
 * OnLoad first adopts or destroys the Spine children already under the element. Only when none is
 * adopted does it load the current appearance prefab from Resources at Appearance/<element name
 * minus its first underscore part>/<index>; it then plays stop if the player logic reports the
 * building done. Holding the pointer runs a one-second coroutine that drives a Lua-side slider and
 * enters edit mode for buildings with appearances; releasing early stops it. In edit mode the
 * appearance objects are kept as inactive children in appearanceObjDic, SelectAppearance changes
 * which one is active, and ConfirmAppearance keeps only the one the player logic stores.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.EventSystems;
using IxneLix.Base;
using IxneLix.Base.TimeAPI;
using IxneLix.Common.Config;
using System;
using System.Collections;
using IxneLix.Common.Game;
using IxneLix.Common.Utility;
using IxneLix.Match3;
using System.Collections.Generic;
using LuaFramework;

public class NormalBuilding : BuildingBase
{
   private PBBuildingConfig config;
   private PBAppearanceConfig appearConfig;
   private Dictionary<int, SkeletonAnimation> appearanceSpineDic = new Dictionary<int, SkeletonAnimation>();
   /// <summary>
   /// Appearance objects keyed by appearance index. The same number is the prefab file name and the
   /// number parsed from a child's name.
   /// </summary>
   private Dictionary<int,GameObject> appearanceObjDic=new Dictionary<int, GameObject>();
   /// <summary>
   /// Holds the running hold coroutine so that releasing the pointer can stop it.
   /// </summary>
   private IEnumerator holdIEnum;
   private GameObject currentAppearance;

   [SerializeField]
   private int currentAppearanceIndex = 0;

   /// <summary>
   /// The last mouse position relative to the screen centre; Vector2.zero means no position is
   /// recorded yet.
   /// </summary>
   private Vector2 lastPos = Vector2.zero;
   private SkeletonAnimation animation;
   private string _animName;
   private bool isloaded;
   
   /// <summary>
   /// Holds the running flash coroutine so it can be stopped before a new one starts.
   /// </summary>
   private IEnumerator SelectFlash;
   
   public override void OnLoad()
   {
       base.OnLoad();

       isloaded=true;
       // Runs first so existing Spine children are reused; InitAppearance loads a prefab only when
       // none was adopted.
       CheckAppearance();
       if (currentAppearance==null)
       {
            InitAppearance();

       }

       InitBuildingState();
    }

   

/// <summary>
/// Clears the references without destroying the objects, so the next OnLoad rebuilds the
/// dictionaries from the element's children.
/// </summary>
public override void OnUnLoad()
    {
      base.OnUnLoad();
        isloaded=false;
        appearanceObjDic.Clear();
        appearanceSpineDic.Clear();
        animation = null;
        currentAppearance = null;
    }


    private void InitBuildingState()
    {
        var state = IxneLix.Match3.LogicSingleton<IxneLix.Match3.PlayerLogic>.GetInstance().BuildingLogic.GetBuildingState(buildId);
        // Only BS_Done has an effect: it plays stop. BS_New and BS_Building leave the animation
        // unchanged.
        switch(state)
        {
            case EBuildingState.BS_New:
                break;
            case EBuildingState.BS_Done:
                PlayAnim("stop");
                break;
            case EBuildingState.BS_Building:
                break;
        }
    }

    protected override void CallbackOnClick(BaseEventData data)
    {
        base.CallbackOnClick(data);
        // The base check returns only from the base method, so it is repeated here to stop this
        // override.
        if (CameraController.IsLock)
        {
            return;
        }
        // Clicks are ignored until a config exists and while edit mode is on; only BC_Scalable
        // buildings respond.
        if (config == null||enterEdit)
        {
            return;
        }
        switch (config.build_clicktype)
        {
            case EBuildingClickType.BC_Default:
                break;
            case EBuildingClickType.BC_Scalable:
                LuaFramework.Util.PlayEffSound("click_scene_assets");
                AppFacade.Instance.BuildingManager.ScaleBuildings(transform);
                break;
            default:
                break;
        }
 
    }

    public void EnterEdit(bool firstEnter)
    {
        var tag = this.gameObject.tag;
        GameObject[] objs = GameObject.FindGameObjectsWithTag(tag);
        // firstEnter is passed on unchanged; the hold coroutine passes false.
        AppFacade.Instance.BuildingManager.EnterEditorMode(buildId,firstEnter,currentAppearanceIndex);
    }

    /// <summary>
    /// Registered as a camera move callback while the slider is open. Positions are measured from
    /// the screen centre: on a 1920x1080 screen a mouse at (1000, 600) gives (40, 60). The first
    /// call records the position. Any later call with a different position closes the slider, so
    /// the slider follows only while the mouse stays still. A mouse exactly at the centre gives
    /// zero and counts as not yet recorded.
    /// </summary>
    public void SetSliderPos()
    {
        var mousePos = new Vector2(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2);
       if (lastPos==Vector2.zero)
        {
            lastPos = mousePos;

        }

        if (lastPos==mousePos)
        {
            SingletonBase<CsToLuaManager>.GetInstance().SetEditSliderPos(mousePos);
            lastPos = mousePos;
        }
        else
        {
            CloseSlider();
        }
    }

    public void CloseSlider()
    {
       // Resetting lastPos lets the next slider session record a new start position.
       lastPos=Vector2.zero;
        CameraController.UnregisterMoveCallback(SetSliderPos);
        SingletonBase<CsToLuaManager>.GetInstance().CloseSlider();
    }

   
   

    protected override void CallbackOnEndHold(BaseEventData data)
    {
        base.CallbackOnEndHold(data);

        if (enterEdit)
        {
            return;
        }

        // A null holdIEnum means no hold was ever started. The field is not cleared when the
        // coroutine ends, so a later release still calls CloseSlider and StopCoroutine.
        if (holdIEnum != null)
        {
            CloseSlider();
            StopCoroutine(holdIEnum);

        }
    }


    /// <summary>
    /// Adds 0.1 to realTime after each 0.1-second wait, so the loop runs about ten times, roughly
    /// one second; float rounding can add one more step.
    /// </summary>
    IEnumerator BeginToEditMode()
    {
        if (config == null)
        {
            yield break ;
        }
        float realTime = 0;
        while (realTime < 1)
        {

            if (config.has_appearance)
            {
                // The exact float comparison is true on the second step because 0 + 0.1f equals
                // 0.1f, so the slider opens there and the move callback starts tracking.
                if (realTime == 0.1f)
                {
                    SingletonBase<CsToLuaManager>.GetInstance().OpenSlider();
                    CameraController.RegisterMoveCallback(SetSliderPos);
                }
                // The value is realTime / 0.2 truncated: 0.3 gives 1.5, which becomes 1. Over the
                // steps the value runs 0, 0, 1, 1, 2 and so on up to 4.
                SingletonBase<CsToLuaManager>.GetInstance().SetEditSliderValue((int)(realTime / 0.2f));
            }
            realTime += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }


        // Reached only if the pointer was not released; buildings without appearances simply let
        // the timer run out.
        if (config.has_appearance)
        {
            CloseSlider();
            EnterEdit(false);
        }
    }

    protected override void CallbackOnHold(BaseEventData data)
    {
        base.CallbackOnHold(data);

        if (enterEdit||MapManager.InPublicEdit)
        {
            return;
        }

        // A new hold replaces holdIEnum without stopping any earlier coroutine.
        holdIEnum = BeginToEditMode();
        StartCoroutine(holdIEnum);

    }

    
    public void SetBuildingConfig(PBBuildingConfig conf)
    {
        config = conf;
    }


    /// <summary>
    /// Maps the stored appearance id to an index. When loaded, it destroys every appearance object
    /// except that index and activates the one at that index. The loop stops at the first index
    /// missing from appearanceObjDic, so higher indices are left as they are. When loaded it needs
    /// appearConfig to be set. When not loaded, it only records the index for the next load.
    /// </summary>
    public void ConfirmAppearance()
    {
        var appearanceId = IxneLix.Match3.LogicSingleton<IxneLix.Match3.PlayerLogic>.GetInstance().BuildingLogic.GetBuildingAppearenceId(config.id);
        var realistIndex = AppFacade.Instance.BuildingManager.GetAppearanceIndexById(config.appearance_config_id, appearanceId);
        if (isloaded)
        {
            for (int i = 0; i < appearConfig.appearances.Count; i++)
            {
                if (appearanceObjDic.ContainsKey(i) == false)
                {
                 return;
                }
            if (realistIndex != i)
            {
                    Destroy(appearanceObjDic[i]);
                    appearanceObjDic.Remove(i);
            }
            else
            {
                    appearanceObjDic[i].SetActive(true);
                    currentAppearanceIndex = realistIndex;
                    currentAppearance = appearanceObjDic[i];
            }

        }
        }
        else
        {
            currentAppearanceIndex = realistIndex;
        }


    }

    /// <summary>
    /// Removes the first underscore-separated part of the element name plus its underscore: for
    /// element "map_house_1", "map_house_1" becomes "house_1". Replace removes every occurrence,
    /// and a name with no underscore comes back unchanged.
    /// </summary>
    private string GetElementName(string name)
    {
        return name.Replace(element.name.Split('_')[0] + '_',string.Empty);
    }

    /// <summary>
    /// Parses a child name such as "2(Clone)" to 2. On failure TryParse writes 0 to result, so a
    /// non-numeric name gives 0, not int.MaxValue.
    /// </summary>
    private int GetSpineName(string name)
    {
        int result = int.MaxValue;
        int.TryParse(name.Replace("(Clone)", string.Empty), out result);
        return result;
    }

    /// <summary>
    /// Sorts the element's existing Spine children by their parsed index. With appearances, the
    /// current index is activated and becomes currentAppearance. Other indices are destroyed
    /// outside edit mode and kept inactive in edit mode. A second child with an index already in
    /// the dictionary is destroyed. Without appearances only the current index survives. Children
    /// without a SkeletonAnimation are left alone.
    /// </summary>
    private void CheckAppearance()
    {
       
        if (element == null || element.transform.childCount == 0)
        {
            return;
        }
        if (config == null)
        {
            // Loads the config by buildId when SetBuildingConfig has not supplied one.
            config = AppFacade.Instance.gameConfigManager.GetISheetById<PBBuildingConfig>(buildId);
        }
        if (config == null)
        {
            return;
        }
        int childCount = element.transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
                GameObject childObj = element.transform.GetChild(i).gameObject;
                // Unity's bool conversion makes a missing component compare equal to false.
                if (childObj.GetComponent<SkeletonAnimation>() == false)
                {
                    continue;
                }
                int key = GetSpineName(childObj.name);
                if (config.has_appearance == true)
                {
                    if (key != currentAppearanceIndex)
                    {
                        if (enterEdit == false)
                        {
                            Destroy(childObj);

                        }
                        else
                        {
                            if (appearanceObjDic.ContainsKey(key))
                            {
                                Destroy(childObj);
                            }
                            else
                            {
                                childObj.SetActive(false);
                                appearanceObjDic.Add(key, childObj);
                            }
                        }
                        continue;
                    }
                    else
                    {
                        if (appearanceObjDic.ContainsKey(key))
                        {
                            Destroy(childObj);
                            continue;
                        }
                        childObj.SetActive(true);
                        appearanceObjDic.Add(key, childObj);
                        currentAppearance = childObj;
                    }
                }
                else
                {
                    if (key == currentAppearanceIndex)
                    {
                        childObj.SetActive(true);
                        currentAppearance = childObj;
                        continue;
                    }
                    else
                    {
                        Destroy(childObj);
                        continue;
                    }
                }
            

        }

        if (config.has_appearance == true)
        {
            if (appearConfig == null)
            {
                appearConfig = AppFacade.Instance.gameConfigManager.GetISheetById<PBAppearanceConfig>(config.appearance_config_id);
            }

            if (appearConfig!=null)
            {
                // Loads missing appearances when one was adopted and the dictionary holds fewer
                // objects than configured. This also runs outside edit mode, where only the
                // current child is kept: for example 1 kept out of 4 configured.
                if (currentAppearance != null && appearanceObjDic.Count != appearConfig.appearances.Count)
                {
                    LoadAllAppearances();
                }
            }
         

        }
    }

    /// <summary>
    /// Called when no existing child was adopted. It removes the element's own renderer and
    /// instantiates the current appearance prefab as a child of the element.
    /// </summary>
    public void InitAppearance()
    {

        if (config == null || element == null)
        {
            return;
        }

        if (config.has_appearance == true)
        {
            var currentAppearanceId = IxneLix.Match3.LogicSingleton<IxneLix.Match3.PlayerLogic>.GetInstance().BuildingLogic.GetBuildingAppearenceId(config.id);
            if (appearConfig == null)
            {
                appearConfig = AppFacade.Instance.gameConfigManager.GetISheetById<PBAppearanceConfig>(config.appearance_config_id);
            }
            if (appearConfig!=null)
            {
                int currentIndex = AppFacade.Instance.BuildingManager.GetAppearanceIndexById(config.appearance_config_id, currentAppearanceId);
                // For element "map_house_1" and index 2 this loads Appearance/house_1/2.
                string prefabPath = "Appearance/" + GetElementName(element.name) + "/" + currentIndex.ToString();

                var prefab = Resources.Load<GameObject>(prefabPath);
                // If the prefab is missing nothing changes and currentAppearance stays null.
                if (prefab != null)
                {
                    Destroy(element.renderer);
                    var clone = InstaniatePrefab(prefab, element.transform);

                    appearanceObjDic.Add(currentIndex, clone);
                    currentAppearanceIndex = currentIndex;
                    currentAppearance = clone;
                    if (MapManager.InPublicEdit == true)
                    {
                        SetDefaultState();

                    }
                    // In edit mode the other appearances are also created, inactive.
                    if (enterEdit == true)
                    {
                        LoadAllAppearances();
                    }
                }
            }
        }
        else
        {
            // Uses the same prefix removal as GetElementName. Buildings without appearances always
            // use prefab 0, which is not added to appearanceObjDic.
            var realName = element.name.Replace(element.name.Split('_')[0] + '_', string.Empty);
            var prefabPath = "Appearance/" + realName + "/0";
            var prefab = Resources.Load<GameObject>(prefabPath);
            if (prefab != null)
            {
                Destroy(element.renderer);
                currentAppearance = InstaniatePrefab(prefab, element.transform);
                if (MapManager.InPublicEdit == true)
                {
                    SetDefaultState();

                }
            }

        }

    }

    /// <summary>
    /// Fills each index from 0 to count-1 that is missing from appearanceObjDic with an inactive
    /// instance. An index whose prefab is missing stays absent. Requires appearConfig and element.
    /// </summary>
    public void LoadAllAppearances()
    {
        for (int i = 0; i < appearConfig.appearances.Count; i++)
        {
            if (appearanceObjDic.ContainsKey(i))
            {
                continue;
            }
            string prefabPath = "Appearance/" + GetElementName(element.name) + "/" + i.ToString();

            var prefab = Resources.Load<GameObject>(prefabPath);
            if (prefab != null)
            {
                GameObject child = GameObject.Instantiate(prefab, element.transform);
                child.SetActive(false);
                appearanceObjDic.Add(i, child);
            }
        }
    }

    private GameObject InstaniatePrefab(GameObject prefab, Transform parent)
    {
        GameObject child = GameObject.Instantiate(prefab, parent);
        return child;
    }

    public void SelectAppearance(int index)
    {
        if (index == currentAppearanceIndex)
        {
            return;
        }
        // The index is recorded before the checks, so a later load shows it even if it cannot be
        // switched now.
        currentAppearanceIndex = index;
        // Treating the count as a bound works only when the keys run from 0 to count-1 with no
        // gaps.
        if (index >= appearanceObjDic.Count || appearanceObjDic.Count == 0)
        {
            return;
        }
        if (isloaded == false)
        {
            return;
        }

        // Requires currentAppearance to be non-null once loaded.
        currentAppearance.SetActive(false);

        currentAppearance = appearanceObjDic[currentAppearanceIndex];
        currentAppearance.SetActive(true);
        SetDefaultState();
        SpineFlash();
    }

    public void StartTimer(int startTime, int needTime)
    {
        // now and startTime must use the same unit: now 1000 and startTime 940 give a pastTime of
        // 60, which is sent with needTime to the Lua timer panel.
        var now = TimeHelper.ConvertTimeToTimestamp(System.DateTime.Now);
        int pastTime = (int)now - startTime;
        
        SingletonBase<CsToLuaManager>.GetInstance().OpenTimerPanel(buildId, needTime, pastTime);
        // The panel follows the building on every camera move until FinishConstruct unregisters
        // the callback.
        CameraController.RegisterMoveCallback(ControlTimerUI);

    }

    void ControlTimerUI()
    {
        // Uses the same centre-relative screen position as SetSliderPos.
        var pos = CameraController.camera.WorldToScreenPoint(transform.position);
        SingletonBase<CsToLuaManager>.GetInstance().SetTimerPanelPos(buildId,pos- (new Vector3(Screen.width / 2,
             Screen.height / 2, 0)));
    }

    public void FinishConstruct()
    {
        // Only removes the camera callback; nothing here closes the timer panel.
        CameraController.UnregisterMoveCallback(ControlTimerUI);
    }

    SkeletonAnimation GetAnimation()
    {
        SkeletonAnimation result=null;
        // Returns null when no entry exists for the current index.
        appearanceSpineDic.TryGetValue(currentAppearanceIndex, out result);
        return result;
    }

    /// <summary>
    /// Restarts the flash on the material of the current appearance's SkeletonAnimation. Does
    /// nothing without an appearance, a Spine component or a material.
    /// </summary>
    public void SpineFlash()
    {
        if (currentAppearance==null)
        {
            return;
        }
        Material material=null;
        animation = currentAppearance.GetComponent<SkeletonAnimation>(); 
        if (animation != null)
        {
            material = animation.GetComponent<Renderer>().material;
        }
        if (material!=null)
        {
            if (SelectFlash != null)
            {
                StopCoroutine(SelectFlash);
            }
            SelectFlash = Flash(material);
            StartCoroutine(SelectFlash);
        }
    }
    /// <summary>
    /// Moves the _FillPhase shader value up and down between 0 and about 0.3 at a third of a unit
    /// per second, so one direction takes about 0.9 seconds. It runs only while enterEdit is true,
    /// then resets the value to 0.
    /// </summary>
    IEnumerator Flash(Material spine)
    {
        float value = 0;
        bool forward = true;
        while(enterEdit)
        {
            if (forward)
            {
                value += Time.deltaTime/3;
                if (value >= 0.3f)
                {
                    forward = false;
                }
                spine.SetFloat("_FillPhase", value);
            }
            else
            {
                value -= Time.deltaTime/3;
                if (value <= 0)
                {
                    forward = true;
                }
                spine.SetFloat("_FillPhase", value);

            }
            yield return null;
        }
        spine.SetFloat("_FillPhase", 0);

    }

    public void PlayAppearAnim(Action callback=null)
    {

        // These five buildId values also play a construction sound.
        if (buildId == 501000063 || buildId == 501000064 || buildId == 501000065 || buildId == 501000066 || buildId == 501000004)
        {
            LuaFramework.Util.PlayEffSound("construction_process");
        }

        var str = "Effect/effect_" + GetElementName(element.name);

        var prefab = Resources.Load<GameObject>(str);
        // SetDefaultState is added to the callback only when the effect prefab
        // Effect/effect_<stripped name> exists, so stop then follows appear.
        if (prefab != null)
        {
            var clone = Instantiate<GameObject>(prefab, transform);
            if (callback == null)
            {
                callback = ()=> { SetDefaultState(); };
            }
            else
            {
                callback += () => { SetDefaultState(); };
            }
        }

        // appear plays whether or not the effect was found.
        PlayAnim("appear", callback);
    }

    /// <summary>
    /// Plays the clip once on track 0 of the current appearance's SkeletonAnimation. Without a
    /// Spine component, the name is stored in _animName and the callback runs at once.
    /// </summary>
    public void PlayAnim(string anim, Action handleAnimFinished=null)
    {
        if (currentAppearance != null)
        {
            // When currentAppearance is null, animation keeps its previous value.
            animation = currentAppearance.GetComponent<SkeletonAnimation>();
        }

        if (animation != null)
        {
            animation.gameObject.SetActive(true);

            animation.AnimationName = anim;
            animation.state.SetAnimation(0, anim, false);
			
            if (handleAnimFinished != null)
            {
                Spine.AnimationState.TrackEntryDelegate fn = delegate (Spine.TrackEntry t)
                {
                    handleAnimFinished();
                };

                // fn captures the parameter variable, so it sees this appended step: after the
                // first completion the handler runs and then removes itself from Complete.
                handleAnimFinished += () => { this.animation.state.Complete -= fn; };

                animation.state.Complete += fn;
            }

        }
        else
        {
            _animName = anim;

            if(handleAnimFinished !=null)
            {
                handleAnimFinished();
            }
        }
    }

    public void SetDefaultState()
    {
        PlayAnim("stop");


    }


}
