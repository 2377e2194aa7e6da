/*
 * Lets an event source hold a handler's target object only weakly, so that object can be
 * garbage-collected while it is still subscribed. MakeWeakSpecial reads the second parameter type
 * of the delegate's Invoke and builds a WeakEventHandlerSpecial closed over the delegate type and
 * that type by reflection. It returns the wrapper's own delegate, which the caller subscribes in
 * place of the original. On each raise, the wrapper looks up the target through the weak reference
 * and calls the original method on it. Once the target is gone, it passes its own delegate to
 * unregister one time.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace BrinoNo.Revit.WPFStyles.EventsHandlers
{
    public static class WeakEventHandlerExtensions
    {
        /// <summary>
        /// Wraps an (object sender, TArgs e) handler so the event source holds its target only
        /// weakly. Once the target has been collected, the next raise calls unregister with the
        /// wrapper instead of the handler. A static handler, or a lambda's closure that nothing else
        /// holds, is kept as it is.
        /// </summary>
        public static TDelegate MakeWeakSpecial<TDelegate>(this TDelegate handler, Action<TDelegate> unregister)
            where TDelegate : Delegate
        {
            if (handler == null) throw new ArgumentNullException(nameof(handler));
            if (handler.Method.IsStatic || handler.Target == null
                || handler.Target.GetType().IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                return handler;
            }
            // The delegate type's Invoke method gives its signature, so parameters[1] is the
            // event-args type that the wrapper's Invoke has to accept.
            var parameters = typeof(TDelegate).GetMethod("Invoke").GetParameters();
            if (parameters.Length != 2)
            {
                throw new ArgumentException("The handler must take (object sender, EventArgs e).", nameof(handler));
            }
            // The generic wrapper type is closed at run time because TArgs is known only from the
            // delegate's signature, not from a compile-time type argument.
            var wrapperType = typeof(WeakEventHandlerSpecial<,>).MakeGenericType(typeof(TDelegate), parameters[1].ParameterType);
            var wrapper = (IWeakEventHandlerSpecial<TDelegate>)Activator.CreateInstance(wrapperType, handler, unregister);
            return wrapper.Handler;
        }

        private interface IWeakEventHandlerSpecial<TDelegate> where TDelegate : Delegate
        {
            TDelegate Handler { get; }
        }

        private class WeakEventHandlerSpecial<TDelegate, TArgs> : IWeakEventHandlerSpecial<TDelegate>
            where TDelegate : Delegate
        {
            private readonly WeakReference _target;
            private readonly MethodInfo _method;
            private Action<TDelegate> _unregister;

            public TDelegate Handler { get; }

            public WeakEventHandlerSpecial(TDelegate handler, Action<TDelegate> unregister)
            {
                // Only the target is held weakly; the MethodInfo is stored strongly and does not
                // keep the target alive.
                _target = new WeakReference(handler.Target);
                _method = handler.Method;
                _unregister = unregister;
                // The returned delegate points at this wrapper's Invoke, so the event source holds
                // the wrapper strongly but not the target.
                Handler = (TDelegate)Delegate.CreateDelegate(typeof(TDelegate), this,
                    typeof(WeakEventHandlerSpecial<TDelegate, TArgs>).GetMethod(nameof(Invoke)));
            }

            public void Invoke(object sender, TArgs e)
            {
                var target = _target.Target;
                if (target != null)
                {
                    // The original method is called by reflection on the recovered target with the
                    // same sender and args.
                    _method.Invoke(target, new object[] { sender, e });
                }
                else if (_unregister != null)
                {
                    _unregister(Handler);
                    // The callback is cleared after its first use, so later raises before removal
                    // take effect do nothing.
                    _unregister = null;
                }
            }
        }
    }
}
