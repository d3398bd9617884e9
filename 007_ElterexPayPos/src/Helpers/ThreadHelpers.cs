/*
 * Runs actions and sets properties on a WinForms control from any thread. Off the control's thread
 * the work is marshalled with Control.Invoke, which blocks until the UI thread runs it; on that
 * thread it runs at once. The PerformSafely overloads pass zero, one or two arguments.
 * SetPropertyThreadSafe takes a lambda such as () => label.Text, checks that it names a property
 * of the target, then either re-invokes itself on the UI thread or sets the property by
 * reflection.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;

namespace Elterex.Pay.Pos.Helpers
{
    internal static class ThreadHelpers
    {
        public static void PerformSafely(this Control target, Action action)
        {
            if (target.InvokeRequired)
            {
                target.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public static void PerformSafely<T1>(this Control target, Action<T1> action, T1 parameter)
        {
            if (target.InvokeRequired)
            {
                target.Invoke(action, parameter);
            }
            else
            {
                action(parameter);
            }
        }

        public static void PerformSafely<T1, T2>(this Control target, Action<T1, T2> action, T1 p1, T2 p2)
        {
            if (target.InvokeRequired)
            {
                target.Invoke(action, p1, p2);
            }
            else
            {
                action(p1, p2);
            }
        }

        public static void SetPropertyThreadSafe<TResult>(this Control @this,
                                                          Expression<Func<TResult>> property, TResult value)
        {
            // A lambda body that is not a member access, such as () => x + 1, throws
            // InvalidCastException here; a field access yields a null PropertyInfo and reaches the
            // ArgumentException.
            var propInfo = (((((MemberExpression)(property.Body)).Member) as PropertyInfo));

            // The property's reflected type must be this control's runtime type or a base type of it.
            // The property must also resolve by name and type on that runtime type.
            if (propInfo == null
                || !propInfo.ReflectedType.IsAssignableFrom(@this.GetType())
                || @this.GetType().GetProperty(propInfo.Name, propInfo.PropertyType) == null)
            {
                throw new ArgumentException("The lambda expression 'property' must reference a valid property on this Control.");
            }

            if (@this.InvokeRequired)
            {
                // The re-invoked call repeats the validation on the UI thread before taking the
                // reflection branch.
                @this.Invoke(new SetPropertyThreadSafeDelegate<TResult>(SetPropertyThreadSafe), new object[] { @this, property, value });
            }
            else
            {
                @this.GetType().InvokeMember(propInfo.Name, BindingFlags.SetProperty, null, @this, new object[] { value });
            }
        }

        private delegate void SetPropertyThreadSafeDelegate<TResult>(Control @this, Expression<Func<TResult>> property, TResult value);
    }
}
