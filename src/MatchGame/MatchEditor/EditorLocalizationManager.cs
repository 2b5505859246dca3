/*
 * Placeholder editor manager that plugs into the shared editor-manager lifecycle but does no work
 * yet: every lifecycle method is empty and holds no state.
 */
using UnityEngine;
using MatchGame;
using IxneLix.Common.Utility;

namespace MatchGame.MatchEditor
{
    public class EditorLocalizationManager : SingletonBase<EditorLocalizationManager>, IEditorManagerBase
    {

        public EditorLocalizationManager()
        {


        }

        #region IEditorManagerBase

        public void Clear()
        {
        }

        public void Initialize()
        {
           
        }
        /// <summary>
        /// Ignores the key and hands back an empty string, so text fetched through it is blank.
        /// </summary>
        public string Str(string key)
        {


            return string.Empty;
        }
        public void Update()
        {

        }

        public void LoadDefault()
        {
        }

        #endregion
    }
}
