global using AppDomainUtils = BrinoNo.Utilities.AppDomainUtils;
global using ExcelSizeConverter = BrinoNo.Revit.ExcelReader.Servises.ExcelSizeConverter;
global using Localization = Ac.Mui.Localization;
