/*
 * Editor manager singleton whose lifecycle methods do nothing; its only state is a flag saying
 * whether there are unsaved edits.
 */
using UnityEngine;
using MatchGame;
using IxneLix.Common.Utility;
using IxneLix.Common.Config;

namespace MatchGame.MatchEditor
{
    public class EditorOperationManager : SingletonBase<EditorOperationManager>, IEditorManagerBase
    {
        /// <summary>
        /// Nothing in this class reads or changes the flag, so its value is whatever other code
        /// last set.
        /// </summary>
        public bool HasUnsavedOperations { get; set; }

        public void Clear()

        {
        }

        public void Initialize()
        {

        }

        public void Update()
        {
        }

        public void LoadDefault()
        {
        }
    }


}
