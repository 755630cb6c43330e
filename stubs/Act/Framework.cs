// Stand-in for the Act! SDK (the host program is not available here): the framework, filters and
// sorts, users, picklists, activities, calendar delegates and supplemental files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Act.Framework.Activities;
using Act.Framework.CalendarDelegates;
using Act.Framework.Companies;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.Database;
using Act.Framework.Entities;
using Act.Framework.Groups;
using Act.Framework.MutableEntities;
using Act.Framework.Opportunities;
using Act.Framework.PickLists;
using Act.Framework.SupplementalFiles;
using Act.Framework.Users;

namespace Act.Framework
{
    public enum RecordType { Contact, Company, Group, Opportunity }

    public enum FieldNameType { DisplayName }

    /// <summary>The open database and its managers.</summary>
    public class ActFramework
    {
        internal readonly ActDatabase Db;

        /// <summary>
        /// Opens the database file named by the path and builds all the managers at once, whereas
        /// the SDK's ActFramework is created with no arguments and connected afterwards through
        /// LogOn, which this stub has no counterpart for.
        /// </summary>
        internal ActFramework(string databasePath)
        {
            Db = new ActDatabase(databasePath);
            Contacts = new ContactManager(this);
            Companies = new CompanyManager(this);
            Groups = new GroupManager(this);
            Opportunities = new OpportunityManager(this);
            CustomEntities = new CustomEntityManager(this);
            Users = new UserManager(this);
            PickLists = new PickListManager(Db);
            Activities = new ActivityManager(this);
            CalendarDelegates = new CalendarDelegateManager(Users);
            SupplementalFileManager = new SupplementalFileManager(Db);
        }

        public ContactManager Contacts { get; private set; }
        public CompanyManager Companies { get; private set; }
        public GroupManager Groups { get; private set; }
        public OpportunityManager Opportunities { get; private set; }
        public CustomEntityManager CustomEntities { get; private set; }
        public UserManager Users { get; private set; }
        public PickListManager PickLists { get; private set; }
        public ActivityManager Activities { get; private set; }
        public CalendarDelegateManager CalendarDelegates { get; private set; }
        public SupplementalFileManager SupplementalFileManager { get; private set; }

        /// <summary>The user named by the database's currentUser attribute.</summary>
        public User CurrentUser
        {
            // Takes the user whose ID is in the file's currentUser attribute, whereas the SDK
            // gives the user who logged on.
            get { return Users.Users.First(u => u.ID == (Guid)Db.Document.Root.Attribute("currentUser")); }
        }
    }

    public interface IFilterCriteria
    {
        bool IsMatch(Entity entity);
    }

    public class ComparisonFilterCriteria : IFilterCriteria
    {
        public enum Operation { Equal, Equals, NotEqual, GreaterThan }

        private readonly MutableEntityFieldDescriptor _field;
        private readonly Operation _operation;
        private readonly object _value;

        public ComparisonFilterCriteria(MutableEntityFieldDescriptor field, Operation operation, object value)
        {
            _field = field;
            _operation = operation;
            _value = value;
        }

        /// <summary>Compares the field's value with the given one, converted to the field's type;
        /// text compares without regard to case, and an empty field is never greater.</summary>
        public bool IsMatch(Entity entity)
        {
            object actual = _field.GetValue(entity);
            object wanted = _value == null ? null : Convert.ChangeType(_value, _field.PropertyType, CultureInfo.InvariantCulture);
            int order = actual == null || wanted == null ? (actual == wanted ? 0 : -1)
                : actual is string ? string.Compare((string)actual, (string)wanted, StringComparison.OrdinalIgnoreCase)
                : Comparer.Default.Compare(actual, wanted);
            switch (_operation)
            {
                case Operation.NotEqual: return order != 0;
                case Operation.GreaterThan: return actual != null && order > 0;
                default: return order == 0;
            }
        }
    }

    public class FilterClause : IFilterCriteria
    {
        public enum LogicalConnector { And, Or }

        private readonly IFilterCriteria[] _criteria;
        private readonly LogicalConnector _connector;

        public FilterClause(IFilterCriteria[] criteria, LogicalConnector connector)
        {
            _criteria = criteria;
            _connector = connector;
        }

        public bool IsMatch(Entity entity)
        {
            return _connector == LogicalConnector.And ? _criteria.All(c => c.IsMatch(entity)) : _criteria.Any(c => c.IsMatch(entity));
        }
    }
}

namespace Act.Shared.Collections
{
    using Act.Framework;

    public class SortCriteria
    {
        internal readonly PropertyDescriptor Field;
        internal readonly ListSortDirection Direction;

        public SortCriteria(PropertyDescriptor field, ListSortDirection direction)
        {
            Field = field;
            Direction = direction;
        }
    }

    internal static class Query
    {
        /// <summary>Keeps the entities that match every filter, ordered by the sorts in turn.</summary>
        internal static List<T> Apply<T>(IEnumerable<T> entities, SortCriteria[] sorts, IFilterCriteria[] filters) where T : Entity
        {
            List<T> result = entities.Where(e => (filters ?? new IFilterCriteria[0]).All(f => f.IsMatch(e))).ToList();
            foreach (SortCriteria sort in (sorts ?? new SortCriteria[0]).Reverse())
            {
                Func<T, object> key = e => sort.Field.GetValue(e);
                IComparer<object> comparer = Comparer<object>.Create(Comparer.Default.Compare);
                result = (sort.Direction == ListSortDirection.Ascending ? result.OrderBy(key, comparer) : result.OrderByDescending(key, comparer)).ToList();
            }
            return result;
        }
    }
}

