/*
 * Opens and closes named UI panels through a queue of commands per panel name, which OnUpdate
 * moves forward one step per frame. OpenUI queues a load command, only when the panel is not yet
 * in _uis, and then an open command. CloseUI queues a close command behind those, so a close
 * issued right after an open waits until the open has finished. Loading runs through UIResMgr and
 * registers the panel's UIBase in _uis. Open and close commands drive UIBase state, callbacks and
 * animations, and report progress through yield objects that coroutines can wait on; queues for
 * different names advance independently.
 */
namespace IxneLix.Common.Game
{
    using System.Collections.Generic;
    using UnityEngine;
    using IxneLix.Common.Resource;
    using IxneLix.Common.Utility;

    public class UIManager : MonoBehaviourSingle<UIManager>
    {
        /// <summary>
        /// Keeps a coroutine waiting until the panel it belongs to finishes a close animation;
        /// TryEndDialogUIIfExist clears _keepWaiting.
        /// </summary>
        public class DialogYield : CustomYieldInstruction
        {
            public bool _keepWaiting = true;
            public override bool keepWaiting
            {
                get
                {
                    return _keepWaiting;
                }
            }
        }

        /// <summary>
        /// Waits for both phases. The load command clears notLoad, or OpenUI clears it at creation
        /// when the panel is already loaded, and the open command clears notOpen. Their failure
        /// paths clear them too, so a waiting coroutine resumes even when the panel never appears.
        /// </summary>
        public class OpenYield : CustomYieldInstruction
        {
            public bool notLoad = true;
            public bool notOpen = true;

            public override bool keepWaiting
            {
                get
                {
                    return notLoad || notOpen;
                }
            }
        }

        /// <summary>
        /// Cleared by the close command's EndClose, or returned already cleared by CloseUI when the
        /// name has no queue.
        /// </summary>
        public class CloseYield : CustomYieldInstruction
        {
            public bool _keepWating = true;
            public override bool keepWaiting
            {
                get
                {
                    return _keepWating;
                }
            }
        }

        public bool DisableInput = false;

        /// <summary>
        /// OnUpdate sets IsStarted and calls StartExcute once, when the command reaches the head of
        /// its queue. It then calls Update on each later frame until that returns true and the
        /// command is dropped, so a command occupies at least two frames.
        /// </summary>
        interface IUICommand
        {
            bool IsStarted { get; set; }
            void StartExcute(UIManager manager);
            bool Update(UIManager manager);
        }

        private class UILoadCommand : IUICommand
        {
            public bool IsStarted { get; set; }
            public string UIName;
            public OpenYield OpenYield;

            public void StartExcute(UIManager manager)
            {
                // The root canvas is looked up on the first load. If no object named Canvas
                // exists, the load ends without a panel, and the open command that follows then
                // finds nothing in _uis.
                if(manager._rootCanvas == null)
                {
                    manager._rootCanvas = GameObject.Find("Canvas");
                    if (manager._rootCanvas == null)
                    {
                        OpenYield.notLoad = false;
                        return;
                    }
                }
                UIBase ui;
                // A panel already loaded or being loaded finishes at once, with no second request.
                // Two OpenUI calls made before the first load completes each queue a load command,
                // and the second one ends here.
                if (manager._uis.TryGetValue(UIName, out ui))
                {
                    OpenYield.notLoad = false;
                    return;
                }
                if(manager._loadingUI.Contains(UIName))
                {
                    OpenYield.notLoad = false;
                    return;
                }
                manager._loadingUI.Add(UIName);

                // Completion arrives through the callback, possibly on a later frame; Update polls
                // notLoad until then.
                MonoBehaviourSingle<UIResMgr>.GetInstance().LoadPanel(UIName, (objName, obj) =>{
                    EndLoad(obj, manager);
                });
            }

            public bool Update(UIManager manager)
            {
                return !OpenYield.notLoad;
            }

            /// <summary>
            /// Every path clears notLoad and removes the name from _loadingUI, so a failed load can
            /// be tried again by a later OpenUI.
            /// </summary>
            void EndLoad(GameObject uiObj, UIManager manager)
            {
                if(uiObj == null)
                {
                    manager._loadingUI.Remove(UIName);
                    OpenYield.notLoad = false;
                    return;
                }

                // With worldPositionStays false, the object keeps its local position, rotation and
                // scale relative to the new parent.
                uiObj.transform.SetParent(manager._rootCanvas.transform, false);
                // Searches the object and its children, inactive ones included. A prefab with no
                // UIBase is destroyed and counts as a failed load.
                UIBase uibase = uiObj.GetComponentInChildren<UIBase>(true);
                if(uibase == null)
                {
                    GameObject.Destroy(uiObj);
                    manager._loadingUI.Remove(UIName);
                    OpenYield.notLoad = false;
                    return;
                }

                // The UIBase's Canvas value is used as an index into _rootCanvases, so it must lie
                // between 0 and 3, and the matching CanvasN object must have been found in OnInit.
                uiObj.transform.SetParent(manager._rootCanvases[uibase.Canvas]);
                // The panel is registered before Init runs, so GetUI already returns it during
                // Init.
                manager._uis.Add(UIName, uibase);
                uibase.UIName = UIName;
                uibase.Init();
                manager._loadingUI.Remove(UIName);
                OpenYield.notLoad = false;
            }
        }

