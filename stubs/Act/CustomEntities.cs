// Stand-in for the Act! SDK (the host program is not available here): custom tables (Support,
// Service, Software, ACTSUB, APFW) whose records link to contacts and companies.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Act.Framework.Contacts;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;

namespace Act.Framework.CustomEntities
{
    public class CustomSubEntity : MutableEntity
    {
        internal CustomSubEntity(ActFramework framework, EntityTable table, XElement record) : base(framework, table, record) { }

        public MutableEntityFieldValues CustomEntityFields { get { return Fields; } }
    }

    public class CustomEntityFieldDescriptor : MutableEntityFieldDescriptor
    {
        internal CustomEntityFieldDescriptor(FieldDef def) : base(def) { }
    }

    public class CustomEntityDescriptor
    {
        internal readonly EntityTable Table;

        internal CustomEntityDescriptor(EntityTable table)
        {
            Table = table;
        }
    }

    /// <summary>A list of records that a grid shows with the columns of FieldDescriptors.</summary>
    public class CustomEntityList<T> : List<T>, ITypedList where T : CustomSubEntity
    {
        public CustomEntityList(IEnumerable<T> items) : base(items)
        {
            FieldDescriptors = new List<MutableEntityFieldDescriptor>();
        }

        public List<MutableEntityFieldDescriptor> FieldDescriptors { get; private set; }

        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            return new PropertyDescriptorCollection(FieldDescriptors.ToArray<PropertyDescriptor>());
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return typeof(T).Name;
        }
    }

    public class CustomEntityManager
    {
        private readonly ActFramework _framework;

        internal CustomEntityManager(ActFramework framework)
        {
            _framework = framework;
        }

        /// <summary>The custom table of that name, or null.</summary>
        public CustomEntityDescriptor GetEntityDescriptor(string name)
        {
            EntityTable table = _framework.Db.Table(name);
            return table == null || (string)table.Element.Attribute("custom") != "true" ? null : new CustomEntityDescriptor(table);
        }

        public CustomSubEntityManager<T> GetSubEntityManager<T>(CustomEntityDescriptor descriptor) where T : CustomSubEntity
        {
            return descriptor == null ? null : new CustomSubEntityManager<T>(_framework, descriptor.Table);
        }
    }

    public class CustomSubEntityManager<T> : MutableEntityManager where T : CustomSubEntity
    {
        internal CustomSubEntityManager(ActFramework framework, EntityTable table) : base(framework, table) { }

        internal override MutableEntityFieldDescriptor CreateDescriptor(FieldDef def)
        {
            return new CustomEntityFieldDescriptor(def);
        }

        public CustomEntityFieldDescriptor[] GetCustomEntityFieldDescriptors()
        {
            return Descriptors<CustomEntityFieldDescriptor>();
        }

        /// <summary>By display name, ignoring case; null when there is none.</summary>
        public CustomEntityFieldDescriptor GetCustomEntityFieldDescriptor(string displayName, FieldNameType nameType)
        {
            return GetCustomEntityFieldDescriptors().FirstOrDefault(d => string.Equals(d.DisplayName, displayName, StringComparison.OrdinalIgnoreCase));
        }

        public T CreateCustomEntity()
        {
            return Wrap(Table.NewRecord());
        }

        /// <summary>The records linked to a contact, or to a company, filtered (all filters must hold)
        /// and sorted.</summary>
        public CustomEntityList<T> GetCustomSubEntities(MutableEntity parent, SortCriteria[] sorts = null, IFilterCriteria[] filters = null)
        {
            string kind = parent is Contact ? "contact" : "company";
            IEnumerable<T> linked = Table.Records().Select(Wrap).Where(e => e.Links(kind).Contains(parent.ID));
            return new CustomEntityList<T>(Query.Apply(linked, sorts, filters));
        }

        public CustomEntityList<T> GetCustomEntitiesByID(SortCriteria[] sorts, Guid[] ids)
        {
            return new CustomEntityList<T>(Query.Apply(Table.Records(ids).Select(Wrap), sorts, null));
        }

        private T Wrap(XElement record)
        {
            return (T)new CustomSubEntity(Framework, Table, record);
        }
    }
}
