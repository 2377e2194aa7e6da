/*
 * Start passes StartWithProtection to the licensing launcher. StartProtected sets culture and
 * language, reads the active document from the static uiApp, opens one transaction named
 * TransactionGroupName and runs the handler chosen by the action string. A Succeeded result
 * commits that transaction; any other result, an unmatched action or an exception rolls it back.
 * ViewportsFailureSwallower, attached by the handlers, resolves room-tag failures in that
 * transaction, limited by a static call counter that StartProtected resets.
 */
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.Revit.Extentions.Nlm;
using BrinoNo.Revit.Extentions.Licencing;
using BrinoNo.Utilities.AppDomainUtils;
using Ac.Mui;
using BrinoNo.Revit.Extentions.Utilities;
using Ac.Mui.Utils;
using BrinoNo.Revit.SmartSheets.Commands;
using BrinoNo.Revit.WPFStyles;
using Ac.Gui.Forms;
using cL = Ac.Mui.Localization;


namespace BrinoNo.Revit.SmartSheets.Core
{
    partial class Core
    {
        public void Start()
        {
            LicencingManager.LaunchProtectedTool(StartWithProtection);
        }

        public void StartWithProtection()
        {
            StartProtected();
        }
        /// <summary>
        /// Resolves every RoomTagNotInRoomToRoom failure and returns ProceedWithCommit when at
        /// least one was resolved; other failures get Continue. After five calls in one run it
        /// stops resolving and only returns Continue, which bounds how often it asks for another
        /// commit pass.
        /// </summary>
        public class ViewportsFailureSwallower : IFailuresPreprocessor
        {
            public FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor)
            {
                FailureResolveCallCount++;

                if (FailureResolveCallCount > 5)
                    return FailureProcessingResult.Continue;

                IList<FailureResolutionType> methods = new List<FailureResolutionType>();
                IList<FailureMessageAccessor> fma = new List<FailureMessageAccessor>();

                fma = failuresAccessor.GetFailureMessages();
                string transactionName = failuresAccessor.GetTransactionName();

                int cnt = 0;

                foreach (FailureMessageAccessor f in fma)
                {
                    FailureDefinitionId id = f.GetFailureDefinitionId();
                    if (id == BuiltInFailures.RoomFailures.RoomTagNotInRoomToRoom)
                    {
                        failuresAccessor.ResolveFailure(f);
                        cnt++;
                    }
                }

                return cnt > 0 ? FailureProcessingResult.ProceedWithCommit : FailureProcessingResult.Continue;
            }
        }
        /// <summary>
        /// Shared by all swallower instances; reset to zero when a run starts, before commit, and
        /// on error.
        /// </summary>
        public static int FailureResolveCallCount = 0;
        public void StartProtected()
        {
            try
            {
                Result = Result.Failed;
                // Global errors end the run before any transaction starts, leaving Result as
                // Failed.
                if (GlobalErrorHandler.HaveGlobalErrors()) { return; }

                //===========================================================
                Culture.ResetCurrentCultureToOriginal();
                cL.Language = ConfigAppDomain.GetDesiredLanguage("en");
                Culture.SetEnglishDecimalNumberFormat();
                ConfigAppDomain.InitAppDomain(cL.Language, Properties.Resources.ApplicationData_ProductDOC2, Properties.Resources.ApplicationData_SubProductDOC2, cEHelp.GetHelpURL(), CurrentComponent.Component.DisplayName);
                cL.DebugMode = false;
                //===========================================================

                uiDocumnet = uiApp.ActiveUIDocument;
                document = uiApp.ActiveUIDocument.Document;
                Classes.CommonUiApplication.Application = uiApp;
                _allElements = new List<ElementInfoCS>();
                _selectedElements = new HashSet<ElementInfoCS>();
                FormProgressTitle = CurrentComponent.Component.DisplayName;
                Core.FailureResolveCallCount = 0;
                _transaction = new Transaction(document);
                _transaction.Start(TransactionGroupName);
                Nl.ResetTimer(CurrentPackage.Package);
                WpfStylesHack uberWpfStylesHack = new WpfStylesHack();
                // Actions matching no case leave Result as Failed, so the transaction is rolled
                // back below; cWorkShopDrawing does the same.
                switch (action)
                {
                    case "CommandCreateParameters":
                        Result = CreateParameters(document);
                        break;
                    case "cManageSheets":
                        Result = ManageSheets();
                        break;
                    case "cManageViewports":
                        Result = ManageViewports();
                        break;
                    case "cUCDependent":
                        Result = ManageUCDependent();
                        break;
                    case "cUCBIM":
                        Result = ManageUCEvbeVik("BIM");
                        break;
                    case "cManageUCT4R":
                        Result = ManageUCEvbeVik("Extentions");
                        break;
                    case "cWorkShopDrawing":
                        break;
                    case "cCreateAssembly":
                        _transaction.RollBack();
                        break;
                }
                try
                {
                    // Reset so the swallower's five-call limit applies afresh to the failure
                    // processing of this commit.
                    FailureResolveCallCount = 0;

                    if (Result == Result.Succeeded)
                    {
                        _transaction.Commit();
                    }
                    else
                    {
                        _transaction.RollBack();
                    }
                }
                catch
                {
                    // If commit or rollback throws, a transaction still open is rolled back so it
                    // does not stay started.
                    if (_transaction.GetStatus() == TransactionStatus.Started || _transaction.GetStatus() == TransactionStatus.Proceed)
                    {
                        _transaction.RollBack();
                    }
                }
            }
            catch (Exception ex)
            {
                try
                {
                    _transaction.RollBack();
                }
                catch (Exception)
                {
                }
                FailureResolveCallCount = 0;
                ExceptionHandler.Show(ex);
            }
        }
    }
}
