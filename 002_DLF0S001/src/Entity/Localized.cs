/*
 * Pairs a localization id with its localized text.
 */
namespace DLF0S001.Entity
{
    public class Localized
    {
        public string LocalizeID { get; set; }
        public string LocalizeContent { get; set; }
    }
}
