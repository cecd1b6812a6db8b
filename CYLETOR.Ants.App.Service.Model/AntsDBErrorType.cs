/*
 * Data-contract codes for database access failures, from a general error through unreachable
 * services and bad connection settings to SQL execution errors.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System.Runtime.Serialization;

    [DataContract]
    public enum AntsDBErrorType
    {
        [EnumMember] CommonError = 0,
        [EnumMember] ProviderServiceNotReached = 1,
        [EnumMember] DBServiceNotReached = 2,
        [EnumMember] DBConnectAddressError = 3,
        [EnumMember] DBNameError = 4,
        [EnumMember] DBAccountError = 5,
        [EnumMember] DBConnectionRefused = 6,
        [EnumMember] SQLExecuteError = 7
    }
}
