/*
 * Holds one timer's state: a tick count, stop and delete flags, and the Unity object and class
 * name it belongs to.
 */
using UnityEngine;

namespace LuaFramework
{
    public class TimerInfo
    {
        public long tick;
        public bool stop;
        public bool delete;
        /// <summary>
        /// Resolves to UnityEngine.Object through the using directive, not System.Object.
        /// </summary>
        public Object target;
        public string className;

        public TimerInfo(string className, Object target)
        {
            this.className = className;
            this.target = target;
            delete = false;
        }
    }
}
