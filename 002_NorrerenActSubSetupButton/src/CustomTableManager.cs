/*
 * Opens a named Act custom sub-entity table, with "Support" as the default, and offers
 * case-insensitive field lookup and typed string writes against Act entities. The constructors set
 * both status flags to true and then call GetCustomTable, which clears LoadedCustomTable when the
 * table can't be resolved. GetContactFD and GetCFD clear LoadedFields whenever a lookup fails, and
 * nothing sets a flag back to true afterwards. The framework reference is held in a static field,
 * so every instance shares it and each construction replaces it.
 */
using System;
using System.Linq;
using Act.Framework.Database;
using Act.Framework.MutableEntities;
using Act.Framework.Entities;
using Act.Framework;
using System.ComponentModel;
using Act.Framework.CustomEntities;
using Act.Framework.Contacts;

namespace Norreren.ActSubSetupButton
{
    class CustomTableManager
    {
        private static ActFramework _actFwk;
        CustomEntityDescriptor cedCustomTable;
        CustomSubEntityManager<CustomSubEntity> CustomTable;
        public bool LoadedCustomTable { get; private set; }
        public bool LoadedFields { get; private set; }
        
        public CustomTableManager(ref ActFramework actFwk)
        {
            LoadedCustomTable = true;
            LoadedFields = true;
            _actFwk = actFwk;
            GetCustomTable("Support");
        }
        public CustomTableManager(ref ActFramework actFwk,string TableName)
        {
            LoadedCustomTable = true;
            LoadedFields = true;
            _actFwk = actFwk;
            // A null or empty name falls back to "Support", matching the single-argument
            // constructor.
            GetCustomTable(string.IsNullOrEmpty(TableName) ? "Support" : TableName);
        }
        private void GetCustomTable(string TableName = "Support")
        {
            // If the descriptor or the sub-entity manager is missing, LoadedCustomTable is cleared
            // and CustomTable stays null.
            cedCustomTable = _actFwk.CustomEntities.GetEntityDescriptor(TableName);
            // A missing descriptor stops here, so no sub-entity manager is requested for it.
            if (cedCustomTable == null)
            {
                LoadedCustomTable = false;
                return;
            }
            // GetCFD later reads its field descriptors from this manager.
            CustomTable = _actFwk.CustomEntities.GetSubEntityManager<CustomSubEntity>(cedCustomTable);
            if (CustomTable == null)
            {
                LoadedCustomTable = false;
                return;
            }
        }

        private ContactFieldDescriptor GetContactFD(string p)
        {
            foreach (ContactFieldDescriptor fd in _actFwk.Contacts.GetContactFieldDescriptors())
            {
                if (fd.DisplayName.ToLower() == p.ToLower())
                {
                    return fd;
                }
            }
            // This is reached only when no contact field matches, ignoring case, and the flag is
            // cleared before null is returned.
            LoadedFields = false;
            return null;
        }

        /// <summary>
        /// Converts the text to the type that matches the field's Act data type before setting it.
        /// Any conversion or set failure is swallowed and leaves the field unchanged. Field types
        /// not listed fall to the default branch and are never written.
        /// </summary>
        private void WriteStringToAct(string Value, MutableEntityFieldDescriptor FD, Entity en)
        {
                try
                {
                    switch (FD.ACTFieldType)
                    {
                        default:
                            break;
                        case FieldDataType.Blob:
                        case FieldDataType.Char:
                        case FieldDataType.Text:
                        case FieldDataType.Memo:
                        case FieldDataType.TinyText:
                        case FieldDataType.LongText:
                        case FieldDataType.CharacterFixed:
                        case FieldDataType.CharacterVariable:
                            try
                            {
                                FD.SetValue(en, Value);
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        case FieldDataType.Date:
                        case FieldDataType.DateTime:
                        case FieldDataType.Time:
                        case FieldDataType.VariableDate:
                            try
                            {
                                // DateTime.Parse uses the current culture, so the same text may
                                // read as different dates on different machines.
                                DateTime? d = DateTime.Parse(Value);
                                FD.SetValue(en, d);
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        case FieldDataType.Decimal:
                        case FieldDataType.Decimal2:
                            try
                            {
                                // Convert.ToDecimal also uses the current culture, so the decimal
                                // separator it expects depends on the machine.
                                decimal d = Convert.ToDecimal(Value);
                                FD.SetValue(en, d);
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        case FieldDataType.Integer:
                            try
                            {
                                int i = Convert.ToInt32(Value);
                                FD.SetValue(en, i);
                            }
                            catch (Exception)
                            {
                            }
                            break;
                        case FieldDataType.Boolean:
                            try
                            {
                                // "Yes" and "true" match in any letter case, while "1" matches
                                // only exactly. Any other text, such as "no" or "0", stores false
                                // rather than being skipped.
                                if (Value.ToUpper().Equals("YES") || Value.ToUpper().Equals("TRUE") || Value.Equals("1"))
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
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                }
        }
        private DateTime? TryParsingDate(string Value)
        {
            // Starts as the default DateTime. That value is returned for empty input, for input
            // without a slash, and for any parse failure.
            DateTime? ret = new DateTime();
            try
            {
                if (String.IsNullOrEmpty(Value))
                {
                    return ret;
                }
                if (!Value.Contains("/"))
                {
                    return ret;
                }
                string[] sa = Value.Split('/');
                // The parts are read as day, month and year. A value with fewer than three parts
                // or with out-of-range numbers throws and falls back to the default.
                ret =  new DateTime(int.Parse(sa[2]), int.Parse(sa[1]), int.Parse(sa[0]));
            }
            catch
            {
                
            }
            return ret;
        }

        /// <summary>
        /// Any exception here, such as when the table never loaded and CustomTable is null, is
        /// treated as not found: LoadedFields is cleared and null is returned.
        /// </summary>
        public CustomEntityFieldDescriptor GetCFD(string DisplayName)
        {
            try
            {
                // Matches on display name ignoring case and returns the first match.
                foreach (CustomEntityFieldDescriptor fd in CustomTable.GetCustomEntityFieldDescriptors())
                {
                    if (fd.DisplayName.ToLower() == DisplayName.ToLower())
                    {
                        return fd;
                    }
                }
            }
            catch
            {

            }
            LoadedFields = false;
            return null;
        }

        public string GetValue(MutableEntityFieldDescriptor fd, Entity en)
        {
            // Unlike ActHelper.GetFDValue, dates get no special formatting here and use the
            // value's own ToString. A null value becomes an empty string.
            object o = fd.GetValue(en);
            if (o == null)
            {
                return "";
            }
            return o.ToString();
        }
    }
}
