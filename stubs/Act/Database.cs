// Stand-in for the Act! SDK (the host program is not available here): the database is an XML file,
// held in memory and written back to that file by every Update().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Act.Framework.Database
{
    public enum FieldDataType
    {
        Text, MemoText, Image, Hyperlink, EmailDataType, HTML, Phone, Security, Date, DateTime, StartDateTime,
        EndDateTime, Currency, Decimal, Integer, Boolean, VariableDate, Blob, Char, Memo, TinyText, LongText,
        CharacterFixed, CharacterVariable, Time, Decimal2, DateAndTime, String, Zip, URL, FilePath, Enum, PickList,
        Year, Real
    }

    internal class FieldDef
    {
        internal string Name;
        internal string Display;
        internal FieldDataType Type;

        internal Type ClrType
        {
            get
            {
                switch (Type)
                {
                    case FieldDataType.Date: case FieldDataType.DateTime: case FieldDataType.StartDateTime:
                    case FieldDataType.EndDateTime: case FieldDataType.VariableDate: case FieldDataType.Time:
                    case FieldDataType.DateAndTime:
                        return typeof(DateTime);
                    case FieldDataType.Currency: case FieldDataType.Decimal: case FieldDataType.Decimal2:
                    case FieldDataType.Real:
                        return typeof(decimal);
                    case FieldDataType.Integer:
                        return typeof(int);
                    case FieldDataType.Boolean:
                        return typeof(bool);
                    default:
                        return typeof(string);
                }
            }
        }

        internal object Parse(string text)
        {
            if (ClrType == typeof(string)) return text;
            if (text.Length == 0) return null;
            return Convert.ChangeType(text, ClrType, CultureInfo.InvariantCulture);
        }

        internal string Format(object value)
        {
            object typed = Convert.ChangeType(value, ClrType, CultureInfo.CurrentCulture);
            return typed is DateTime ? ((DateTime)typed).ToString("s", CultureInfo.InvariantCulture)
                : Convert.ToString(typed, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>A table of the file: its field definitions and its record elements.</summary>
    internal class EntityTable
    {
        internal readonly ActDatabase Db;
        internal readonly XElement Element;
        internal readonly List<FieldDef> Fields;

        internal EntityTable(ActDatabase db, XElement element)
        {
            Db = db;
            Element = element;
            Fields = element.Elements("field").Select(f => new FieldDef
            {
                Name = (string)f.Attribute("name"),
                Display = (string)f.Attribute("display") ?? (string)f.Attribute("name"),
                Type = (FieldDataType)System.Enum.Parse(typeof(FieldDataType), (string)f.Attribute("type") ?? "Text")
            }).ToList();
        }

        internal string Name { get { return (string)Element.Attribute("name"); } }

        internal FieldDef Field(string name)
        {
            FieldDef def = Fields.FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? Fields.FirstOrDefault(f => string.Equals(f.Display, name, StringComparison.OrdinalIgnoreCase));
            if (def == null)
                throw new ArgumentException("The " + Name + " table has no field " + name + ".");
            return def;
        }

        /// <summary>Copies of the saved records: changes stay on the copy until its Update.</summary>
        internal IEnumerable<XElement> Records(IEnumerable<Guid> ids = null)
        {
            IEnumerable<XElement> all = Element.Elements("record");
            if (ids != null)
            {
                HashSet<Guid> wanted = new HashSet<Guid>(ids);
                all = all.Where(r => wanted.Contains((Guid)r.Attribute("id")));
            }
            return all.Select(r => new XElement(r)).ToList();
        }

        internal XElement NewRecord()
        {
            return new XElement("record", new XAttribute("id", Guid.NewGuid()), new XAttribute("new", true));
        }

        /// <summary>Stores the record and writes the file; true when the record was new.</summary>
        internal bool Commit(XElement record)
        {
            bool isNew = record.Attribute("new") != null;
            record.SetAttributeValue("new", null);
            XElement saved = Element.Elements("record").FirstOrDefault(r => (Guid)r.Attribute("id") == (Guid)record.Attribute("id"));
            if (saved == null)
                Element.Add(new XElement(record));
            else
                saved.ReplaceWith(new XElement(record));
            Db.Save();
            return isNew;
        }
    }

    internal class ActDatabase
    {
        internal readonly string Path;
        internal readonly XDocument Document;

        internal ActDatabase(string path)
        {
            Path = path;
            Document = XDocument.Load(path);
        }

        internal EntityTable Table(string name)
        {
            XElement element = Document.Root.Elements("table").FirstOrDefault(t => string.Equals((string)t.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
            return element == null ? null : new EntityTable(this, element);
        }

        internal void Save()
        {
            lock (Document)
                Document.Save(Path);
        }
    }
}
