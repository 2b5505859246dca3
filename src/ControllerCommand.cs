/*
 * Base command whose Execute ignores the message; subclasses override it.
 */
using UnityEngine;

public class ControllerCommand : ICommand
{
    public virtual void Execute(IMessage message)
    {
    }
}
