/*
 * Data-contract wrapper that carries a video-related error message.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;

    [DataContract]
    public class VideoException
    {
        [DataMember]
        public string Message { get; set; }
    }
}
