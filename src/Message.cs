/*
 * Holds a command message's name, optional body and optional type string. The name is fixed at
 * construction, while the body and type can be changed later.
 */
using UnityEngine;

public class Message : IMessage
{

    private string m_name;

    private string m_type;

    private System.Object m_body;

    /// <summary>
    /// Both shorter constructors chain to the three-argument one, leaving the unspecified body and
    /// type null.
    /// </summary>
    public Message(string name)
        : this(name, null, null)
    {
    }

    public Message(string name, System.Object body)
        : this(name, body, null)
    {
    }

    public Message(string name, System.Object body, string type)
    {
        m_name = name;
        m_body = body;
        m_type = type;

    }

    /// <summary>
    /// Get the string representation of the <c>Notification</c> instance.
    /// </summary>
    /// 
    /// <returns> 
    /// The string representation of the <c>Notification</c> instance.
    /// </returns>
    public override string ToString()
    {
        string msg = "Notification Name: " + Name;
        // A null body or type prints as the word null; a non-null body is turned into text by
        // string concatenation.
        msg += "\nBody:" + ((Body == null) ? "null" : Body);
        msg += "\nType:" + ((Type == null) ? "null" : Type);
        return msg;
    }

    /// <summary>
    /// Getter for the notification <c>Name</c>.
    /// </summary>
    virtual public string Name
    {
        get { return m_name; }
    }

    /// <summary>
    /// Getter and setter for the notification <c>Body</c>.
    /// </summary>
    virtual public System.Object Body
    {
        get { return m_body; }
        set { m_body = value; }
    }

    /// <summary>
    /// Getter and setter for the notification <c>Type</c>.
    /// </summary>
    virtual public string Type
    {
        get { return m_type; }
        set { m_type = value; }
    }
}
