// Stand-in for the CAD host program: loads the add-in, reads command lines from standard input,
// runs the add-in's commands and raises the GrxCAD events around them, and types further input
// lines into the Windows Forms dialogs the commands open.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using CadApp = GrxCAD.ApplicationServices.Application;
using WinApp = System.Windows.Forms.Application;

static class CadHost
{
    const int WH_KEYBOARD_LL = 13, WH_MOUSE_LL = 14;
    const string NoStub = "libwin32stub.so not found beside CadHost.exe";

    // The Windows stand-in (stubs/win32) that holds the hooks the add-in installs.
    [DllImport("libwin32stub.so")] static extern int StubDeliverHook(int idHook, int wParam, IntPtr lParam);
    [DllImport("libwin32stub.so")] static extern int StubHookCount(int idHook);

    [StructLayout(LayoutKind.Sequential)]
    struct MSLLHOOKSTRUCT { public int x, y; public uint mouseData, flags, time; public IntPtr dwExtraInfo; }

    [StructLayout(LayoutKind.Sequential)]
    struct KBDLLHOOKSTRUCT { public uint vkCode, scanCode, flags, time; public IntPtr dwExtraInfo; }

    // Mono's internal message poster; SendKeys does not reach the dialogs on Mono.
    static readonly Type msgType = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
    static readonly MethodInfo post = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("PostMessage",
        BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);

    static readonly Dictionary<string, MethodInfo> commands = new Dictionary<string, MethodInfo>(StringComparer.OrdinalIgnoreCase);
    static bool endOfInput;
    static Form escaped;

