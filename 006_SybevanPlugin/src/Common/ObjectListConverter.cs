/*
 * Packs values into a List<object> and reads the first element of such a list back as a reference
 * type.
 */
namespace SybevanPlugin.Common
{
    using System.Collections.Generic;

    internal class ObjectListConverter
    {
        public static List<object> ToList(params object[] objects)
        {
            var retList = new List<object>();

            foreach (var obj in objects)
            {
                retList.Add(obj);
            }

            return retList;
        }

        public static T GetFirst<T>(List<object> list) where T : class
        {
            if (list == null)
            {
                return null;
            }

            if (list.Count > 0)
            {
                // Returns null, not an exception, when the first element is not a T.
                return list[0] as T;
            }
            else
            {
                return null;
            }
        }
    }
}
