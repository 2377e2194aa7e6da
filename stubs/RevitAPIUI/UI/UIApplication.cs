// Stand-in for Revit's Autodesk.Revit.UI.UIApplication: the running session as the user sees it, with the active document.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        private static readonly ConditionalWeakTable<Autodesk.Revit.ApplicationServices.Application, List<EventHandler<IdlingEventArgs>>> IdlingHandlers =
            new ConditionalWeakTable<Autodesk.Revit.ApplicationServices.Application, List<EventHandler<IdlingEventArgs>>>();

        /// <summary>
        /// Revit runs WPF, so the add-ins' pack URIs (pack://application:,,,/...) are known in its
        /// session.
        /// </summary>
        static UIApplication()
        {
            if (!UriParser.IsKnownScheme("pack"))
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
        }

        public UIApplication(Autodesk.Revit.ApplicationServices.Application application)
        {
            Application = application ?? throw new ArgumentNullException(nameof(application));
        }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }

        public UIDocument ActiveUIDocument =>
            Application.ActiveDocument != null && Application.ActiveDocument.IsValidObject ? new UIDocument(Application.ActiveDocument) : null;

        public event EventHandler<IdlingEventArgs> Idling
        {
            add { IdlingHandlers.GetOrCreateValue(Application).Add(value); }
            remove { IdlingHandlers.GetOrCreateValue(Application).Remove(value); }
        }

        /// <summary>
        /// Idling fires only when the host calls this, unlike Revit, which raises it repeatedly
        /// while the session is idle.
        /// </summary>
        internal void RaiseIdling()
        {
            foreach (EventHandler<IdlingEventArgs> handler in IdlingHandlers.GetOrCreateValue(Application).ToList())
                handler(this, new IdlingEventArgs());
            ExternalEvent.RunPending(this);
        }
    }
}