        private class UIOpenCommand : IUICommand
        {
            public bool IsStarted { get; set; }
            public string UIName;
            public OpenYield OpenYield;
            public object[] Params;

            private UIBase.PlayAnimYield _yield;
            private UIBase _ui;

            public void StartExcute(UIManager manager)
            {
                // A panel missing from _uis, for example after a failed load, is not opened, but
                // notOpen is still cleared so OpenYield waiters resume.
                if (!manager._uis.TryGetValue(UIName, out _ui))
                {
                    OpenYield.notOpen = false;
                    return;
                }

                Debug.Log("Open UI " + UIName);
                _ui.State = eUIState.Opening;
                // _openedUI is a set, so reopening an open panel leaves a single entry; the entry
                // is removed only when a close animation finishes.
                if(!manager._openedUI.Contains(UIName))
                {
                    manager._openedUI.Add(UIName);
                }
                _ui.gameObject.SetActive(true);
                _ui.SetupLayer();
                // OnShow receives the params given to OpenUI, and runs before the open animation
                // starts.
                _ui.OnShow(Params);
                _yield = _ui.OpenAnim();
                // A null animation yield ends the open here without waiting.
                if (_yield == null)
                {
                    OpenYield.notOpen = false;
                    return;
                }
            }

            public bool Update(UIManager manager)
            {
                if(!OpenYield.notOpen)
                {
                    return true;
                }

                // Polls the animation each frame. Once it stops, the panel becomes Opened and
                // receives OnShowAnimFinished.
                if (!_yield._keepWating)
                {
                    _ui.State = eUIState.Opened;
                    _ui.OnShowAnimFinished();
                    OpenYield.notOpen = false;
                    return true;
                }

                return false;
            }

        }

        private class UICloseCommand : IUICommand
        {
            public bool IsStarted { get; set; }
            public string UIName;
            public CloseYield CloseYield;
            public System.Action OnClosed;

            private UIBase.PlayAnimYield _yield;
            private UIBase _ui;

            public void StartExcute(UIManager manager)
            {
                // Closing a name that was never loaded only signals completion.
                if (!manager._uis.TryGetValue(UIName, out _ui))
                {
                    EndClose(manager);
                    return;
                }
                
                _ui.State = eUIState.Closing;
                _yield = _ui.CloseAnim();
                if (_yield == null)
                {
                    EndClose(manager);
                    return;
                }
            }

