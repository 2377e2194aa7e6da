/*
 * Contract that holds a command object and exposes three start methods, one of which takes the
 * command to run.
 */
using BrinoNo.Common.Command;

namespace BrinoNo.Common.Core
{
    public interface ICore
    {
        ICommandStart Command { get; set; }
        void Start(ICommandStart command);
        void StartWithProtection();
        void StartProtected();
    }
}
