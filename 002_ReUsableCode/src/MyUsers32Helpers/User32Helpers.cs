/*
 * Wraps user32 window functions and uses them in OpenKey to drive the Registry Editor to a given
 * key. OpenKey finds or starts regedit and focuses its tree view. It collapses the tree, then
 * types the key path as keystrokes, pressing Right to expand at each backslash. When a value name
 * is given, it types that name into the list view to select it.
 */
using System;
using System.Runtime.InteropServices;
namespace ReUsableCode.MyUsers32Helpers
{
    public class User32Helpers
    {
        /// <summary>
        /// Same number as WM_KEYDOWN; OpenKey sends key presses under this name.
        /// </summary>
        public const uint WM_DOWN = 0x100;
        public const int VK_HOME = 0x24;
        public const int SW_SHOW = 5;
        public const int VK_DOWN = 0x28;
        public const int WM_KEYDOWN = 0x100;
        public const int VK_LEFT = 0x25;
        public const int VK_RIGHT = 0x27;
        public const int SW_MAXIMIZE = 3;
        public const int SW_SHOWNOACTIVE = 8;
        public const int SW_NORMAL = 1;
        public const int WM_CHAR = 0x102;

        /// <summary>
        /// Callback for EnumWindows; returning nonzero continues the enumeration, zero stops it.
        /// </summary>
        public delegate int EnumWindowsProc(IntPtr hwnd, IntPtr lparam);

        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string lpClassName, string lpWinowName);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(int hWnd, uint Msg, int wParam, int lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern int ShowWindow(int hwdn, int scommand);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern int SetForegroundWindow(int hwnd);

        [DllImport("coredll", EntryPoint = "Attach")]
        public static extern bool Attach(int hwnd);

        [DllImport("user32.dll", EntryPoint = "FindWindowEx")]
        public static extern int FindWindowEx(int hwndP, int hwndC, string lpszClass, string lpszWindow);

        [DllImport("user32.dll", EntryPoint = "SetFocus")]
        public static extern int SetFocus(int hwndP);

        [DllImport("user32.dll", EntryPoint = "GetSafeHwnd")]
        public static extern int GetSafeHwnd(int hwndP);

        [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]
        public static extern int GetwindowThreadProcessId(int hwndP, string lpdwProcressId);

        [DllImport("user32.dll", EntryPoint = "BringWindowToTop")]
        public static extern bool BringWindowToTop(int hwnd);

        [DllImport("user32.dll", EntryPoint = "SetClipboardViewer")]
        public static extern int SetClipboardViewer(int hwnd);

        [DllImport("user32.dll", EntryPoint = "GetClipboardOwner")]
        public static extern int GetClipboardOwner();

        [DllImport("user32.dll", EntryPoint = "EnumWindows")]
        public static extern int EnumWindows(EnumWindowsProc lpEnumFunct, IntPtr lparam);
     
        public static void OpenKey(string path, string value)
        {
            // Looks up regedit by its window class; 0 means no such window exists.
            int hwndRegedit = FindWindow("RegEdit_RegEdit", null);

            if (hwndRegedit == 0)
            {
                // The one-second wait gives the new process time to create its window before the
                // second lookup; if it is still missing, the method does nothing more.
                System.Diagnostics.Process.Start(ReUsableCode.RegistryHelpers.RegistryHelper.REGEDITNAME);
                System.Threading.Thread.Sleep(1000);
                hwndRegedit = FindWindow("RegEdit_RegEdit", null);
            }

            if (hwndRegedit > 0)
            {
                ShowWindow(hwndRegedit, SW_NORMAL);
                SetForegroundWindow(hwndRegedit);
                SetFocus(hwndRegedit);

                // The first SysTreeView32 child of the regedit window is the key tree that
                // receives the keystrokes below.
                int hwndRegeditTree = FindWindowEx(hwndRegedit, 0, "SysTreeView32", null);

                SetForegroundWindow(hwndRegeditTree);
                SetFocus(hwndRegeditTree);

                // first collapse
                for (int i = 0; i < 20; i++)
                {
                    // Each Left press collapses the selected node or moves to its parent, so
                    // twenty presses bring a selection of moderate depth back to the top before
                    // the path is typed.
                    SendMessage(hwndRegeditTree, WM_DOWN, VK_LEFT, 0);
                }

                // Expands the top node so its children can be reached by typing their names.
                SendMessage(hwndRegeditTree, WM_DOWN, VK_RIGHT, 0);

                // Example: "HKEY_CURRENT_USER\Software" is sent as the characters of the hive
                // name, then Right at the backslash to expand that node, then "SOFTWARE"; the
                // tree's type-ahead selects the matching child each time.
                foreach (char c in path)
                {
                    if (c == '\\')
                    {
                        SendMessage(hwndRegeditTree, WM_DOWN, VK_RIGHT, 0);
                    }
                    else
                    {
                        // Upper-cases through a one-character string; the char converts to int for
                        // wParam.
                        SendMessage(hwndRegeditTree, WM_CHAR, c.ToString().ToUpper()[0], 0);
                    }
                }

                // An empty value skips value selection; value must not be null, since Length is
                // read here.
                if (value.Length > 0) //select the value node
                {
                    int hwndList = FindWindowEx(hwndRegedit, 0, "SysListView32", null);

                    // The short pause lets the list fill for the selected key; Home then moves to
                    // the first row before the value name is typed for type-ahead.
                    System.Threading.Thread.Sleep(100);
                    SetForegroundWindow(hwndList);
                    SetFocus(hwndList);

                    SendMessage(hwndList, WM_DOWN, VK_HOME, 0);

                    for (int i = 0; i < value.Length; i++)
                    {
                        SendMessage(hwndList, WM_CHAR, value[i], 0);
                    }
                }

            }
        }
    }
}
