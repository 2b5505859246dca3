/*
 * Manages the collection goals of the level being edited, each goal being a chip id with a target
 * number and a weight stored in EditorLevelDataMgr's current level. Init subscribes to level
 * reflection and registers handlers for two client events, and Clear removes the same handlers.
 * _current_collection is the goal chosen through SelectCollection, and ModifCollection and
 * RemoveCollection act on it. For auto-target chips, the number comes from EventCount's chip
 * count, and when EventCount contains the chip the goal may grow but not shrink. Every change
 * raises an event so listeners can redraw the goal list.
 */
using IxneLix.Common.Config;
using IxneLix.Common.Utility;
using IxneLix.Common.ClientEvents;
using System;
using System.Collections.Generic;

namespace MatchGame.MatchEditor
{
    public class LevelTargetDataManager : SingletonBase<LevelTargetDataManager>
    {
        /// <summary>
        /// Selected goal; null after RemoveCollection or ClearCurrentSelectCollection.
        /// </summary>
        public PBCollection _current_collection;
        #region delage
        public delegate void OnCollectionAddDelegate(PBCollection collection);
        public delegate void OnCollectionRemoveDelegate(PBCollection collection);
        public delegate void OnCollectionChangedDelegate(PBCollection old, PBCollection collection);
        public delegate void ChangeCollectNumber(PBCollection chip);
        public delegate void OnCollectionReflect(List<PBCollection> collections);
        #endregion
        #region event
        public event OnCollectionAddDelegate OnCollectionADD;
        public event OnCollectionRemoveDelegate OnCollectionRemove;
        public event OnCollectionChangedDelegate OnCollectionChnged;
        public event ChangeCollectNumber OnCollectNmChange;
        public event OnCollectionReflect OnCollectReflection;
        #endregion
        /// <summary>
        /// AddCollection refuses new goals once CollectionsCount reaches this limit.
        /// </summary>
        int _maxCollectionNum = 10;
        /// <summary>
        /// Must be paired with Clear; calling it twice registers each handler twice.
        /// </summary>
        public void Init()
        {
            EditorLevelDataMgr.GetInstance().OnReflectionTarget += ReflectCollectDate;
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Editor_UpdateTarget,AutoTargetSet);
            MonoBehaviourSingle<ClientEventManager>.GetInstance().RegisterEvent((int)NetManagertoLua.GameEventID.E_Editor_UpdateTarget_Temp, AutoTargetSet_Temp);
        }

