/*
 * Resolves Act! field descriptors by display name and converts field values between text and typed
 * values. ActHelper looks up a descriptor among a record type's fields and formats values.
 * CFieldDescriptorCollection caches contact descriptors it gets through ActHelper.
 * CustomTableManager loads a main custom table (by default "APFW") plus the "Software" and
 * "Support" sub-entity managers when it is constructed, and reads descriptors from the Software
 * table. It clears its LoadedCustomTable and LoadedFields flags when a lookup fails, so the flags
 * show whether the managers and descriptors were found.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Act.UI;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.CustomEntities;
using Act.Framework.MutableEntities;
using Act.Shared.ComponentModel;
using Act.Shared.Collections;
using Act.Framework.Companies;
using DevExpress.XtraBars;

namespace Norreren.APFWWizard
{
    internal class ActHelper 
    {
        private ActFramework _actFwk;
        /// <summary>
        /// The argument is stored before the null check, but the thrown ArgumentException means no
        /// instance is returned, so every later method can use _actFwk without a null check.
        /// </summary>
        public ActHelper(ActFramework actFwk)
        {
            _actFwk = actFwk;
            if (_actFwk == null)
            {
                throw new ArgumentException("Act framework is not initialized.");
            }
        }
        /// <summary>
        /// Returns "" for a null value. Date, DateTime and DateAndTime fields are shown as a short
        /// date in the current culture, which drops any time part. Every other type uses ToString.
        /// The cast assumes values of those date field types are boxed DateTime.
        /// </summary>
        public string GetFDValue(MutableEntityFieldDescriptor fd, Act.Framework.Entities.Entity entity)
        {
            object val = fd.GetValue(entity);
            
            if (val == null) return "";
            if (fd.ACTFieldType == Act.Framework.Database.FieldDataType.DateTime ||
                fd.ACTFieldType == Act.Framework.Database.FieldDataType.Date ||
                fd.ACTFieldType == Act.Framework.Database.FieldDataType.DateAndTime)
            {
                return ((DateTime)val).ToShortDateString();
            }
            else
            {
                return val.ToString();
            }
        }
        /// <summary>
        /// Selects the descriptor array for the record type, then does a linear search. Display
        /// names are compared after lowercasing both sides, so "company" matches "Company". The
        /// first match wins, and null is returned when nothing matches.
        /// </summary>
        public MutableEntityFieldDescriptor GetFD(string DisplayName, RecordType type)
        {
            MutableEntityFieldDescriptor[] mefd = null;

            switch (type)
            {
                case RecordType.Contact:
                    mefd = _actFwk.Contacts.GetContactFieldDescriptors();
                    break;
                case RecordType.Company:
                    mefd = _actFwk.Companies.GetCompanyFieldDescriptors();
                    break;
                case RecordType.Group:
                    mefd = _actFwk.Groups.GetGroupFieldDescriptors();
                    break;
                case RecordType.Opportunity:
                    mefd = _actFwk.Opportunities.GetMutableEntityFieldDescriptors();
                    break;
                default:
                    break;
            }
            foreach (MutableEntityFieldDescriptor fd in mefd)
            {
                if (fd.DisplayName.ToLower() == DisplayName.ToLower())
                {
                    return fd;
                }
            }
            return null;
        }
    }
    
    /// <summary>
    /// Displays as "Value - Description", so Value "A" and Description "Active" show as "A -
    /// Active".
    /// </summary>
    public class ActPickListItem
    {
        public string Value { set; get; }
        public string Description { set; get; }
        public override string ToString()
        {
            return Value + " - " + Description;
        }
    }
    /// <summary>
    /// Caches contact field descriptors keyed by lowercased display name, so later lookups don't
    /// rescan the framework's descriptor list.
    /// </summary>
    public class CFieldDescriptorCollection
    {
        private ActFramework _actFwk;
        private ActHelper _helper;
        public Dictionary<string, MutableEntityFieldDescriptor> FieldDescriptors { get; private set; }
        public CFieldDescriptorCollection(ActFramework actfwk)
        {
            _actFwk = actfwk;
            _helper = new ActHelper(_actFwk);
            FieldDescriptors = new Dictionary<string, MutableEntityFieldDescriptor>();
        }
        /// <summary>
        /// Because the key is lowercased, "Phone" and "PHONE" share one entry and the first add
        /// wins. If GetFD finds nothing, null is stored under the key, and ContainsKey then stops
        /// any retry for that name.
        /// </summary>
        public void AddFieldDescriptor(string DisplayName)
        {
            if (!FieldDescriptors.ContainsKey(DisplayName.ToLower()))
            {
                MutableEntityFieldDescriptor fd = _helper.GetFD(DisplayName, RecordType.Contact);
                FieldDescriptors.Add(DisplayName.ToLower(), fd);
            }
        }
        /// <summary>
        /// Returns null in two cases: when the name was never added, and when it was added but no
        /// descriptor matched at that time.
        /// </summary>
        public MutableEntityFieldDescriptor GetFieldDescriptor(string DisplayName)
        {
            if (FieldDescriptors.ContainsKey(DisplayName.ToLower()))
            {
                return FieldDescriptors[DisplayName.ToLower()];
            }
            return null;
        }
    }
    internal class CustomTableManager 
    { 
        /// <summary>
        /// Static, so every instance shares one framework reference, and each constructor call
        /// overwrites it.
        /// </summary>
        private static ActFramework _actFwk;
        // APFW table
        CustomEntityDescriptor cedAPFWCustomTable;
        public CustomSubEntityManager<CustomSubEntity> _APFWCustomTable;
        // Software table
        CustomEntityDescriptor cedSWCustomTable;
        public CustomSubEntityManager<CustomSubEntity> _SWTable;
        // Support table
        CustomEntityDescriptor cedSupportCustomTable;
        public CustomSubEntityManager<CustomSubEntity> _SupportTable;

        public CustomEntityFieldDescriptor fdSWType;
        public CustomEntityFieldDescriptor fdSWVersionType;
        public CustomEntityFieldDescriptor fdSWVersion;
        public CustomEntityFieldDescriptor fdNumLicenses;
        public CustomEntityFieldDescriptor fdPurchaseDate;
        /// <summary>
        /// Both flags start true in the constructors and are only ever set to false, so they report
        /// whether any lookup so far has failed.
        /// </summary>
        public bool LoadedCustomTable { get; private set; }
        public bool LoadedFields { get; private set; }

        public CustomTableManager(ref ActFramework actFwk)
        {
            // The flags are set before GetCustomTable runs so that only a failure inside it can
            // clear LoadedCustomTable.
            LoadedCustomTable = true;
            LoadedFields = true;
            _actFwk = actFwk;
            GetCustomTable();
        }
        /// <summary>
        /// Loads the named table in place of the default "APFW" table.
        /// </summary>
        public CustomTableManager(ref ActFramework actFwk, string TableName)
        {
            LoadedCustomTable = true;
            LoadedFields = true;
            _actFwk = actFwk;
            GetCustomTable(TableName);
        }
        private void GetCustomTable(string TableName= "APFW")
        {
            // If the main table, its manager or the Software table is missing, loading stops before
            // the field descriptors are read.
            cedAPFWCustomTable = _actFwk.CustomEntities.GetEntityDescriptor(TableName);
            if (cedAPFWCustomTable == null)
            {
                LoadedCustomTable = false;
                return;
            }
            // The manager is only requested after the descriptor has been confirmed non-null. A
            // missing manager also marks the table as not loaded.
            _APFWCustomTable = _actFwk.CustomEntities.GetSubEntityManager<CustomSubEntity>(cedAPFWCustomTable);
            if (_APFWCustomTable == null)
            {
                LoadedCustomTable = false;
                return;
            }
            // Software
            cedSWCustomTable = _actFwk.CustomEntities.GetEntityDescriptor("Software");
            if (cedSWCustomTable == null)
            {
                LoadedCustomTable = false;
                return;
            }
            // From here on the Software manager is used directly to read the five descriptors,
            // which are looked up by display name.
            _SWTable = _actFwk.CustomEntities.GetSubEntityManager<CustomSubEntity>(cedSWCustomTable);
            // Support
            cedSupportCustomTable = _actFwk.CustomEntities.GetEntityDescriptor("Support");
            // Unlike the steps above, a missing Support table does not stop loading or clear
            // LoadedCustomTable.
            _SupportTable = _actFwk.CustomEntities.GetSubEntityManager<CustomSubEntity>(cedSupportCustomTable);

            fdSWType = _SWTable.GetCustomEntityFieldDescriptor("SW Type", FieldNameType.DisplayName);
            fdSWVersionType = _SWTable.GetCustomEntityFieldDescriptor("SW Version Type", FieldNameType.DisplayName);
            fdSWVersion = _SWTable.GetCustomEntityFieldDescriptor("SW Version", FieldNameType.DisplayName);
            fdNumLicenses = _SWTable.GetCustomEntityFieldDescriptor("Num Licenses", FieldNameType.DisplayName);
            fdPurchaseDate = _SWTable.GetCustomEntityFieldDescriptor("Purchase Date", FieldNameType.DisplayName);
        }
        /// <summary>
        /// Searches contact fields case-insensitively. A miss clears LoadedFields, and nothing here
        /// sets it back to true.
        /// </summary>
        private ContactFieldDescriptor GetContactFD(string p)
        {
            foreach (ContactFieldDescriptor cfd in _actFwk.Contacts.GetContactFieldDescriptors())
            {
                if (cfd.DisplayName.ToLower() == p.ToLower())
                {
                    return cfd;
                }
            }
            LoadedFields = false;
            return null;

        }        
        /// <summary>
        /// Converts the text into the value type the field expects and writes it. A parse or write
        /// failure is swallowed, so the field keeps its old value. Field types not listed in the
        /// switch are ignored.
        /// </summary>
        private void WriteStringToAct(string Value, MutableEntityFieldDescriptor FD, Act.Framework.Entities.Entity en)
        {
            try
            {
                switch (FD.ACTFieldType)
                {
                   
                    case Act.Framework.Database.FieldDataType.Memo:
                    case Act.Framework.Database.FieldDataType.String:
                    case Act.Framework.Database.FieldDataType.Phone:
                    case Act.Framework.Database.FieldDataType.Zip:
                    case Act.Framework.Database.FieldDataType.URL:
                    case Act.Framework.Database.FieldDataType.FilePath:
                    case Act.Framework.Database.FieldDataType.Enum:
                    case Act.Framework.Database.FieldDataType.PickList:
                        try
                        {
                            FD.SetValue(en, Value);
                            
                        }
                        catch (Exception)
                        {
                        }
                        break;
                    case Act.Framework.Database.FieldDataType.Date:
                    case Act.Framework.Database.FieldDataType.Year:
                    case Act.Framework.Database.FieldDataType.DateTime:
                    case Act.Framework.Database.FieldDataType.DateAndTime:
                        try
                        {
                            // DateTime.Parse uses the current culture. Year fields are also parsed
                            // as full dates, so a bare number such as "5" fails and nothing is
                            // written.
                            DateTime? v = DateTime.Parse(Value);
                            FD.SetValue(en, v);
                        }
                        catch (Exception)
                        {
                            // not able to parse value
                        }
                        break;
                    case Act.Framework.Database.FieldDataType.Currency:
                    case Act.Framework.Database.FieldDataType.Real:
                        try
                        {
                            // Convert.ToDecimal uses the current culture and returns 0 for a null
                            // string, so a null Value writes 0.
                            decimal v = Convert.ToDecimal(Value);
                            FD.SetValue(en, v);
                        }
                        catch (Exception)
                        {
                            // not able to parse value
                        }
                        
                        break;
                    case Act.Framework.Database.FieldDataType.Integer:
                        try
                        {
                            // Text with a fraction, such as "12.5", throws FormatException and
                            // nothing is written. A null string converts to 0.
                            int v = Convert.ToInt32(Value);
                            FD.SetValue(en, v);
                        }
                        catch (Exception)
                        {
                            // not able to parse value
                        }
                        
                        break;
                    case Act.Framework.Database.FieldDataType.Boolean:
                        try
                        {
                            // The comparison ignores case for "YES" and "TRUE", so "yes" and
                            // "True" become true, as does "1". Any other text, including "no" or
                            // "", becomes false. A null Value throws in ToUpper and is caught, so
                            // nothing is written.
                            if ((Value.ToUpper().Equals("YES")) || (Value.ToUpper().Equals("TRUE")) || 
                                (Value.Equals("1")))
                            {
                                FD.SetValue(en, true);
                            }
                            else
                            {
                                FD.SetValue(en, false);
                            }
                        }

                        catch (Exception)
                        {
                            // not able to parse value
                        }
                        break; 
                    default:
                        break;
               }
            }
            catch (Exception)
            {

            }
           
        }

        /// <summary>
        /// Returns the contact's Software records whose SW Type is exactly "ACT!" or "ACT!SUB",
        /// sorted by SW Version in ascending order. The two comparisons are joined with OR inside
        /// one clause. This relies on fdSWType and fdSWVersion having been loaded.
        /// </summary>
        internal CustomEntityList<CustomSubEntity> GetSoftwareRecordsForContact(Contact currentContact)
        {
            List<IFilterCriteria> lFiltersToCombine = new List<IFilterCriteria>();
            lFiltersToCombine.Add(
                new ComparisonFilterCriteria(fdSWType, ComparisonFilterCriteria.Operation.Equals, "ACT!"));
            lFiltersToCombine.Add(
                new ComparisonFilterCriteria(fdSWType, ComparisonFilterCriteria.Operation.Equals, "ACT!SUB"));
            return _SWTable.GetCustomSubEntities(currentContact, new Act.Shared.Collections.SortCriteria[] { 
                new SortCriteria( fdSWVersion, System.ComponentModel.ListSortDirection.Ascending) }, 
                new IFilterCriteria[] { 
                new FilterClause(lFiltersToCombine.ToArray(), 
                    FilterClause.LogicalConnector.Or) });
        }

        /// <summary>
        /// Reads text as day/month/year: split[0] is the day, split[1] the month and split[2] the
        /// year. It returns a default DateTime (DateTime.MinValue), not null, when the text is
        /// empty, has no '/', has fewer than three parts, or has parts that fail to parse.
        /// </summary>
        private DateTime? TryParsingDate(string Value)
        {
            DateTime? rval = new DateTime();
            try
            {
                if (String.IsNullOrEmpty(Value)) return rval;
                if (!Value.Contains("/")) return rval; 
                string[] split = Value.Split('/');
                rval = new DateTime(int.Parse(split[2]),int.Parse(split[1]),int.Parse(split[0]));
               }
            catch { }
            return rval;
        }

        /// <summary>
        /// Searches the main table's fields case-insensitively. Any exception during the search,
        /// for example from a null manager, is swallowed and treated as a miss, which clears
        /// LoadedFields.
        /// </summary>
        public CustomEntityFieldDescriptor GetCFD(string DisplayName)
        {
            try
            {
                foreach (CustomEntityFieldDescriptor fd in _APFWCustomTable.GetCustomEntityFieldDescriptors())
                {
                    if (fd.DisplayName.ToLower() == DisplayName.ToLower())
                    {
                        return fd;
                    }
                }
            }
            catch { }
            LoadedFields = false;
            return null;
        }
        /// <summary>
        /// Unlike GetFDValue, this applies no date formatting: dates come back in the full ToString
        /// form, including the time.
        /// </summary>
        public string GetValue(MutableEntityFieldDescriptor fd, Act.Framework.Entities.Entity en)
        {
            object val = fd.GetValue(en);
            if (val == null) return "";
            return val.ToString();
        }
    }
}
