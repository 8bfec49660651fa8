/*
 * Checks that each option reads as valid only while it is set, and, for 4155 and HP, only while
 * its ignore flag is clear.
 */
using Xunit;

public class OptionTests
{
    [Fact]
    public void OptionSwitchesAreValidWhenSetAndNotIgnored()
    {
        try
        {
            Module1.Set_4155Option(true);
            Module1.Set_4156Option(true);
            Module1.Set_HpOption(true);
            Assert.True(Module1.Opt4155Valid());
            Assert.True(Module1.Opt4156Valid());
            Assert.True(Module1.OptHpValid());

            Module1.IgnoreOpt4155 = true;
            Module1.IgnoreOptHp = true;
            Assert.False(Module1.Opt4155Valid());
            // 4156 has no ignore flag, so it stays valid.
            Assert.True(Module1.Opt4156Valid());
            Assert.False(Module1.OptHpValid());

            Module1.IgnoreOpt4155 = false;
            Module1.IgnoreOptHp = false;
            Module1.Set_4155Option(false);
            Module1.Set_4156Option(false);
            Module1.Set_HpOption(false);
            Assert.False(Module1.Opt4155Valid());
            Assert.False(Module1.Opt4156Valid());
            Assert.False(Module1.OptHpValid());
        }
        finally
        {
            // The ignore flags are static, so they are cleared again for the other tests.
            Module1.IgnoreOpt4155 = false;
            Module1.IgnoreOptHp = false;
        }
    }
}
