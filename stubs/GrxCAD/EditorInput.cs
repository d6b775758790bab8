// Stand-in for the CAD host's GrxCAD.EditorInput API: the drawing's command line on the console
// (messages go to Console.Out, point prompts read a line from Console.In) and the pre-selection.
using System;
using System.Globalization;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;

namespace GrxCAD.EditorInput
{
    public enum PromptStatus { None, OK, Cancel, Error }

    public class PromptPointOptions
    {
        public PromptPointOptions(string message) { Message = message; }
        public string Message { get; set; }
    }

    public class PromptPointResult
    {
        internal PromptPointResult(PromptStatus status, Point3d value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public Point3d Value { get; }
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(PromptStatus status, SelectionSet value) { Status = status; Value = value; }
        public PromptStatus Status { get; }
        public SelectionSet Value { get; }
    }

    public class SelectionSet
    {
        readonly ObjectId[] ids;
        internal SelectionSet(ObjectId[] ids) { this.ids = ids; }
        public int Count => ids.Length;
        public ObjectId[] GetObjectIds() => (ObjectId[])ids.Clone();
    }

    public class Editor
    {
        ObjectId[] implied = new ObjectId[0];
        internal Editor() { }

        /// <summary>Set when a point prompt is cancelled; the host clears it before each command.</summary>
        public bool PromptCancelled { get; set; }

        // Each message gets a line of its own, without the leading/trailing newlines CAD messages carry.
        public void WriteMessage(string message) => Console.WriteLine((message ?? "").Trim('\r', '\n'));

        // Reads "x,y" or "x,y,z" (commas or spaces); anything else, an empty line or end of input cancels.
        public PromptPointResult GetPoint(PromptPointOptions options)
        {
            Console.Write(options.Message.Trim('\r', '\n') + " ");
            string line = Console.In.ReadLine();
            if (line == null || Console.IsInputRedirected) Console.WriteLine(line);
            string[] parts = (line ?? "").Split(new[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            var v = new double[3];
            bool ok = parts.Length == 2 || parts.Length == 3;
            for (int i = 0; ok && i < parts.Length; i++)
                ok = double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v[i]);
            if (ok) return new PromptPointResult(PromptStatus.OK, new Point3d(v[0], v[1], v[2]));
            PromptCancelled = true;
            return new PromptPointResult(PromptStatus.Cancel, default(Point3d));
        }

        public PromptSelectionResult SelectImplied() => implied.Length > 0
            ? new PromptSelectionResult(PromptStatus.OK, new SelectionSet(implied))
            : new PromptSelectionResult(PromptStatus.Error, null);

        public void SetImpliedSelection(SelectionSet selectionSet) => SetImpliedSelection(selectionSet?.GetObjectIds());

        /// <summary>Pre-selects the given entities (the host uses this too); null or empty clears.</summary>
        public void SetImpliedSelection(ObjectId[] selectedObjects) =>
            implied = (ObjectId[])selectedObjects?.Clone() ?? new ObjectId[0];
    }
}
