/*
 * Holds the split records of framing plates and how to read and write their extra settings. A
 * SegmentSplitInfo stores a split plane, an offset, which plates to split, a reason and a
 * string-keyed Settings dictionary. Its typed getters fall back to a default when a key is missing
 * or a cast fails. Complex values such as AutoSplitPlateData are stored in Settings as XML strings
 * by SetSerializedSetting and read back by GetSerializedSetting, and the lengthening accessors use
 * that pair under one fixed key. AutoSplitPlateData writes its lengthen values to a Revit
 * element's parameters and can build a mirrored copy for the opposite direction.
 */
using System.Collections.Generic; 
using System.Linq; 

using BrinoNo.Revit.FramingExtensions4D.Classes.Profile; 
using BrinoNo.Utilities.SerializationUtils;
using System.Xml.Serialization;

namespace BrinoNo.Revit.FramingExtensions4D.Classes.Split
{
  /// <summary>
  /// Class to hold Frame splitting at Segment lvl
  /// </summary>
  public class SegmentSplits  
  { 
    /// <summary>
    /// Created empty so callers can add splits without checking for null first.
    /// </summary>
    public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>(); 

    public SegmentSplits()
    { 
    }
  }

  public class FrameSplits
    {
        public List<SegmentSplitInfo> Splits { get; set; } = new List<SegmentSplitInfo>();
        /// <summary>
        /// Kept beside the segment splits so one object carries both the plate splits and the stud
        /// splits of a frame.
        /// </summary>
        public StudSplit.StudSplitRepository StudSplits { get; set; } = new StudSplit.StudSplitRepository();

        public FrameSplits()
        {
        }
    }

    /// <summary>
    /// Adds no members, so it carries exactly the data of StudsSplitsPlateInfo under a separate
    /// type.
    /// </summary>
    public class TJoinGapSplitInfo : StudsSplitsPlateInfo
    {
        public TJoinGapSplitInfo() { }
    }

    public class StudsSplitsPlateInfo
    {
        public SplitReasons SplitReason { get; set; } = SplitReasons.TJoin;

        /// <summary>
        /// Null means this split did not come from a frame end.
        /// </summary>
        public PlateSplitFromFrameEnds.FrameJoinSplitData FrameEndSplitData { get; set; } = null;

        /// <summary>
        /// Null means no automatic plate split data was attached.
        /// </summary>
        public AutoSplitPlateData AutoPlateSplitData { get; set; } = null;

        public StudsSplitsPlateInfo() { }

        public bool SplitsAtStart { get; set; }
    }

    public class AutoSplitPlateData
    {
        public double LengthenStart { get; set; }

        public double LengthenEnd { get; set; }

        /// <summary>
        /// Chooses which of LengthenStart and LengthenEnd SetToElement writes; the other amount is
        /// ignored there.
        /// </summary>
        public LengthenEndType LengthenEnds { get; set; }

        public AutoSplitPlateData() { }

