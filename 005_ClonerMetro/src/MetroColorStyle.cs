/*
 * Fourteen color styles numbered 0 to 13, plus a light or dark theme, all values set explicitly.
 */
namespace ClonerMetro
{
    public enum MetroColorStyle
    {
        Black=0,
        White=1,
        Silver=2,
        Blue=3,
        Green=4,
        Lime=5,
        Teal=6,
        Orange=7,
        Brown=8,
        Pink=9,
        Magenta=10,
        Purple=11,
        Red=12,
        Yellow=13,
    }

    public enum MetroThemeStyle
    {
        Light=0,
        Dark=1 
    }
}
