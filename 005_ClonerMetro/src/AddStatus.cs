/*
 * Results of adding a printer; values start at 1, so default 0 is unnamed.
 */
namespace ClonerMetro
{
    public enum AddStatus
    {
        NEW_PRINTER = 1,
        ADD_ERROR = 2,
        ADD_OK = 3,
        ALREADY_ADDED = 4,
        ALREADY_ADDED_PORT_DIFFERENCE = 5,
    };
}
