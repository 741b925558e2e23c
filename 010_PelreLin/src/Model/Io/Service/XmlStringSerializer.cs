/*
 * Turns a T into an XML string and back by wrapping XmlStreamSerializer. The stream result is read
 * into a string, and strings are fed to it as UTF-8 bytes.
 */
using System;
using System.IO;
using System.Text;

using PelreLin.Common.Log;

namespace PelreLin.Model.Io.Service
{
    public class XmlStringSerializer<T>
    {
        private XmlStreamSerializer<T> _serializer = new XmlStreamSerializer<T>();

        public String Serialize(T data)
        {
            // Null input is rejected before logging or serializing.
            if (data == null)
            {
                throw new ArgumentException("data");
            }

            Logger.WriteInfo("XmlStringSerializer.Serialize: Start");

            Stream stream         = null;
            StreamReader streamer = null;

            try
            {
                stream = _serializer.Serialize(data);

                // Rewinds so the reader starts at the first byte. A non-seekable stream is read
                // from its current position.
                if (stream.CanSeek)
                {
                    stream.Seek(0, SeekOrigin.Begin);
                }

                streamer = new StreamReader(stream);

                return streamer.ReadToEnd();
            }
            finally
            {
                if (streamer != null)
                {
                    streamer.Dispose();
                }
                else if (stream != null)
                {
                    stream.Dispose();
                }
            }
        }

        public T Deserialize(String data)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }

            Logger.WriteInfo("XmlStringSerializer.Deserialize: Start");

            // The XML string is encoded as UTF-8 for the stream serializer. The result is returned
            // before the memory stream is disposed.
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
            {
                return _serializer.Deserialize(stream);
            }
        }
    }
}
