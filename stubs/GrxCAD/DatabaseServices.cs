// Stand-in for the CAD host's GrxCAD.DatabaseServices API: an in-memory drawing database with
// symbol tables, model space entities, nested transactions (uncommitted additions are rolled back)
// and the object open/modify and wblock events. An entity on a locked layer can't be opened for
// write.
using System;
using System.Collections;
using System.Collections.Generic;
using GrxCAD.Geometry;

namespace GrxCAD.DatabaseServices
{
    public enum OpenMode { ForRead, ForWrite, ForNotify }

    public enum AttachmentPoint
    {
        BaseLeft, BaseCenter, BaseRight, BaseAlign, BaseMid, BaseFit,
        BottomLeft, BottomCenter, BottomRight, MiddleLeft, MiddleCenter, MiddleRight,
        TopLeft, TopCenter, TopRight
    }

    public struct ObjectId : IEquatable<ObjectId>
    {
        internal readonly long Value;
        internal readonly Database Database;
        internal ObjectId(long value, Database database) { Value = value; Database = database; }
        public static readonly ObjectId Null = default(ObjectId);
        public bool IsNull => Value == 0;
        public bool Equals(ObjectId other) => Value == other.Value;
        public override bool Equals(object obj) => obj is ObjectId id && Equals(id);
        public override int GetHashCode() => Value.GetHashCode();
        public static bool operator ==(ObjectId a, ObjectId b) => a.Value == b.Value;
        public static bool operator !=(ObjectId a, ObjectId b) => a.Value != b.Value;
        public override string ToString() => Value.ToString();
    }

    public delegate void ObjectEventHandler(object sender, ObjectEventArgs e);
    public delegate void WblockNoticeEventHandler(object sender, WblockNoticeEventArgs e);

    public class ObjectEventArgs : EventArgs
    {
        internal ObjectEventArgs(DBObject obj) { DBObject = obj; }
        public DBObject DBObject { get; }
    }

    public class WblockNoticeEventArgs : EventArgs { }

    public class Database
    {
        readonly Dictionary<long, DBObject> objects = new Dictionary<long, DBObject>();
        internal readonly List<Transaction> Open = new List<Transaction>();
        long next;

        public Database()
        {
            TransactionManager = new TransactionManager(this);
            LayerTableId = Register(new LayerTable(), null);
            LinetypeTableId = Register(new LinetypeTable(), null);
            TextStyleTableId = Register(new TextStyleTable(), null);
            BlockTableId = Register(new BlockTable(), null);
            Table(LayerTableId).Add(new LayerTableRecord { Name = "0" });
            Table(LinetypeTableId).Add(new LinetypeTableRecord { Name = "Continuous" });
            Table(TextStyleTableId).Add(new TextStyleTableRecord { Name = "Standard", FileName = "txt" });
            Table(BlockTableId).Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
        }

        public TransactionManager TransactionManager { get; }
        public ObjectId LayerTableId { get; }
        public ObjectId LinetypeTableId { get; }
        public ObjectId TextStyleTableId { get; }
        public ObjectId BlockTableId { get; }

        public event ObjectEventHandler ObjectOpenedForModify;
        public event ObjectEventHandler ObjectModified;
        public event WblockNoticeEventHandler WblockNotice;

        SymbolTable Table(ObjectId id) => (SymbolTable)objects[id.Value];

        internal ObjectId Register(DBObject obj, DBObject owner)
        {
            if (!obj.ObjectId.IsNull) throw new Runtime.Exception("eAlreadyInDb");
            obj.ObjectId = new ObjectId(++next, this);
            obj.Database = this;
            obj.Owner = owner;
            objects.Add(next, obj);
            return obj.ObjectId;
        }

        internal void Remove(DBObject obj)
        {
            objects.Remove(obj.ObjectId.Value);
            obj.Owner?.Drop(obj.ObjectId);
        }

        internal DBObject Get(ObjectId id) =>
            objects.TryGetValue(id.Value, out DBObject obj) ? obj : throw new Runtime.Exception(id.IsNull ? "eNullObjectId" : "eWasErased");

        internal void OpenForWrite(DBObject obj)
        {
            if (obj is Entity ent && ent.LayerLocked) throw new Runtime.Exception("eOnLockedLayer");
            if (Open.Count > 0) Open[Open.Count - 1].Written.Add(obj);
            ObjectOpenedForModify?.Invoke(this, new ObjectEventArgs(obj));
        }

        internal void Modified(DBObject obj) => ObjectModified?.Invoke(this, new ObjectEventArgs(obj));

        /// <summary>Raised by the host's WBLOCK command as the drawing is written out as a block.</summary>
        public void RaiseWblockNotice() => WblockNotice?.Invoke(this, new WblockNoticeEventArgs());
    }

    public class TransactionManager
    {
        readonly Database db;
        internal TransactionManager(Database db) { this.db = db; }

        public Transaction StartTransaction()
        {
            var tr = new Transaction(db);
            db.Open.Add(tr);
            return tr;
        }
    }

    public class Transaction : IDisposable
    {
        readonly Database db;
        readonly List<DBObject> added = new List<DBObject>();
        internal readonly List<DBObject> Written = new List<DBObject>();
        bool done;

