/*
 * Data-contract status of an audio file: normal, missing, badly formatted, or disabled.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum AudioFileStatus
    {
        [EnumMember] Normal = 0,
        [EnumMember] FileNotExist =1,
        [EnumMember] FileFormatError = 2,
        [EnumMember] Disable = 3
    }
}
