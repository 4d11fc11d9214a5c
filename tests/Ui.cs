using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace Display2DToolsTests
{
    /// <summary>
    /// Reaches the controls' private parts and raises their input events as Windows Forms would.
    /// </summary>
    public static class Ui
    {
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static T Field<T>(object Owner, string Name)
        {
            // Private fields of base classes are not returned by GetField on a derived type, so
            // each class up the chain is searched in turn.
            for (Type Each = Owner.GetType(); Each != null; Each = Each.BaseType)
            {
                FieldInfo Found = Each.GetField(Name, Any);
                if (Found != null)
                    return (T)Found.GetValue(Owner);
            }
            throw new MissingFieldException(Owner.GetType().Name, Name);
        }

        /// <summary>
        /// Calls the protected On… method that raises the event, such as OnMouseDown.
        /// </summary>
        public static void Raise(object Target, string Method, EventArgs Args)
        {
            for (Type Each = Target.GetType(); Each != null; Each = Each.BaseType)
            {
                // The fallback tries only the argument's immediate base type, for On… methods
                // declared with the parent event-args type.
                MethodInfo Found = Each.GetMethod(Method, Any, null, new[] { Args.GetType() }, null)
                                   ?? Each.GetMethod(Method, Any, null, new[] { Args.GetType().BaseType }, null);
                if (Found != null)
                {
                    // Exceptions thrown by the handler arrive wrapped in
                    // TargetInvocationException.
                    Found.Invoke(Target, new object[] { Args });
                    return;
                }
            }
            throw new MissingMethodException(Target.GetType().Name, Method);
        }

        public static MouseEventArgs Mouse(int X, int Y, int Clicks = 1)
        {
            return new MouseEventArgs(MouseButtons.Left, Clicks, X, Y, 0);
        }

        /// <summary>
        /// Runs the message loop until the condition holds or the time is up.
        /// </summary>
        public static bool PumpUntil(Func<bool> Condition, int Milliseconds)
        {
            Stopwatch Watch = Stopwatch.StartNew();
            while (!Condition() && Watch.ElapsedMilliseconds < Milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            // Checked again so a condition met by the last pump still counts; false means timeout.
            return Condition();
        }
    }
}
