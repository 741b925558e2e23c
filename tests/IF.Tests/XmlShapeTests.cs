/*
 * Round-trips the IF message classes through XmlSerializer. Each test builds an object, serializes
 * it with Write, and checks element and attribute names with LINQ to XML. It then deserializes the
 * same text with Read and checks that the values come back. Write and Read build a new serializer
 * for the given type on each call.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using IF;
using Xunit;

namespace IF.Tests
{
    public class XmlShapeTests
    {
        private static string Write<T>(T value)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, value);
            return writer.ToString();
        }

        private static T Read<T>(string xml)
        {
            return (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));
        }

        [Fact]
        public void SwInfo_WritesRepeatedFileUrlUnderSwInfo_AndReadsBack()
        {
            var info = new SwInfo();
            info.Body.sw_info.swid = "SW1";
            // Two URLs are used to show the list is written as repeated file_url elements directly
            // under sw_info, with type in the urlType attribute.
            info.Body.sw_info.url.Add(new SwInfo.file_url { value = "http://a/1.exe", type = "update_module" });
            info.Body.sw_info.url.Add(new SwInfo.file_url { value = "http://a/2.exe", type = "other" });
            info.Body.sw_info.release_des.Add(new release_description { value = "Fixes", lang = "en" });

            string xml = Write(info);
            XElement swInfo = XDocument.Parse(xml).Root.Element("body").Element("sw_info");
            var urls = swInfo.Elements("file_url").ToList();
            Assert.Equal(2, urls.Count);
            Assert.Equal("update_module", (string)urls[0].Attribute("urlType"));
            Assert.Equal("http://a/1.exe", urls[0].Value);
            Assert.Equal("en", (string)swInfo.Element("release_description").Attribute("langID"));
            // An unset current_version is left out, while its version parent is still written.
            Assert.Null(swInfo.Element("version").Element("current_version"));

            SwInfo back = Read<SwInfo>(xml);
            Assert.Equal("SW1", back.Body.sw_info.swid);
            Assert.Equal(new[] { "http://a/1.exe", "http://a/2.exe" }, back.Body.sw_info.url.Select(u => u.value));
            Assert.Equal("other", back.Body.sw_info.url[1].type);
            Assert.Equal("Fixes", back.Body.sw_info.release_des[0].value);
        }

        [Fact]
        public void SwList_NestsSwUnderSwList_WithLangIdNames()
        {
            var list = new SwList();
            var sw = new SwList.sw { swid = "SW1" };
            // The name field is written as the langID attribute, and value is written as the
            // element text.
            sw.swname.Add(new SwList.sw_name { name = "1033", value = "Tool" });
            sw.update.package_name.Add(new SwList.package_name { name = "1033", value = "Package" });
            list.Body.listSw.Add(sw);

            string xml = Write(list);
            XElement root = XDocument.Parse(xml).Root;
            // The header description is written from a default; the test never sets it.
            Assert.Equal("This list is for DPM", root.Element("header").Element("description").Value);
            XElement swElement = root.Element("body").Element("sw_list").Element("sw");
            Assert.Equal("1033", (string)swElement.Element("sw_name").Attribute("langID"));
            Assert.Equal("Tool", swElement.Element("sw_name").Value);

            SwList back = Read<SwList>(xml);
            Assert.Equal("SW1", back.Body.listSw.Single().swid);
            Assert.Equal("Tool", back.Body.listSw[0].swname[0].value);
            Assert.Equal("Package", back.Body.listSw[0].update.package_name[0].value);
        }

        [Fact]
        public void SwLaunch_WritesHeaderDefaults_AndFileValuesReplaceThem()
        {
            var launch = new SwLaunch();
            launch.Body.swid = "SW1";
            launch.Body.device_info.model_name = "M1";

            string xml = Write(launch);
            XElement header = XDocument.Parse(xml).Root.Element("header");
            Assert.Equal("1.0", header.Element("format_version").Value);
            Assert.Equal("This list is for launching software", header.Element("description").Value);
            // An unset address is written as an empty element, not omitted.
            Assert.Equal("", XDocument.Parse(xml).Root.Element("body").Element("device_info").Element("address").Value);

            // Editing format_version in the text shows that the file's value replaces the
            // constructor default on read.
            SwLaunch back = Read<SwLaunch>(xml.Replace("<format_version>1.0</format_version>", "<format_version>2.0</format_version>"));
            Assert.Equal("2.0", back.Header.format_version);
            Assert.Equal("M1", back.Body.device_info.model_name);
        }
    }
}
