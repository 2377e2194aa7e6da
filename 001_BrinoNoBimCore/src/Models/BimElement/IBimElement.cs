/*
 * Contract for a wrapped Revit element and its document, with equality and untyped parameter
 * values read and written by ParamInfo.
 */
using System;

using Autodesk.Revit.DB;

using BrinoNo.BimCore.Models.Parameters;

namespace BrinoNo.BimCore.Models.BimElement
{
    public interface IBimElement : IEquatable<IBimElement>
    {
        Instance DocInst { get; set; }

        Element E { get; set; }

        Document Doc { get; }

        string UGUID { get; }

        object this[ParamInfo p] { get; set; }
    }
}
