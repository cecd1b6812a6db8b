/*
 * Models an alarm as a serializable device message. The constructor stamps the message type, and
 * data-contract properties carry the handling process, pretreatment, nodes, level and priority.
 * Equality and hashing rest only on the id field the class inherits. The Init methods create the
 * process and pretreatment objects when they are missing, so callers can fill them without null
 * checks; the forceNew overloads replace any existing object. HasAssigned reads the same process
 * field, and a static threshold read once from configuration sets how old an alarm may be before
 * it counts as history.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.Configuration;
using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 报警
    /// </summary>
    [Serializable]
    [DataContract]
    public class Alarm : DeviceMessage
    {
        /// <summary>
        /// 报警对象
        /// </summary>
        public Alarm()
        {
            // Every Alarm reports DeviceMessageType.Alarm through the base field, set here before
            // any property is assigned.
            base.messageType = DeviceMessageType.Alarm;
        }

        /// <summary>
        /// 设备接收报警时的活动类型
        /// </summary>
        [DataMember]
        public ReceiveAlarmAction ActionType { get; set; }

        /// <summary>
        /// Backed by the private process field, so InitProcess, HasAssigned and a serializer that
        /// sets this property all see the same object.
        /// </summary>
        [DataMember]
        public AlarmProcess Process
        {
            get
            {
                return process;
            }
            set
            {
                process = value;
            }
        }

        [DataMember]
        public DateTime LastModifyTime
        {
            get
            {
                return lastModifyTime;
            }
            set
            {
                lastModifyTime = value;
            }
        }

        [DataMember]
        public Node MainNode
        {
            get
            {
                return mainNode;
            }
            set
            {
                mainNode = value;
            }
        }

        [DataMember]
        public List<Node> Nodes
        {
            get
            {
                return nodes;
            }
            set
            {
                nodes = value;
            }
        }

        /// <summary>
        /// 标示报警
        /// </summary>
        [DataMember]
        public AlarmPretreatment Pretreatment { get; set; }

        /// <summary>
        /// 报警级别
        /// </summary>
        [DataMember]
        public AppAlarmLevel AlarmLevel { get; set; }

        /// <summary>
        /// 报警优先级
        /// </summary>
        [DataMember]
        public int Priority { get; set; }

        /// <summary>
        /// 初始化报警处理（如果报警处理为Null则进行初始化）
        /// </summary>
        public void InitProcess()
        {
            // Creates a process only when none exists, so an existing owner and state are kept and
            // repeated calls change nothing.
            if (process == null)
            {
                process = new AlarmProcess();
            }
        }

        /// <summary>
        /// 初始化报警处理
        /// </summary>
        /// <param name="forceNew">是否要强制执行初始化</param>
        public void InitProcess(bool forceNew)
        {
            // With forceNew true any existing process, including its owner, is thrown away, and
            // HasAssigned is false until a new owner is set.
            if (process == null || forceNew)
            {
                process = new AlarmProcess();
            }
        }

        /// <summary>
        /// 初始化报警预处理（如果报警预处理为Null则进行初始化）
        /// </summary>
        public void InitPretreatment()
        {
            if (Pretreatment == null)
            {
                Pretreatment = new AlarmPretreatment();
            }
        }

        /// <summary>
        /// 初始化报警预处理
        /// </summary>
        /// <param name="forceNew">是否要强制执行初始化</param>
        public void InitPretreatment(bool forceNew)
        {
            // Same rule as InitProcess(bool): forceNew discards an existing pretreatment even when
            // one is already present.
            if (Pretreatment == null || forceNew)
            {
                Pretreatment = new AlarmPretreatment();
            }
        }

        /// <summary>
        /// Two alarms are equal when their ids match, whatever their other properties hold; null or
        /// a non-Alarm argument gives false. GetHashCode uses the same id, so alarms behave
        /// consistently as dictionary keys and in sets.
        /// </summary>
        public override bool Equals(object obj)
        {
            Alarm alarm = obj as Alarm;

            if (alarm == null)
                return false;

            return alarm.id.Equals(id);
        }

        public override int GetHashCode()
        {
            return id.GetHashCode();
        }

        /// <summary>
        /// 报警是否已经分配处理人
        /// </summary>
        public bool HasAssigned
        {
            get
            {
                // Both checks are needed: a missing process counts as unassigned, and so does a
                // process whose Owner is null.
                return ( process != null && process.Owner != null );
            }
        }

        private AlarmProcess process;
        private DateTime lastModifyTime;
        private Node mainNode;
        private List<Node> nodes;

        /// <summary>
        /// Read once when the class is first used, with 10 passed to the helper as the fallback
        /// value. TimeSpanBeforeHistory below is built from it, which works because static field
        /// initializers run in textual order; moving this line below it would leave the span at
        /// zero minutes. With the fallback, the span is 10 minutes.
        /// </summary>
        static int TimeLength = DataTypeHelper.Convert<int>(ConfigurationManager.AppSettings["MinutesOfAlarmUnHandleTimeout"], 10);
        
        
        /// <summary>
        /// 实时报警与历史报警的分界时间
        /// </summary>
        public static TimeSpan TimeSpanBeforeHistory = TimeSpan.FromMinutes(TimeLength);
    }
}
