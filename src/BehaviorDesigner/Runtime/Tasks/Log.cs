/*
 * Writes the text to the Unity console, as an error when logError is set, and succeeds in the same
 * tick.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Log is a simple task which will output the specified text and return success. It can be used for debugging.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=16")]
    [TaskIcon("{SkinColor}LogIcon.png")]
    public class Log : Action
    {
        [Tooltip("Text to output to the log")]
        public SharedString text;
        [Tooltip("Is this text an error?")]
        public SharedBool logError;

        public override TaskStatus OnUpdate()
        {
            if (logError.Value) {
                Debug.LogError(text);
            } else {
                Debug.Log(text);
            }
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            // Restores the defaults by assigning a plain string and bool, which the shared
            // variable types accept through implicit conversion.
            text = string.Empty;
            logError = false;
        }
    }
}
