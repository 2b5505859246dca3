/*
 * Persistent MonoBehaviour, created on first use of Inst, that holds a set of draw callbacks and
 * runs them during the GUI repaint pass.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace MatchGame.MatchEditor
{
    public class EditorGLDrawer: MonoBehaviour
    {
        private static EditorGLDrawer _s_Inst = null;

        public static EditorGLDrawer Inst
        {
            get
            {
                if (_s_Inst == null)
                {
                    GameObject gogo = new GameObject("EditorGLDrawer");
                    DontDestroyOnLoad(gogo);

                    _s_Inst = gogo.AddComponent<EditorGLDrawer>();
                }

                return _s_Inst;
            }
        }

        /// <summary>
        /// Because this is a set, registering the same delegate twice still runs it once per
        /// repaint. Callbacks must not call Add or Remove while OnGUI is iterating, or the
        /// enumeration throws.
        /// </summary>
        HashSet<System.Action> _actions = new HashSet<Action>();

        public void Add(System.Action drawAction)
        {
            _actions.Add(drawAction);
        }

        public void Remove(System.Action drawAction)
        {
            _actions.Remove(drawAction);
        }

        void OnGUI()
        {

            // OnGUI also fires for layout and input events; returning early for those runs the
            // callbacks only on the repaint pass.
            if (Event.current.type != EventType.Repaint)
            {
                return;
            }

            
            foreach (var a in _actions)
                a();
        }
    }
}
