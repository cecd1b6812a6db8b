/*
 * Maps an app alarm level to the core alarm level numbers it covers. InRange is a plain membership
 * test, not a span: with CoreAlarmLevels {2, 5}, InRange(3) is false.
 */
using System.Runtime.Serialization;
using System;
using System.Collections.Generic;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContract]
    [Serializable]
    public class AppAlarmLevel
    {
        List<int> coreAlarmLevels;

        [DataMember]
        public Guid Id { get; set; }

        public string Title { get; set; }

        public string Comment { get; set; }

        [DataMember]
        public AudioFile AudioFile { get; set; }

        /// <summary>
        /// Getter-only and not a data member, so it comes back empty after DataContract
        /// deserialization; fill it by adding to the returned list.
        /// </summary>
        public List<int> CoreAlarmLevels
        {
            get
            {
                if (coreAlarmLevels == null)
                    coreAlarmLevels = new List<int>();
                return coreAlarmLevels;
            }
        }

        /// <summary>
        /// 检查是否指定值存在于界线列表中
        /// </summary>
        /// <param name="coreAlarmLevel"></param>
        /// <returns></returns>
        public bool InRange(int coreAlarmLevel)
        {
            return CoreAlarmLevels.Contains(coreAlarmLevel);
        }
    }
}
