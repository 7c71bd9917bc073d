using System;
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

        // Closes each dialog of type T as soon as it is shown modally.
        public static void CloseWhenShown<T>() where T : Form
        {
            EventHandler closer = null;
            closer = delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T)
                    {
                        Application.Idle -= closer;
                        f.Close();
                        return;
                    }
                }
            };
            Application.Idle += closer;
        }
    }
}
