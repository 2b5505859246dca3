/*
 * Shared declarations for the level editor: the lifecycle contract of its editor-wide managers,
 * callback signatures for camera and chance changes, the three save origins, and int event ids
 * that take their values from NetManagertoLua.GameEventID members.
 */
namespace MatchGame.MatchEditor
{
    /// <summary>An editor-wide manager that EditorMainWindow initialises, updates and clears.</summary>
    public interface IEditorManagerBase
    {
        void Initialize();
        void LoadDefault();
        void Update();
        void Clear();
    }

    /// <summary>
    /// Each camera callback passes the EditorCamera concerned; the two clear callbacks pass
    /// nothing.
    /// </summary>
    public delegate void DelegateOnCameraAdd(EditorCamera camera);
    public delegate void DelegateOnCameraRemove(EditorCamera camera);
    public delegate void DelegateOnCameraClear();
    public delegate void DelegateOnCameraRectChange(EditorCamera camera);
    public delegate void DelegateOnCameraClearCurrent();
    public delegate void DelegateOnChanceChange(uint id, uint chance);

    /// <summary>What a save started from: save, save as, save and run.</summary>
    public enum ESaveType
    {
        /// <summary>
        /// No explicit values are given, so the members number 0, 1 and 2 in this order.
        /// </summary>
        ESave_Save,
        ESave_OtherSave,
        ESave_Run,
    }

    /// <summary>Editor events by their NetManagertoLua.GameEventID ids.</summary>
    public static class EClientEvent
    {
        /// <summary>
        /// Each id is a const cast from the enum, so it is fixed at compile time and can serve as a
        /// switch case label; a constant's name need not match its enum member.
        /// </summary>
        public const int ECE_SeverConfigLoadEnd = (int)NetManagertoLua.GameEventID.E_Editor_LoadEnd;
        public const int E_Editor_RunLevel = (int)NetManagertoLua.GameEventID.E_Editor_RunLevel;
        public const int E_Editor_ShowSaveUI = (int)NetManagertoLua.GameEventID.E_Editor_WarringSave;
        public const int ECE_RunEditorLevel = (int)NetManagertoLua.GameEventID.E_Editor_SaveAndRun;
    }

    public static class EditorEvent
    {
        public const int ClearSelect = (int)NetManagertoLua.GameEventID.E_Editor_ClearBrush;
        public const int RefreshTarget = (int)NetManagertoLua.GameEventID.E_Editor_RefushData;
        public const int RefreshLevelData = (int)NetManagertoLua.GameEventID.E_Editor_InitFalling;
    }

    public static class EEventType
    {
        public const int WeightRefresh = (int)NetManagertoLua.GameEventID.E_Editor_EndWeightSetting;
    }
}
