global using Localization = Ac.Mui.Localization;
