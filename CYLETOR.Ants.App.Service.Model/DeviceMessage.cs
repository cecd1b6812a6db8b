/*
 * Defines messages about devices. DeviceMessage carries the ID, code, content, time, type,
 * receivers and defence zone as data members, and subclasses fix the type, as DeviceStatusMessage
 * does with StatusChange. KnownType lets Alarm and DeviceStatusMessage instances pass through
 * DataContractSerializer where a DeviceMessage is declared.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(Alarm))]
    [KnownType(typeof(DeviceStatusMessage))]
    public class DeviceMessage
    {
        /// <summary>
        /// The backing fields are protected, so subclass constructors can set them directly, as
        /// DeviceStatusMessage does with messageType.
        /// </summary>
        protected Guid id;

        [DataMember]
        public Guid Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// 报警编号
        /// </summary>
        /// <value></value>
        [DataMember]
        public string Code { get; set; }

        protected string content;

        [DataMember]
        public string Content
        {
            get
            {
                return content;
            }
            set
            {
                content = value;
            }
        }

        protected DateTime occurTime;

        [DataMember]
        public DateTime OccurTime
        {
            get
            {
                return occurTime;
            }
            set
            {
                occurTime = value;
            }
        }


        /// <summary>
        /// 字段类型
        /// </summary>
        protected DeviceMessageType messageType;

        [DataMember]
        public DeviceMessageType MessageType
        {
            get
            {
                return messageType;
            }
            set
            {
                messageType = value;
            }
        }


        List<Identity> receiverList;

        /// <summary>
        /// Getter and setter pass the list through unchanged, so it is null until assigned or
        /// created by InitReceiverList.
        /// </summary>
        [DataMember]
        public List<Identity> RecevierList
        {
            get
            {
                return receiverList;
            }
            set
            {
                receiverList = value;
            }
        }
        /// <summary>
        /// 防区
        /// </summary>
        /// <value></value>
        [DataMember]
        public DeviceDefenceZone BelongsToDefenceZone { get; set; }

        /// <summary>
        /// Creates the list only when none exists, so repeated calls keep the receivers already
        /// added.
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
            InitReceiverList();
            if (forceNew)
            {
                receiverList.Clear();
            }
        }
    }

    [Serializable]
    [DataContract]
    public class DeviceStatusMessage : DeviceMessage
    {
        /// <summary>
        /// DataContractSerializer does not run this constructor, but MessageType is a data member,
        /// so the StatusChange value set here still arrives with a serialized message.
        /// </summary>
        public DeviceStatusMessage()
        {
            messageType = DeviceMessageType.StatusChange;
        }

        /// <summary>
        /// 状态
        /// </summary>
        /// <value></value>
        [DataMember]
        public int Status { get; set; }

        /// <summary>
        /// 报警的设备
        /// </summary>
        [DataMember]
        public Node Device { get; set; }
    }
}
