using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;

namespace BrinoNo.Tests
{
    public static class TestUser
    {
        public static string CaptureConsole(Action action)
        {
            TextWriter old = Console.Out;
            var writer = new StringWriter();
            Console.SetOut(writer);
            try { action(); }
            finally { Console.SetOut(old); }
            return writer.ToString();
        }

        /// <summary>
        /// Plays the user at modal dialogs: each dialog that opens gets the next answer while it is
        /// open; a dialog with no answer left is cancelled so that a run never hangs.
        /// </summary>
        public static List<string> AnswerDialogs(Action run, params Action<Form>[] answers)
        {
            var shown = new List<string>();
            var queue = new Queue<Action<Form>>(answers);
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>()
                    .LastOrDefault(f => f.Visible && f.Modal && f.WindowState != FormWindowState.Minimized);
                if (form == null) return;
                shown.Add(form.GetType().Name);
                if (queue.Count > 0) queue.Dequeue()(form);
                else { form.DialogResult = DialogResult.Cancel; form.Close(); }
            };
            timer.Start();
            try { run(); }
            finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }

        /// <summary>
        /// An answer that notes what the dialog says (a message box's text, which Mono draws without
        /// a label, else the caption) and presses OK.
        /// </summary>
        public static Action<Form> Note(List<string> texts) => form =>
        {
            texts.Add(form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form) as string ?? form.Text);
            form.DialogResult = DialogResult.OK;
            form.Close();
        };

        /// <summary>
        /// Makes a change to the model in a transaction of its own, as a user's edit would.
        /// </summary>
        public static T InTransaction<T>(Document document, Func<T> change)
        {
            using (var t = new Transaction(document, "model"))
            {
                t.Start();
                T result = change();
                t.Commit();
                return result;
            }
        }

        /// <summary>
        /// A structural framing type named "Beam", 1 deep and 2 high; needs an open transaction.
        /// </summary>
        public static FamilySymbol BeamType(Document document)
        {
            var beams = document.AddElement(new Family());
            beams.SetNameInternal("Beam");
            beams.SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
            var type = document.AddElement(new FamilySymbol { FamilyId = beams.Id });
            type.SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
            type.AddParameter(new ExternalDefinition("Depth", Guid.NewGuid(), SpecTypeId.Length, null), StorageType.Double, 1.0);
            type.AddParameter(new ExternalDefinition("Height", Guid.NewGuid(), SpecTypeId.Length, null), StorageType.Double, 2.0);
            return type;
        }

        /// <summary>
        /// A beam of the type on the level, along X from (x, y, 0); needs an open transaction.
        /// </summary>
        public static FamilyInstance Beam(Document document, Level level, FamilySymbol type, double x, double y, double length)
        {
            var beam = document.AddElement(new FamilyInstance { Location = new LocationCurve(Line.CreateBound(new XYZ(x, y, 0), new XYZ(x + length, y, 0))), LevelId = level.Id });
            beam.SetCategoryInternal(BuiltInCategory.OST_StructuralFraming);
            beam.SetTypeIdInternal(type.Id);
            return beam;
        }
    }
}
