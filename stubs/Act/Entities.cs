// Stand-in for the Act! SDK (the host program is not available here): records, their fields and the
// field descriptors.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.Database;

namespace Act.Framework.Entities
{
    /// <summary>A record: a copy of its element in the file, written back by Update.</summary>
    public abstract class Entity
    {
        internal readonly EntityTable Table;
        /// <summary>
        /// Field values and record links are kept as child elements of this XML element from a
        /// file, whereas the Act! SDK keeps its records in a SQL Server database.
        /// </summary>
        internal readonly XElement Record;
        internal readonly ActFramework Framework;

        internal Entity(ActFramework framework, EntityTable table, XElement record)
        {
            Framework = framework;
            Table = table;
            Record = record;
        }

        public Guid ID { get { return (Guid)Record.Attribute("id"); } }

        internal bool IsNew { get { return Record.Attribute("new") != null; } }

        internal object Get(FieldDef def)
        {
            XElement value = Record.Elements("value").FirstOrDefault(v => (string)v.Attribute("field") == def.Name);
            return value == null ? null : def.Parse(value.Value);
        }

        internal object Get(string field)
        {
            return Get(Table.Field(field));
        }

        internal void Set(FieldDef def, object value)
        {
            string text = value == null ? null : def.Format(value);
            Record.Elements("value").Where(v => (string)v.Attribute("field") == def.Name).Remove();
            if (text != null)
                Record.Add(new XElement("value", new XAttribute("field", def.Name), text));
        }

        internal void Set(string field, object value)
        {
            Set(Table.Field(field), value);
        }

        /// <summary>IDs of the linked records of one kind: "contact" or "company".</summary>
        internal List<Guid> Links(string kind)
        {
            return Record.Elements(kind).Select(l => (Guid)l.Attribute("id")).ToList();
        }

        internal void SetLinks(string kind, IEnumerable<Entity> entities)
        {
            Record.Elements(kind).Remove();
            foreach (Entity e in entities)
                Record.Add(new XElement(kind, new XAttribute("id", e.ID)));
        }
    }
}

namespace Act.Framework.MutableEntities
{
    using Act.Framework.Entities;

    public class MutableEntity : Entity
    {
        internal MutableEntity(ActFramework framework, EntityTable table, XElement record) : base(framework, table, record)
        {
            Fields = new MutableEntityFieldValues(this);
        }

        /// <summary>Field values by display name.</summary>
        public MutableEntityFieldValues Fields { get; private set; }

        public void SetContacts(ContactList contacts)
        {
            SetLinks("contact", contacts);
        }

        public void SetCompanies(CompanyList companies)
        {
            SetLinks("company", companies);
        }

        public virtual void Update()
        {
            Table.Commit(Record);
        }
    }

    public class MutableEntityFieldValues
    {
        private readonly MutableEntity _entity;

        internal MutableEntityFieldValues(MutableEntity entity)
        {
            _entity = entity;
        }

        public object this[string displayName]
        {
            get { return _entity.Get(displayName); }
            set { _entity.Set(displayName, value); }
        }
    }

    public class MutableEntityFieldDescriptor : PropertyDescriptor
    {
        internal readonly FieldDef Def;

        internal MutableEntityFieldDescriptor(FieldDef def) : base(def.Name, null)
        {
            Def = def;
        }

        public override string DisplayName { get { return Def.Display; } }
        public FieldDataType ACTFieldType { get { return Def.Type; } }
        public override Type ComponentType { get { return typeof(Entity); } }
        public override bool IsReadOnly { get { return false; } }
        public override Type PropertyType { get { return Def.ClrType; } }
        public override bool CanResetValue(object component) { return false; }
        public override void ResetValue(object component) { }
        public override bool ShouldSerializeValue(object component) { return false; }

        public override object GetValue(object component)
        {
            return ((Entity)component).Get(Def);
        }

        public override void SetValue(object component, object value)
        {
            ((Entity)component).Set(Def, value);
        }
    }

    /// <summary>Common part of the managers: one table, its descriptors and its records.</summary>
    public abstract class MutableEntityManager
    {
        internal readonly ActFramework Framework;
        internal readonly EntityTable Table;
        private readonly MutableEntityFieldDescriptor[] _descriptors;

        internal MutableEntityManager(ActFramework framework, EntityTable table)
        {
            Framework = framework;
            Table = table;
            _descriptors = table.Fields.Select(CreateDescriptor).ToArray();
        }

        internal virtual MutableEntityFieldDescriptor CreateDescriptor(FieldDef def)
        {
            return new MutableEntityFieldDescriptor(def);
        }

        public MutableEntityFieldDescriptor[] GetMutableEntityFieldDescriptors()
        {
            return _descriptors.ToArray();
        }

        /// <summary>By field name or display name, ignoring case; null when there is none.</summary>
        public MutableEntityFieldDescriptor GetMutableEntityFieldDescriptor(string name)
        {
            return _descriptors.FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? _descriptors.FirstOrDefault(d => string.Equals(d.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        internal T[] Descriptors<T>() where T : MutableEntityFieldDescriptor
        {
            return _descriptors.Cast<T>().ToArray();
        }
    }
}
