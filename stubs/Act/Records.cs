// Stand-in for the Act! SDK (the host program is not available here): contacts, companies, groups,
// opportunities and their managers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Shared.Collections;

namespace Act.Framework.Contacts
{
    public class Contact : MutableEntity
    {
        internal Contact(ActFramework framework, EntityTable table, XElement record) : base(framework, table, record) { }

        public string Company { get { return (string)Get("Company"); } }
        public Guid CompanyID { get { return Links("company").FirstOrDefault(); } }
        public string ValidEmailAddress { get { return (string)Get("E-mail"); } }

        public override string ToString()
        {
            return (string)Get("Contact");
        }
    }

    public class ContactList : List<Contact>
    {
        public ContactList() { }
        public ContactList(IEnumerable<Contact> contacts) : base(contacts) { }
    }

    public class ContactFieldDescriptor : MutableEntityFieldDescriptor
    {
        internal ContactFieldDescriptor(FieldDef def) : base(def) { }
    }

    public class ContactManager : MutableEntityManager
    {
        internal ContactManager(ActFramework framework) : base(framework, framework.Db.Table("Contact")) { }

        internal override MutableEntityFieldDescriptor CreateDescriptor(FieldDef def)
        {
            return new ContactFieldDescriptor(def);
        }

        public ContactFieldDescriptor[] GetContactFieldDescriptors()
        {
            return Descriptors<ContactFieldDescriptor>();
        }

        public ContactList GetContactAsContactList(Contact contact)
        {
            return new ContactList { contact };
        }

        /// <summary>Every contact, or those with the given IDs.</summary>
        public ContactList GetContacts(Guid[] ids = null)
        {
            return new ContactList(Table.Records(ids).Select(r => new Contact(Framework, Table, r)));
        }
    }
}

namespace Act.Framework.Companies
{
    public class Company : MutableEntity
    {
        internal Company(ActFramework framework, EntityTable table, XElement record) : base(framework, table, record) { }

        public override string ToString()
        {
            return (string)Get("Company");
        }
    }

    public class CompanyList : List<Company>
    {
        public CompanyList(IEnumerable<Company> companies) : base(companies) { }
    }

    public class CompanyManager : MutableEntityManager
    {
        internal CompanyManager(ActFramework framework) : base(framework, framework.Db.Table("Company")) { }

        public MutableEntityFieldDescriptor[] GetCompanyFieldDescriptors()
        {
            return GetMutableEntityFieldDescriptors();
        }

        public CompanyList GetCompaniesByID(SortCriteria[] sorts, params Guid[] ids)
        {
            return new CompanyList(Query.Apply(Table.Records(ids).Select(r => new Company(Framework, Table, r)), sorts, null));
        }
    }
}

namespace Act.Framework.Groups
{
    public class GroupManager : MutableEntityManager
    {
        internal GroupManager(ActFramework framework) : base(framework, framework.Db.Table("Group")) { }

        public MutableEntityFieldDescriptor[] GetGroupFieldDescriptors()
        {
            return GetMutableEntityFieldDescriptors();
        }
    }
}

namespace Act.Framework.Opportunities
{
    using Act.Framework.Contacts;

    public class Opportunity : MutableEntity
    {
        internal Opportunity(ActFramework framework, EntityTable table, XElement record) : base(framework, table, record) { }

        public ContactList GetContacts()
        {
            return Framework.Contacts.GetContacts(Links("contact").ToArray());
        }

        /// <summary>Saves the opportunity; the first save of a new one raises AddOpportunity.</summary>
        public override void Update()
        {
            bool isNew = IsNew;
            base.Update();
            if (isNew)
                Framework.Opportunities.RaiseAdd(ToString(), ID);
        }

        public override string ToString()
        {
            return (string)Get("Opportunity Name");
        }
    }

    public class OpportunityList : List<Opportunity>
    {
        public OpportunityList(IEnumerable<Opportunity> opportunities) : base(opportunities) { }
    }

    public class OpportunityManager : MutableEntityManager
    {
        public delegate void AddOpportunityEvent(string opportunityName, Guid opportunityID);

        public event AddOpportunityEvent AddOpportunity;

        internal OpportunityManager(ActFramework framework) : base(framework, framework.Db.Table("Opportunity")) { }

        /// <summary>Every opportunity, or those with the given IDs.</summary>
        public OpportunityList GetOpportunities(Guid[] ids = null)
        {
            return new OpportunityList(Table.Records(ids).Select(r => new Opportunity(Framework, Table, r)));
        }

        public Opportunity CreateOpportunity()
        {
            return new Opportunity(Framework, Table, Table.NewRecord());
        }

        internal void RaiseAdd(string name, Guid id)
        {
            if (AddOpportunity != null)
                AddOpportunity(name, id);
        }
    }
}
