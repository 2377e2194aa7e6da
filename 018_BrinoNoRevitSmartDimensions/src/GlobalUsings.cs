global using AppDomainUtils = BrinoNo.Utilities.AppDomainUtils;
