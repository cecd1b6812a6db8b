/*
 * Data-contract snapshot carrying the identities of the clients that are online.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;

    [DataContract]
    public class Synchronizer
    {
        [DataMember]
        public Identity[] OnlineClients { get; set; }
    }
}
