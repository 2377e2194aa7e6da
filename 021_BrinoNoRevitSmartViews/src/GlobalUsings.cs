global using AppDomainUtils = BrinoNo.Utilities.AppDomainUtils;
global using Localization = Ac.Mui.Localization;
global using SmartTagsCreator = BrinoNo.Revit.SmartTags.SmartTagsCreator;
global using MessageView = BrinoNo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views.MessageView;
