using System;
using System.Windows;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace BrinoNo.Common.UI
{
    /// <summary>
    /// Closes a modeless window once the user turns to another document than the one it was opened
    /// on, since its data belongs to that document.
    /// </summary>
    public class ModlessWindowDocumentChangingHelper : IDisposable
    {
        private readonly UIApplication _uiApp;
        private Window _window;
        private Document _document;

        public ModlessWindowDocumentChangingHelper(UIApplication uiApp) : this(null, uiApp)
        {
        }

        public ModlessWindowDocumentChangingHelper(Window window, UIApplication uiApp)
        {
            _uiApp = uiApp;
            _uiApp.Idling += OnIdling;
            SetWindow(window);
        }

        public void SetWindow(Window window)
        {
            _window = window;
            _document = _uiApp.ActiveUIDocument?.Document;
            if (_window != null) _window.Closed += (s, e) => { if (_window == s) _window = null; };
        }

        public void Dispose()
        {
            _uiApp.Idling -= OnIdling;
        }

        private void OnIdling(object sender, IdlingEventArgs e)
        {
            if (_window != null && !ReferenceEquals(_uiApp.ActiveUIDocument?.Document, _document))
            {
                _window.Close();
            }
        }
    }
}
