using System.Runtime.InteropServices;

internal partial class Module1
{
    // uint.MaxValue marks a reason that has never been recorded; nothing on this platform records one.
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static bool ya;
    internal static bool yb;
    internal static bool yc;
    internal static bool yl;
    // The count of the module's users.
    internal static int yd;
    // Size, encoded begin and encoded end of the process exit list.
    internal static uint yr;
    internal static unsafe delegate*<void>* ys;
    internal static unsafe delegate*<void>* yt;

    /// <summary>
    /// The module's load is its start.
    /// </summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static unsafe void StartModule()
    {
        b.LanguageSupport languageSupport = default;
        ReserveHandle(&languageSupport);
        try
        {
            RunNativeThreadEntry(&languageSupport);
        }
        finally
        {
            ReleaseHandle(&languageSupport);
        }
    }

    internal static unsafe void aan(b.LanguageSupport* this_)
    {
        if (ShouldRunNativeExit())
        {
            ReportDefaultAppDomainLoadFailure(this_);
        }
        _initatexit_app_domain();
        RegisterAtexitAppDomain();
        ExitHookEnabled = 1;
        ReportUnloadRegistrationFailure(this_);
    }

    internal static void zz()
    {
        _initatexit_m();
        ya = true;
        yc = true;
        if (__native_startup_state == __enative_startup_state.__uninitialized)
        {
            __native_startup_state = __enative_startup_state.__initialized;
            yl = true;
        }
        yb = true;
    }

    /// <summary>
    /// The module has a per-process part: the process exit list.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool zv()
    {
        return true;
    }

    /// <summary>
    /// The module has a native part: the C runtime's exit processing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool zw()
    {
        return true;
    }

    internal static unsafe void aaq()
    {
        RunNativeExitSequence(null);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool abc()
    {
        fixed (ExitListNode* exitList = &ExitList)
        {
            return GetExitItem(exitList) != null;
        }
    }

    internal static unsafe void abb()
    {
        fixed (ExitListNode* exitList = &ExitList)
        {
            SetExitItem(exitList, new object());
        }
    }

    internal static unsafe void abo(ExitListNode* this_, object value)
    {
        *(nint*)this_ = GCHandle.ToIntPtr(GCHandle.Alloc(value));
    }

    internal static unsafe void abg()
    {
        fixed (ExitListNode* exitList = &ExitList)
        {
            FreeGcHandle((NativeHandleSlot*)exitList);
        }
    }

    /// <summary>
    /// Appends a function to the app-domain exit list. Returns -1, and adds nothing, when the list
    /// is full, not set up or already run (its size is then 0).
    /// </summary>
    internal static unsafe int _atexit_m_appdomain(delegate*<void> func)
    {
        delegate*<void>* begin = (delegate*<void>*)_decode_pointer(__onexitbegin_app_domain);
        delegate*<void>* end = (delegate*<void>*)_decode_pointer(__onexitend_app_domain);
        if (end - begin >= __exit_list_size_app_domain)
        {
            return -1;
        }
        *end = func;
        __onexitend_app_domain = (delegate*<void>*)_encode_pointer(end + 1);
        return 0;
    }

    internal static unsafe void _app_exit_callback()
    {
        RunExitList(ref __onexitbegin_app_domain, ref __onexitend_app_domain, ref __exit_list_size_app_domain);
    }

    internal static unsafe void _exit_callback()
    {
        RunExitList(ref ys, ref yt, ref yr);
    }

    /// <summary>
    /// Runs an exit list's functions, the last registered first, then frees the list. The list is
    /// emptied before they run, so each runs once even when one of them throws.
    /// </summary>
    internal static unsafe void RunExitList(ref delegate*<void>* encodedBegin, ref delegate*<void>* encodedEnd, ref uint size)
    {
        if (encodedBegin == null)
        {
            return;
        }
        delegate*<void>* begin = (delegate*<void>*)_decode_pointer(encodedBegin);
        delegate*<void>* end = (delegate*<void>*)_decode_pointer(encodedEnd);
        encodedBegin = null;
        encodedEnd = null;
        size = 0u;
        try
        {
            while (end > begin)
            {
                end--;
                (*end)();
            }
        }
        finally
        {
            Marshal.FreeHGlobal((System.IntPtr)begin);
        }
    }
}

internal enum __enative_startup_state
{
    __uninitialized,
    __initialized
}

/// <summary>
/// One slot that holds a GCHandle.
/// </summary>
internal struct NativeHandleSlot
{
    internal nint Handle;
}

/// <summary>
/// One slot that holds a GCHandle.
/// </summary>
internal struct ExitListNode
{
    internal nint Handle;
}

namespace b
{
    /// <summary>
    /// The start's record: its first slot carries the message of a failed start.
    /// </summary>
    internal struct LanguageSupport
    {
        internal NativeHandleSlot Handle;
    }

    internal class Progress
    {
        internal enum State
        {
            Load
        }
    }

    /// <summary>
    /// A class of this module, to find the module by.
    /// </summary>
    internal class ThisModule
    {
    }
}
