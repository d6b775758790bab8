/*
 * Provides the add-in's extension helpers. These switch the Windows input language by index, check
 * lists case-insensitively, create layers and text styles on demand, place single-line text in
 * model space and parse strings to numbers. AddDBText is the main chain: it calls AddTextStyle for
 * the style, builds the DBText and calls SetLayer, which calls AddLayer so the layer exists before
 * the entity is put on it. Each of these methods opens its own transaction, and the inner
 * transactions commit while the outer one is still open.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using App.Security;
using GrxCAD.ApplicationServices;
using GrxCAD.DatabaseServices;
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.Runtime;
using Application = GrxCAD.ApplicationServices.Application;

namespace InputDialogs
{
    /// <summary>
    /// 扩展类 方法类
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class EditorHelpers
    {
        /// <summary>
        /// 获取当前工作目录的完整路径
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentPath()
        {
            // The directory comes from the first module of the executing assembly, the add-in's
            // own file, not from the host's working directory.
            Module data = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0];
            return Path.GetDirectoryName(data.FullyQualifiedName);
        }

        /// <summary>
        /// 切换输入法
        /// </summary>
        /// <param name="index"></param>
        public static void SetLanguage(int index)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            // Indexing throws when index is outside 0..Count-1, and callers catch that and retry
            // with index 0.
            InputLanguageCollection cols = InputLanguage.InstalledInputLanguages;
            InputLanguage.CurrentInputLanguage = cols[index];
        }

        public static void SetEnglishLanguage()
        {
            // With EnglishIndex 5 and three installed languages, for example, cols[5] throws and
            // the catch selects language 0; if index 0 also fails, that second exception reaches
            // the caller.
            if (Comm.ShuRuFa_NotUsed == 0)
            {
                try { SetLanguage(Comm.ShuRuFa_EnglishIndex); }
                catch (System.Exception) { SetLanguage(0); }//默认选择第一个输入方式
            }
        }

        public static void SetChineseLanguage()
        {
            // Uses the same guard and fallback as SetEnglishLanguage, but with ChineseIndex.
            if (Comm.ShuRuFa_NotUsed == 0)
            {
                //设置为中文输入
                try { SetLanguage(Comm.ShuRuFa_ChineseIndex); }
                catch (System.Exception) { SetLanguage(0); }//默认选择第一个输入方式
            }

        }

        /// <summary>
        /// Returns true when any entry equals s after both are upper-cased, so ("line", ["LINE",
        /// "COPY"]) gives true; an empty list gives false, and a null entry or a null s throws.
        /// </summary>
        public static bool IsContainAddtionalCommand(this List<string> list, string s)
        {
            bool contain = false;
            foreach (string str in list)
            {
                if (str.ToUpper() == s.ToUpper())
                {
                    contain = true;
                }
            }
            return contain;
        }

        static EditorHelpers()
        {
            LicenseManager.Validate(typeof(EditorHelpers));
        }
    }





    /// <summary>
    /// 数据库扩展类
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class ExtDatabase
    {
        /// <summary>
        /// 添加图层
        /// </summary>
        /// <param name="db">数据库</param>
        /// <param name="layerName">图层名称</param>
        /// <returns></returns>
        public static ObjectId AddLayer(this Database db, string layerName)
        {
            // Returns the id of layerName and creates a layer record with default properties only
            // if the table lacks that name, so a second call with the same name returns the
            // existing id; the transaction is committed on both paths.
            ObjectId layId = ObjectId.Null;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                /*图层*/
                LayerTable layTab = (LayerTable)trans.GetObject(db.LayerTableId, OpenMode.ForWrite);
                LinetypeTable lt = (LinetypeTable)trans.GetObject(db.LinetypeTableId, OpenMode.ForRead);
                LinetypeTableRecord lr = new LinetypeTableRecord();
                if (!layTab.Has(layerName))
                {
                    LayerTableRecord layTabRec = new LayerTableRecord();
                    layTabRec.Name = layerName;
                    layId = layTab.Add(layTabRec);
                    // Registering the new record with the transaction makes it part of what Commit
                    // writes to the database.
                    trans.AddNewlyCreatedDBObject(layTabRec, true);
                }
                else
                {
                    layId = layTab[layerName];
                }
                lr.Dispose();
                trans.Commit();
            }
            return layId;
        }

        /// <summary>
        /// 添加单行文字
        /// </summary>
        /// <param name="db">数据库</param>
        /// <param name="textString">文字内容</param>
        /// <param name="layerName">图层名称</param>
        /// <param name="height">文字高度</param>
        /// <param name="justify">对齐方式</param>
        /// <param name="oblique">倾斜角度</param>
        /// <param name="rotation">旋转角度</param>
        /// <param name="position">位置</param>
        /// <param name="textStyleName">文字样式</param>
        /// <param name="widthFactor">宽度系数</param>
        /// <returns>文字对像ID</returns>
        public static ObjectId AddDBText(this Database db, string textString, string layerName, double height, AttachmentPoint justify, double oblique, double rotation, Point3d position, string textStyleName, double widthFactor = 0.7)
        {
            // Creates the text in model space and returns its new id; the style and layer are
            // resolved on demand in transactions nested inside this one.
            ObjectId id = ObjectId.Null;
            ObjectId styleId = ObjectId.Null;
            Editor ed = Application.DocumentManager.MdiActiveDocument.Editor;

            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                // AddTextStyle commits its nested transaction before this id is stored on the text
                // below.
                styleId = db.AddTextStyle(textStyleName);
                BlockTable blkTab = trans.GetObject(db.BlockTableId, OpenMode.ForRead) as BlockTable;
                BlockTableRecord blkRec = trans.GetObject(blkTab[BlockTableRecord.ModelSpace], OpenMode.ForWrite) as BlockTableRecord;
                DBText text = new DBText();
                text.TextString = textString;
                text.Height = height;
                text.Oblique = oblique;//倾斜角度 弧度单位
                text.Rotation = rotation;//旋转角度 弧度单位
                text.Justify = justify;//-----------对齐方式
                // Setting both Position and AlignmentPoint to the same point keeps the text
                // anchored there for any justify value, because justifications other than the
                // default place text by AlignmentPoint.
                text.Position = position;
                text.AlignmentPoint = position;
                text.TextStyleId = styleId;
                // The default 0.7 draws characters at 70% of their normal width.
                text.WidthFactor = widthFactor;//宽度系数
                // The layer is set before AppendEntity, so it already exists in the table when the
                // entity enters the database.
                text.LayerId = db.AddLayer(layerName);
                blkRec.AppendEntity(text);
                trans.AddNewlyCreatedDBObject(text, true);
                trans.Commit();
                // The id is valid here because AppendEntity assigned it; the method returns
                // ObjectId.Null only if something above throws first.
                id = text.ObjectId;
            }
            return id;
        }


        /// <summary>
        /// 增加文字样式
        /// </summary>
        /// <param name="db">数据库</param>
        /// <param name="textStyleName">文字样式名</param>
        /// <returns></returns>
        public static ObjectId AddTextStyle(this Database db, string textStyleName)
        {
            // Returns the existing style's id unchanged, with its fonts left as they are, or
            // creates the style with a big font and a main font named after eFontName members.
            ObjectId styleId = ObjectId.Null;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                TextStyleTable tst = trans.GetObject(db.TextStyleTableId, OpenMode.ForRead) as TextStyleTable;
                TextStyleTableRecord tstrec = new TextStyleTableRecord();
                if (!tst.Has(textStyleName))
                {
                    tstrec.Name = textStyleName;
                    // The font file names are the enum member names produced by ToString, so
                    // renaming a member changes the file the style looks for.
                    tstrec.BigFontFileName = eFontName.ChineseText.ToString();
                    tstrec.FileName = eFontName.Tssdeng.ToString();
                    // The table is opened for read and is upgraded to write only when a record has
                    // to be added, then downgraded again.
                    tst.UpgradeOpen();
                    styleId = tst.Add(tstrec);
                    trans.AddNewlyCreatedDBObject(tstrec, true);
                    tst.DowngradeOpen();
                }
                else
                {
                    styleId = tst[textStyleName];
                    tstrec.Dispose();
                }
                trans.Commit();
            }
            return styleId;
        }

        /// <summary>
        /// 设置图层
        /// 常用在绘制实体后，设置实体所在图层的时候
        /// 这个方法可以理解为 给实体添加方法
        /// 用法：(new Line()).SetLayer(“Layer0”)；
        /// </summary>
        /// <param name="ent">需要设置图层的实体</param>
        /// <param name="layerName">图层名称</param>
        public static void SetLayer(this Entity ent, string layerName)
        {
            // Uses the active document's database rather than the entity's own, so the layer is
            // created in whichever drawing is active.
            Database db = Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction trans = db.TransactionManager.StartTransaction())
            {
                db.AddLayer(layerName);
                ent.Layer = layerName;//如果不存在图层==》Error
                trans.Commit();
            }
        }

        static ExtDatabase()
        {
            LicenseManager.Validate(typeof(ExtDatabase));
        }
    }



    /// <summary>
    /// 字符串扩展类
    /// </summary>
    [LicenseProvider(typeof(Licensing.ActivationLicenseProvider))]
    public static class ExtString
    {
        /// <summary>
        /// Returns true when s contains any entry of lays as a substring, ignoring case;
        /// "A-TEXT-01" with ["text"] gives true, and an empty list gives false.
        /// </summary>
        public static bool IsTianZhengTextLayer(this string s, List<string> lays)
        {
            bool contains = false;
            foreach (string l in lays)
            {
                if (s.ToUpper().Contains(l.ToUpper())) contains = true;
            }
            return contains;
        }

        /// <summary>  
        /// 用于判断是否为double类型  
        /// </summary>  
        /// <param name="str"></param>  
        /// <returns></returns>  
        public static bool IsDouble(this string str)
        {
            // The string is trimmed before it is matched, and a new Regex is built from the
            // decrypted pattern on every call.
            string strPattern = ResourceDecryptor.DecryptString(132);
            System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(strPattern);
            // 字符串是否与正则表达式相匹配
            return r.IsMatch(str.Trim());
        }

        public static double ToDouble(this string str)
        {
            // NumberStyles.Any with the current culture accepts signs, thousands separators,
            // currency symbols and exponents; every failure, null included, returns 0.0, so a bad
            // string and a real zero look the same.
            try { return double.Parse(str, System.Globalization.NumberStyles.Any); }
            catch (System.Exception) { return 0.0; }
        }

        public static bool IsInt32(this string str)
        {
            try
            {
                // Non-numeric or out-of-range text throws and gives false, and so does a null str,
                // which throws on Trim inside the try.
                int data = Convert.ToInt32(str.Trim());
                return true;
            }
            catch { return false; }
        }
        public static int ToInt32(this string str)
        {
            // The text is parsed twice, once to test and once to convert; " 42 " gives 42, while
            // "4.2" and "99999999999" give 0.
            if (IsInt32(str))
                return Convert.ToInt32(str.Trim());
            else
                return 0;
        }

        static ExtString()
        {
            LicenseManager.Validate(typeof(ExtString));
        }
    }
}
