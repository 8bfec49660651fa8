using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

internal partial class Module1
{
    // Global Variables
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int ExitInProgress;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress.State InitState;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static bool AppDomainUnloading;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress.State LoadState;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static int ExitHookEnabled;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress.State ReadyState;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static b.Progress.State UnloadState;

    // Native Variables
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static ExitListNode ExitList;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;
    [System.Runtime.CompilerServices.FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

#if NATIVE_CRT
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern uint _mainCRTStartup();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern double fabs(double p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strcmp(sbyte* p0, sbyte* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strcpy(sbyte* p0, sbyte* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strstr(sbyte* p0, sbyte* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe uint strlen(sbyte* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strncat(sbyte* p0, sbyte* p1, uint p2);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* strcat(sbyte* p0, sbyte* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int __CxxQueryExceptionSize();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxDetectRethrow(void* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe StringStorage* CopyStringStorage(StringStorage* p0, StringStorage* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyStringStorage(StringStorage* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* GetStringStorageText(StringStorage* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeBlock64A* CopyNativeBlock64A(NativeBlock64A* p0, NativeBlock64A* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe NativeBlock64B* CopyNativeBlock64B(NativeBlock64B* p0, NativeBlock64B* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern int getchar();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FindNextFileA(void* p0, _WIN32_FIND_DATAA* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int FindClose(void* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* FindFirstFileA(sbyte* p0, _WIN32_FIND_DATAA* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DeleteArray(void* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe std.exception* CopyNativeException(std.exception* p0, std.exception* p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.ThisCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void DestroyNativeException(std.exception* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int _stricmp(sbyte* p0, sbyte* p1);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int p0);
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0, Exception p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadError();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(Exception p0, Exception p1);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void RegisterModuleUninitializer(EventHandler p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern void terminate();
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* p0);
    [System.Runtime.InteropServices.DllImport("", EntryPoint = "", SetLastError = true, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged)]
    [System.Security.SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();
#endif


    internal static unsafe sbyte* FindSubstring(sbyte* _Str, sbyte* _SubStr)
    {
        return strstr(_Str, _SubStr);
    }

    internal static void Set_4155Option([MarshalAs(UnmanagedType.U1)] bool flag)
    {
        Opt4155 = flag;
    }

    /// <summary>
    /// The option only counts when it is set and not overridden by the ignore flag.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool Opt4155Valid()
    {
        return Opt4155 && !IgnoreOpt4155;
    }

    internal static void Set_4156Option([MarshalAs(UnmanagedType.U1)] bool flag)
    {
        Opt4156 = flag;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool Opt4156Valid()
    {
        return Opt4156;
    }

    internal static void Set_HpOption([MarshalAs(UnmanagedType.U1)] bool flag)
    {
        OptHp = flag;
    }

    /// <summary>
    /// Same rule as Opt4155Valid: the option must be set and not ignored.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool OptHpValid()
    {
        return OptHp && !IgnoreOptHp;
    }

    /// <summary>
    /// DstStr must have room for Prefix and AddStr plus the terminator. Neither length is checked.
    /// </summary>
    internal static unsafe sbyte* MakeAutoAnalysisTagPrefix(sbyte* DstStr, sbyte* Prefix, sbyte* AddStr)
    {
        strcpy(DstStr, Prefix);
        strcat(DstStr, AddStr);
        return DstStr;
    }

    internal static unsafe sbyte* GetLogicErrorMessage(std.logic_error* A)
    {
        // The message storage sits 12 bytes into the exception object. Changing that layout breaks
        // both message getters.
        return GetStringStorageText((StringStorage*)((nint)A + 12));
    }

    internal static unsafe sbyte* GetRuntimeErrorMessage(std.runtime_error* A)
    {
        return GetStringStorageText((StringStorage*)((nint)A + 12));
    }

    /// <summary>
    /// The returned buffer comes from the unmanaged global heap. The caller owns it and must
    /// release it with Marshal.FreeHGlobal.
    /// </summary>
    internal static unsafe sbyte* SystemStringToAnsiCharPtr(string Str)
    {
        return (sbyte*)Marshal.StringToHGlobalAnsi(Str).ToPointer();
    }

    /// <summary>
    /// Returns true if the pattern matches anywhere in the target. Both strings are converted from
    /// ANSI bytes. An invalid pattern makes the Regex constructor throw an ArgumentException.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool RegexSearch(sbyte* TargetStr, sbyte* RegPattern)
    {
        bool result;
        Match match;
        Regex regex = null;
        match = null;
        regex = new Regex(new string(RegPattern));
        match = regex.Match(new string(TargetStr));
        if (match.Success)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Replaces every match of the pattern. The substitution string is read as a .NET replacement,
    /// so "$1" or "$$" are interpreted rather than copied literally.
    /// </summary>
    internal static unsafe string xSubstitution(string TargetStr, sbyte* RegPattern, sbyte* SubstitutionStr)
    {
        Regex regex;
        string replaceStr;
        string regexPattern = null;
        replaceStr = null;
        regex = null;
        regexPattern = new string(RegPattern);
        replaceStr = new string(SubstitutionStr);
        regex = new Regex(regexPattern);
        return regex.Replace(TargetStr, replaceStr);
    }

    /// <summary>
    /// Clears the setup record by writing a zero into the first byte of each text field, which
    /// makes it an empty string. Numeric fields are set to 0. Bytes after each terminator are left
    /// untouched, so the record is reset but not wiped.
    /// </summary>
    internal static unsafe void Clear_XTSData(XtsData* XTS)
    {
        sbyte* data = (sbyte*)XTS;
        data[0] = 0;
        data[200] = 0;
        data[456] = 0;
        // Ten entries of 0xD20 (3360) bytes each start at offset 464. Together they end at 464 +
        // 33600 = 34064, the next field cleared below.
        for (int i = 0; i < 10; i++)
        {
            // Inside an entry there are eight 256-byte text fields at 0..1792, then three doubles
            // at 2048..2064, five more text fields from 2072, and an int at 3352.
            sbyte* entry = data + 464 + i * 0xD20;
            entry[0] = 0;
            entry[256] = 0;
            entry[512] = 0;
            entry[768] = 0;
            entry[1024] = 0;
            entry[1280] = 0;
            entry[1536] = 0;
            entry[1792] = 0;
            *(double*)(entry + 2048) = 0d;
            *(double*)(entry + 2056) = 0d;
            *(double*)(entry + 2064) = 0d;
            entry[2072] = 0;
            entry[2328] = 0;
            entry[2584] = 0;
            entry[2840] = 0;
            entry[3096] = 0;
            *(int*)(entry + 3352) = 0;
        }
        data[34320] = 0;
        data[34064] = 0;
        data[34576] = 0;
        data[34577] = 0;
        data[34833] = 0;
        *(double*)(data + 35096) = 0d;
        *(double*)(data + 35104) = 0d;
        *(double*)(data + 35112) = 0d;
        *(double*)(data + 35120) = 0d;
        *(double*)(data + 35128) = 0d;
        data[35136] = 0;
        *(double*)(data + 35144) = 0d;
        *(double*)(data + 35152) = 0d;
        *(double*)(data + 35160) = 0d;
        *(double*)(data + 35168) = 0d;
        data[35176] = 0;
        *(double*)(data + 35184) = 0d;
        *(double*)(data + 35192) = 0d;
        *(double*)(data + 35200) = 0d;
        *(double*)(data + 35208) = 0d;
        *(double*)(data + 35216) = 0d;
        data[35224] = 0;
        *(double*)(data + 35232) = 0d;
        *(double*)(data + 35240) = 0d;
        *(double*)(data + 35248) = 0d;
        data[35256] = 0;
        data[35512] = 0;
        *(double*)(data + 35768) = 0d;
        *(double*)(data + 35776) = 0d;
        *(double*)(data + 35784) = 0d;
        *(double*)(data + 35792) = 0d;
        data[35800] = 0;
        *(double*)(data + 36056) = 0d;
        *(double*)(data + 36064) = 0d;
        data[36072] = 0;
        *(double*)(data + 36328) = 0d;
        data[36336] = 0;
        data[36592] = 0;
        *(double*)(data + 36848) = 0d;
        *(double*)(data + 36856) = 0d;
        *(double*)(data + 36864) = 0d;
        *(double*)(data + 36872) = 0d;
        *(double*)(data + 36880) = 0d;
        data[36888] = 0;
        data[37144] = 0;
        // Twenty entries of 0x300 (768) bytes from offset 37400 end at 37400 + 15360 = 52760,
        // where the second table starts.
        for (int i = 0; i < 20; i++)
        {
            // Each 768-byte entry holds three 256-byte text fields. The one at +512 is the field
            // that Convert_BuiltinVar rewrites.
            sbyte* entry = data + 37400 + i * 0x300;
            entry[0] = 0;
            entry[256] = 0;
            entry[512] = 0;
        }
        // The second table also has twenty 768-byte entries. It ends at 52760 + 15360 = 68120.
        for (int i = 0; i < 20; i++)
        {
            sbyte* entry = data + 52760 + i * 0x300;
            entry[0] = 0;
            entry[256] = 0;
            entry[512] = 0;
        }
        data[68120] = 0;
        data[68128] = 0;
        data[68384] = 0;
        *(double*)(data + 68640) = 0d;
        *(double*)(data + 68648) = 0d;
        // Eight entries of 0x210 (528) bytes from 68656 end at 68656 + 4224 = 72880. Each entry
        // holds two text fields and two doubles.
        for (int i = 0; i < 8; i++)
        {
            sbyte* entry = data + 68656 + i * 0x210;
            entry[0] = 0;
            entry[256] = 0;
            *(double*)(entry + 512) = 0d;
            *(double*)(entry + 520) = 0d;
        }
        // Twenty 256-byte names from 72880 end at 78000, where the next list of twenty starts.
        for (int i = 0; i < 20; i++)
        {
            data[72880 + i * 0x100] = 0;
        }
        for (int i = 0; i < 20; i++)
        {
            data[78000 + i * 0x100] = 0;
        }
        // Two channel blocks of 0xD28 (3368) bytes from 83128 end at 83128 + 6736 = 89864, where
        // the trailing flag/text group starts.
        for (int i = 0; i < 2; i++)
        {
            sbyte* channel = data + 83128 + i * 0xD28;
            channel[0] = 0;
            *(int*)(channel + 4) = 0;
            *(int*)(channel + 8) = 0;
            // Each channel holds two items of 0x608 (1544) bytes, starting at +12. They end at 12
            // + 3088 = 3100, just before the double at +3104.
            for (int j = 0; j < 2; j++)
            {
                sbyte* item = channel + 12 + j * 0x608;
                *(int*)item = 0;
                item[4] = 0;
                item[260] = 0;
                item[516] = 0;
                item[772] = 0;
                item[1028] = 0;
                item[1029] = 0;
                item[1285] = 0;
            }
            *(double*)(channel + 3104) = 0d;
            channel[3112] = 0;
        }
        // The bytes at 89864 and 90377 are flags. Convert_BuiltinVar reads them to decide whether
        // the text fields that follow each flag are in use.
        data[89864] = 0;
        data[89865] = 0;
        data[90121] = 0;
        data[90377] = 0;
        data[90378] = 0;
        data[90634] = 0;
    }

    /// <summary>
    /// Replaces one built-in variable name (orig) with converted across the setup record. orig
    /// serves two roles. For name fields it is an exact string compared with strcmp. For expression
    /// fields it is used as a .NET regular expression. Both source strings must be NUL-terminated.
    /// </summary>
    internal static unsafe void Convert_BuiltinVar(sbyte* orig, sbyte* converted, XtsData* XTS)
    {
        sbyte* data = (sbyte*)XTS;
        int nP;
        // Only the first six entries of each 768-byte table are visited here.
        for (int i = 0; i < 6; i++)
        {
            sbyte* entry = data + 52760 + i * 0x300;
            // An entry whose first text field is empty is treated as unused, and its expression
            // field at +512 is skipped.
            if (strlen(entry) > 0u && RegexSearch(entry + 512, orig))
            {
                Substitution(entry + 512, orig, converted);
            }
            entry = data + 37400 + i * 0x300;
            if (strlen(entry) > 0u && RegexSearch(entry + 512, orig))
            {
                Substitution(entry + 512, orig, converted);
            }
        }
        // Name fields must match orig exactly. strncpy then copies at most 256 bytes into the
        // 256-byte slot.
        if (strcmp(data + 68128, orig) == 0)
        {
            strncpy(data + 68128, converted, 256u);
        }
        for (int l = 0; l < 2; l++)
        {
            sbyte* entry = data + 68656 + l * 0x210;
            if (strcmp(entry, orig) == 0)
            {
                strncpy(entry, converted, 256u);
            }
        }
        for (int n = 0; n < 8; n++)
        {
            sbyte* entry = data + 72880 + n * 0x100;
            if (strcmp(entry, orig) == 0)
            {
                strncpy(entry, converted, 256u);
            }
        }
        for (int m = 0; m < 2; m++)
        {
            sbyte* entry = data + 78000 + m * 0x100;
            if (strcmp(entry, orig) == 0)
            {
                strncpy(entry, converted, 256u);
            }
        }
        for (int k = 0; k < 2; k++)
        {
            sbyte* channel = data + 83128 + k * 0xD28;
            // A channel mode of 2 or 3 uses one item. Any other mode uses both items.
            if (*(int*)(channel + 4) == 2 || *(int*)(channel + 4) == 3)
            {
                nP = 1;
            }
            else
            {
                nP = 2;
            }
            for (int j = 0; j < nP; j++)
            {
                sbyte* item = channel + 12 + j * 0x608;
                // An item type of 0 carries two expression fields. Any other type carries a name
                // plus expressions, and a flag at +1028 enables a second name/expression pair.
                if (*(int*)item == 0)
                {
                    if (RegexSearch(item + 4, orig))
                    {
                        Substitution(item + 4, orig, converted);
                    }
                    if (RegexSearch(item + 260, orig))
                    {
                        Substitution(item + 260, orig, converted);
                    }
                }
                else
                {
                    if (strcmp(item + 516, orig) == 0)
                    {
                        strncpy(item + 516, converted, 256u);
                    }
                    if (RegexSearch(item + 772, orig))
                    {
                        Substitution(item + 772, orig, converted);
                    }
                    if (item[1028] != 0)
                    {
                        if (strcmp(item + 1029, orig) == 0)
                        {
                            strncpy(item + 1029, converted, 256u);
                        }
                        if (RegexSearch(item + 1285, orig))
                        {
                            Substitution(item + 1285, orig, converted);
                        }
                    }
                }
            }
            // The channel expression at +3112 is only consulted when the mode is 2.
            if (*(int*)(channel + 4) == 2 && RegexSearch(channel + 3112, orig))
            {
                Substitution(channel + 3112, orig, converted);
            }
        }
        // The trailing group is only rewritten when its flag is set. The second pair inside it is
        // also gated by the flag at 90377.
        if (data[89864] != 0)
        {
            if (strcmp(data + 89865, orig) == 0)
            {
                strncpy(data + 89865, converted, 256u);
            }
            if (RegexSearch(data + 90121, orig))
            {
                Substitution(data + 90121, orig, converted);
            }
            if (data[90377] != 0)
            {
                if (strcmp(data + 90378, orig) == 0)
                {
                    strncpy(data + 90378, converted, 256u);
                }
                if (RegexSearch(data + 90634, orig))
                {
                    Substitution(data + 90634, orig, converted);
                }
            }
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CompareDouble_Equal(double Src, double Dst)
    {
        bool result;
        // This is an absolute tolerance equal to double epsilon. Near 1.0, values within about
        // 2.2e-16 count as equal. For magnitudes of about 2 or more the check is effectively exact
        // equality.
        if (Math.Abs(Src - Dst) < 2.220446049250313E-16)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool CompareDouble_Small(double Src, double Dst)
    {
        bool result;
        // True only when Src is below Dst by more than epsilon. For example, 1.0 against 1.0 +
        // 1e-17 returns false.
        if (Src < Dst - 2.220446049250313E-16)
        {
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Only ASCII A–Z are shifted, by +32; all other bytes are copied unchanged. Each byte is read
    /// before it is written at the same index, so Dest may be the same buffer as String.
    /// </summary>
    internal static unsafe sbyte* StringToLower(sbyte* Dest, sbyte* String)
    {
        int i;
        for (i = 0; String[i] != 0; i++)
        {
            int result;
            if (String[i] >= 'A' && String[i] <= 'Z')
            {
                result = String[i] + 32;
            }
            else
            {
                result = String[i];
            }
            Dest[i] = (sbyte)result;
        }
        Dest[i] = 0;
        return Dest;
    }

    /// <summary>
    /// Byte 26 expands to "deg" and byte 27 to "ohm", so each such byte grows to three. dest must
    /// hold up to three times the source length plus one. For example, 4 special bytes need 13
    /// bytes.
    /// </summary>
    internal static unsafe void Convert_StringWithSpecialChar(sbyte* dest, sbyte* src)
    {
        sbyte* ptrDest;
        sbyte* ptrSrc;
        sbyte nCodeDegree = 26;
        sbyte nCodeOhm = 27;
        ptrDest = dest;
        ptrSrc = src;
        while (*ptrSrc != 0)
        {
            if (*ptrSrc == nCodeDegree)
            {
                *ptrDest = ((sbyte)'d');
                ptrDest++;
                *ptrDest = ((sbyte)'e');
                ptrDest++;
                *ptrDest = ((sbyte)'g');
            }
            else if (*ptrSrc == nCodeOhm)
            {
                *ptrDest = ((sbyte)'o');
                ptrDest++;
                *ptrDest = ((sbyte)'h');
                ptrDest++;
                *ptrDest = ((sbyte)'m');
            }
            else
            {
                *ptrDest = *ptrSrc;
            }
            ptrSrc++;
            // The source always advances by one byte. The destination advances one byte here, on
            // top of the two extra steps taken for an expansion.
            ptrDest++;
        }
        *ptrDest = 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainInitialized()
    {
        // uint.MaxValue marks a reason that has never been recorded.
        return __native_dllmain_reason != uint.MaxValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainProcessAttach()
    {
        // A reason of 1 means process attach.
        return __native_dllmain_reason == 1;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsDllMainProcessDetach()
    {
        // A reason of 0 means process detach.
        return __native_dllmain_reason == 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsVcclritInitialized()
    {
        return __native_vcclrit_reason != uint.MaxValue;
    }

    /// <summary>
    /// True if no DllMain reason has been recorded, or if a vcclrit reason is present. Otherwise
    /// true only when the recorded DllMain reason is neither attach (1) nor detach (0).
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeStartupInactive()
    {
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        return __native_dllmain_reason != 1 && __native_dllmain_reason != 0;
    }

    internal static unsafe int KeepIntMaxValueAlive(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        return 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool ShouldRunNativeExit()
    {
        return (zv() && !ya) || (zw() && !yc && __native_startup_state == __enative_startup_state.__uninitialized);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeInitialized()
    {
        return yb;
    }

    internal static void ResetExitHookEnabled()
    {
        ExitHookEnabled = 0;
    }

    internal static void ResetExitInProgress()
    {
        ExitInProgress = 0;
    }

    internal static void ResetAppDomainUnloading()
    {
        AppDomainUnloading = false;
    }

    internal static void ResetReadyState()
    {
        ReadyState = b.Progress.State.Load;
    }

    internal static void ResetLoadState()
    {
        LoadState = b.Progress.State.Load;
    }

    internal static void ResetUnloadState()
    {
        UnloadState = b.Progress.State.Load;
    }

    internal static void ResetInitState()
    {
        InitState = b.Progress.State.Load;
    }

    internal static unsafe void ReportDefaultAppDomainLoadFailure(b.LanguageSupport* this_)
    {
        SetHandleTarget((NativeHandleSlot*)this_, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        zz();
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void ReportUnloadRegistrationFailure(b.LanguageSupport* this_)
    {
        SetHandleTarget((NativeHandleSlot*)this_, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new System.EventHandler(OnAppDomainExit));
    }

    internal static void RunAppExitCallback()
    {
        _app_exit_callback();
    }

    /// <summary>
    /// The order matters: the exit callback runs first, then the flags are cleared. _cexit runs
    /// only when yl is set, and it resets the startup state to uninitialized so startup could run
    /// again.
    /// </summary>
    internal static unsafe int RunNativeExitSequence(void* cookie)
    {
        _exit_callback();
        ya = false;
        if (yl)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.__uninitialized;
            yl = false;
        }
        yc = false;
        return 0;
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Runtime.ConstrainedExecution.PrePrepareMethod]
    internal static void OnAppDomainExit(object source, System.EventArgs arguments)
    {
        // The exchange lets only the first caller past ExitInProgress run the exit work. Later or
        // concurrent calls fall through and do nothing.
        if (ExitHookEnabled != 0 && System.Threading.Interlocked.Exchange(ref ExitInProgress, 1) == 0)
        {
            // The count is read and decremented before the callback. Only the caller that brings
            // it to zero runs aaq afterwards.
            bool lastUser = System.Threading.Interlocked.Decrement(ref yd) == 0;
            _app_exit_callback();
            if (lastUser)
            {
                aaq();
            }
        }
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FinishNativeThreadExit(b.LanguageSupport* this_, System.Exception innerException)
    {
        try
        {
            bool lastUser = System.Threading.Interlocked.Decrement(ref yd) == 0;
            RunAppExitCallback();
            if (lastUser)
            {
                aaq();
            }
        }
        catch (System.Exception ex)
        {
            // An exception thrown while undoing the count is nested with the original one, so
            // neither error is lost.
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch
        {
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [System.Runtime.ConstrainedExecution.ReliabilityContract(System.Runtime.ConstrainedExecution.Consistency.WillNotCorruptState, System.Runtime.ConstrainedExecution.Cer.Success)]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void RunNativeThreadEntry(b.LanguageSupport* this_)
    {
        // success records whether the count was incremented. The catch blocks undo that increment
        // only if it happened.
        bool success = false;
        System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // The stored message is what ThrowModuleLoadException reports if any later step
            // throws.
            SetHandleTarget((NativeHandleSlot*)this_, "The C++ module failed to load.\n");
            System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                System.Threading.Interlocked.Increment(ref yd);
                success = true;
            }
            aan(this_);
        }
        catch (System.Exception ex)
        {
            if (success)
            {
                FinishNativeThreadExit(this_, ex);
            }
            // Any failure is rethrown as a module load exception that carries the message last
            // stored in the handle.
            ThrowModuleLoadException(GetHandleTarget((NativeHandleSlot*)this_), ex);
        }
        catch
        {
            if (success)
            {
                FinishNativeThreadExit(this_, null);
            }
            ThrowModuleLoadException(GetHandleTarget((NativeHandleSlot*)this_), null);
        }
    }

    internal static unsafe b.LanguageSupport* ReserveHandle(b.LanguageSupport* this_)
    {
        AllocGcHandle((NativeHandleSlot*)this_);
        return this_;
    }

    internal static unsafe void ReleaseHandle(b.LanguageSupport* this_)
    {
        FreeGcHandle((NativeHandleSlot*)this_);
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeHandleSlot* AllocGcHandle(NativeHandleSlot* this_)
    {
        // The handle is allocated with no target. SetHandleTarget later fills in the message
        // string.
        *(nint*)this_ = GCHandle.ToIntPtr(GCHandle.Alloc(null));
        return this_;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeGcHandle(NativeHandleSlot* this_)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(*(nint*)this_);
        // Free is followed by zeroing the slot, so a zero slot means no handle.
        gCHandle.Free();
        *(nint*)this_ = 0;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe NativeHandleSlot* SetHandleTarget(NativeHandleSlot* this_, string s)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(*(nint*)this_);
        gCHandle.Target = s;
        return this_;
    }

    internal static unsafe string GetHandleTarget(NativeHandleSlot* this_)
    {
        GCHandle gCHandle = GCHandle.FromIntPtr(*(nint*)this_);
        return (string)gCHandle.Target;
    }

    internal static unsafe void RegisterAtexitAppDomain()
    {
        _atexit_m_appdomain(&abg);
    }

    [System.Diagnostics.DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool EnsureAtexitInitialized()
    {
        // The check is repeated after abb, so the result reflects whether initialization actually
        // took effect.
        if (!abc())
        {
            abb();
        }
        return abc();
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (EnsureAtexitInitialized())
        {
            // The block holds 32 pointer-sized entries, which matches the capacity of 32 set below.
            // Begin and end both start at the same encoded pointer, meaning the list is empty.
            System.IntPtr hGlobal = Marshal.AllocHGlobal(32 * sizeof(delegate*<void>));
            ys = (delegate*<void>*)_encode_pointer(hGlobal.ToPointer());
            yt = ys;
            yr = 32u;
            result = 1;
        }
        // Returns 0 when atexit setup could not be completed.
        return result;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        if (EnsureAtexitInitialized())
        {
            System.IntPtr hGlobal = Marshal.AllocHGlobal(32 * sizeof(delegate*<void>));
            __onexitbegin_app_domain = (delegate*<void>*)_encode_pointer(hGlobal.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        // Returns 1 even when setup was not completed.
        return 1;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void SetExitItem(ExitListNode* this_, object value)
    {
        *(nint*)this_ = 0;
        abo(this_, value);
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe System.ValueType GetExitItem(ExitListNode* this_)
    {
        // A zero slot yields null. Otherwise the result is the boxed GCHandle stored there.
        nint handle = *(nint*)this_;
        if (handle != 0)
        {
            return GCHandle.FromIntPtr(handle);
        }
        return null;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static System.ModuleHandle GetThisModuleHandle()
    {
        return typeof(b.ThisModule).Module.ModuleHandle;
    }

    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethodPointer(delegate*<void*> methodToken)
    {
        System.IntPtr result;
        System.RuntimeMethodHandle runtimeMethodHandle;
        System.ModuleHandle moduleHandle = GetThisModuleHandle();
        // The function pointer value is treated as a metadata token of this module and resolved to
        // the method's real entry point.
        runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
        result = runtimeMethodHandle.GetFunctionPointer();
        return (delegate*<void*>)result.ToPointer();
    }
}
