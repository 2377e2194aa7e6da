global using AppDomainUtils = BrinoNo.Utilities.AppDomainUtils;
global using Localization = Ac.Mui.Localization;
