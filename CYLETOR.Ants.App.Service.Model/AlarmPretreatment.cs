/*
 * Serializable data-contract record of how an alarm was pretreated: the measures taken, the chosen
 * result and a free-text comment.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable, DataContract]
    public class AlarmPretreatment
    {
        [DataMember]
        public List<DictionaryItem> Measures { get; set; }
        [DataMember]
        public DictionaryItem Result { get; set; }
        [DataMember]
        public string Comment { get; set; }
    }
}
