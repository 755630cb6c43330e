/*
 * Caches contact field descriptors by lower-cased display name. Each descriptor is fetched from
 * ActHelper only on its first add, so later lookups skip the scan.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Act.Framework.MutableEntities;
using Act.Framework;

namespace Norreren.ActSubSetupButton
{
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
        public void AddFieldDescriptor(string DisplayName)
        {
            // A repeated add of the same name, in any letter case, is ignored. A name with no
            // matching contact field is stored with a null descriptor.
            if (!FieldDescriptors.ContainsKey(DisplayName.ToLower()))
            {
                MutableEntityFieldDescriptor fd = _helper.GetFD(DisplayName, RecordType.Contact);
                FieldDescriptors.Add(DisplayName.ToLower(),fd);
            }
        }
        public MutableEntityFieldDescriptor GetFieldDescriptor(string DisplayName)
        {
            // Returns null both for names never added and for names stored without a match.
            if (FieldDescriptors.ContainsKey(DisplayName.ToLower()))
            {
                return FieldDescriptors[DisplayName.ToLower()];
            }
            return null;
        }
    }
}
