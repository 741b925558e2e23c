/*
 * Label size and weight levels, each numbered 0 to 2.
 */
namespace ClonerMetro
{
    public enum MetroLabelSize
    {
        Small = 0,
        Medium = 1,
        Tall = 2
    }

    public enum MetroLabelWeight
    {
        Light = 0,
        Regular = 1,
        Bold = 2
    }
}
