/*
 * Holds one bitmap-font glyph's atlas rectangle, draw offsets, advance and kerning pairs. Kerning
 * is stored flat as alternating previous-character and amount entries: SetKerning adds or
 * overwrites a pair, and GetKerning finds it again by linear scan. Trim clips the rectangle and
 * shifts the offsets so the remaining pixels keep their position on screen.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BMGlyph
{
	public int index;
	public int x;
	public int y;
	public int width;
	public int height;
	public int offsetX;
	public int offsetY;
	public int advance;
	public int channel;
	public List<int> kerning;

	public BMGlyph () {

	}
	
	/// <summary>
	/// Returns the specified kerning value.
	/// </summary>

	public int GetKerning (int previousChar)
	{
		if (kerning != null && previousChar != 0)
		{
			// Steps by 2 because even slots hold character codes and odd slots hold their amounts;
			// for example, [65, -2, 86, -1] with previousChar 86 returns -1.
			for (int i = 0, imax = kerning.Count; i < imax; i += 2)
			if (kerning[i] == previousChar)
				return kerning[i + 1];
		}
		return 0;
	}

	/// <summary>
	/// Sets the kerning value for the specified character.
	/// </summary>

	public void SetKerning (int previousChar, int amount)
	{
		if (kerning == null) kerning = new List<int>();

		for (int i = 0; i < kerning.Count; i += 2)
		{	
			if (kerning[i] == previousChar)
			{
				kerning[i + 1] = amount;
				return;
			}
		}

		kerning.Add(previousChar);
		kerning.Add(amount);
	}

	/// <summary>
	/// Trim the glyph to the specified rectangle in pixel coordinates.
	/// </summary>

	public void Trim (int xMin, int yMin, int xMax, int yMax)
	{
		int x1 = x + width;
		int y1 = y + height;

		if (x < xMin)
		{
			// Clipping 3 pixels off the left moves x and offsetX right by 3 and narrows width by
			// 3.
			int offset = xMin - x;
			x += offset;
			width -= offset;
			offsetX += offset;
		}

		if (y < yMin)
		{
			int offset = yMin - y;
			y += offset;
			height -= offset;
			offsetY += offset;
		}

		// Uses the original right and bottom edges, which were computed before any left or top
		// shift.
		if (x1 > xMax) width -= x1 - xMax;
		if (y1 > yMax) height -= y1 - yMax;
	}
}