        /// <summary>
        /// Writes only the parameters that LengthenEnds selects, and writes nothing for any other
        /// value. An exception from a parameter write is caught, so with Both a failure on the
        /// start write also skips the end write.
        /// </summary>
        public void SetToElement(Autodesk.Revit.DB.Element beam)
        {
            try
            {
                if (LengthenEnds == LengthenEndType.Start)
                {
                    BrinoNo.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, LengthenStart);
                }
                else if (LengthenEnds == LengthenEndType.End)
                {
                    BrinoNo.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, LengthenEnd);
                }
                else if (LengthenEnds == LengthenEndType.Both)
                {
                    BrinoNo.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_START, LengthenStart);
                    BrinoNo.Revit.FramingExtensions4D.Classes.Utils.FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SPLIT_LENGTHEN_END, LengthenEnd);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the data as seen from the opposite end: the amounts swap places and change sign.
        /// For example, LengthenStart 10, LengthenEnd 20 and Start become LengthenStart -20,
        /// LengthenEnd -10 and End.
        /// </summary>
        internal AutoSplitPlateData GetReversed()
        {
            AutoSplitPlateData note = new AutoSplitPlateData();

            note.LengthenStart = -LengthenEnd;
            note.LengthenEnd = -LengthenStart;

            // Start and End are swapped and Both is kept. Any other value keeps the default of a
            // new instance, not the source value.
            if (LengthenEnds == LengthenEndType.Start)
            {
                note.LengthenEnds = LengthenEndType.End;
            }
            else if (LengthenEnds == LengthenEndType.End)
            {
                note.LengthenEnds = LengthenEndType.Start;
            }
            else if (LengthenEnds == LengthenEndType.Both)
            {
                note.LengthenEnds = LengthenEndType.Both;
            }

            return note;
        }
    }

    /// <summary>
  /// Class contain information about plate splits
  /// </summary>
  public class SegmentSplitInfo
  {
    /// <summary>
    /// Reference plane on theoretical wall (not centerline) from where split occurs
    /// </summary>
    [XmlIgnore]
    public FrameDatumPlane SplitPlane { get; set; } 

    /// <summary>
    /// Split offset query from split plane, if we split plate on 5mm from split plane
    /// </summary>
    public double SplitOffset { get; set; } = 0;


    /// <summary>
    /// how many plates should we split
    /// </summary> 
    public SplitPlateTypes SplitPlateType { get; set; } = SplitPlateTypes.All;

    /// <summary>
    /// reason we used to split  
    /// </summary>
    public SplitReasons SplitReason { get; set; } = SplitReasons.TJoin;

    /// <summary>
    /// Settings contain reason we used to split and how we split
    /// </summary>
    public SerializableDictionary<string, object> Settings { get; set; } = new SerializableDictionary<string, object>();

    /// <summary>
    /// Getting lengthen information about splitted plate
    /// </summary>
    /// <returns></returns>
    public AutoSplitPlateData GetSplitLengtheningData()
    {
      // Stays null when the key is absent or when the stored text cannot be deserialized.
      AutoSplitPlateData info = null;

      if (HasSetting(SettingsConstants.SplitFromAutoSplitPlateSettings))
      {
          info = GetSerializedSetting<AutoSplitPlateData>(SettingsConstants.SplitFromAutoSplitPlateSettings);
      }
      
      return info;
    }

    /// <summary>
    /// Setting lengthen information about splitted plate
    /// </summary>
    /// <returns></returns>
    public void SetSplitLengtheningData(AutoSplitPlateData splitData)
    {
        // Stores the data as an XML string and replaces any earlier value under the same key.
        SetSerializedSetting(SettingsConstants.SplitFromAutoSplitPlateSettings, splitData);
    }

    /// <summary>
    /// Gets setting value of split as string
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string GetSetting(string key)
    {
        // Also returned when the stored value is null, because ToString then throws and the catch
        // keeps the empty string.
        string info = string.Empty;

        try
        {
            if (Settings != null)
            {
                if (Settings.ContainsKey(key))
                {
                    info = Settings[key].ToString();
                }
            }
        }
        catch
        {
        }

        return info;
    }

    public object GetSettingObj(string key)
    {
        object info = null;

        try
        {
            if (Settings != null)
            {
                if (Settings.ContainsKey(key))
                {
                    info = Settings[key];
                }
            }
        }
        catch
        {
        }

        return info;
    }

    public int GetSettingInt(string key)
    {
        // int.MaxValue marks a missing key or a value that is not a boxed int. The unboxing cast
        // needs an exact int, so a boxed long or a numeric string also gives int.MaxValue.
        int info = int.MaxValue;

        try
        {
            if (Settings != null)
            {
                if (Settings.ContainsKey(key))
                {
                    info = (int)Settings[key];
                }
            }
        }
        catch
        {
        }

        return info;
    }

    public bool GetSettingBool(string key)
    {
        // False is returned for a missing key and for any value that is not a boxed bool.
        bool info = false;

        try
        {
            if (Settings != null)
            {
                if (Settings.ContainsKey(key))
                {
                    info = (bool)Settings[key];
                }
            }
        }
        catch
        {
        }

        return info;
    }

    public bool HasSetting(string key)
    {
      // Checks only that the key exists, not the type of its value, so a typed getter can still
      // return its default.
      return Settings != null && Settings.ContainsKey(key);
    }

    public void SetSerializedSetting(string key, object objectToSerialize)
    {
        // If serialization throws, the catch leaves Settings unchanged, because SerializeXml runs
        // before the assignment or Add.
        try
        {
            if (this.Settings == null)
            {
                this.Settings = new SerializableDictionary<string, object>();
            }

            if (this.Settings.ContainsKey(key))
            {
                this.Settings[key] = Serializer.SerializeXml(objectToSerialize);
            }
            else
            {
                this.Settings.Add(key, Serializer.SerializeXml(objectToSerialize));
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Expects the value to be XML text written by SetSerializedSetting, since it is read through
    /// ToString. The as cast gives null when the result is not a T.
    /// </summary>
    public T GetSerializedSetting<T>(string key) where T:class
    {
        T result = null;

        try
        {
            if (Settings != null)
            {
                if (Settings.ContainsKey(key))
                {
                    return Serializer.DeserializeXml(Settings[key].ToString(), typeof(T), true) as T;
                }
            }
        }
        catch
        {
        }

        return result;
    }
  }

  /// <summary>
  /// Every split record's Settings uses these strings as keys. They are static fields, not
  /// constants, so code elsewhere can reassign them.
  /// </summary>
  public static class SettingsConstants
  {
    public static string PlateNumber = "PlateNumber";
    public static string PlateRowNumber = "PlateRowNumber";
    public static string TJoinnerUID = "TJoinerUID";
    public static string SplitBottom = "SplitBottom";
    public static string SplitTop = "SplitTop"; 
    public static string SplitingStudUID = "SplitingStudUID";
    public static string SplitReasonIsAutoPlateSplitWithFreeDistance = "SplitReasonIsAutoPlateSplitWithFreeDistance";
    public static string AutoPlateSplitWithFreeDistanceSplitPoint = "AutoPlateSplitWithFreeDistanceSplitPoint";
    public static string IsSplitOnSlopedFrameByVerticallElement = "IsSplitOnSlopedFrameByVerticallElement";
    public static string StartSplitInfo = "StartSplitInfo";
    public static string EndSplitInfo = "EndSplitInfo";
    public static string SimpleTSplitEndInfo = "SimpleTSplitEndInfo";
    public static string SimpleTSplitStartInfo = "SimpleTSplitStartInfo";
    public static string StartGapInLayerSplitInfo = "StartGapInLayerSplitInfo";
    public static string EndGapInLayerSplitInfo = "EndGapInLayerSplitInfo";
    public static string SettingsFromTJoinInstance = "SettingsFromTJoinInstance";
    /// <summary>
    /// The stored key is the string value, which is worded differently from the field name.
    /// </summary>
    public static string HeaderBracesInfo = "DiagonalBracesHeader";
    public static string IndexOfNoggingsInNoggingManager = "IndexOfNoggingsInNoggingManager";
    public static string NoggingNumber = "NoggingNumber";
    public static string SplitReasonIsTJoinWithGap = "SplitReasonIsTJoinWithGap";
    public static string SplitIsFromLeftWallEnd = "SplitIsFromLeftWallEnd";

    public static string SplitFromFrameEndSettings = "SplitFromFrameEndSettings";
    public static string SplitFromAutoSplitPlateSettings = "SplitFromAutoSplitPlateSettings";
    public static string SplitReasonIsAutoPlateSplit = "SplitReasonIsAutoPlateSplit";
    public static string SplitReasonIsAutoNoggingSplit = "SplitReasonIsAutoNoggingSplit";
  }
} 
