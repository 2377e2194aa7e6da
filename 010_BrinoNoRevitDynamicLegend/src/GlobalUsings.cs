global using AppDomainUtils = BrinoNo.Utilities.AppDomainUtils;
global using StorageClasses = BrinoNo.ElementExtentions.StorageClasses;
