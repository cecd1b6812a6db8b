/*
 * Data-contract pairing of a camera with the URL of its video.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;

    [DataContract]
    public class CameraVideo
    {
        [DataMember]
        public Camera Camera { get; set; }
        [DataMember]
        public string VideoUrl { get; set; }
    }
}
