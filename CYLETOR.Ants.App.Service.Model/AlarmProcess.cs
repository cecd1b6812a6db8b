/*
 * Pairs an owner Identity with an AlarmProcessState. Both are data members backed by private
 * fields, and the wrappers add no checks, so any value, null included, is stored as given.
 */
using System;
using System.Runtime.Serialization;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContract]
    [Serializable]
    public class AlarmProcess
    {
        private Identity owner;

        [DataMember]
        public Identity Owner
        {
            get
            {
                return owner;
            }
            set
            {
                owner = value;
            }
        }

        private AlarmProcessState state;

        [DataMember]
        public AlarmProcessState State
        {
            get
            {
                return state;
            }
            set
            {
                state = value;
            }
        }
    }
}
