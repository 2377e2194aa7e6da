using System;
using Autodesk.Revit.UI;
using BrinoNo.Common.Excecutors.Interfaces;

namespace BrinoNo.Common.Excecutors.Implementations
{
    /// <summary>
    /// Runs actions in Revit's API context: at once, or from a modeless window through an external
    /// event at the next idle moment.
    /// </summary>
    public class ActionExecutor : IExecutor<Action>, IExternalEventHandler
    {
        private readonly ExternalEvent _externalEvent;
        private Action _pending;

        public ActionExecutor(UIApplication uiApp)
        {
            UiApp = uiApp;
            _externalEvent = ExternalEvent.Create(this);
        }

        public UIApplication UiApp { get; set; }

        public void Execute(Action action)
        {
            action?.Invoke();
        }

        public void ExecuteWithExternalEvent(Action action)
        {
            _pending = action;
            _externalEvent.Raise();
        }

        void IExternalEventHandler.Execute(UIApplication app)
        {
            Action action = _pending;
            _pending = null;
            action?.Invoke();
        }

        public string GetName() => nameof(ActionExecutor);

        public void Dispose()
        {
            _externalEvent.Dispose();
        }
    }
}
