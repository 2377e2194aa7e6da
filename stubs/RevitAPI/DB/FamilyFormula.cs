// Stand-in for the formula engine of Revit's family editor: parses and evaluates family parameter formulas (+ - * / ^, parentheses, log/ln/exp/sqrt/abs/round, parameter names).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    internal class FamilyFormula
    {
        /// <summary>
        /// Only these six functions parse here, so a formula using Revit's trigonometric functions,
        /// if(), and(), or(), not() or comparison operators is rejected as improper in this stub.
        /// </summary>
        private static readonly string[] Functions = { "log", "ln", "exp", "sqrt", "abs", "round" };

        private readonly List<string> _tokens = new List<string>();
        private readonly FamilyManager _manager;
        private readonly Func<FamilyParameter, double> _value;
        private int _position;

        private FamilyFormula(string formula, FamilyManager manager, Func<FamilyParameter, double> value)
        {
            _manager = manager;
            _value = value;
            Tokenize(formula);
        }

        /// <summary>Throws an ArgumentException when the formula does not parse or names an unknown parameter.</summary>
        internal static IList<FamilyParameter> Validate(FamilyManager manager, string formula)
        {
            var used = new List<FamilyParameter>();
            // Each parameter counts as 1 and units are never compared here, whereas Revit rejects
            // a formula whose units disagree, such as a length added to an area.
            new FamilyFormula(formula, manager, p => { used.Add(p); return 1d; }).Run();
            return used;
        }

        internal static double Evaluate(FamilyManager manager, FamilyType type, FamilyParameter parameter, HashSet<FamilyParameter> visiting = null)
        {
            visiting = visiting ?? new HashSet<FamilyParameter>();
            if (!visiting.Add(parameter))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("Circular chain of references among formulas.");
            try
            {
                return new FamilyFormula(parameter.Formula, manager, p =>
                {
                    if (p.IsDeterminedByFormula) return Evaluate(manager, type, p, visiting);
                    object value = type.GetValueInternal(p);
                    return value == null ? 0d : Convert.ToDouble(value, CultureInfo.InvariantCulture);
                }).Run();
            }
            finally { visiting.Remove(parameter); }
        }

        private double Run()
        {
            if (_tokens.Count == 0) throw Error("The formula is empty.");
            double result = Sum();
            if (_position != _tokens.Count) throw Error("Unexpected '" + _tokens[_position] + "'.");
            return result;
        }

        private double Sum()
        {
            double value = Product();
            while (Peek() == "+" || Peek() == "-")
                value = Next() == "+" ? value + Product() : value - Product();
            return value;
        }

        private double Product()
        {
            double value = Power();
            while (Peek() == "*" || Peek() == "/")
                value = Next() == "*" ? value * Power() : value / Power();
            return value;
        }

        private double Power()
        {
            double value = Unary();
            if (Peek() == "^") { Next(); return Math.Pow(value, Power()); }
            return value;
        }

        private double Unary()
        {
            if (Peek() == "-") { Next(); return -Unary(); }
            if (Peek() == "+") { Next(); return Unary(); }
            return Primary();
        }

        private double Primary()
        {
            string token = Next() ?? throw Error("The formula ends too early.");
            if (token == "(")
            {
                double inner = Sum();
                Expect(")");
                return inner;
            }
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out double number) && !char.IsLetter(token[0]))
                return number;
            if (Functions.Contains(token) && Peek() == "(")
            {
                Next();
                double argument = Sum();
                Expect(")");
                switch (token)
                {
                    case "log": return Math.Log10(argument);
                    case "ln": return Math.Log(argument);
                    case "exp": return Math.Exp(argument);
                    case "sqrt": return Math.Sqrt(argument);
                    case "abs": return Math.Abs(argument);
                    default: return Math.Round(argument, MidpointRounding.AwayFromZero);
                }
            }
            if (char.IsLetter(token[0]) || token[0] == '_')
            {
                FamilyParameter parameter = _manager.get_Parameter(token) ?? throw Error("Unknown parameter '" + token + "'.");
                return _value(parameter);
            }
            throw Error("Unexpected '" + token + "'.");
        }

        private void Expect(string token)
        {
            if (Next() != token) throw Error("'" + token + "' expected.");
        }

        private string Peek() => _position < _tokens.Count ? _tokens[_position] : null;

        private string Next() => _position < _tokens.Count ? _tokens[_position++] : null;

        private static Exception Error(string message) =>
            new Autodesk.Revit.Exceptions.ArgumentException("Improper formula: " + message, "formula");

        private void Tokenize(string formula)
        {
            string text = formula ?? string.Empty;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if ("+-*/^()".IndexOf(c) >= 0) { _tokens.Add(c.ToString()); i++; continue; }
                int start = i;
                if (char.IsDigit(c) || c == '.')
                {
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.')) i++;
                    if (i < text.Length && (text[i] == 'E' || text[i] == 'e') && i + 1 < text.Length
                        && (char.IsDigit(text[i + 1]) || ((text[i + 1] == '-' || text[i + 1] == '+') && i + 2 < text.Length && char.IsDigit(text[i + 2]))))
                    {
                        i += 2;
                        while (i < text.Length && char.IsDigit(text[i])) i++;
                    }
                    _tokens.Add(text.Substring(start, i - start));
                    continue;
                }
                if (char.IsLetter(c) || c == '_')
                {
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == ' ')) i++;
                    _tokens.Add(text.Substring(start, i - start).TrimEnd());
                    continue;
                }
                throw Error("Unexpected character '" + c + "'.");
            }
        }
    }
}
