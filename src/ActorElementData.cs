/*
 * Holds the asset names and colours of one look element, and IsEqual compares them with given
 * values by content.
 */
using UnityEngine;

/// <summary>
/// One element of a character's look (body, face, ...): the mesh and material asset names and its colours.
/// </summary>
public class ActorElementData
{
    public string mesh = string.Empty;
    public string material = string.Empty;
    public Color[] colors;

    public ActorElementData()
    {
    }

    public ActorElementData(string mesh, string material, Color[] colors)
    {
        this.mesh = mesh;
        this.material = material;
        this.colors = colors;
    }

    /// <summary>
    /// Compares by value: the asset names with ==, then the colours one by one, so two separate
    /// arrays holding the same colours count as equal.
    /// </summary>
    public bool IsEqual(string mesh, string material, Color[] colors)
    {
        if (this.mesh != mesh || this.material != material)
        {
            return false;
        }
        // A null array equals only another null array, so a null and an empty array differ.
        if (this.colors == null || colors == null)
        {
            return this.colors == colors;
        }
        if (this.colors.Length != colors.Length)
        {
            return false;
        }
        for (int i = 0; i < colors.Length; i++)
        {
            if (this.colors[i] != colors[i])
            {
                return false;
            }
        }
        return true;
    }
}