            public bool Update(UIManager manager)
            {
                // _yield is null only when StartExcute already ended the close, so the command is
                // dropped on its first Update.
                if (_yield == null)
                {
                    return true;
                }
                // If other code has already marked the caller's CloseYield as finished, the close
                // ends here, without hiding the panel or calling OnClose.
                if(CloseYield != null && !CloseYield._keepWating)
                {
                    EndClose(manager);
                    return true;
                }
                if (!_yield._keepWating)
                {
                    _ui.OnClose();
                    _ui.gameObject.SetActive(false);
                    _ui.State = eUIState.Closed;
                    if (manager._openedUI.Contains(UIName))
                    {
                        manager._openedUI.Remove(UIName);
                    }

                    // Releases any coroutine waiting on a DialogYield from OpenDialogUI for this
                    // name.
                    manager.TryEndDialogUIIfExist(UIName);

                    EndClose(manager);
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Signals whichever completion the CloseUI overload set up, the CloseYield or the
            /// OnClosed callback. Both are null-checked because each command carries only one of
            /// them.
            /// </summary>
            void EndClose(UIManager manager)
            {
                if(CloseYield != null)
                {
                    CloseYield._keepWating = false;
                }

                if(OnClosed != null)
                {
                    OnClosed.Invoke();
                }
            }
        }

        /// <summary>
        /// One FIFO of pending commands per UI name. A name's queue is created on its first OpenUI
        /// and never removed, and CloseUI uses it to decide whether the name is known.
        /// </summary>
        private Dictionary<string, LinkedList<IUICommand>> _cmds = 
            new Dictionary<string, LinkedList<IUICommand>>();
        /// <summary>
        /// Loaded panels by name, filled only by a successful load and never emptied in this class.
        /// </summary>
        private Dictionary<string, UIBase> _uis = new Dictionary<string, UIBase>();
        /// <summary>
        /// Names from the start of an open until the end of a close animation.
        /// </summary>
        private HashSet<string> _openedUI = new HashSet<string>();
        private HashSet<string> _loadingUI = new HashSet<string>();
        /// <summary>
        /// Four parent transforms filled in OnInit; UIBase.Canvas picks the index.
        /// </summary>
        private Transform[] _rootCanvases;
        private Dictionary<string, DialogYield> _dialogUIYields = new Dictionary<string, DialogYield>();

        private GameObject _rootCanvas;

        protected override void OnInit()
        {
            base.OnInit();

            // Any CanvasN object that is missing leaves its slot null.
            _rootCanvases = new Transform[4];
            GameObject canvas0 = GameObject.Find("Canvas0");
            if (canvas0 != null)
            {
                _rootCanvases[0] = canvas0.transform;
            }
            GameObject canvas1 = GameObject.Find("Canvas1");
            if (canvas1 != null)
            {
                _rootCanvases[1] = canvas1.transform;
            }
            GameObject canvas2 = GameObject.Find("Canvas2");
            if (canvas2 != null)
            {
                _rootCanvases[2] = canvas2.transform;
            }
            GameObject canvas3 = GameObject.Find("Canvas3");
            if (canvas3 != null)
            {
                _rootCanvases[3] = canvas3.transform;
            }
        }

        /// <summary>
        /// Reuses a yield still pending for the name, so several callers opening the same dialog
        /// all resume together when it closes. The entry is removed on close, so the next open gets
        /// a fresh yield.
        /// </summary>
        public DialogYield OpenDialogUI(string uiName, params object[] param)
        {
            DialogYield yield;
            if(!_dialogUIYields.TryGetValue(uiName, out yield))
            {
                yield = new DialogYield();
                _dialogUIYields.Add(uiName, yield);
            }

            OpenUI(uiName, param);

            return yield;
        }

        void TryEndDialogUIIfExist(string uiName)
        {
            DialogYield yield;
            if (_dialogUIYields.TryGetValue(uiName, out yield))
            {
                yield._keepWaiting = false;
                _dialogUIYields.Remove(uiName);
            }
        }

        /// <summary>
        /// Decides at call time whether to queue a load. For a name already in _uis, notLoad starts
        /// false and only the open command is queued.
        /// </summary>
        public OpenYield OpenUI(string uiName, params object[] param)
        {
            OpenYield yield = new OpenYield();

            LinkedList<IUICommand> cmds;
            if (!_cmds.TryGetValue(uiName, out cmds))
            {
                cmds = new LinkedList<IUICommand>();
                _cmds.Add(uiName, cmds);
            }

            yield.notLoad = !_uis.ContainsKey(uiName);
            if(!_uis.ContainsKey(uiName))
            {
                cmds.AddLast(new UILoadCommand() { UIName = uiName, OpenYield = yield });
            }
            cmds.AddLast(new UIOpenCommand() { UIName = uiName, OpenYield = yield, Params = param });

            return yield;
        }

        /// <summary>
        /// If OpenUI was never called for the name, returns a yield that is already finished and
        /// queues nothing. Otherwise the close waits behind any queued load and open of the same
        /// name.
        /// </summary>
        public CloseYield CloseUI(string uiName)
        {
            CloseYield yield = new CloseYield();
            LinkedList<IUICommand> cmds;
            if (!_cmds.TryGetValue(uiName, out cmds))
            {
                yield._keepWating = false;
                return yield;
            }

            cmds.AddLast(new UICloseCommand() { UIName = uiName, CloseYield = yield });

            return yield;
        }

        /// <summary>
        /// Reports completion through onClosed instead of a yield; for an unknown name the callback
        /// is never invoked.
        /// </summary>
        public void CloseUI(string uiName, System.Action onClosed)
        {
            LinkedList<IUICommand> cmds;
            if (!_cmds.TryGetValue(uiName, out cmds))
            {
                return;
            }

            cmds.AddLast(new UICloseCommand() { UIName = uiName, OnClosed = onClosed });
        }

        /// <summary>
        /// Returns null both when the name is not loaded and when the panel is not a T.
        /// </summary>
        public T GetUI<T>(string uiName) where T : UIBase
        {
            UIBase ui;
            if(_uis.TryGetValue(uiName, out ui))
            {
                if(ui is T)
                {
                    return ui as T;
                }
            }
            return null;
        }
        
        /// <summary>
        /// Reads the panel's state, so it turns false as soon as a close starts, while IsUIOpened
        /// stays true until the close animation ends.
        /// </summary>
        public bool IsShow(string uiName)
        {
            var ui = this.GetUI<UIBase>(uiName);
            if (ui == null)
            {
                return false;
            }
            return ui.State == eUIState.Opened || ui.State == eUIState.Opening;
        }

        public bool IsUIOpened(string uiName)
        {
            return _openedUI.Contains(uiName);
        }

        public override void OnUpdate(float deltaTime)
        {
            // Iterates a copy because a command run here can call OpenUI for a new name, which
            // adds a key to _cmds while it is being enumerated.
            foreach(var pair in new List<KeyValuePair<string, LinkedList<IUICommand>>>(_cmds))
            {
                var list = pair.Value;
                if(list.First != null)
                {
                    // Only the head command of each queue advances, and a started command is
                    // checked from the next frame on. For example, an open that needs a load takes
                    // at least four frames: start load, finish load, start open, finish open.
                    if(!list.First.Value.IsStarted)
                    {
                        list.First.Value.IsStarted = true;
                        list.First.Value.StartExcute(this);
                    }
                    else
                    {
                        if (list.First.Value.Update(this))
                        {
                            list.RemoveFirst();
                        }
                    }
                }
            }
        }
    }
}