        internal Transaction(Database db) { this.db = db; }

        public DBObject GetObject(ObjectId id, OpenMode mode)
        {
            DBObject obj = db.Get(id);
            if (mode == OpenMode.ForWrite) db.OpenForWrite(obj);
            return obj;
        }

        public void AddNewlyCreatedDBObject(DBObject obj, bool add)
        {
            if (add) added.Add(obj); else added.Remove(obj);
        }

        // A nested transaction hands its changes to the one around it; the outermost one keeps
        // them and reports each existing object opened for write as modified.
        public void Commit()
        {
            if (done) throw new Runtime.Exception("eNoActiveTransactions");
            done = true;
            db.Open.Remove(this);
            if (db.Open.Count > 0)
            {
                Transaction outer = db.Open[db.Open.Count - 1];
                outer.added.AddRange(added);
                outer.Written.AddRange(Written);
                return;
            }
            var seen = new HashSet<DBObject>(added);
            foreach (DBObject obj in Written)
                if (seen.Add(obj)) db.Modified(obj);
        }

        public void Dispose()
        {
            if (done) return;
            done = true;
            db.Open.Remove(this);
            for (int i = added.Count - 1; i >= 0; i--) db.Remove(added[i]);
        }
    }

    public abstract class DBObject : IDisposable
    {
        public ObjectId ObjectId { get; internal set; }
        internal Database Database;
        internal DBObject Owner;

        public void UpgradeOpen() => Database?.OpenForWrite(this);
        public void DowngradeOpen() { }
        internal virtual void Drop(ObjectId id) { }
        public void Dispose() { }   // held in memory only: nothing to release
    }

    public abstract class Entity : DBObject
    {
        public string Layer { get; set; } = "0";
        public ObjectId LayerId { set => Layer = ((LayerTableRecord)value.Database.Get(value)).Name; }

        internal bool LayerLocked
        {
            get
            {
                var layers = (LayerTable)Database.Get(Database.LayerTableId);
                return layers.Has(Layer) && ((LayerTableRecord)Database.Get(layers[Layer])).IsLocked;
            }
        }
    }

    public class DBText : Entity
    {
        public string TextString { get; set; } = "";
        public double Height { get; set; } = 2.5;
        public double Oblique { get; set; }
        public double Rotation { get; set; }
        public AttachmentPoint Justify { get; set; } = AttachmentPoint.BaseLeft;
        public Point3d Position { get; set; }
        public Point3d AlignmentPoint { get; set; }
        public ObjectId TextStyleId { get; set; }
        public double WidthFactor { get; set; } = 1.0;
    }

    public abstract class Dimension : Entity
    {
        public abstract double Measurement { get; }
        public string DimensionText { get; set; } = "";
    }

    public class AlignedDimension : Dimension
    {
        public AlignedDimension(Point3d xLine1Point, Point3d xLine2Point)
        {
            XLine1Point = xLine1Point;
            XLine2Point = xLine2Point;
        }

        public Point3d XLine1Point { get; set; }
        public Point3d XLine2Point { get; set; }
        public override double Measurement => XLine1Point.DistanceTo(XLine2Point);
    }

    public abstract class SymbolTableRecord : DBObject
    {
        public string Name { get; set; }
    }

    public abstract class SymbolTable : DBObject
    {
        readonly Dictionary<string, ObjectId> records = new Dictionary<string, ObjectId>(StringComparer.OrdinalIgnoreCase);

        public bool Has(string name) => records.ContainsKey(name);

        public ObjectId this[string name] =>
            records.TryGetValue(name, out ObjectId id) ? id : throw new Runtime.Exception("eKeyNotFound");

        public ObjectId Add(SymbolTableRecord record)
        {
            if (string.IsNullOrEmpty(record.Name) || Has(record.Name)) throw new Runtime.Exception("eDuplicateRecordName");
            ObjectId id = Database.Register(record, this);
            records.Add(record.Name, id);
            return id;
        }

        internal override void Drop(ObjectId id)
        {
            foreach (var pair in records)
                if (pair.Value == id) { records.Remove(pair.Key); return; }
        }
    }

    public class LayerTable : SymbolTable { }
    public class LayerTableRecord : SymbolTableRecord
    {
        public bool IsLocked { get; set; }
    }
    public class LinetypeTable : SymbolTable { }
    public class LinetypeTableRecord : SymbolTableRecord { }
    public class TextStyleTable : SymbolTable { }

    public class TextStyleTableRecord : SymbolTableRecord
    {
        public string FileName { get; set; } = "";
        public string BigFontFileName { get; set; } = "";
    }

    public class BlockTable : SymbolTable { }

    public class BlockTableRecord : SymbolTableRecord, IEnumerable<ObjectId>
    {
        public const string ModelSpace = "*Model_Space";
        readonly List<ObjectId> entities = new List<ObjectId>();

        public ObjectId AppendEntity(Entity entity)
        {
            ObjectId id = Database.Register(entity, this);
            entities.Add(id);
            return id;
        }

        internal override void Drop(ObjectId id) => entities.Remove(id);
        public IEnumerator<ObjectId> GetEnumerator() => entities.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
