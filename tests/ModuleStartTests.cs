/*
 * Checks the module's start and exit through its static state. The module initializer has run
 * before any test does. The two exit tests call StartModule again when they finish, and the reason
 * test restores uint.MaxValue. Ran records the exit functions in the order they run, which lets a
 * test check their order and count.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Xunit;

public unsafe class ModuleStartTests
{
    private static readonly List<string> Ran = new List<string>();

    private static void First()
    {
        Ran.Add("first");
    }

    private static void Second()
    {
        Ran.Add("second");
    }

    private static void Failing()
    {
        throw new InvalidOperationException("exit failed");
    }

    [Fact]
    public void TheModuleHasStartedOnceLoaded()
    {
        // These values belong to a freshly loaded module, with one user and the exit hook enabled.
        Assert.Equal(__enative_startup_state.__initialized, Module1.__native_startup_state);
        Assert.Equal(1, Module1.yd);
        Assert.Equal(1, Module1.ExitHookEnabled);
        Assert.True(Module1.IsNativeInitialized());
        Assert.False(Module1.ShouldRunNativeExit());
    }

    [Fact]
    public void AppDomainExitRunsTheFullExitListLastFirstAndOnce()
    {
        Ran.Clear();
        try
        {
            Assert.Equal(0, Module1._atexit_m_appdomain(&First));
            int added = 0;
            // Forty tries overfill the list. Once end minus begin reaches the size,
            // _atexit_m_appdomain returns -1, so only 30 of the tries are added after First.
            for (int i = 0; i < 40; i++)
            {
                if (Module1._atexit_m_appdomain(&Second) == 0)
                {
                    added++;
                }
            }
            // 32 entries in all, one of them the release of the exit lists' lock object.
            Assert.Equal(30, added);

            // RunExitList calls from the end back to the start, so the 30 Second calls run before
            // First, which lands at Ran[30].
            Module1.OnAppDomainExit(null, EventArgs.Empty);
            Assert.Equal(31, Ran.Count);
            Assert.Equal("second", Ran[0]);
            Assert.Equal("first", Ran[30]);
            Assert.False(Module1.abc());
            Assert.Equal(0, Module1.yd);
            Assert.Equal(__enative_startup_state.__uninitialized, Module1.__native_startup_state);

            // RunExitList cleared the list's pointers and set its size to 0 before calling
            // anything. A second exit therefore runs nothing, and a new entry is refused with -1.
            Module1.OnAppDomainExit(null, EventArgs.Empty);
            Assert.Equal(31, Ran.Count);
            Assert.Equal(-1, Module1._atexit_m_appdomain(&First));
        }
        finally
        {
            // After an exit the module is uninitialized and has no users, so it is started again
            // to get back the state that TheModuleHasStartedOnceLoaded checks.
            Module1.ResetExitInProgress();
            Module1.StartModule();
        }
    }

    [Fact]
    public void AnExitFunctionFailingWhileAFailedStartIsUndoneKeepsBothErrors()
    {
        try
        {
            Module1._atexit_m_appdomain(&Failing);
            Exception start = new Exception("start failed");
            // The test expects the start error first and the exit function's error second, which
            // is the order ThrowNestedModuleLoadException keeps.
            AggregateException error = Assert.Throws<AggregateException>(() => Module1.FinishNativeThreadExit(null, start));
            Assert.Same(start, error.InnerExceptions[0]);
            Assert.Equal("exit failed", error.InnerExceptions[1].Message);
            Assert.Equal(0, Module1.yd);
        }
        finally
        {
            Module1.StartModule();
        }
    }

    [Fact]
    public void StateQueriesTellRecordedFromUnrecordedReasons()
    {
        try
        {
            // With both reasons at uint.MaxValue, the unrecorded mark, neither one counts as
            // recorded.
            Assert.False(Module1.IsDllMainInitialized());
            Assert.False(Module1.IsVcclritInitialized());
            Assert.True(Module1.IsNativeStartupInactive());

            // Reason 1 reads as attach and reason 0 as detach, and either one makes startup
            // active. Reason 2 is neither, and startup reads as inactive.
            Module1.__native_dllmain_reason = 1;
            Assert.True(Module1.IsDllMainInitialized());
            Assert.True(Module1.IsDllMainProcessAttach());
            Assert.False(Module1.IsNativeStartupInactive());

            Module1.__native_dllmain_reason = 0;
            Assert.True(Module1.IsDllMainProcessDetach());
            Assert.False(Module1.IsNativeStartupInactive());

            Module1.__native_dllmain_reason = 2;
            Assert.False(Module1.IsDllMainProcessAttach());
            Assert.False(Module1.IsDllMainProcessDetach());
            Assert.True(Module1.IsNativeStartupInactive());

            Module1.__native_dllmain_reason = 1;
            Module1.__native_vcclrit_reason = 1;
            Assert.True(Module1.IsVcclritInitialized());
            Assert.True(Module1.IsNativeStartupInactive());
        }
        finally
        {
            Module1.__native_dllmain_reason = uint.MaxValue;
            Module1.__native_vcclrit_reason = uint.MaxValue;
        }
    }

    [Fact]
    public void ResolveMethodPointerGivesTheEntryPointOfAMetadataToken()
    {
        MethodInfo method = typeof(Module1).GetMethod(nameof(Module1.CompareDouble_Equal), BindingFlags.NonPublic | BindingFlags.Static);
        // The method's metadata token is passed in place of a pointer. The result must equal the
        // method's own entry point and must be callable with its signature.
        delegate*<void*> entry = Module1.ResolveMethodPointer((delegate*<void*>)method.MetadataToken);
        Assert.Equal(method.MethodHandle.GetFunctionPointer(), (IntPtr)entry);
        Assert.True(((delegate*<double, double, bool>)entry)(1.0, 1.0));
    }
}
