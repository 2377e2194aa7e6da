using System;

namespace BrinoNo.Revit.WPFStyles.Base
{
    public class ViewModelBase : BindableBase
    {
        /// <summary>
        /// Raised by CloseView; the view closes itself with the given dialog result.
        /// </summary>
        public event Action<bool> Close;

        public virtual void CloseView(bool result)
        {
            Close?.Invoke(result);
        }

        /// <summary>
        /// Called by the view once it has loaded.
        /// </summary>
        public virtual void ViewLoaded()
        {
        }
    }
}