namespace Act.Framework.Users
{
    public class User
    {
        internal User(Guid id, Contact contact, bool active)
        {
            ID = id;
            Contact = contact;
            Active = active;
        }

        public Guid ID { get; private set; }
        public Contact Contact { get; private set; }
        internal bool Active;
    }

    public class UserManager
    {
        internal UserManager(ActFramework framework)
        {
            Users = framework.Db.Document.Root.Elements("user").Select(u => new User((Guid)u.Attribute("id"),
                framework.Contacts.GetContacts(new[] { (Guid?)u.Attribute("contact") ?? Guid.Empty }).FirstOrDefault(),
                (bool?)u.Attribute("active") != false)).ToArray();
        }

        public User[] Users { get; private set; }
        public User[] ActiveUsers { get { return Users.Where(u => u.Active).ToArray(); } }
    }
}

namespace Act.Framework.PickLists
{
    public class PickListItem
    {
        public object Value { get; internal set; }
    }

    public class PickList
    {
        public List<PickListItem> Items { get; internal set; }
    }

    public class PickListManager
    {
        private readonly ActDatabase _db;

        internal PickListManager(ActDatabase db)
        {
            _db = db;
        }

        /// <summary>The picklist of that name, or null.</summary>
        public PickList GetPickListByName(string name)
        {
            XElement list = _db.Document.Root.Elements("picklist").FirstOrDefault(p => (string)p.Attribute("name") == name);
            return list == null ? null : new PickList { Items = list.Elements("item").Select(i => new PickListItem { Value = i.Value }).ToList() };
        }
    }
}

namespace Act.Framework.CalendarDelegates
{
    /// <summary>A user whose calendar the current user may schedule on.</summary>
    public class CalendarDelegateGrantor
    {
        internal User Grantor;
    }

    public class CalendarDelegateManager
    {
        private readonly UserManager _users;

        internal CalendarDelegateManager(UserManager users)
        {
            _users = users;
        }

        public CalendarDelegateGrantor GetCalendarDelegateGrantorByAccessorId(Guid userId)
        {
            User user = _users.Users.FirstOrDefault(u => u.ID == userId);
            return user == null ? null : new CalendarDelegateGrantor { Grantor = user };
        }
    }
}

namespace Act.Framework.Activities
{
    public enum StandardActivityType { Call }

    public enum StandardActivityPriority { Medium }

    public class ActivityType
    {
        internal string Name;
    }

    public class ActivityPriority
    {
        internal string Name;
    }

    /// <summary>A new activity; Update saves it into the Activity table.</summary>
    public class ActivityTemplate
    {
        private readonly ActFramework _framework;

        internal ActivityTemplate(ActFramework framework)
        {
            _framework = framework;
            ActivityContacts = new ContactList();
        }

        public CalendarDelegateGrantor Organizer { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool IsTimeless { get; set; }
        public string Regarding { get; set; }
        public ContactList ActivityContacts { get; private set; }
        public bool IsAlarmed { get; set; }
        public int LeadMinutes { get; set; }
        public ActivityType Type { get; set; }
        public ActivityPriority Priority { get; set; }

        public void Update()
        {
            EntityTable table = _framework.Db.Table("Activity");
            MutableEntity activity = new MutableEntity(_framework, table, table.NewRecord());
            activity.Set("Regarding", Regarding);
            activity.Set("Start Time", StartTime);
            activity.Set("End Time", EndTime);
            activity.Set("Timeless", IsTimeless);
            activity.Set("Alarmed", IsAlarmed);
            activity.Set("Lead Minutes", LeadMinutes);
            activity.Set("Type", Type == null ? null : Type.Name);
            activity.Set("Priority", Priority == null ? null : Priority.Name);
            activity.Set("Scheduled For", Organizer == null ? null : Organizer.Grantor.Contact.ToString());
            activity.SetContacts(ActivityContacts);
            activity.Update();
        }
    }

    public class ActivityManager
    {
        private readonly ActFramework _framework;

        internal ActivityManager(ActFramework framework)
        {
            _framework = framework;
        }

        public ActivityTemplate CreateActivity()
        {
            return new ActivityTemplate(_framework);
        }

        public ActivityType GetActivityType(StandardActivityType type)
        {
            return new ActivityType { Name = type.ToString() };
        }

        public ActivityPriority GetActivityPriority(StandardActivityPriority priority)
        {
            return new ActivityPriority { Name = priority.ToString() };
        }
    }
}

namespace Act.Framework.SupplementalFiles
{
    public enum SupplementalType { Template }

    /// <summary>A folder of supplemental files beside the database.</summary>
    public class SupplementalFileLocation
    {
        private readonly string _root;

        internal SupplementalFileLocation(string root)
        {
            _root = root;
        }

        public string GetTypePath(SupplementalType type, bool create)
        {
            string path = Path.Combine(_root, type.ToString());
            if (create)
                Directory.CreateDirectory(path);
            return path;
        }
    }

    public class SupplementalFileManager
    {
        internal SupplementalFileManager(ActDatabase db)
        {
            Workgroup = new SupplementalFileLocation(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(db.Path)), "Supplemental"));
        }

        public SupplementalFileLocation Workgroup { get; private set; }
    }
}