    [STAThread]
    static int Main(string[] args)
    {
        Console.SetIn(new StreamReader(Console.OpenStandardInput(), new UTF8Encoding(false)));
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true });
        Load(Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InputDialogs.dll")));
        var timer = new Timer { Interval = 50 };
        timer.Tick += DriveDialog;
        timer.Start();
        string line;
        while ((line = ReadLine("Command: ")) != null)
        {
            string[] words = line.Trim().Split(new[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0].Equals("quit", StringComparison.OrdinalIgnoreCase)) break;
            try { HostLine(words[0], words.Length > 1 ? words[1].Trim() : ""); }
            catch (System.Exception e) when (e is FormatException || e is ArgumentException || e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                Console.WriteLine("error: " + (e is DllNotFoundException ? NoStub : e.Message));
            }
            catch (System.Exception e) { Print(e); }
        }
        Guard(CadApp.RaiseBeginQuit);
        Console.WriteLine(Hooks());
        return 0;
    }

    static void Load(string path)
    {
        Type[] types;
        try { types = Assembly.LoadFrom(path).GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
        foreach (Type t in types)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Static))
                if (m.GetCustomAttribute<CommandMethodAttribute>() is CommandMethodAttribute a) commands[a.GlobalName] = m;
        Type app = types.FirstOrDefault(t => t.IsVisible && t.IsClass && !t.IsAbstract && typeof(IExtensionApplication).IsAssignableFrom(t));
        if (app == null) Console.WriteLine("no IExtensionApplication in " + path);
        else Guard(() => ((IExtensionApplication)Activator.CreateInstance(app)).Initialize());
        Guard(CadApp.DocumentManager.RaiseDocumentActivated);
    }

    static void HostLine(string word, string rest)
    {
        Document doc = CadApp.DocumentManager.MdiActiveDocument;
        Database db = doc?.Database;
        switch (word.ToLowerInvariant())
        {
            case "select":
                ObjectId[] ids = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).Select(Find).ToArray();
                doc.Editor.SetImpliedSelection(ids);
                Console.WriteLine(ids.Length == 0 ? "selection cleared" : "selected " + string.Join(" ", ids));
                break;
            case "dim":
                string[] pts = rest.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (pts.Length != 2) throw new FormatException("usage: dim x1,y1 x2,y2");
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var dim = new AlignedDimension(Point(pts[0]), Point(pts[1]));
                    ObjectId id = ModelSpace(tr, OpenMode.ForWrite).AppendEntity(dim);
                    tr.AddNewlyCreatedDBObject(dim, true);
                    tr.Commit();
                    Console.WriteLine("dimension " + id);
                }
                break;
            case "list":
                using (Transaction tr = db.TransactionManager.StartTransaction())
                    foreach (ObjectId id in ModelSpace(tr, OpenMode.ForRead)) Console.WriteLine(Describe(tr, id));
                break;
            case "modify":
                ObjectId target = Find(rest);
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    tr.GetObject(target, OpenMode.ForWrite);
                    tr.Commit();
                }
                Console.WriteLine("modified " + target);
                break;
            case "dblclick":
                CadApp.RaiseBeginDoubleClick(rest.Length == 0 ? new Point3d(0, 0, 0) : Point(rest));
                break;
            case "click":
                Point3d p = Point(rest);
                var mouse = new MSLLHOOKSTRUCT { x = (int)p.X, y = (int)p.Y, time = (uint)Environment.TickCount };
                Deliver(WH_MOUSE_LL, 0x201, mouse);
                Deliver(WH_MOUSE_LL, 0x202, mouse);
                break;
            case "key":
                Keys[] keys = rest.Split('+').Select(k => (Keys)Enum.Parse(typeof(Keys), k.Trim(), true)).ToArray();
                int[] mods = keys.Take(keys.Length - 1).Select(Vk).ToArray();
                foreach (int m in mods) DeliverKey(0x100, m);
                DeliverKey(0x100, Vk(keys.Last()));
                DeliverKey(0x101, Vk(keys.Last()));
                foreach (int m in mods.Reverse()) DeliverKey(0x101, m);
                break;
            case "lock":
                using (Transaction tr = db.TransactionManager.StartTransaction())
                {
                    var layers = (LayerTable)tr.GetObject(db.LayerTableId, OpenMode.ForRead);
                    ((LayerTableRecord)tr.GetObject(layers[rest], OpenMode.ForWrite)).IsLocked = true;
                    tr.Commit();
                }
                Console.WriteLine("locked layer " + rest);
                break;
            case "close":
                CadApp.DocumentManager.CloseAll();
                Console.WriteLine("no drawing open");
                break;
            case "gc":
                GC.Collect();
                GC.WaitForPendingFinalizers();
                break;
            case "hooks":
                Console.WriteLine(Hooks());
                break;
            default:
                RunCommand(word);
                break;
        }
    }

    // A command starts with a lock-mode change (which may veto it), runs the add-in's method if
    // one has that name, and ends with CommandEnded, CommandCancelled or CommandFailed.
    static void RunCommand(string name)
    {
        DocumentCollection dm = CadApp.DocumentManager;
        Document doc = dm.MdiActiveDocument;
        string global = name.ToUpperInvariant();
        bool vetoed = false;
        doc.Editor.PromptCancelled = false;
        bool ok = Guard(() => vetoed = dm.RaiseDocumentLockModeChanged(global));
        if (ok && vetoed)
        {
            Console.WriteLine("; " + global + " vetoed");
            return;
        }
        if (ok && commands.TryGetValue(name, out MethodInfo method)) ok = Guard(() => method.Invoke(null, null));
        else if (ok && global == "WBLOCK") ok = Guard(doc.Database.RaiseWblockNotice);
        if (!ok) Guard(() => doc.RaiseCommandFailed(global));
        else if (doc.Editor.PromptCancelled) Guard(() => doc.RaiseCommandCancelled(global));
        else Guard(() => doc.RaiseCommandEnded(global));
    }

    static bool Guard(Action action)
    {
        try { action(); return true; }
        catch (System.Exception e) { Print(e); return false; }
    }

    static void Print(System.Exception e) =>
        Console.WriteLine("; error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));

    static string ReadLine(string prompt)
    {
        Console.Write(prompt);
        string line = Console.In.ReadLine();
        if (line == null || Console.IsInputRedirected) Console.WriteLine(line);
        return line;
    }

    static Point3d Point(string text)
    {
        double[] v = text.Split(',').Select(s => double.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
        if (v.Length < 2 || v.Length > 3) throw new FormatException("a point is x,y or x,y,z: " + text);
        return new Point3d(v[0], v[1], v.Length > 2 ? v[2] : 0);
    }

    static BlockTableRecord ModelSpace(Transaction tr, OpenMode mode)
    {
        Database db = CadApp.DocumentManager.MdiActiveDocument.Database;
        var blocks = (BlockTable)tr.GetObject(db.BlockTableId, OpenMode.ForRead);
        return (BlockTableRecord)tr.GetObject(blocks[BlockTableRecord.ModelSpace], mode);
    }

    static ObjectId Find(string id)
    {
        using (Transaction tr = CadApp.DocumentManager.MdiActiveDocument.Database.TransactionManager.StartTransaction())
            foreach (ObjectId found in ModelSpace(tr, OpenMode.ForRead))
                if (found.ToString() == id) return found;
        throw new ArgumentException("no entity " + id);
    }

    static string Describe(Transaction tr, ObjectId id)
    {
        var entity = (Entity)tr.GetObject(id, OpenMode.ForRead);
        string text = $"{id} {entity.GetType().Name} layer={entity.Layer}";
        if (entity is DBText t)
        {
            string style = t.TextStyleId.IsNull ? "" : ((TextStyleTableRecord)tr.GetObject(t.TextStyleId, OpenMode.ForRead)).Name;
            text += FormattableString.Invariant($" text=\"{t.TextString}\" position={t.Position} style={style} height={t.Height} widthFactor={t.WidthFactor}");
        }
        if (entity is Dimension d)
            text += FormattableString.Invariant($" measurement={d.Measurement} dimensionText=\"{d.DimensionText}\"");
        return text;
    }

    static int Vk(Keys key) => key == Keys.Shift ? 16 : key == Keys.Control ? 17 : key == Keys.Alt ? 18 : (int)(key & Keys.KeyCode);

    static void DeliverKey(int message, int vk) =>
        Deliver(WH_KEYBOARD_LL, message, new KBDLLHOOKSTRUCT { vkCode = (uint)vk, time = (uint)Environment.TickCount });

    static void Deliver<T>(int idHook, int message, T data) where T : struct
    {
        IntPtr p = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
        try
        {
            Marshal.StructureToPtr(data, p, false);
            StubDeliverHook(idHook, message, p);
        }
        finally { Marshal.FreeHGlobal(p); }
    }

    static string Hooks()
    {
        try { return $"hooks: keyboard {StubHookCount(WH_KEYBOARD_LL)}, mouse {StubHookCount(WH_MOUSE_LL)}"; }
        catch (DllNotFoundException) { return "hooks: error: " + NoStub; }
    }

    // Timer tick, also run inside modal loops: answers message boxes and types one input line
    // into the innermost focused control of the open modal dialog.
    static void DriveDialog(object sender, EventArgs e)
    {
        Form form = WinApp.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
        if (form == null) return;
        if (form.GetType().FullName.Contains("MessageBox"))
        {
            object text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(form);
            Console.WriteLine("[MessageBox] " + text);
            form.Close();
            return;
        }
        // Types only once the dialog has the focus, as a user would.
        if (!form.ContainsFocus) return;
        Control focused = form;
        while (focused is ContainerControl c && c.ActiveControl != null) focused = c.ActiveControl;
        if (endOfInput)
        {
            if (escaped == form) form.Close();
            else { escaped = form; Press(focused, Keys.Escape); }
            return;
        }
        string line = ReadLine("[" + (form.Text.Length > 0 ? form.Text : form.GetType().Name) + "] ");
        if (line == null) { endOfInput = true; return; }
        foreach (Match m in Regex.Matches(line, @"\{([A-Za-z]\w*)\}|[\s\S]"))
        {
            if (m.Groups[1].Success && Enum.TryParse(m.Groups[1].Value, true, out Keys key)) Press(focused, key);
            else foreach (char ch in m.Value) Post(focused, 0x102, ch);
        }
    }

    static void Press(Control control, Keys key)
    {
        int vk = (int)(key & Keys.KeyCode);
        Post(control, 0x100, vk);
        // As Windows' TranslateMessage does, these keys also post their character (equal to the key code).
        if (key == Keys.Space || key == Keys.Back || key == Keys.Enter) Post(control, 0x102, vk);
        Post(control, 0x101, vk);
    }

    static void Post(Control control, int message, int wParam) =>
        post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msgType, message), (IntPtr)wParam, IntPtr.Zero });
}
