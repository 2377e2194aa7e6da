using System;

namespace BrinoNo.Common.Excecutors.AppDomainBasedStatic
{
    public static class TaskExecutor
    {
        /// <summary>
        /// Runs the task in the calling API context, as both modal and modeless dialogs call it
        /// from within one.
        /// </summary>
        public static void ExecuteTaskModalOrModless(Action task, string taskName)
        {
            task();
        }
    }
}
