/*
 * Runs the tutorial sequence of a level. When the camera preview ends, it loads the tutorial
 * config named by the event's id and groups its steps by their move value, which is matched
 * against the level's remaining moves. NextTutorial blocks board input and hides the current step;
 * afterwards the next queued step for the current remaining moves becomes pending, or input is
 * restored. Update shows the pending step once the board is stable. Click-finished steps advance
 * through the step's OnClickArrow, and move-finished steps advance through the used-step event.
 */
using DG.Tweening;
using IxneLix.Common.ClientEvents;
using IxneLix.Common.Config;
using IxneLix.Common.Game.Display;
using IxneLix.Common.Resource;
using IxneLix.Common.Utility;
using System.Collections.Generic;
using UnityEngine;

namespace IxneLix.Common.Game
{
    public class TutorialManager : Manager
    {
        TutorialStep _tutorial;
        /// <summary>
        /// Steps grouped by their move field, in config order within each group, so several steps
        /// can play at the same remaining-move count.
        /// </summary>
        Dictionary<uint, Queue<PBTutorialSteps>> _steps = new Dictionary<uint, Queue<PBTutorialSteps>>();
        PBTutorial _data;
        /// <summary>
        /// Step chosen but not yet shown; Update shows it once the board is stable and then clears
        /// it.
        /// </summary>
        PBTutorialSteps _nextStep;
        void Awake()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Game_LevelFinishCameraPreview, OnLevelFinishCameraPreview);
            MonoBehaviourSingle<ClientEventManager>.instance.RegisterEvent((int)NetManagertoLua.GameEventID.E_Game_LevelUseStep, OnLevelUseStep);
        }

        void OnDestroy()
        {
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Game_LevelFinishCameraPreview, OnLevelFinishCameraPreview, true);
            MonoBehaviourSingle<ClientEventManager>.instance.UnRegisterEvent((int)NetManagertoLua.GameEventID.E_Game_LevelUseStep, OnLevelUseStep, true);
        }

        void Update()
        {
            if (LevelController.Inst.IsPassed)
            {
                return;
            }

            // The pending step waits for a stable board, and board input stays blocked until then.
            if ((_nextStep != null) && SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.IsChessboardStable())
            {
                SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.DisableInput = false;
                CheckInitTutorial();
                if (_tutorial != null)
                {
                    _tutorial.Initialize(_nextStep);
                    // If the prefab could not be loaded, _nextStep stays set and the check repeats
                    // on the next frame.
                    _tutorial.gameObject.SetActive(true);
                    _nextStep = null;
                }
            }
        }

        /// <summary>
        /// Resets all tutorial state before loading, so a level without a tutorial config keeps no
        /// queued steps from the previous one.
        /// </summary>
        void OnLevelFinishCameraPreview(ClientEvent evt)
        {
            _data = null;
            _steps.Clear();
            _nextStep = null;
            string id = evt.GetParameter<string>((uint)EventParamID.PARAM_ID);
            _data = AppFacade.Instance.gameConfigManager.GetSSheetById<PBTutorial>(id);
            if (_data != null)
            {
                for (int i = 0; i < _data.steps.Count; ++i)
                {
                    Queue<PBTutorialSteps> stepQueue;
                    // Example: steps with moves 10, 10 and 7 give two queues, 10 holding two steps
                    // in config order and 7 holding one.
                    if (!_steps.TryGetValue(_data.steps[i].move, out stepQueue))
                    {
                        stepQueue = new Queue<PBTutorialSteps>();
                        _steps.Add(_data.steps[i].move, stepQueue);
                    }
                    stepQueue.Enqueue(_data.steps[i]);
                }

                // Starts at once; if no queue matches the current remaining moves, input is
                // enabled again and nothing is shown.
                NextTutorial();
            }
        }

        void OnLevelUseStep(ClientEvent evt)
        {
            // Advances on a used move only while the step being shown finishes on TS_EnoughSteps.
            if ((_tutorial != null) && (_tutorial.StepData != null) && (_tutorial.StepData.finish_type == ETutorialStepFinishType.TS_EnoughSteps))
            {
                NextTutorial();
            }
        }

        public void NextTutorial()
        {
            // Input stays blocked from here until Update shows a step or no step is left for the
            // current move count.
            SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.DisableInput = true;
            if (_tutorial != null)
            {
                _tutorial.HideAsync(OnTutorialHideCompleted);
            }
            else
            {
                OnTutorialHideCompleted();
            }
        }

        void OnTutorialHideCompleted()
        {
            if (_tutorial != null)
            {
                _tutorial.gameObject.SetActive(false);
            }            

            // The lookup uses the remaining moves at the time the step is hidden. Example: if a
            // move-finished step was shown at 10 and the move brings LeftSteps to 9, queue 9 is
            // used.
            uint curStep = SingletonDestroyOnLoad<LevelController>.Inst.Level.LevelGoal.LeftSteps;
            Queue<PBTutorialSteps> q;
            if (_steps.TryGetValue(curStep, out q))
            {
                if (q.Count > 0)
                {
                    _nextStep = q.Dequeue();
                }
                else
                {
                    SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.DisableInput = false;
                }
            }
            else
            {
                SingletonDestroyOnLoad<LevelController>.Inst.Level.ChessBoard.DisableInput = false;
            }
        }

        /// <summary>
        /// Loads the UI/TutorialStep prefab from Resources only once and keeps it inactive until
        /// Update has step data for it.
        /// </summary>
        void CheckInitTutorial()
        {
            if (_tutorial != null)
            {
                return;
            }

            GameObject prefab = UnityEngine.Resources.Load<GameObject>("UI/TutorialStep");
            if (prefab != null)
            {
                GameObject tutorialObj = Instantiate<GameObject>(prefab);
                _tutorial = tutorialObj.GetComponent<TutorialStep>();
                tutorialObj.SetActive(false);
            }
        }
    }
}
