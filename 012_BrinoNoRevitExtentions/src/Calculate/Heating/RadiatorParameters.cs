using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using BrinoNo.ElementExtentions;
using BrinoNo.ElementUtils;
using BrinoNo.Revit.Extentions.Common.Controls.RoomData.HellperClasses;

namespace BrinoNo.Revit.Extentions.Calculate.Heating
{
    /// <summary>
    /// Sizes radiators under windows: each window's share of its room's design heating load picks
    /// the smallest type of the radiator family that gives it, and the water flow and pressure
    /// drops follow from the power.
    /// </summary>
    public class RadiatorParameters
    {
        public const string Power_ParameterName_Default = "Radiator Power";
        public const string FactorTC_ParameterName = "Factor TC";
        public const string Flow_ParameterName = "Flow";
        public const string PressureDropR_ParameterName = "Pressure Drop R";
        public const string PressureDropV_ParameterName = "Pressure Drop V";
        public const string HeatingLoad_ParameterName = "Design Heating Load";
        private const double WaterHeatCapacity = 4186d;
        private const double TemperatureDrop = 20d;
        private readonly Document _document;
        private readonly FamilyInstance _radiator;

        public RadiatorParameters(Document document)
        {
            _document = document;
        }

        public RadiatorParameters(FamilyInstance radiator, bool justPower = false)
        {
            _radiator = radiator;
            _document = radiator.Document;
            JustPower = justPower;
        }

        public List<DocumentInfo> LinkedDocumentInformationData { get; set; }
        public bool JustPower { get; set; }
        public InsertedRadiatorDataPersistence InsertedRadiatorDataPersistenceData { get; set; }
        public string Power_ParameterName { get; set; } = Power_ParameterName_Default;
        public double MinimalRadiatorWidthPercent { get; set; }
        public double MinimalRadiatorWidthPercent_Delta { get; set; }

        public static void AddWindow(ref List<Element> windows, FamilyInstance window)
        {
            if (!windows.Any(w => w.Id == window.Id))
            {
                windows.Add(window);
            }
        }

        /// <summary>
        /// True when the type is of a radiator family (it has the radiator power parameter).
        /// </summary>
        public bool IsRadiator(FamilySymbol familySymbol, FamilyInstance window)
        {
            return familySymbol.LookupParameter(Power_ParameterName_Default) != null;
        }

        /// <summary>
        /// A radiator type for each window; with useMinimalWidth only types at least that share of
        /// the window's width (less the delta with useWidthDelta) and no wider are chosen from.
        /// </summary>
        public List<InserRadiatorData> GetData(FamilySymbol familySymbol, List<Element> windows, bool useMinimalWidth = false, bool useWidthDelta = false)
        {
            List<FamilySymbol> types = familySymbol.Family.GetFamilySymbolIds().Select(id => (FamilySymbol)_document.GetElement(id)).ToList();
            var rooms = windows.ToDictionary(w => w.Id, w => ElementInfoCS.GetSpatialElement(new ElementInfoCS(w), true));
            var data = new List<InserRadiatorData>();
            foreach (FamilyInstance window in windows.Cast<FamilyInstance>())
            {
                SpatialElement room = rooms[window.Id];
                double load = room?.LookupParameter(HeatingLoad_ParameterName)?.AsDouble() ?? 0d;
                double needed = load / rooms.Values.Count(r => r != null && room != null && r.Id == room.Id);
                double width = 0d, height = 0d;
                RoomWalls.GetWidthAndHeight(window, ref width, ref height);
                double minimal = useMinimalWidth ? width * MinimalRadiatorWidthPercent + (useWidthDelta ? MinimalRadiatorWidthPercent_Delta : 0d) : double.MinValue;
                double maximal = useMinimalWidth ? width : double.MaxValue;
                List<FamilySymbol> fitting = types.Where(t => Width(t) >= minimal && Width(t) <= maximal).ToList();
                if (fitting.Count == 0)
                {
                    fitting = types;
                }
                FamilySymbol chosen = fitting.Where(t => Power(t) >= needed).OrderBy(Power).FirstOrDefault() ?? fitting.OrderByDescending(Power).First();
                data.Add(new InserRadiatorData
                {
                    RelatedElement = window,
                    FamilySymbol = chosen,
                    RecalculatedPower = Power(chosen),
                    FactorTC = Power(chosen) > 0 ? needed / Power(chosen) : 0d,
                    FoundRadiatorUid = InsertedRadiatorDataPersistenceData?.GetRadiatorUid(window)
                });
            }
            return data;
        }

        /// <summary>
        /// The water flow (kg/s) that carries the power (W) at a 20 K temperature drop.
        /// </summary>
        public double GetFlow(double power)
        {
            return power / (WaterHeatCapacity * TemperatureDrop);
        }

        public double GetPressureDropR(double flow)
        {
            return PressureDrop(flow, "Kv R");
        }

        public double GetPressureDropV(double flow)
        {
            return PressureDrop(flow, "Kv V");
        }

        public void AddInsertedRadiatorData(FamilyInstance radiator, Element window, string serializedRule = null)
        {
            InsertedRadiatorDataPersistenceData?.Add(radiator, window, serializedRule);
        }

        /// <summary>
        /// The pressure drop (bar) of the flow through a valve of the radiator's Kv (m³/h at 1
        /// bar); 0 without one.
        /// </summary>
        private double PressureDrop(double flow, string kvName)
        {
            double kv = ParameterUtilsAc.GetParameterValueInstaceOrTypeDoubleNotNulable(_radiator, kvName);
            double cubicMetresPerHour = flow * 3.6;
            return kv > 0 ? (cubicMetresPerHour / kv) * (cubicMetresPerHour / kv) : 0d;
        }

        private double Power(FamilySymbol type)
        {
            return type.LookupParameter(Power_ParameterName)?.AsDouble() ?? 0d;
        }

        private static double Width(FamilySymbol type)
        {
            return type.LookupParameter("Width")?.AsDouble() ?? 0d;
        }

        public class InserRadiatorData
        {
            public Element RelatedElement { get; set; }
            public FamilySymbol FamilySymbol { get; set; }
            public double RecalculatedPower { get; set; }
            public double FactorTC { get; set; }
            public string FoundRadiatorUid { get; set; }
        }
    }
}
