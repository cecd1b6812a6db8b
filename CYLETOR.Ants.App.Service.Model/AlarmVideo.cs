/*
 * Pairs an alarm's id with the camera videos tied to it, for data-contract transfer.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class AlarmVideo
    {
        [DataMember]
        public Guid AlarmId { get; set; }
        [DataMember]
        public CameraVideo[] Videos { get; set; }
    }
}
