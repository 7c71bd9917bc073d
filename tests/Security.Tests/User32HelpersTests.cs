/*
 * Runs User32Helpers.OpenKey in a separate process through FormTestHelpers, and compares the
 * output lines prefixed "user32: " with the exact message sequence expected for the tree and list
 * views.
 */
using System;
using System.Linq;
using ReUsableCode.MyUsers32Helpers;
using Xunit;

namespace Security.Tests
{
    public class User32HelpersTests
    {
        [Fact]
        public void OpenKey_CollapsesRegeditsTree_TypesThePath_ThenSelectsTheValue()
        {
            // The script loads the helper assembly, then calls OpenKey with a short path and a
            // value name.
            string typed = FormTestHelpers.RunInAnotherProcess("LoadAssembly(@\"" + typeof(User32Helpers).Assembly.Location + "\");\n"
                + "ReUsableCode.MyUsers32Helpers.User32Helpers.OpenKey(@\"HKCU\\Run\", \"Go\");\n");

            string tree = "user32: SysTreeView32 ", list = "user32: SysListView32 ";
            // Twenty 0x25 key-downs go to the tree. A 0x27 key-down precedes each path segment
            // typed a character at a time, and the list view gets 0x24 followed by the value name.
            string[] expected = Enumerable.Repeat(tree + "WM_KEYDOWN key 0x25", 20).Concat(new string[] {
                tree + "WM_KEYDOWN key 0x27",
                tree + "WM_CHAR 'H'", tree + "WM_CHAR 'K'", tree + "WM_CHAR 'C'", tree + "WM_CHAR 'U'",
                tree + "WM_KEYDOWN key 0x27",
                tree + "WM_CHAR 'R'", tree + "WM_CHAR 'U'", tree + "WM_CHAR 'N'",
                list + "WM_KEYDOWN key 0x24", list + "WM_CHAR 'G'", list + "WM_CHAR 'o'" }).ToArray();
            Assert.Equal(expected, typed.Split('\n').Where(line => line.StartsWith("user32: ")).ToArray());
        }
    }
}
