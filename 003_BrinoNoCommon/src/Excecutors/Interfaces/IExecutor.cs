/*
 * Disposable contract that runs an action using a Revit UIApplication, with a separate
 * external-event method.
 */
using System;
using Autodesk.Revit.UI;

namespace BrinoNo.Common.Excecutors.Interfaces
{
    public interface IExecutor<T>:IDisposable
    {
        UIApplication UiApp { get; set; }
        void Execute(T action);
        void ExecuteWithExternalEvent(T action);
    }
}
