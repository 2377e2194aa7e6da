// Stand-in for Revit's Autodesk.Revit.DB.IUpdater: a dynamic model updater that reacts to element changes.
namespace Autodesk.Revit.DB
{
    public interface IUpdater
    {
        void Execute(UpdaterData data);

        UpdaterId GetUpdaterId();

        ChangePriority GetChangePriority();

        string GetUpdaterName();

        string GetAdditionalInformation();
    }
}
