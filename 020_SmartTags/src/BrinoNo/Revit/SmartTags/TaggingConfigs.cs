namespace BrinoNo.Revit.SmartTags.TaggingConfigs
{
}
