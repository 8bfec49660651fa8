// Does what a caller in the larger program does: clears a setup record, fills a few of its fields,
// renames one built-in variable across it, and asks the text helpers and the option switches.
using System;

internal static unsafe class Example
{
    // Offsets that the comments of Clear_XTSData give.
    private const int FirstTableEntry = 37400;
    private const int NameField = 72880;
    private const int ChannelBlock = 83128;

    private static void Main()
    {
        XtsData* xts = (XtsData*)System.Runtime.InteropServices.Marshal.AllocHGlobal(sizeof(XtsData));
        sbyte* data = (sbyte*)xts;
        Module1.Clear_XTSData(xts);
        Put(data + FirstTableEntry, "Ids");
        Put(data + FirstTableEntry + 512, "VDS*2+VDS/4");
        Put(data + NameField, "VDS");
        *(int*)(data + ChannelBlock + 4) = 2;
        Put(data + ChannelBlock + 3112, "sqrt(VDS)");
        Print("before", data);
        fixed (byte* orig = "VDS\0"u8, converted = "Vdrain\0"u8)
        {
            Module1.Convert_BuiltinVar((sbyte*)orig, (sbyte*)converted, xts);
        }
        Print("after", data);
        System.Runtime.InteropServices.Marshal.FreeHGlobal((IntPtr)xts);

        sbyte* label = stackalloc sbyte[32];
        fixed (byte* src = "T=25\u001A C, R=10\u001B\0"u8)
        {
            Module1.Convert_StringWithSpecialChar(label, (sbyte*)src);
        }
        Console.WriteLine($"special chars: {new string(label)}");

        Module1.Set_4155Option(true);
        Module1.Set_4156Option(false);
        Module1.Set_HpOption(true);
        Console.WriteLine($"4155: {Module1.Opt4155Valid()}, 4156: {Module1.Opt4156Valid()}, HP: {Module1.OptHpValid()}");
    }

    private static void Put(sbyte* field, string text)
    {
        for (int i = 0; i < text.Length; i++)
        {
            field[i] = (sbyte)text[i];
        }
        field[text.Length] = 0;
    }

    private static void Print(string when, sbyte* data)
    {
        Console.WriteLine($"{when}: expression \"{new string(data + FirstTableEntry + 512)}\", name \"{new string(data + NameField)}\", channel \"{new string(data + ChannelBlock + 3112)}\"");
    }
}
