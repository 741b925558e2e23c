namespace TORDETEC.Common.CommandFile
{
    /// <summary>
    /// ASCII characters of the command file
    /// </summary>
    public enum ASCII : byte
    {
        LF = 0x0A,
        CR = 0x0D,
        ESC = 0x1B,
        CharApetail = 0x40
    }
}
