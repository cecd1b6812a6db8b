/*
 * Message announcing a defence zone's new status and when it changed, with the identities meant to
 * receive it. It is marked for both binary and data-contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 布防区状态改变的消息结构
    /// </summary>
    [SerializableAttribute()]
    [DataContractAttribute()]
    public class DefenceStatusMessage
    {
        /// <summary>
        /// Not created eagerly, so RecevierList returns null until InitReceiverList runs or a list
        /// is assigned.
        /// </summary>
        private List<Identity> receiverList;

        /// <summary>
        /// 布防区对象
        /// </summary>
        [DataMemberAttribute()]
        public DeviceDefenceZone DefenceZone { get; set; }

        /// <summary>
        /// 改变之后的状态
        /// </summary>
        [DataMemberAttribute()]
        public int ChangedStatus { get; set; }

        [DataMemberAttribute()]
        public DateTime OccurTime { get; set; }
        [DataMemberAttribute()]
        public List<Identity> RecevierList
        {
            get { return receiverList; }
            set { receiverList = value; }
        }

        /// <summary>
        /// Creates the list only when it is missing, so an existing list and its entries are kept.
        /// </summary>
        public void InitReceiverList()
        {
            if (receiverList == null)
            {
                receiverList = new List<Identity>();
            }
        }
        public void InitReceiverList(bool forceNew)
        {
            //不强制重建的情况
            InitReceiverList();
            if (forceNew)
            {
                receiverList.Clear();
            }
        }
    }
}
