/*
 * Size and weight levels for Metro links and tab controls, each numbered 0 to 2, smallest or
 * lightest first.
 */
namespace ClonerMetro
{
    public enum MetroLinkSize
    {
        Small = 0,
        Medium = 1,
        Tall = 2,
    }

    public enum MetroLinkWeight
    {
        Light = 0,
        Regular = 1,
        Bold = 2
    }

    public enum MetroTabControlSize
    {
        Small = 0,
        Medium = 1,
        Tall = 2
    }

    public enum MetroTabControlWeight
    {
        Light = 0,
        Regular = 1,
        Bold = 2
    }
}
