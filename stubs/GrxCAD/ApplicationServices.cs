// Stand-in for the CAD host's GrxCAD.ApplicationServices API: the application with one document
// manager holding one active drawing until it is closed, and the application, document and command
// events. The public Raise... methods are the hooks the host program (CadHost) uses to fire those
// events.
using System;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;

namespace GrxCAD.ApplicationServices
{
    public delegate void BeginDoubleClickEventHandler(object sender, BeginDoubleClickEventArgs e);
    public delegate void DocumentLockModeChangedEventHandler(object sender, DocumentLockModeChangedEventArgs e);
    public delegate void DocumentCollectionEventHandler(object sender, DocumentCollectionEventArgs e);
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);

    public class BeginDoubleClickEventArgs : EventArgs
    {
        internal BeginDoubleClickEventArgs(Point3d location) { Location = location; }
        public Point3d Location { get; }
    }

    public class DocumentLockModeChangedEventArgs : EventArgs
    {
        internal DocumentLockModeChangedEventArgs(Document document, string globalCommandName)
        {
            Document = document;
            GlobalCommandName = globalCommandName;
        }

        public Document Document { get; }
        public string GlobalCommandName { get; }
        internal bool Vetoed;
        public void Veto() { Vetoed = true; }
    }

    public class DocumentCollectionEventArgs : EventArgs
    {
        internal DocumentCollectionEventArgs(Document document) { Document = document; }
        public Document Document { get; }
    }

    public class CommandEventArgs : EventArgs
    {
        internal CommandEventArgs(string globalCommandName) { GlobalCommandName = globalCommandName; }
        public string GlobalCommandName { get; }
    }

    public static class Application
    {
        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();
        public static event EventHandler BeginQuit;
        public static event BeginDoubleClickEventHandler BeginDoubleClick;

        public static void RaiseBeginQuit() => BeginQuit?.Invoke(null, EventArgs.Empty);
        public static void RaiseBeginDoubleClick(Point3d location) =>
            BeginDoubleClick?.Invoke(null, new BeginDoubleClickEventArgs(location));
    }

    public class DocumentCollection
    {
        internal DocumentCollection() { }
        public Document MdiActiveDocument { get; private set; } = new Document();
        public event DocumentLockModeChangedEventHandler DocumentLockModeChanged;
        public event DocumentCollectionEventHandler DocumentActivated;

        public void CloseAll() => MdiActiveDocument = null;

        public void RaiseDocumentActivated() =>
            DocumentActivated?.Invoke(this, new DocumentCollectionEventArgs(MdiActiveDocument));

        /// <summary>Raised as a command starts; returns true when a handler vetoed the command.</summary>
        public bool RaiseDocumentLockModeChanged(string globalCommandName)
        {
            var e = new DocumentLockModeChangedEventArgs(MdiActiveDocument, globalCommandName);
            DocumentLockModeChanged?.Invoke(this, e);
            return e.Vetoed;
        }
    }

    public class Document
    {
        internal Document() { }
        public Database Database { get; } = new Database();
        public Editor Editor { get; } = new Editor();
        public event CommandEventHandler CommandEnded;
        public event CommandEventHandler CommandCancelled;
        public event CommandEventHandler CommandFailed;

        public void RaiseCommandEnded(string globalCommandName) => CommandEnded?.Invoke(this, new CommandEventArgs(globalCommandName));
        public void RaiseCommandCancelled(string globalCommandName) => CommandCancelled?.Invoke(this, new CommandEventArgs(globalCommandName));
        public void RaiseCommandFailed(string globalCommandName) => CommandFailed?.Invoke(this, new CommandEventArgs(globalCommandName));
    }
}
