/*
 * Runs Clear_XTSData and Convert_BuiltinVar on whole setup records, reaching each field by its raw
 * byte offset. Each test clears a record, fills a few fields and renames Vd to Vout through
 * Rename. It then reads the fields back to see which ones the rename reached.
 */
using System;
using Xunit;

public unsafe class SetupRecordTests
{
    /// <summary>
    /// Channel blocks start at 83128 and lie 3368 bytes apart. Inside a block the items start at
    /// byte 12 and lie 1544 bytes apart.
    /// </summary>
    private const int Channel0 = 83128;
    private const int Channel1 = 83128 + 3368;
    private const int Item = 12;
    private const int SecondItem = 12 + 1544;

    private static void Rename(XtsData* xts)
    {
        sbyte* orig = stackalloc sbyte[8];
        sbyte* converted = stackalloc sbyte[8];
        Text.Put(orig, "Vd");
        Text.Put(converted, "Vout");
        Module1.Convert_BuiltinVar(orig, converted, xts);
    }

    [Fact]
    public void ClearXtsDataEmptiesTextFieldsAndZeroesNumbers()
    {
        XtsData record = default;
        sbyte* data = (sbyte*)&record;
        // Every byte starts out as 'A', so any byte the clear skips still reads 65 afterwards.
        new Span<byte>(data, sizeof(XtsData)).Fill((byte)'A');
        Module1.Clear_XTSData(&record);
        // Each offset is the start of a text field, such as entry 9 of the 3360-byte table at 464.
        // Byte 1 keeps its 'A', which shows that clearing a text field writes only the field's
        // first byte.
        int[] textFields = { 0, 200, 456, 464 + 9 * 3360 + 3096, 34064, 36888, 37400 + 19 * 768 + 512, 52760 + 19 * 768 + 512, 68656 + 7 * 528 + 256, 72880 + 19 * 256, 78000 + 19 * 256, Channel1 + SecondItem + 1285, Channel1 + 3112, 89865, 90634 };
        foreach (int offset in textFields)
        {
            Assert.Equal(0, data[offset]);
        }
        int[] doubles = { 464 + 9 * 3360 + 2064, 35096, 36880, 68648, 68656 + 7 * 528 + 520, Channel1 + 3104 };
        foreach (int offset in doubles)
        {
            Assert.Equal(0d, *(double*)(data + offset));
        }
        Assert.Equal(0, *(int*)(data + 464 + 9 * 3360 + 3352));
        Assert.Equal(0, *(int*)(data + Channel1 + 4));
        Assert.Equal(0, *(int*)(data + Channel1 + SecondItem));
        Assert.Equal((sbyte)'A', data[1]);
    }

    [Fact]
    public void ConvertBuiltinVarRenamesExactNamesAndRewritesExpressions()
    {
        XtsData record = default;
        sbyte* data = (sbyte*)&record;
        Module1.Clear_XTSData(&record);
        Text.Put(data + 52760, "Id");
        Text.Put(data + 52760 + 512, "Vd*2");
        Text.Put(data + 37400 + 5 * 768, "Ig");
        Text.Put(data + 37400 + 5 * 768 + 512, "Vd+Vd");
        // Entry 1 of the 768-byte table at 37400 keeps an empty name, and its expression at +512
        // is expected to stay Vd. The entries that have a name, at 37400 and 52760, get their
        // expressions rewritten.
        Text.Put(data + 37400 + 768 + 512, "Vd");
        Text.Put(data + 68128, "Vd");
        Text.Put(data + 68656 + 528, "Vd");
        // Vd2 is not Vd, so a name field is renamed only when its whole text matches.
        Text.Put(data + 72880, "Vd2");
        Text.Put(data + 72880 + 7 * 256, "Vd");
        Text.Put(data + 78000 + 256, "Vd");
        Rename(&record);
        // In an expression every occurrence is replaced, so Vd+Vd becomes Vout+Vout.
        Assert.Equal("Vout*2", Text.Get(data + 52760 + 512));
        Assert.Equal("Vout+Vout", Text.Get(data + 37400 + 5 * 768 + 512));
        Assert.Equal("Vd", Text.Get(data + 37400 + 768 + 512));
        Assert.Equal("Vout", Text.Get(data + 68128));
        Assert.Equal("Vout", Text.Get(data + 68656 + 528));
        Assert.Equal("Vd2", Text.Get(data + 72880));
        Assert.Equal("Vout", Text.Get(data + 72880 + 7 * 256));
        Assert.Equal("Vout", Text.Get(data + 78000 + 256));
    }

