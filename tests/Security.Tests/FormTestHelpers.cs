using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Security.Tests
{
    // Reaches the handlers and controls the program's forms keep private, as their events do.
    internal static class FormTestHelpers
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, Any).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, Any).GetValue(target);
        }

        // Closes the next dialog of type T (and, if given, one that fits) as soon as it is shown, after handing it to seen.
        public static void CloseWhenShown<T>(Action<T> seen = null, Func<T, bool> fits = null) where T : Form
        {
            EventHandler closer = null;
            closer = delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && (fits == null || fits((T)f)))
                    {
                        Application.Idle -= closer;
                        if (seen != null)
                            seen((T)f);
                        f.Close();
                        return;
                    }
                }
            };
            Application.Idle += closer;
        }

        // Pumps the message loop until a form of type T (and, if given, one that fits) is open, or the seconds run out.
        public static T WaitForForm<T>(int seconds, Func<T, bool> fits = null) where T : Form
        {
            T found = null;
            PumpUntil(seconds, delegate
            {
                foreach (Form f in Application.OpenForms)
                    if (f is T && (fits == null || fits((T)f)))
                        found = (T)f;
                return found != null;
            });
            return found;
        }

        // Pumps the message loop until done answers true, or the seconds run out.
        public static void PumpUntil(int seconds, Func<bool> done)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (done())
                    return;
                System.Threading.Thread.Sleep(50);
            }
        }

        // Another process (Mono's C# shell) runs the statements; answers what it wrote to standard error.
        public static string RunInAnotherProcess(string statements)
        {
            string script = Path.GetTempFileName();
            File.WriteAllText(script, statements);
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo("csharp", script);
                psi.UseShellExecute = false;
                psi.RedirectStandardError = true;
                Process p = Process.Start(psi);
                string error = p.StandardError.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                    throw new InvalidOperationException("csharp failed: " + statements + Environment.NewLine + error);
                return error;
            }
            finally
            {
                File.Delete(script);
            }
        }

        // Another process opens a key of the current user's registry as "key" and runs the statements.
        public static void WriteRegistryFromAnotherProcess(string subKey, string statements)
        {
            RunInAnotherProcess("var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@\"" + subKey + "\");\n"
                + statements + "\nkey.Close();\n");
        }
    }
}
