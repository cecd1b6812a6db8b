/*
 * Describes an audio file with its caption, path, status, playback interval, default flag and the
 * alarm levels it applies to.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class AudioFile
    {
        /// <summary>
        /// Only this property carries DataMember, so data-contract serialization transmits Id alone
        /// and the other properties are not sent.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }
        public string Caption { get; set; }
        public string FilePath { get; set; }
        public AudioFileStatus FileStatus { get; set; }
        public string FileName { get; set; }
        public bool IsDefaultItem { get; set; }
        public int Interval { get; set; }
        public string Comment { get; set; }

        private List<AppAlarmLevel> applyToAlarmLevels;
        /// <summary>
        /// Created on first read and never null; there is no setter, so callers fill the returned
        /// list in place.
        /// </summary>
        public List<AppAlarmLevel> ApplyToAlarmLevels
        {
            get
            {
                if (applyToAlarmLevels == null)
                {
                    applyToAlarmLevels = new List<AppAlarmLevel>();
                }
                return applyToAlarmLevels;
            }
        }
    }
}
