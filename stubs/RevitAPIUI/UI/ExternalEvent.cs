// Stand-in for Revit's Autodesk.Revit.UI.ExternalEvent: a request from a modeless window; the handler runs at the next idle moment of the session.
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public class ExternalEvent
    {
        private static readonly List<ExternalEvent> Pending = new List<ExternalEvent>();

        private readonly IExternalEventHandler _handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            _handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        public bool IsPending => Pending.Contains(this);

        public ExternalEventRequest Raise()
        {
            if (IsPending) return ExternalEventRequest.Pending;
            Pending.Add(this);
            return ExternalEventRequest.Accepted;
        }

        public void Dispose() => Pending.Remove(this);

        /// <summary>
        /// Pending handlers run only when UIApplication.RaiseIdling calls this, whereas Revit runs
        /// them itself once the session is idle.
        /// </summary>
        internal static void RunPending(UIApplication app)
        {
            List<ExternalEvent> events = new List<ExternalEvent>(Pending);
            Pending.Clear();
            foreach (ExternalEvent e in events) e._handler.Execute(app);
        }
    }
}