    [Fact]
    public void ConvertBuiltinVarFollowsChannelModeItemTypeAndItemFlag()
    {
        XtsData record = default;
        sbyte* data = (sbyte*)&record;
        Module1.Clear_XTSData(&record);
        *(int*)(data + Channel0 + 4) = 2;
        *(int*)(data + Channel0 + Item) = 1;
        // Channel 0 has mode 2 and its first item has type 1. The test expects that item's fields
        // at +516 and +772 to be rewritten. Its fields at +1029 and +1285 stay as they are while
        // their flag byte at +1028 is zero. The second item's field at +516 stays as well.
        Text.Put(data + Channel0 + Item + 516, "Vd");
        Text.Put(data + Channel0 + Item + 772, "Vd-1");
        Text.Put(data + Channel0 + Item + 1029, "Vd");
        Text.Put(data + Channel0 + Item + 1285, "Vd");
        *(int*)(data + Channel0 + SecondItem) = 1;
        Text.Put(data + Channel0 + SecondItem + 516, "Vd");
        Text.Put(data + Channel0 + 3112, "2*Vd");
        *(int*)(data + Channel1 + 4) = 1;
        // Channel 1 has mode 1 and its first item has type 0. The fields at +4 and +260 are
        // expected to be rewritten, and the one at +516 is not.
        Text.Put(data + Channel1 + Item + 4, "Vd");
        Text.Put(data + Channel1 + Item + 260, "Vd/2");
        Text.Put(data + Channel1 + Item + 516, "Vd");
        *(int*)(data + Channel1 + SecondItem) = 1;
        // This flag byte at +1028 lets the second item's fields at +1029 and +1285 be rewritten.
        data[Channel1 + SecondItem + 1028] = 1;
        Text.Put(data + Channel1 + SecondItem + 1029, "Vd");
        Text.Put(data + Channel1 + SecondItem + 1285, "Vd*Vd");
        Text.Put(data + Channel1 + 3112, "Vd");
        Rename(&record);
        Assert.Equal("Vout", Text.Get(data + Channel0 + Item + 516));
        Assert.Equal("Vout-1", Text.Get(data + Channel0 + Item + 772));
        Assert.Equal("Vd", Text.Get(data + Channel0 + Item + 1029));
        Assert.Equal("Vd", Text.Get(data + Channel0 + Item + 1285));
        Assert.Equal("Vd", Text.Get(data + Channel0 + SecondItem + 516));
        Assert.Equal("2*Vout", Text.Get(data + Channel0 + 3112));
        Assert.Equal("Vout", Text.Get(data + Channel1 + Item + 4));
        Assert.Equal("Vout/2", Text.Get(data + Channel1 + Item + 260));
        Assert.Equal("Vd", Text.Get(data + Channel1 + Item + 516));
        Assert.Equal("Vout", Text.Get(data + Channel1 + SecondItem + 1029));
        Assert.Equal("Vout*Vout", Text.Get(data + Channel1 + SecondItem + 1285));
        // The channel expression at +3112 was rewritten under mode 2 but is expected to stay as it
        // is under mode 1.
        Assert.Equal("Vd", Text.Get(data + Channel1 + 3112));
    }

    [Fact]
    public void ConvertBuiltinVarRewritesTheTrailingGroupOnlyUnderItsFlags()
    {
        XtsData record = default;
        sbyte* data = (sbyte*)&record;
        Module1.Clear_XTSData(&record);
        // The flag byte at 89864 governs the fields at 89865 and 90121. The byte at 90377 governs
        // the fields at 90378 and 90634.
        data[89864] = 1;
        Text.Put(data + 89865, "Vd");
        Text.Put(data + 90121, "Vd+1");
        Text.Put(data + 90378, "Vd");
        Text.Put(data + 90634, "Vd");
        Rename(&record);
        Assert.Equal("Vout", Text.Get(data + 89865));
        Assert.Equal("Vout+1", Text.Get(data + 90121));
        Assert.Equal("Vd", Text.Get(data + 90378));
        Assert.Equal("Vd", Text.Get(data + 90634));

        data[90377] = 1;
        Rename(&record);
        Assert.Equal("Vout", Text.Get(data + 90378));
        Assert.Equal("Vout", Text.Get(data + 90634));

        // With the first flag cleared, the field at 90378 also stays Vd even though its own flag
        // is still 1. That pair therefore needs both flags.
        data[89864] = 0;
        Text.Put(data + 89865, "Vd");
        Text.Put(data + 90378, "Vd");
        Rename(&record);
        Assert.Equal("Vd", Text.Get(data + 89865));
        Assert.Equal("Vd", Text.Get(data + 90378));
    }
}
