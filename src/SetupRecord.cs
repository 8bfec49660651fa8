using System.Runtime.InteropServices;

internal partial class Module1
{
    // Option flags. The ignore flags are set by callers in the larger program.
    internal static bool Opt4155;
    internal static bool IgnoreOpt4155;
    internal static bool Opt4156;
    internal static bool OptHp;
    internal static bool IgnoreOptHp;

    /// <summary>
    /// Rewrites the 256-byte text field TargetStr in place with every match of the pattern
    /// replaced, as xSubstitution does it.
    /// </summary>
    internal static unsafe void Substitution(sbyte* TargetStr, sbyte* RegPattern, sbyte* SubstitutionStr)
    {
        sbyte* result = SystemStringToAnsiCharPtr(xSubstitution(new string(TargetStr), RegPattern, SubstitutionStr));
        strncpy(TargetStr, result, 256u);
        Marshal.FreeHGlobal((System.IntPtr)result);
    }
}

/// <summary>
/// The setup record: 90890 bytes, rounded up to 8 for its doubles. Clear_XTSData and
/// Convert_BuiltinVar reach every field by its byte offset.
/// </summary>
internal unsafe struct XtsData
{
    internal fixed double Data[90896 / 8];
}
