/*
 * Looks up Act field descriptors by display name and renders a field's value on an entity as text.
 * GetFD picks the descriptor set for the requested record type and matches names
 * case-insensitively. GetFDValue turns the value a descriptor reads into a string, and formats
 * date-typed fields as short dates.
 */
using System;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.MutableEntities;
using Act.Framework.Entities;
using System.ComponentModel;
using Act.Framework.Database;
namespace Norreren.ActSubSetupButton
{
    class ActHelper
    {
        private ActFramework _actFwk;
        public ActHelper(ActFramework actFwk)
        {
            _actFwk = actFwk;
            // A null framework makes construction throw, so later calls can rely on _actFwk being
            // set.
            if (_actFwk == null) {
                throw new ArgumentException("Act framework is not initialized.");
            }
        }

        public string GetFDValue(MutableEntityFieldDescriptor fd,Entity entity)
        {
            //call fd.getvalue, pass the entity
            object o = fd.GetValue(entity);
            if(o == null)
            {
                return "";
            }
            // Date-typed fields are cast to DateTime and printed with the current culture's short
            // date pattern, which drops any time part.
            if (fd.ACTFieldType == FieldDataType.Date || fd.ACTFieldType == FieldDataType.DateTime || fd.ACTFieldType == FieldDataType.VariableDate)
            {
                DateTime dt = (DateTime)o;
               return dt.ToShortDateString();
            }
            return o.ToString();
        }
        public MutableEntityFieldDescriptor GetFD(string DisplayName,RecordType type)
        {
            MutableEntityFieldDescriptor[] fds = null;
            switch (type)
            {
                case RecordType.Contact:
                    fds = _actFwk.Contacts.GetContactFieldDescriptors();
                    break;
                case RecordType.Company:
                    fds = _actFwk.Companies.GetCompanyFieldDescriptors();
                    break;
                case RecordType.Group:
                    fds = _actFwk.Groups.GetGroupFieldDescriptors();
                    break;
                case RecordType.Opportunity:
                    fds = _actFwk.Opportunities.GetMutableEntityFieldDescriptors();
                    break;
                default:
                    break;
            }
            // The scan is linear, and the first descriptor whose display name equals the requested
            // one ignoring case wins: "first name" matches "First Name". With no match the method
            // returns null.
            foreach (MutableEntityFieldDescriptor fd in fds)
            {
                if (fd.DisplayName.ToLower() == DisplayName.ToLower())
                {
                    return fd;
                }
            }
            return null;
         }
    }
}
