/*
 * Tries each text helper on NUL-terminated stack buffers filled by Text.Put, and tests the double
 * comparisons right at the edge of their tolerance.
 */
using Xunit;

public unsafe class TextHelperTests
{
    [Fact]
    public void StringToLowerShiftsOnlyAsciiCapitalsAndWorksInPlace()
    {
        sbyte* source = stackalloc sbyte[16];
        sbyte* dest = stackalloc sbyte[16];
        // The ASCII neighbours of A, Z and a (@, [ and `) show that only A to Z are shifted.
        Text.Put(source, "@AZ[`az");
        Assert.Equal("@az[`az", Text.Get(Module1.StringToLower(dest, source)));
        Assert.Equal("@AZ[`az", Text.Get(source));
        // When source and destination are the same buffer, the text is lowered in place.
        Module1.StringToLower(source, source);
        Assert.Equal("@az[`az", Text.Get(source));
    }

    [Fact]
    public void ConvertStringWithSpecialCharExpandsBytes26And27()
    {
        sbyte* source = stackalloc sbyte[16];
        sbyte* dest = stackalloc sbyte[16];
        Text.Put(source, "\u001A\u001BT=25\u001A");
        Module1.Convert_StringWithSpecialChar(dest, source);
        // Byte 26 becomes deg and byte 27 becomes ohm, wherever they appear.
        Assert.Equal("degohmT=25deg", Text.Get(dest));
    }

    [Fact]
    public void FindSubstringPointsAtTheFirstMatchOrIsNull()
    {
        sbyte* text = stackalloc sbyte[16];
        sbyte* part = stackalloc sbyte[8];
        Text.Put(text, "Vd=Vg+Vg");
        Text.Put(part, "Vg");
        // The result points into the searched text, at the first Vg three bytes in.
        Assert.True(Module1.FindSubstring(text, part) == text + 3);
        Text.Put(part, "Is");
        Assert.True(Module1.FindSubstring(text, part) == null);
    }

    [Fact]
    public void MakeAutoAnalysisTagPrefixJoinsPrefixAndAddition()
    {
        sbyte* dest = stackalloc sbyte[32];
        sbyte* prefix = stackalloc sbyte[8];
        sbyte* addition = stackalloc sbyte[8];
        Text.Put(dest, "old text");
        Text.Put(prefix, "AA_");
        Text.Put(addition, "Vth");
        // The old text of dest is replaced rather than appended to, and dest itself is returned.
        Assert.True(Module1.MakeAutoAnalysisTagPrefix(dest, prefix, addition) == dest);
        Assert.Equal("AA_Vth", Text.Get(dest));
    }

    [Fact]
    public void LogicAndRuntimeErrorMessagesAreReadFromTheException()
    {
        sbyte* logicText = stackalloc sbyte[16];
        sbyte* runtimeText = stackalloc sbyte[16];
        Text.Put(logicText, "bad index");
        Text.Put(runtimeText, "no device");
        std.logic_error logic = default;
        std.runtime_error runtime = default;
        // Only the message pointer 12 bytes into each exception struct is filled, and the getters
        // are expected to return that text.
        logic.Message.Text = logicText;
        runtime.Message.Text = runtimeText;
        Assert.Equal("bad index", Text.Get(Module1.GetLogicErrorMessage(&logic)));
        Assert.Equal("no device", Text.Get(Module1.GetRuntimeErrorMessage(&runtime)));
    }

    [Fact]
    public void RegexSearchAndSubstitutionUseGroupReferences()
    {
        sbyte* target = stackalloc sbyte[32];
        sbyte* pattern = stackalloc sbyte[32];
        sbyte* replacement = stackalloc sbyte[16];
        Text.Put(target, "I1+I2");
        Text.Put(pattern, @"I(\d)");
        Text.Put(replacement, "Id$1");
        Assert.True(Module1.RegexSearch(target, pattern));
        Assert.Equal("Id1+Id2", Module1.xSubstitution("I1+I2", pattern, replacement));
        Text.Put(target, "Vg");
        Assert.False(Module1.RegexSearch(target, pattern));
    }

    [Fact]
    public void CompareDoubleUsesEpsilonAsAbsoluteTolerance()
    {
        // This is 2^-52. Both comparisons are strict, so a difference of exactly this much fails
        // them.
        const double epsilon = 2.220446049250313E-16;
        Assert.True(Module1.CompareDouble_Equal(0.0, 1e-16));
        Assert.False(Module1.CompareDouble_Equal(0.0, epsilon));
        Assert.True(Module1.CompareDouble_Small(0.0, 2.3e-16));
        Assert.False(Module1.CompareDouble_Small(0.0, epsilon));
        // Small holds only when the first value is below the second by more than epsilon. A
        // difference of 2.3e-16 clears that bound, while a difference of exactly epsilon or a
        // larger first value does not.
        Assert.False(Module1.CompareDouble_Small(1.0, 0.0));
    }
}
