/*
 * Turns points read off a chart image into per-type Revit family parameters and formulas in a
 * family document. ChartFamily holds one ChartFamilyType per family type plus shared state.
 * CalculateABParameters takes the slope A from the active type's two points.
 * CalculateBParameterFormulaForAllTypes derives each type's B from that A, fits B against log10 of
 * the duct width, and writes the b_formula and pressure drop formulas. Every per-type write first
 * makes that type FamilyManager.CurrentType, and writes happen only in a family document with an
 * open transaction, as Revit requires for document changes. LinearRegressionn is a standalone
 * weighted least-squares solver, and GlobalParameters names every parameter looked up or created.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace BrinoNo.Revit.Extentions.Common.Controls.RoomData.Forms.ChartParser
{
    /// <summary>
    /// Calibration data for a chart image; XmlSerializer writes its public fields and the
    /// pictureWidth property, and SaveChartParameters stores that XML text on every family type.
    /// </summary>
    public class ChartFamilyXML
    {
        public System.Drawing.Point chartBottomLeftPoint;
        public System.Drawing.Point chartTopRightPoint;
        public System.Drawing.Point picBoxLeftCorner;
        public double xAxisStartPoint;
        public double xAxisEndPoint;
        public double yAxisStartPoint;
        public double yAxisEndPoint;
        public string imageFileFullPath;
        public int pictureHeight;

        private double xmlVersion = 1;
        public ChartFamilyXML()
        {
        }

        /// <summary>
        /// Serializes with XmlSerializer into a string. Any exception, including the
        /// NullReferenceException from GetType on a null argument, is caught and gives an empty
        /// string, which SaveChartParameters reads as nothing to save.
        /// </summary>
        public static string SerializeToString(ChartFamilyXML chartInformationObject)
        {
            try
            {
                var serializer = new XmlSerializer(chartInformationObject.GetType());
                var writer = new StringWriter();
                serializer.Serialize(writer, chartInformationObject);
                string strToRet = writer.ToString();
                return strToRet;
            }
            catch (Exception)
            { }
            return string.Empty;
        }

        public int pictureWidth { get; set; }
    }

    /// <summary>
    /// Shared state for one family: the per-type wrappers, the slope A common to all types, the
    /// fitted coefficients of B against duct width, and the display and family formula strings
    /// built from them.
    /// </summary>
    public class ChartFamily
    {
        /// <summary>
        /// B_Formula
        /// </summary>
        public string BFormula = "";
        public string PFormula = "";
        public string PFormulaValue = "";
        /// <summary>
        /// The save and write loops skip entries whose familyType is null, but
        /// CalculateBParameterFormulaForAllTypes and GetBestFittingDiameter still include them.
        /// </summary>
        public List<ChartFamilyType> chartFamilyTypes;
        /// <summary>
        /// Type whose ValueP0 and ValueP1 give the slope A; CalculateABParameters needs it non-null
        /// with both points set.
        /// </summary>
        public ChartFamilyType activeFamilyType;
        public ImageValueReader.Coordinates activePickOption;
        public ChartFamilyXML chartInformation;
        public string tbXStart;
        public string tbXEnd;
        public string tbYStart;
        public string tbYEnd;
        /// <summary>
        /// Slope shared by all types: set from activeFamilyType by CalculateABParameters, copied to
        /// each type by WriteAParameterToAllTypes, and held fixed when each type's B is computed.
        /// </summary>
        public double A;
        public double B;
        /// <summary>
        /// Result of Regression.LinearRegression over the pairs (log10 of duct width, B) for all
        /// types: X is the intercept and Y the slope.
        /// </summary>
        public MyPoint BFormulaCofficients;
        public ChartFamily()
        {
            chartFamilyTypes = new List<ChartFamilyType>();
            chartInformation = new ChartFamilyXML();
        }



        /// <param name="myPoint">MyPoint x=a and y=b.</param>
        /// <returns></returns>
        internal decimal CalculateSoundByBLFormula(MyPoint myPoint)
        {
            return 0;
        }

        /// <summary>
        /// Stores the serialized chartInformation as a text value on each family type. Nothing
        /// happens for a project document or when serialization returns an empty string. After the
        /// loop, CurrentType is left on the last type written.
        /// </summary>
        public void SaveChartParameters(Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                String xmlInfo = ChartFamilyXML.SerializeToString(chartInformation);
                if (string.IsNullOrWhiteSpace(xmlInfo))
                {
                    return;
                }
                else
                {
                    FamilyManager famMgr = doc.FamilyManager;
                    FamilyParameter famParam = null;


                    // The parameter is added only when GetParameter finds none, so repeated saves
                    // reuse it; a failed add is swallowed and the loop still runs.
                    if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(famMgr, GlobalParameters.chartInformationFamilyDocParametrName) == null)
                    {
                        try
                        {
                            BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(famMgr, GlobalParameters.chartInformationFamilyDocParametrName, GroupTypeId.IdentityData, SpecTypeId.String.Text, false);
                        }
                        catch (Exception )
                        {

                        }
                    }

                    foreach (ChartFamilyType chartFamilyType in chartFamilyTypes)
                    {
                        try
                        {
                            if (chartFamilyType.familyType != null)
                            {
                                // Family parameter values are held per type and FamilyManager
                                // writes to the current type, so each type has to be made current
                                // before its Set.
                                famMgr.CurrentType = chartFamilyType.familyType;
                                famParam = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(famMgr, GlobalParameters.chartInformationFamilyDocParametrName);
                                BrinoNo.ElementUtils.ParameterUtilsAc.Set(famMgr, famParam, xmlInfo);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            else
            {

            }
        }

        /// <summary>
        /// Same per-type write as SaveChartParameters, but the value is the given file name and it
        /// goes into the chartInformationFileName text parameter; a null, empty or whitespace name
        /// writes nothing.
        /// </summary>
        public void SaveChartXML(Document doc, string fileName)
        {
            if (doc.IsFamilyDocument)
            {
                if (string.IsNullOrWhiteSpace(fileName))
                {
                    return;
                }
                else
                {
                    FamilyManager famMgr = doc.FamilyManager;
                    FamilyParameter famParam = null;


                    if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(famMgr, GlobalParameters.chartInformationFileName) == null)
                    {
                        try
                        {
                            BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(famMgr, GlobalParameters.chartInformationFileName, GroupTypeId.IdentityData, SpecTypeId.String.Text, false);
                        }
                        catch (Exception )
                        {

                        }
                    }
                    foreach (ChartFamilyType chartFamilyType in chartFamilyTypes)
                    {
                        try
                        {
                            if (chartFamilyType.familyType != null)
                            {
                                famMgr.CurrentType = chartFamilyType.familyType;
                                famParam = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(famMgr, GlobalParameters.chartInformationFileName);
                                BrinoNo.ElementUtils.ParameterUtilsAc.Set(famMgr, famParam, fileName);
                            }
                        }
                        catch (Exception)
                        {

                        }
                    }
                }
            }
            else
            {

            }
        }

        public void CreateChartParameters(Document doc)
        {
        }
        /// <summary>
        /// Copies the active type's A and B into this object, and A then becomes the slope used for
        /// every type's B. activeFamilyType must be set and have ValueP0 and ValueP1, otherwise the
        /// null access throws out of this method.
        /// </summary>
        public void CalculateABParameters()
        {
            MyPoint myPoint = this.activeFamilyType.CalculateABParameters();
            this.A = myPoint.X; 
            this.B = myPoint.Y; 
        }


        /// <summary>
        /// Ensures the a parameter exists, then writes this.A to every family type and mirrors it
        /// into each wrapper's A field. Call CalculateABParameters first, or the default 0 is
        /// written.
        /// </summary>
        public void WriteAParameterToAllTypes(Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                FamilyManager fm = doc.FamilyManager;
                FamilyParameter famParam = null;

                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.AParameterName) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.AParameterName, GroupTypeId.IdentityData, SpecTypeId.Number, false);
                    }
                    catch (Exception )
                    {
                    }
                }

                foreach (ChartFamilyType chartFamilyType in chartFamilyTypes)
                {
                    try
                    {
                        if (chartFamilyType.familyType != null)
                        {
                            chartFamilyType.A = this.A;
                            fm.CurrentType = chartFamilyType.familyType;

                            famParam = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.AParameterName);
                            fm.Set(famParam, this.A);

                        }
                    }
                    catch (Exception )
                    {

                    }
                }
            }
            else
            {

            }
        }

        /// <summary>
        /// Sets one numeric value on every family type without creating the parameter, so the
        /// parameter must already exist; CreateAllNeededParameters calls this right after adding
        /// each help parameter. The value goes straight to FamilyManager.Set, so it is in Revit
        /// internal units. A failure on one type is caught and the loop continues.
        /// </summary>
        public void WriteParameterToAllTypes(Document doc, string parameterName, double value)
        {
            if (doc.IsFamilyDocument)
            {
                FamilyManager fm = doc.FamilyManager;
                FamilyParameter famParam = null;
                foreach (ChartFamilyType chartFamilyType in chartFamilyTypes)
                {
                    try
                    {
                        if (chartFamilyType.familyType != null)
                        {
                            fm.CurrentType = chartFamilyType.familyType;
                            famParam = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, parameterName);
                            fm.Set(famParam, value);
                        }
                    }
                    catch (Exception )
                    {

                    }
                }
            }
            else
            {

            }
        }
        /// <summary>
        /// Computes B for each type from its TypePointForB and the shared A, writes it, fits B
        /// against log10 of the duct width across types, and installs two family formulas:
        /// b_formula from that fit, and Air Pressure Drop from a, b_formula and the help
        /// parameters. Each type's TypePointForB must be set or the null access throws.
        /// </summary>
        public void CalculateBParameterFormulaForAllTypes(Document doc)
        {
            // Creating the parameters first means b, b_formula, the help parameters and Air
            // Pressure Drop exist before values and formulas are written to them.
            CreateAllNeededParameters(doc);
            List<MyPoint> points = new List<MyPoint>();
            foreach (ChartFamilyType chartFamilyType in chartFamilyTypes)
            {
                double diameterMilimeters = chartFamilyType.GetDiameter();
                // GetDiameter returns the Revit internal value, so it is converted before log10 is
                // taken; a type whose width cannot be read gets 0 from GetDiameter.
                double diameterMilimetersReal = BrinoNo.Revit.UnitUtilities.UnitsFromApiConversionExtensionMethods.DUT_MILLIMETERS_FromApi(diameterMilimeters);

                //they have to be calculated
                double B = Math.Log10(chartFamilyType.TypePointForB.Y) - this.A * Math.Log10(chartFamilyType.TypePointForB.X);
                // B is the intercept of log10(y) = A·log10(x) + B through this type's point; with
                // A = 1.5 and TypePointForB (200, 50), B = 1.69897 − 1.5 × 2.30103 ≈ −1.7526.
                chartFamilyType.B = B;
                chartFamilyType.WriteBParameter(doc);
                // Each point pairs log10 of the converted width with that type's B, so the fit
                // models B as a straight line in log10 width.
                points.Add(new MyPoint(Math.Log10(diameterMilimetersReal), B));
            }

            // X of the result is the intercept and Y the slope; with fewer than two distinct
            // widths the denominator is zero and the coefficients are not finite.
            this.BFormulaCofficients = Regression.LinearRegression(points);
            // Family formula text of the form intercept + slope * log(Duct Width/ Length Help).
            // Length Help is set to 1 mm when CreateAllNeededParameters creates it, so the
            // division leaves a unitless ratio equal to the width in millimetres.
            String BFormulaFamilyDoc = this.BFormulaCofficients.X.ToString() + " + " + this.BFormulaCofficients.Y.ToString() + " * log(" + GlobalParameters.ductWidthParameterName + "/ " + GlobalParameters.LengthHelpParameterName + ")";
            // Display copy of the fit with both coefficients rounded to four decimals and joined
            // by a space.
            this.BFormula = Math.Round(this.BFormulaCofficients.X, 4) + " " + Math.Round(this.BFormulaCofficients.Y, 4) + " * log(" + GlobalParameters.ductWidthParameterName + "/ " + GlobalParameters.LengthHelpParameterName + ")";
            SetFamilyParameterFormulaForAllTypes(GlobalParameters.BFormulaParameterName, BFormulaFamilyDoc, doc);
            // Pressure drop formula 10 ^ (a * log(Air Flow / Flow Help) + b_formula) * Pressure
            // Help. With a = 2, b_formula = 1 and a flow ratio of 10 it gives 10^(2 + 1) = 1000
            // times Pressure Help. Flow Help and Pressure Help hold 1 in internal units when
            // created, so they change units, not magnitude.
            this.PFormula = "10 ^ (" + GlobalParameters.AParameterName + " * log(" + GlobalParameters.AirFlowParameterName + " / " + GlobalParameters.FlowHelpParameterName + ") + " + GlobalParameters.BFormulaParameterName + ") * " + GlobalParameters.PressureHelpParameterName;
            SetFamilyParameterFormulaForAllTypes(GlobalParameters.AirPreassureDrop, this.PFormula, doc);
        }

        /// <summary>
        /// Ensures a Number parameter of this name exists, then assigns the formula on each family
        /// type in turn; a type that rejects it is skipped by the catch. A parameter that already
        /// exists keeps its own spec, so Air Pressure Drop stays an HVAC pressure parameter when
        /// CreateAllNeededParameters made it.
        /// </summary>
        public void SetFamilyParameterFormulaForAllTypes(string parameterName, string formula, Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                FamilyManager fm = doc.FamilyManager;
                FamilyParameter famParam = null;

                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, parameterName) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, parameterName, GroupTypeId.IdentityData, SpecTypeId.Number, false);
                    }
                    catch (Exception )
                    {
                    }
                }


                foreach (ChartFamilyType chartFamilyType in chartFamilyTypes)
                {
                    try
                    {
                        if (chartFamilyType.familyType != null)
                        {
                            fm.CurrentType = chartFamilyType.familyType;
                            famParam = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, parameterName);
                            fm.SetFormula(famParam, formula);
                        }
                    }
                    catch (Exception )
                    {

                    }
                }
            }
            else
            {

            }
        }

        /// <summary>
        /// Adds each parameter the formulas refer to when it is missing, with the group and spec
        /// given in each call. A help parameter gets its fixed value on every listed type only when
        /// it is created here; one that already exists keeps its value. Each add has its own try,
        /// so one failure does not stop the rest.
        /// </summary>
        public void CreateAllNeededParameters(Document doc)
        {
            if (doc.IsFamilyDocument)
            {
                FamilyManager fm = doc.FamilyManager;
                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.AParameterName) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.AParameterName, GroupTypeId.IdentityData, SpecTypeId.Number, false);
                    }
                    catch (Exception )
                    {
                    }
                }
                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.BParameterName) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm,  GlobalParameters.BParameterName, GroupTypeId.IdentityData, SpecTypeId.Number, false);
                    }
                    catch (Exception )
                    {
                    }
                }
                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.LengthHelpParameterName) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.LengthHelpParameterName, GroupTypeId.IdentityData, SpecTypeId.Length, false);
                        // MillimetersToFeet(1) gives 1 mm in the feet the API stores lengths in,
                        // so log(Duct Width/ Length Help) works on the width in millimetres.
                        WriteParameterToAllTypes(doc, GlobalParameters.LengthHelpParameterName, BrinoNo.Revit.UnitUtilities.MyUnit.MillimetersToFeet(1));
                    }
                    catch (Exception )
                    {
                    }
                }
                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.BFormulaParameterName) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.BFormulaParameterName, GroupTypeId.IdentityData, SpecTypeId.Number, false);
                    }
                    catch (Exception )
                    {
                    }
                }
                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.AirFlowParameterName) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.AirFlowParameterName, GroupTypeId.MechanicalAirflow, SpecTypeId.AirFlow, true);
                    }
                    catch (Exception )
                    {
                    }
                }
                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.FlowHelpParameterName) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.FlowHelpParameterName, GroupTypeId.IdentityData, SpecTypeId.AirFlow, true);
                        // 1 is written in internal airflow units, so Air Flow / Flow Help is a
                        // unitless number equal to Air Flow's internal value.
                        WriteParameterToAllTypes(doc, GlobalParameters.FlowHelpParameterName, 1);
                    }
                    catch (Exception )
                    {
                    }
                }
                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.PressureHelpParameterName) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.PressureHelpParameterName, GroupTypeId.IdentityData, SpecTypeId.HvacPressure, true);
                        // Likewise 1 in internal pressure units, so multiplying by Pressure Help
                        // turns the unitless power expression into a pressure.
                        WriteParameterToAllTypes(doc, GlobalParameters.PressureHelpParameterName, 1);
                    }
                    catch (Exception )
                    {
                    }
                }
                if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.AirPreassureDrop) == null)
                {
                    try
                    {
                        BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.AirPreassureDrop, GroupTypeId.MechanicalAirflow, SpecTypeId.HvacPressure, true);
                    }
                    catch (Exception )
                    {
                    }
                }
            }
        }
/// <summary>
/// Pass in the value from the box like 300
/// lets say that the best size is 323
/// </summary>
/// <param name="dVAlue">Pass in value in mm</param>
/// <returns></returns>
        public KeyValuePair<double, FamilyType> GetBestFittingDiameter(double dVAlue)
        {
            // Collects each type's distance from dVAlue, with its width and FamilyType, so the
            // smallest distance can be picked.
            List<MyPointKeyValue> points = new List<MyPointKeyValue>();
            foreach (ChartFamilyType chartFamilyType in this.chartFamilyTypes)
            {
                double diam = chartFamilyType.GetDiameter();
                // Converted with DUT_MILLIMETERS_FromApi so it is in the same unit as dVAlue,
                // which callers pass in millimetres.
                double diamFeet =  BrinoNo.Revit.UnitUtilities.UnitsFromApiConversionExtensionMethods.DUT_MILLIMETERS_FromApi(diam);
                // A difference under 0.0001 counts as an exact match and returns at once, without
                // looking at the remaining types.
                if ((Math.Abs(diamFeet - dVAlue)) < 0.0001)
                {
                    return new KeyValuePair<double, FamilyType>(diamFeet, chartFamilyType.familyType);
                }
                try
                {
                    points.Add(new MyPointKeyValue(Math.Abs(diamFeet - dVAlue), new KeyValuePair<double, FamilyType>(diamFeet, chartFamilyType.familyType)));
                }
                catch { }

            }

            if (points.Count == 1)
            {
                return points[0].kvp;
            }
            else
            {
                // OrderBy is stable, so on equal distances the type listed first wins. For widths
                // 250, 315 and 400 and dVAlue 300, the distances are 50, 15 and 100, and 315 is
                // returned. With no types the list is empty and indexing it throws
                // ArgumentOutOfRangeException.
                points = points.OrderBy(x => x.X).ToList();
                return points[0].kvp;
            }
        }
    }
    /// <summary>
    /// Per-type wrapper holding the chart points picked for one family type, the A and B computed
    /// from them, and the Revit FamilyType it writes to.
    /// </summary>
    public class ChartFamilyType
    {
        /// <summary>
        /// Document and FamilyType are kept out of the XML. After deserialization they are null,
        /// and the methods that check familyType then do nothing or return 0.
        /// </summary>
        [XmlIgnore]
        public Document doc;
        private MyPoint valueP0;
        private MyPoint valueP1;
        private MyPoint typePointForB;
        /// <summary>
        /// The setter also raises isSetvalueP0, and IsAAndBCalculated needs both point flags.
        /// </summary>
        public MyPoint ValueP0
        {
            get { return valueP0; }
            set { valueP0 = value; isSetvalueP0 = true; }
        }
        public MyPoint ValueP1
        {
            get { return valueP1; }
            set { valueP1 = value; isSetvalueP1 = true; }
        }
        /// <summary>
        /// True once both points have been assigned through their properties, whether or not
        /// CalculateABParameters has run.
        /// </summary>
        public bool IsAAndBCalculated
        {
            get { return this.isSetvalueP0 && this.isSetvalueP1; }
        }
        /// <summary>
        /// Point the shared A is laid through to get this type's B; the setter raises
        /// isSettypePointForB.
        /// </summary>
        public MyPoint TypePointForB
        {
            get { return typePointForB; }
            set { typePointForB = value; isSettypePointForB = true; }
        }
        public double LwaStart = 0;
        public double LwaEnd = 0;
        public string name = "";
        [XmlIgnore]
        public FamilyType familyType = null;
        public double A = 0;
        public double B = 0;
        public double diameter = 0;
        public bool isSetvalueP0 = false;
        public bool isSetvalueP1 = false;
        private bool isAAndBCalculated = false;
        public bool isSettypePointForB = false;
        public MyPoint xyPoint = null;
        public MyPoint logPoint = null;
        public MyPoint dbPoint = null;

        [XmlIgnore]
        private ImageValueReader form = null;
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; instances made this way have no doc
        /// until one is assigned.
        /// </summary>
        public ChartFamilyType()
        {
        }
        public ChartFamilyType(Document doc, ImageValueReader forma)
        {
            this.doc = doc;
            this.form = forma;
        }

        public void CalulateAllParameters()
        {
        }

        /// <summary>
        /// Reads this type's Duct Width in Revit internal units and caches it in diameter. Returns
        /// 0 when familyType is null, the document is not a family document, or any exception
        /// occurs.
        /// </summary>
        public double GetDiameter()
        {
            try
            {
                if (familyType != null)
                {
                    if (doc.IsFamilyDocument)
                    {
                        FamilyManager familyManager = doc.FamilyManager;

                        // Leaves CurrentType switched to this type; the value itself is read from
                        // familyType directly.
                        familyManager.CurrentType = familyType;
                        FamilyParameter famParam = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(familyManager, GlobalParameters.ductWidthParameterName);
                        var diameter = (double)familyType.AsDouble(famParam);
                        this.diameter = diameter;
                        return diameter;
                    }
                }
            }
            catch (Exception )
            {

            }
            return 0;
        }

        private void LogPoints(List<MyPoint> points)
        {
            for (int i = 0; i < points.Count; i++)
            {
                points[i].Y = Math.Log10(points[i].Y);
                points[i].X = Math.Log10(points[i].X);
            }
        }

        /// <summary>
        /// Returns A and B Params packed in a points 
        /// A is X of MyPoint and B is in Y of Mypoint . 
        /// </summary>
        /// <returns></returns>
        public MyPoint CalculateABParameters()
        {
            // A is the slope between the two points on log-log axes; with P0 (10, 100) and P1
            // (100, 1000), A = (3 − 2) / (2 − 1) = 1. Equal X values make the divisor zero, and A
            // becomes infinite or NaN.
            this.A = (Math.Log10(this.valueP1.Y) - Math.Log10(this.valueP0.Y)) / (Math.Log10(this.valueP1.X) - Math.Log10(this.valueP0.X));
            // B is the intercept through P1 on the same axes, 3 − 2 × 1 = 1 for the example, so y
            // = 10^B · x^A.
            this.B = Math.Log10(this.valueP1.Y) - Math.Log10(this.valueP1.X) * this.A;
            return new MyPoint(this.A, this.B);
        }


        /// <summary>
        /// Writes one value into the a parameter of this type only, creating the parameter if it is
        /// missing, and then makes the previously current type current again.
        /// </summary>
        public void WriteAParameter(double parameterAValue)
        {
            try
            {
                if (familyType != null)
                {
                    if (doc.IsFamilyDocument)
                    {
                        FamilyManager fm = doc.FamilyManager;
                        FamilyType active = fm.CurrentType;
                        fm.CurrentType = familyType;
                        FamilyParameter famParam = null;

                        if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.AParameterName) == null)
                        {
                            try
                            {
                                
                                BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.AParameterName, GroupTypeId.IdentityData, SpecTypeId.Number, false);
                                
                            }
                            catch (Exception )
                            {
                            }
                        }
                        famParam = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.AParameterName);
                        BrinoNo.ElementUtils.ParameterUtilsAc.Set(fm, famParam, parameterAValue);
                        fm.CurrentType = active;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Writes this.B to this type in the given document, creating the b parameter when it is
        /// missing, then restores the previous current type. Does nothing without a familyType or
        /// in a project document; any exception is swallowed.
        /// </summary>
        public void WriteBParameter(Document docu)
        {
            try
            {
                if (familyType != null)
                {
                    if (docu.IsFamilyDocument)
                    {
                        FamilyManager fm = docu.FamilyManager;
                        FamilyType active = fm.CurrentType;
                        fm.CurrentType = familyType;
                        FamilyParameter famParam = null;

                        if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.BParameterName) == null)
                        {
                            try
                            {
                                // The add runs in a SubTransaction, which Revit only allows inside
                                // an already open transaction; the parameter it returns is the one
                                // used by the Set below.
                                SubTransaction subTransaction = new SubTransaction(docu);
                                subTransaction.Start();
                                famParam = BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.BParameterName, GroupTypeId.IdentityData, SpecTypeId.Number, false);
                                subTransaction.Commit();
                            }
                            catch (Exception )
                            {
                            }
                        }
                        else
                        {
                            famParam = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.BParameterName);
                        }
                        BrinoNo.ElementUtils.ParameterUtilsAc.Set(fm,famParam, this.B);
                        fm.CurrentType = active;
                    }
                }
            }
            catch (Exception )
            {

            }
        }

        /// <summary>
        /// Writes an airflow value to this type's Air Flow parameter, adding it with the same group
        /// and spec as CreateAllNeededParameters if it is missing, then restores the previous
        /// current type.
        /// </summary>
        internal void WriteQParameter(double parameterValue)
        {
            try
            {
                if (familyType != null)
                {
                    if (this.doc.IsFamilyDocument)
                    {
                        FamilyManager fm = this.doc.FamilyManager;
                        FamilyType active = fm.CurrentType;
                        fm.CurrentType = this.familyType;
                        FamilyParameter famParam = null;
                        if (BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.AirFlowParameterName) == null)
                        {
                            try
                            {
                                
                                BrinoNo.ElementUtils.ParameterUtilsAc.AddParameter(fm, GlobalParameters.AirFlowParameterName, GroupTypeId.MechanicalAirflow, SpecTypeId.AirFlow, true);
                                
                            }
                            catch (Exception )
                            {
                            }
                        }
                        famParam = BrinoNo.ElementUtils.ParameterUtilsAc.GetParameter(fm, GlobalParameters.AirFlowParameterName);
                        BrinoNo.ElementUtils.ParameterUtilsAc.Set(fm,famParam,parameterValue);
                        fm.CurrentType = active;
                    }
                }
            }
            catch (Exception )
            {

            }
        }
    }
    /// <summary>
    /// Plain data holder with the same A, B, diameter, familyType and point fields as
    /// ChartFamilyType, but no behaviour.
    /// </summary>
    public class DiameterClass
    {
        public double A = 0;
        public double B = 0;
        public double diameter = 0;
        public FamilyType familyType = null;
        public MyPoint xyPoint = null;
        public MyPoint logPoint = null;
        public MyPoint dbPoint = null;
    }
    /// <summary>
    /// Weighted multivariate least-squares solver: Regress fills the coefficients, their standard
    /// errors, the covariance matrix and fit statistics, and the read-only properties expose them.
    /// </summary>
    public class LinearRegressionn
    { /// \brief 
        /// Covariance matrix, calculated by Regress(), used by CoefsStErr()

        double[,] V;

        /// \brief 
        /// Coefficients, calculated by Regress()
        public double[] C;
        /// \brief 
        /// Standard errors in coefficients, calculated by Regress()

        public double[] SEC;
        /// \brief 
        /// Correlation coefficient squared, calculated by Regress()

        double RYSQ;

        /// \brief 
        /// Standard deviation, calculated by Regress()

        double SDV;

        /// \brief 
        /// Fisher's F variable, calculated by Regress()

        double FReg;
        /// \brief 
        /// Calculated values (for given X), calculated by Regress()

        double[] Ycalc;

        /// \brief 
        /// Residuals, calculated by Regress()
        double[] DY;


        /// \brief 
        /// Fisher's F variable, calculated by Regress()

        public double FisherF
        {
            get { return FReg; }
        }

        /// \brief 
        /// Coerrelation Coefficient, calculated by Regress()

        public double CorrelationCoefficient
        {
            get { return RYSQ; }
        }

        /// \brief 
        /// Standard Deviation, calculated by Regress()

        public double StandardDeviation
        {
            get { return SDV; }
        }
        /// \brief 
        /// Calculated Values, Use sean purpose as Ydata, calculated by Regress()

        public double[] CalculatedValues

        {
            get { return Ycalc; }
        }

        /// \brief 
        /// Calculated Difference Between Y Values and Calculated Values for each point, calculated by Regress()

        public double[] Residuals
        {
            get { return DY; }
        }
        /// \brief 
        /// Calculated Coefficients, calculated by Regress()

        public double[] Coefficients
        {
            get { return C; }
        }

        /// \brief 
        /// Calculated Coefficients, calculated by Regress()

        public double[] CoefficientsStandardError
        {
            get { return SEC; }
        }

        /// \brief 
        /// Covariance Matrix if needed
        public double[,] VarianceMatrix
        {
            get { return V; }
        }

        /// \brief 
        /// Perform multivariate linear regression
        ///
        /// Fits Y = C[0]*X[0][i] + C[1]*X[1][i] + ... +  C[n-1]*X[n-1][i] + [n]*X[n][i] for i=0..Y.Length-1,
        /// in a weighted least-squares manner, i.e. deviations are divided by weight.  In the particular, the
        /// intercept could also be included by assign x[n][i] to 1. 
        /// \param[in]  Y          Dependent variable, double[M].
        /// \param[in]  X          Independent variables, double[N,M].
        /// \param[in]  W          Weight, double[M].  Set to 1.0 or null if unneeded.
        /// \return True if regression succesful and all calculated values are valid (C, SEC, V, RYSQ, SDY, FReg).

        public bool Regress(double[] Y, double[,] X, double[] W)
        {
            // X is laid out [variable, observation], so its total length divided by the
            // observation count gives the variable count; for 10 points and X.Length 20, N = 2.
            int M = Y.Length;
            int N = X.Length / M;
            // At least one more observation than coefficients is needed for a residual variance;
            // with M = 10 and N = 2, DOF = 8.
            int DOF = M - N;
            int I;
            int J;

            // These are allocated before the check, so a false return still leaves zero-filled
            // arrays of length M.
            Ycalc = new double[M];
            DY = new double[M];

            if (DOF < 1)
            {
                return false;
            }
            V = new double[N, N];
            C = new double[N];
            SEC = new double[N];
            double[] B = new double[N];
            double SUMY;
            double SUMW;
            double YPRIME;
            double SIGMAY;
            double AVFSQ;
            double DIVISOR;

            for (I = 0; I < N; I++)
            {
                for (J = 0; J < N; J++)
                {
                    V[I, J] = 0.0;
                }
            }


            // Builds the weighted normal equations: V[i,j] is the sum of W times x_i times x_j,
            // and B[i] is the sum of W times x_i times y. W is indexed directly, so it must hold M
            // weights.
            for (int i = 0; i < N; i++)
            {
                for (int j = 0; j < N; j++)
                {
                    V[i, j] = 0.0;
                    for (int k = 0; k < M; k++)
                    {
                        V[i, j] = V[i, j] + (W[k] * X[i, k] * X[j, k]);

                    }

                }
                B[i] = 0.0;

                for (int k = 0; k < M; k++)
                {
                    B[i] = B[i] + (W[k] * X[i, k] * Y[k]);
                }
            }
            // V is inverted in place, and a zero pivot during inversion makes the regression
            // return false.
            if (!SymmetricMatrixInvert(V))
            {
                return false;
            }


            // The coefficients solve the normal equations: C is the inverted V times B.
            for (int i = 0; i < N; i++)
            {
                C[i] = 0.0;
                for (int j = 0; j < N; j++)
                {
                    C[i] = C[i] + (V[i, j] * B[j]);
                }
            }

            SIGMAY = 0.0;
            AVFSQ = 0.0;
            SUMY = 0.0;
            SUMW = 0.0;
            for (int i = 0; i < M; i++)
            {
                SUMY = SUMY + W[i] * Y[i];
                SUMW = SUMW + W[i];
            }

            // Weighted mean of Y, the baseline for the total sum of squares.
            YPRIME = SUMY / SUMW;

            for (int i = 0; i < M; i++)
            {
                Ycalc[i] = 0.0;
                for (int j = 0; j < N; j++)
                {
                    Ycalc[i] = Ycalc[i] + C[j] * X[j, i];
                }
                // Residuals are fitted minus observed; SIGMAY sums weighted squared deviations
                // from the mean, and AVFSQ sums weighted squared residuals.
                DY[i] = Ycalc[i] - Y[i];
                SIGMAY = SIGMAY + W[i] * (Y[i] - YPRIME) * (Y[i] - YPRIME);
                AVFSQ = AVFSQ + W[i] * DY[i] * DY[i];
            }

            // Residual variance per degree of freedom, used for the standard deviation and to
            // scale the covariance.
            DIVISOR = AVFSQ / DOF;
            // R squared; with a total sum of 50 and a residual sum of 5 it is 1 − 5/50 = 0.9.
            RYSQ = 1.0 - (AVFSQ / SIGMAY);
            // F stays at 9999999 once R squared reaches 0.9999999, avoiding a division by nearly
            // zero. Otherwise, R squared 0.9 with DOF 8 and N 2 gives 9 × 8 / 1 = 72.
            FReg = 9999999.0;

            if (RYSQ < 0.9999999)
            {
                FReg = (RYSQ / (1.0 - RYSQ)) * DOF / (N - 1);
            }
            SDV = Math.Sqrt(DIVISOR);

            // Scaling the inverse by the residual variance gives the coefficient covariance, and
            // the square roots of its diagonal are the standard errors.
            for (int i = 0; i < N; i++)
            {
                for (int j = 0; j < N; j++)
                {
                    V[i, j] = V[i, j] * DIVISOR;
                }
                SEC[i] = Math.Sqrt(V[i, i]);
            }
            return true;
        }


        /// \brief 
        /// Perform Matrix Inversion on a SYMMETRIC Matrix
        ///
        /// \param[in, out]  V          On input contains Sum of Weights * x * x, outut Inverted Matrix (must be symmetric).
        /// \return True if inversion succesful

        public bool SymmetricMatrixInvert(double[,] V)
        {
            // The side length comes from the element count, so V must be square.
            int N = (int)Math.Sqrt(V.Length);
            double[] B = new double[N];
            double[] C = new double[N];
            double[] Dir = new double[N];
            double TEMP;
            int M;
            int I;

            int IROW, JCOL, ILOOP, JLOOP;

            I = 0;
            while (I < N)
            {
                // Dir marks rows not yet pivoted (1 available, 0 done) and also sets the sign of
                // later updates.
                Dir[I] = 1.0;
                I++;
            }

            M = 0;
            I = 0;

            while (I < N)
            {
                // The pivot is the largest absolute diagonal entry among rows not yet pivoted.
                double PIVOT = 0.0;
                JCOL = 0;
                while (JCOL < N)
                {
                    TEMP = Math.Abs(V[JCOL, JCOL]);
                    if (TEMP > PIVOT && Dir[JCOL] != 0)
                    {
                        PIVOT = TEMP;
                        M = JCOL;

                    }
                    JCOL++;
                }
                // No usable pivot left means the matrix is singular; V is returned partly
                // transformed.
                if (PIVOT == 0)
                    return false;

                // Pivot row M is marked done and its reciprocal stored. For a 1×1 matrix [4], C[0]
                // = 0.25, and the update below leaves V[0,0] = 0 + 1 × 0.25 = 0.25, the inverse.
                Dir[M] = 0.0;
                C[M] = 1.0 / V[M, M];
                B[M] = 1.0;
                V[M, M] = 0.0;
                // For column M above the pivot, each entry is saved in B, multiplied into C with a
                // sign set by whether its row is already pivoted, and then cleared.
                if (M != 0)
                {
                    IROW = 0;
                    while (IROW < M)
                    {
                        B[IROW] = V[IROW, M];
                        if (Dir[IROW] == 0)
                            C[IROW] = V[IROW, M] * C[M];
                        else
                            C[IROW] = -V[IROW, M] * C[M];
                        V[IROW, M] = 0.0;
                        IROW++;
                    }
                }
                // Row M to the right of the pivot is handled the same way for the later columns.
                if ((M + 1) < N)
                {

                    JLOOP = M + 1;
                    while (JLOOP < N)
                    {
                        if (Dir[JLOOP] != 0)
                            B[JLOOP] = V[M, JLOOP];
                        else
                            B[JLOOP] = -V[M, JLOOP];
                        C[JLOOP] = -V[M, JLOOP] * C[M];
                        V[M, JLOOP] = 0.0;
                        JLOOP++;
                    }

                }
                // The rank-one update B times C is applied only to the upper triangle, since the
                // matrix is symmetric.
                ILOOP = 0;
                while (ILOOP < N)
                {
                    JLOOP = ILOOP;
                    while (JLOOP < N)
                    {
                        V[ILOOP, JLOOP] = V[ILOOP, JLOOP] + (B[ILOOP] * C[JLOOP]);
                        JLOOP++;
                    }
                    ILOOP++;
                }
                I++;
            }
            // Mirrors the upper triangle into the lower one, so V ends as a full symmetric matrix.
            IROW = N;
            JCOL = N - 1;
            M = 1;
            while (M < N)
            {
                IROW--;
                JCOL--;
                ILOOP = 0;
                while (ILOOP <= (JCOL))
                {
                    V[IROW, ILOOP] = V[ILOOP, IROW];
                    ILOOP++;
                }
                M++;
            }
            return true;
        }



        public double RunTest(double[] X)
        {
            int U = 1;
            int NPOS = 0;
            int NNEG = 0;
            if (X[0] > 0)
                NPOS = 1;
            else
                NNEG = 1;

            for (int I = 1; I < X.Length; I++)
            {
                if (X[I] > 0)
                    NPOS++;
                else
                    NNEG++;

                if (X[I] * X[I - 1] < 0)
                    U++;
            }
            return 1.0;
        }
    }

    class ChartparserUtils
    {
        public ChartparserUtils()
        {
        }
    }
    /// <summary>
    /// Names of the family parameters that are looked up, created and embedded verbatim in formula
    /// text, so each must match the Revit parameter name exactly. Renaming one makes existing
    /// families appear to lack it, and the methods that create parameters then add a new one.
    /// </summary>
    public static class GlobalParameters
    {
        public static string ALParameterName = "Al";
        public static string BLParameterName = "Bl";
        public static string AParameterName = "a";
        public static string BParameterName = "b";
        public static string BFormulaParameterName = "b_formula";

        //help parameters
        public static string ductWidthParameterName = "Duct Width";
        public static string PressureHelpParameterName = "Pressure Help";
        public static string LengthHelpParameterName = "Length Help";
        public static string FlowHelpParameterName = "Flow Help";
        public static string AirFlowParameterName = "Air Flow";
        public static string AirPreassureDrop = "Air Pressure Drop";

        /// <summary>
        /// Text parameter holding the serialized ChartFamilyXML on each type.
        /// </summary>
        public static string chartInformationFamilyDocParametrName = "ChartReader_XML";

        /// <summary>
        /// Text parameter holding the file name written by SaveChartXML.
        /// </summary>
        public static string chartInformationFileName = "xmlFileName";
    }
}
