/*
 * Checks that BMGlyph keeps one kerning amount per preceding character, so a later SetKerning
 * replaces an earlier one, and that Trim clips the glyph rectangle and records the shift as
 * offsets.
 */
using Xunit;

public class BMGlyphTests
{
    [Fact]
    public void KerningPairsAreKeptPerCharacterAndTrimCutsEachEdge()
    {
        BMGlyph glyph = new BMGlyph { x = 4, y = 3, width = 10, height = 12 };
        Assert.Equal(0, glyph.GetKerning('A'));

        glyph.SetKerning('A', -2);
        glyph.SetKerning('V', 3);
        glyph.SetKerning('A', -5);
        Assert.Equal(-5, glyph.GetKerning('A'));
        Assert.Equal(3, glyph.GetKerning('V'));
        Assert.Equal(4, glyph.kerning.Count);
        Assert.Equal(0, glyph.GetKerning(0));

        // The glyph spans x 4 to 14 and y 3 to 15. Trimming to 6..12 and 5..13 moves the origin by
        // 2 and 2 and leaves a 6 by 8 box.
        glyph.Trim(6, 5, 12, 13);
        Assert.Equal((6, 5), (glyph.x, glyph.y));
        Assert.Equal((6, 8), (glyph.width, glyph.height));
        Assert.Equal((2, 2), (glyph.offsetX, glyph.offsetY));
    }
}
