/*
 * Converts objects to and from JSON with DataContractJsonSerializer, so the data contract rules of
 * T decide which members are written and read.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using PelreLin.Common.Log;

namespace PelreLin.Model.Io.Service
{
    public class JsonStreamSerializer<T> : IStreamSerializer<T>
    {
        public Stream Serialize(T data)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }
            Logger.WriteInfo("JsonSerializer.Serialize: Start");

            // The caller owns the returned stream. It is left positioned after the written data,
            // so callers rewind it before reading.
            var stream = new MemoryStream();
            var serializer = new DataContractJsonSerializer(typeof(T));
            serializer.WriteObject(stream, data);
            return stream;
        }

        public T Deserialize(Stream data)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }
            Logger.WriteInfo("JsonSerializer.Deserialize: Start");

            var serializer = new DataContractJsonSerializer(typeof(T));
            // Rewinding lets a caller pass a stream it has just written or partly read.
            if (data.CanSeek)
            {
                data.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                Logger.WriteWarning("JsonSerializer.Deserialize: Cannot seek data");
            }
            return (T)serializer.ReadObject(data);
        }
    }
}
