/*
 * Keeps the gravity point errors of the last run in one static, process-wide list that any code
 * can read, change or replace.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using BrinoNo.Revit.Extentions.GravityPoint;

namespace BrinoNo.Revit.FramingExtensions4D.Forms.SmartDetails.View.SmartDetailsErrorLigItem
{
    public static class SmartDetailsErrorManager
    {
        /// <summary>
        /// Each entry pairs an element id and its element with the missing component and its log
        /// text; starts empty.
        /// </summary>
        public static List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>> LastGravityPointErrors { get; set; } =
            new List<Tuple<ElementId, Element, GravityPointManager.GravityPointMissinCommponent, GravityPointManager.GravityPointErroLogItemTextData>>();
    }
}
