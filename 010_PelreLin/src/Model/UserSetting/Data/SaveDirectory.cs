/*
 * Data contract for one save folder entry. The constructor and the deserialization hook share
 * Initialize, so a new or partly stored entry starts with empty strings and unselected.
 */
using System.Runtime.Serialization;

namespace PelreLin.Model.UserSetting.Data
{
    /// <summary>
    /// The contract name is set by this attribute, not taken from the class name.
    /// </summary>
    [DataContract(Name = "Save directory")]
    public class SaveDirectory : IExtensibleDataObject
    {
        public SaveDirectory()
        {
            this.Initialize(new StreamingContext());
        }

        [OnDeserializing]
        private void Initialize(StreamingContext context)
        {
            this.Id = "";
            this.Path = "";
            this.DisplayPath = "";
            this.IsSelected = false;
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string DisplayPath { get; set; }

        [DataMember]
        public bool IsSelected { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
