using System;
using System.Collections.Generic;

/// <summary>
/// This class represents a single glyph within a BMFont.
/// </summary>

[Serializable]
public class BMGlyph
{
	public int index;		// Index into the source texture list
	public int	x;			// Position within the source texture
	public int	y;
	public int	width;		// Texture width within the source texture, in pixels
	public int	height;		// Texture height within the source texture, in pixels
	public int	offsetX;	// Offset to apply when rendering
	public int	offsetY;
	public int	advance;	// How much to advance the cursor after this character
	public int	channel;	// Channel where the glyph is packed. Not currently exported or used.
	public List<int> kerning;

	// Retrieves the amount of kerning specified for the given character code
	public int GetKerning (int previousChar)
	{
		// A previous character of zero always gives no kerning.
		if (kerning != null && previousChar != 0)
		{
			// The list holds pairs: even index is the previous character, the next one the amount.
			for (int i = 0, imax = kerning.Count; i < imax; i += 2)
				if (kerning[i] == previousChar)
					return kerning[i + 1];
		}
		return 0;
	}

	// Set the kerning amount for the specified previous character
	public void SetKerning (int previousChar, int amount)
	{
		if (kerning == null)
			kerning = new List<int>();

		// Updates an existing pair in place so each character appears only once.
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

	// Trim the glyph by the specified pixel amount.
	public void Trim (int xMin, int yMin, int xMax, int yMax)
	{
		// The far edges are taken before the near edges move, so the right and bottom trims use
		// the original bounds.
		int x1 = x + width;
		int y1 = y + height;

		// Example: x 4, width 10, xMin 6 gives x 6, width 8, offsetX raised by 2.
		if (x < xMin)
		{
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

		if (x1 > xMax) width -= x1 - xMax;
		if (y1 > yMax) height -= y1 - yMax;
	}
}