        public void Clear()
        {
            EditorLevelDataMgr.GetInstance().OnReflectionTarget -= ReflectCollectDate;
            MonoBehaviourSingle<ClientEventManager>.GetInstance().UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Editor_UpdateTarget, AutoTargetSet);
            MonoBehaviourSingle<ClientEventManager>.GetInstance().UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Editor_UpdateTarget_Temp, AutoTargetSet_Temp);
        }

        /// <summary>
        /// Parameter 0 says whether the goal is new and parameter 1 is the goal. Only events are
        /// raised and the goal list is not touched. Since number is unsigned, the removal branch is
        /// taken only for 0.
        /// </summary>
        private void AutoTargetSet_Temp(ClientEvent eve)
        {
          bool temp= eve.GetParameter<bool>(0);
            PBCollection collection = eve.GetParameter<PBCollection>(1);
            if (temp)
            {
                OnCollectionADD(collection);
            }
            else
            {
                if (collection.number <= 0)
                {
                    OnCollectionRemove(collection);
                }
                else
                {
                    OnCollectNmChange(collection);
                }
            }
        }
        /// <summary>
        /// Parameter 0 is a chip id and parameter 1 its counted number; the matching goal, if any,
        /// is found by chip id.
        /// </summary>
        private void AutoTargetSet(ClientEvent eve)
        {
            PBCollection target = null;
            uint chip_id = eve.GetParameter<uint>(0);
            int number= eve.GetParameter<int>(1);
            foreach (var item in EditorLevelDataMgr.GetInstance().ListCollections)
            {
                if (item.chip_id ==chip_id)
                {
                    target = item;
                    break;
                }
            }
            bool inautoturget = EventCount.GetInstance().ContainsCollect(chip_id);
            if (target != null)
            {
                // An auto-counted goal may only grow, e.g. stored 5 and count 3 stays 5, while
                // count 8 sets 8.
                if (inautoturget)
                {
                    if (target.number < number)
                    {
                        target.number = (uint)number;
                        ModifCollectNumber(target.chip_id, target.number);
                    }
                  
                }
                else
                {
                    // Otherwise the goal follows the count exactly, and a count of 0 or less
                    // removes it.
                    if (number <= 0)
                    {
                        EditorLevelDataMgr.GetInstance().ListCollections.Remove(target);
                        OnCollectionRemove(target);
                        return;
                    }
                    target.number = (uint)number;
                    ModifCollectNumber(target.chip_id, target.number);

                }
               
            }
            else
            {
                // A goal is only created for a positive count, and AddCollection can still reject
                // it.
                if (number > 0)
                {

                    target = new PBCollection();
                    target.chip_id = chip_id;
                    target.number = (uint)number;
                    AddCollection(target);
                }
            }
           
        }
        /// <summary>
        /// Sets the number on every goal with this chip id and raises a change event for each one.
        /// </summary>
        private void ModifCollectNumber(uint chip_id,uint number)
        {
            foreach (var item in EditorLevelDataMgr.GetInstance().ListCollections)
            {
                if (item.chip_id ==chip_id)
                {
                    item.number = number;
                    OnCollectNmChange(item);
                }
            }
        }
        /// <summary>
        /// Returns false without changes if another goal already uses chip_id. For auto-target
        /// chips the number argument is ignored: with a count of 6 and EventCount containing the
        /// chip, a stored 4 becomes 6 and a stored 9 stays 9; if it isn't contained, the number
        /// becomes 6.
        /// </summary>
        public bool ModifCollection(uint chip_id, uint number,uint weight)
        {
            foreach (var item in EditorLevelDataMgr.GetInstance().CurrentLevel.level_goal.collections)
            {
                // Skipping the selected goal lets it keep its own chip id.
                if (item.chip_id == chip_id&&item!=_current_collection)
                {
                    return false;
                }
            }

            // The selected goal is changed in place, so its prior values are copied for the change
            // event.
            PBCollection old = new PBCollection();
            old.chip_id = _current_collection.chip_id;
            old.number = _current_collection.number;
            old.weight = _current_collection.weight;

            if (EditorChipResourceMgr.GetInstance().IsAutoTarget(chip_id))
            {
               
                int countchip = EventCount.GetInstance().GetCountByChipID(chip_id);
                bool constina = EventCount.GetInstance().ContainsCollect(chip_id);
                if (constina)
                {
                    if (_current_collection.number < countchip)
                    {
                        _current_collection.number = (uint)countchip;
                    }
                }
                else
                {
                    _current_collection.number = (uint)countchip;
                }
                _current_collection.weight = weight;
            }
            else
            {
                _current_collection.number = number;
                _current_collection.weight = weight;
            }
            _current_collection.chip_id = chip_id;
            OnCollectionChnged(old, _current_collection);
            return true;
        }

        /// <summary>
        /// Does nothing when there is no level, the limit is reached, or a goal for the chip
        /// already exists.
        /// </summary>
        public void AddCollection(PBCollection collection)
        {
            if (EditorLevelDataMgr.GetInstance().CurrentLevel == null) return;

            if (EditorLevelDataMgr.GetInstance().CollectionsCount >= _maxCollectionNum)
            {
                return;
            }

            foreach (var item in EditorLevelDataMgr.GetInstance().ListCollections)
            {
                if (item.chip_id==collection.chip_id)
                {
                    return;
                }
            }
            EditorLevelDataMgr.GetInstance().CurrentLevel.level_goal.collections.Add(collection);
            OnCollectionADD(collection);
        }

        public void RemoveCollection()
        {
            if (EditorLevelDataMgr.GetInstance().CurrentLevel == null||_current_collection==null)
                return;
            if (EditorLevelDataMgr.GetInstance().ListCollections.Contains(_current_collection))
            {
                int countchip = EventCount.GetInstance().GetCountByChipID(_current_collection.chip_id);
                // An auto-target chip that still has a positive count keeps its goal and stays
                // selected.
                if (countchip > 0)
                {
                    if (EditorChipResourceMgr.GetInstance().IsAutoTarget(_current_collection.chip_id))
                    {
                        return;
                    }
                }
                EditorLevelDataMgr.GetInstance().ListCollections.Remove(_current_collection);
                OnCollectionRemove(_current_collection);
                _current_collection = null;
            }
        }

        /// <summary>
        /// Selects the stored goal with the same chip id, not the object passed in, and returns
        /// whether one was found.
        /// </summary>
        public bool SelectCollection(PBCollection collection)
        {
            foreach (var item in EditorLevelDataMgr.GetInstance().ListCollections)
            {
                if (item.chip_id == collection.chip_id)
                {
                    _current_collection = item;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns null and keeps the current selection when no goal matches.
        /// </summary>
        public PBCollection SelectCollection(uint chipid)
        {
            foreach (var item in EditorLevelDataMgr.GetInstance().CurrentLevel.level_goal.collections)
            {
                if (item.chip_id == chipid)
                {
                    _current_collection = item;
                    return _current_collection;
                }
            }
            return null;
        }
        public void ClearCurrentSelectCollection()
        {
            if (_current_collection!=null)
            {
                _current_collection = null;
            }
        }
        /// <summary>
        /// Sends the whole goal list of the current level to listeners whenever the level data
        /// signals a reflection.
        /// </summary>
        private void ReflectCollectDate()
        {
            if (OnCollectReflection != null)
            {
                OnCollectReflection(EditorLevelDataMgr.GetInstance().CurrentLevel.level_goal.collections);
            }
        }
        
    }
}
