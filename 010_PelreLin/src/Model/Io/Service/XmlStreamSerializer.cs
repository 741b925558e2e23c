/*
 * Converts objects to and from XML with XmlSerializer, under the same stream contract as the JSON
 * serializer. Serialize returns a caller-owned memory stream positioned at its end, and
 * Deserialize reads from the start when the stream can seek.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using PelreLin.Common.Log;

namespace PelreLin.Model.Io.Service
{
    public class XmlStreamSerializer<T> : IStreamSerializer<T>
    {
        public Stream Serialize(T data)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }
            Logger.WriteInfo("XmlStreamSerializer.Serialize: Start");

            var stream = new MemoryStream();
            try
            {
                var serializer = new XmlSerializer(typeof(T));
                // Mapping the empty prefix to the empty namespace stops XmlSerializer from writing
                // its default xsi and xsd namespace declarations on the root element.
                var namespaces = new XmlSerializerNamespaces();
                namespaces.Add(string.Empty, string.Empty);
                serializer.Serialize(stream, data, namespaces);
                return stream;
            }
            catch (Exception e)
            {
                // On failure the half-written stream is disposed here, because the caller never
                // receives it.
                if (stream != null)
                {
                    stream.Dispose();
                }
                throw e;
            }
        }

        public T Deserialize(Stream data)
        {
            if (data == null)
            {
                throw new ArgumentException("data");
            }
            Logger.WriteInfo("XmlSerializer.Deserialize: Start");

            // XmlSerializer needs T to be public with a public parameterless constructor, and it
            // handles public fields and properties only.
            var serializer = new XmlSerializer(typeof(T));
            if (data.CanSeek)
            {
                data.Seek(0, SeekOrigin.Begin);
            }
            else
            {
                Logger.WriteWarning("XmlStreamSerializer.Deserialize: Cannot seek data");
            }
            return (T)serializer.Deserialize(data);
        }
    }
}
