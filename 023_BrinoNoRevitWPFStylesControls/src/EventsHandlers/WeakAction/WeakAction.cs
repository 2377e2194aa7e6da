/*
 * Holds a delegate without keeping its target object alive. A static delegate is stored as it is.
 * An instance delegate is split into a weak target and its method, and the two are rejoined by
 * reflection when Execute runs.
 */
using System;
using System.Reflection;

namespace BrinoNo.Revit.WPFStyles.EventsHandlers.WeakAction
{
    /// <summary>
    /// Action that does not keep its target alive; Execute does nothing once the target is gone.
    /// </summary>
    public class WeakAction<T>
    {
        private readonly WeakReference _target;
        private readonly MethodInfo _method;
        private readonly Action<T> _staticAction;

        public WeakAction(Action<T> action)
        {
            if (action == null) throw new ArgumentNullException(nameof(action));
            // Target is null for a static method. Such a delegate needs no object, so it is kept
            // by strong reference.
            if (action.Target == null)
            {
                _staticAction = action;
            }
            else
            {
                _target = new WeakReference(action.Target);
                _method = action.Method;
            }
        }

        /// <summary>
        /// For an instance delegate, IsAlive turns false once the garbage collector has collected
        /// the target.
        /// </summary>
        public bool IsAlive => _staticAction != null || _target.IsAlive;

        public void Execute(T parameter)
        {
            if (_staticAction != null)
            {
                _staticAction(parameter);
                return;
            }
            var target = _target.Target;
            if (target != null)
            {
                // MethodInfo.Invoke wraps any exception thrown by the method in a
                // TargetInvocationException.
                _method.Invoke(target, new object[] { parameter });
            }
        }
    }
}
