// Stand-in for the C and C++ runtime that the native build of Module1 links against (the import
// block of src/Program.cs, left out of this build): the C string functions come from the machine's
// C library, and the C++ string, exception and module-load helpers are small managed replacements
// with only the members that the module calls.
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
    internal static readonly nint PointerSecret = (nint)Random.Shared.NextInt64();

    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "strstr", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern unsafe sbyte* strstr(sbyte* p0, sbyte* p1);
    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "strcpy", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern unsafe sbyte* strcpy(sbyte* p0, sbyte* p1);
    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "strcat", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern unsafe sbyte* strcat(sbyte* p0, sbyte* p1);
    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "strlen", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern unsafe nuint strlen(sbyte* p0);
    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "strcmp", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern unsafe int strcmp(sbyte* p0, sbyte* p1);
    [System.Runtime.InteropServices.DllImport("libc", EntryPoint = "strncpy", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, nuint p2);

    public static unsafe sbyte* GetStringStorageText(StringStorage* p0)
    {
        return p0->Text;
    }

    public static void ThrowModuleLoadException(string p0, Exception p1)
    {
        throw new Exception(p0, p1);
    }

    /// <summary>
    /// Both exceptions are kept as inner exceptions, the original first; a null one is left out.
    /// </summary>
    public static void ThrowNestedModuleLoadException(Exception p0, Exception p1)
    {
        throw new AggregateException(System.Linq.Enumerable.OfType<Exception>(new[] { p0, p1 }));
    }

    public static void RegisterModuleUninitializer(EventHandler p0)
    {
        AppDomain.CurrentDomain.ProcessExit += p0;
    }

    public static void _cexit()
    {
        Console.Out.Flush();
    }

    public static unsafe void* _encode_pointer(void* p0)
    {
        return (void*)((nint)p0 ^ PointerSecret);
    }

    public static unsafe void* _decode_pointer(void* p0)
    {
        // The exclusive or with the secret undoes itself.
        return _encode_pointer(p0);
    }
}

/// <summary>
/// A C++ string: here only the pointer to its NUL-terminated text.
/// </summary>
internal unsafe struct StringStorage
{
    internal sbyte* Text;
}

namespace std
{
    /// <summary>
    /// A C++ logic_error: its message string sits 12 bytes in.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct logic_error
    {
        [FieldOffset(12)]
        internal StringStorage Message;
    }

    /// <summary>
    /// A C++ runtime_error: its message string sits 12 bytes in.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    internal struct runtime_error
    {
        [FieldOffset(12)]
        internal StringStorage Message;
    }
}
