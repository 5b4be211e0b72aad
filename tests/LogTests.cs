/*
 * Checks that writing a normal message through Log.ToConsole leaves the console foreground colour
 * something other than black.
 */
using System;

namespace Norremex.Tests
{
    public class LogTests
    {
        [Fact]
        public void ConsoleMessageLeavesNoBlackColourBehind()
        {
            Log.ToConsole(LogMsgType.Normal, "message");
            Assert.NotEqual(ConsoleColor.Black, Console.ForegroundColor);
        }
    }
}
