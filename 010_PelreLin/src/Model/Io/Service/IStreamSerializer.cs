using System.IO;

namespace PelreLin.Model.Io.Service
{
    /// <summary>
    /// Read/Write a data to a Stream.
    /// </summary>
    /// <typeparam name="T">data type which is read or written</typeparam>
    public interface IStreamSerializer<T>
    {
        /// <summary>
        /// Returns a stream holding the serialized data. Deserialize reads the same format back.
        /// </summary>
        Stream Serialize(T data);
        T Deserialize(Stream stream);
    }
}
