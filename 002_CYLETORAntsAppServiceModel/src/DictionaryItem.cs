namespace CYLETOR.Ants.App.Service.Model
{
    using System;
    using System.Runtime.Serialization;

    [Serializable, DataContract]
    public class DictionaryItem
    {
        [DataMember]
        public Guid Id { get; set; }
        public string Text { get; set; }
        public bool Default { get; set; }
        public string Comment { get; set; }
        public int SortIndex { get; set; }
    }
}
