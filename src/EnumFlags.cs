/*
 * A Unity property attribute that stores the name string passed to its constructor.
 */
using UnityEngine;

public class EnumFlags : PropertyAttribute
{
    public string Name;
    public EnumFlags(string name)
    {
        this.Name = name;
    }
}
