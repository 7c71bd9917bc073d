/*
 * Loads the first icon of a file through the Shell API and returns a managed copy, or null when
 * ExtractIcon gives a zero handle.
 */
using System;
using System.Runtime.InteropServices;

namespace ReUsableCode.MyShell32Helpers
{
    public class Shell32Helpers
    {
       [DllImport("Shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr ExtractIcon(IntPtr instance, string fileName, uint index);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);

        public static System.Drawing.Icon ExtractICon(string filePath)
        {
            IntPtr ptr = ExtractIcon(IntPtr.Zero, filePath, 0);
            System.Drawing.Icon icon = null;
            if (IntPtr.Zero != ptr)
            {
                // Clone makes an independent icon, so the native handle can be destroyed next
                // without invalidating the returned object.
                icon = (System.Drawing.Icon)System.Drawing.Icon.FromHandle(ptr).Clone();
                DestroyIcon(ptr);
            }           
            return icon;
        }
    }
}
