/*
 * Writes a byte array to a file with the given name.
 */
namespace TORDETEC.Common.FileCreator
{
    public interface IFileCreator
    {
        void CreateFile(byte[] byteArray, string fileName);
    }
}
