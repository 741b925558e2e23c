/*
 * A language ID with its list of name and localized-string pairs, both plain structs.
 */
using System.Collections.ObjectModel;

namespace ClonerMetro
{
    public struct LOCALIZE_LANG
    {
        public int langID;
        public Collection<LOCALIZE_ITEM> itemsList;
    }
    public struct LOCALIZE_ITEM
    {
        public string name;
        public string localize;
    };
    
}
