namespace IxneLix.Common.Game.Display
{
    /// <summary>
    /// Events of the level scene pushed from Lua: hide (bool 0) shows or hides the level camera while a panel covers it.
    /// </summary>
    public enum EventType
    {
        hide = 3005,
    }
}
