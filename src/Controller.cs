/*
 * The one command controller: message names map to command types (a new command object executes each message)
 * or to views registered for them (their OnMessage receives it); other messages are ignored.
 */
using System;
using System.Collections.Generic;

public class Controller : IController
{
    private static Controller s_Instance;
    private readonly Dictionary<string, Type> m_CommandMap = new Dictionary<string, Type>();
    private readonly Dictionary<IView, List<string>> m_ViewCmdMap = new Dictionary<IView, List<string>>();

    /// <summary>
    /// Created on first read, so every caller shares one instance and its two maps.
    /// </summary>
    public static Controller Instance
    {
        get
        {
            if (s_Instance == null)
                s_Instance = new Controller();
            return s_Instance;
        }
    }

    public void RegisterCommand(string messageName, Type commandType)
    {
        // Assigning through the indexer replaces an earlier type for the same name instead of
        // throwing, so the latest registration wins.
        m_CommandMap[messageName] = commandType;
    }

    public void RegisterViewCommand(IView view, string[] commandNames)
    {
        List<string> names;
        // A view's first registration creates its list; later calls add to it and skip names it
        // already has, so a view gets each message once.
        if (!m_ViewCmdMap.TryGetValue(view, out names))
            m_ViewCmdMap[view] = names = new List<string>();
        foreach (string name in commandNames)
        {
            if (!names.Contains(name))
                names.Add(name);
        }
    }

    public void ExecuteCommand(IMessage message)
    {
        Type commandType;
        // Command types take precedence: a message with a registered command never reaches views
        // listening for the same name.
        if (m_CommandMap.TryGetValue(message.Name, out commandType))
        {
            // The type needs a parameterless constructor and must implement ICommand; a fresh
            // instance per message keeps no state between messages.
            ICommand command = (ICommand)Activator.CreateInstance(commandType);
            command.Execute(message);
            return;
        }
        // Iterates a copy, so a view's OnMessage can register or remove views without breaking the
        // loop.
        foreach (KeyValuePair<IView, List<string>> pair in new List<KeyValuePair<IView, List<string>>>(m_ViewCmdMap))
        {
            if (pair.Value.Contains(message.Name))
                pair.Key.OnMessage(message);
        }
    }

    public void RemoveCommand(string messageName)
    {
        m_CommandMap.Remove(messageName);
    }

    public void RemoveViewCommand(IView view, string[] commandNames)
    {
        List<string> names;
        if (!m_ViewCmdMap.TryGetValue(view, out names))
            return;
        foreach (string name in commandNames)
            names.Remove(name);
        // A view whose list becomes empty is removed from the map.
        if (names.Count == 0)
            m_ViewCmdMap.Remove(view);
    }

    public bool HasCommand(string messageName)
    {
        return m_CommandMap.ContainsKey(messageName);
    }
}
