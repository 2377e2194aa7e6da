global using Localization = Ac.Mui.Localization;
global using BimType = BrinoNo.Revit.FramingExtensions4D.Classes.DataClasses.FrameHostType;
global using AppDomainUtils = BrinoNo.Utilities.AppDomainUtils;
