global using MessageView = BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views.MessageView;
global using ConfigurationSelectionMainView = BrinoNo.CommonControls.UI.RepositoriesUI.RepositoryManager.Views.ConfigSelectionMainView;
global using Utils = Ac.Mui.Utils;
