/*
 * Serializable data-contract dictionary entry with an id, display text, a default flag, a comment
 * and an integer sort index.
 */
namespace CYLETOR.Ants.App.Service.Model
{
    using System;
    using System.Runtime.Serialization;

    [Serializable, DataContract]
    public class DictionaryItem
    {
        [DataMember]
        public Guid Id { get; set; }
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public bool Default { get; set; }
        [DataMember]
        public string Comment { get; set; }
        [DataMember]
        public int SortIndex { get; set; }
    }
}
