/*
 * Models one node in a tree of customer defence zones. Each node links to its parent and keeps two
 * child lists: customer zones and device zones. Both lists are created empty the first time they
 * are read. A node is a root when it has no parent or its parent has an empty Id. The
 * node-presence checks go only to the direct device-zone children and do not walk the
 * customer-zone children.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContract]
    [Serializable]
    public class CustomerDefenceZone
    {
        public static Guid UnknownZoneId
        {
            get
            {
                return unknownZoneId;
            }
        }

        private static Guid unknownZoneId = new Guid("{664109CA-9C80-4452-AA60-084633302ED3}");

        /// <summary>
        /// Only Id carries [DataMember], so data-contract serialization sends the Id and leaves out
        /// the code, names, parent link and both child lists.
        /// </summary>
        [DataMember()]
        public Guid Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Comment { get; set; }
        public CustomerDefenceZone ParentCDZ { get; set; }

        private List<CustomerDefenceZone> cdzChildren;
        public List<CustomerDefenceZone> CDZChildren
        {
            get
            {
                if (cdzChildren == null)
                {
                    cdzChildren = new List<CustomerDefenceZone>();
                }
                return cdzChildren;
            }
        }

        private List<DeviceDefenceZone> ddzChildren;

        public List<DeviceDefenceZone> DDZChildren
        {
            get
            {
                if (ddzChildren == null)
                {
                    ddzChildren = new List<DeviceDefenceZone>();
                }
                return ddzChildren;
            }
        }

        public bool IsDefenceZoneRoot
        {
            // A parent whose Id is Guid.Empty counts the same as having no parent.
            get { return ParentCDZ == null || ParentCDZ.Id == Guid.Empty; }
        }

        public bool IsUnknownZone
        {
            get { return Id == UnknownZoneId; }
        }
        public bool HasNodes(NodeType nodeType)
        {
            // Reads the backing field instead of DDZChildren, so the check never creates an empty
            // list. It returns true as soon as one direct device zone reports nodes, and false
            // when there are no device children.
            if (ddzChildren == null || ddzChildren.Count == 0)
                return false;
            foreach (DeviceDefenceZone child in ddzChildren)
            {
                if (child.HasNodes(nodeType))
                    return true;
            }
            return false;
        }

        public bool HasNodes()
        {
            if (ddzChildren == null || ddzChildren.Count == 0)
                return false;
            foreach (DeviceDefenceZone child in ddzChildren)
            {
                if (child.HasNodes())
                    return true;
            }
            return false;
        }
    }
}
