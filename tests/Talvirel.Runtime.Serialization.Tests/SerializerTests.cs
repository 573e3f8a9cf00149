/*
 * xUnit tests of the serializers built by SerializerFactory: a theory runs one stream round trip
 * for each formatter and compression pair listed in Factories. Separate facts cover AES-encrypted
 * files, missing files, the order of ISerializerCallback calls, how errors are reported, and an
 * XML round trip with a generic root type. Sample records each callback call in a field that none
 * of the formatters writes, so every instance shows only the calls made on itself. Write and
 * TempFile are shared helpers used by several tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Talvirel.Runtime.Serialization;
using Talvirel.Runtime.Serialization.ComponentModel;
using Talvirel.Runtime.Serialization.Formatter;
using Xunit;

namespace Talvirel.Runtime.Serialization.Tests
{
    [Serializable]
    public class Item
    {
        public string Label;
        public int Count;
    }

    [Serializable]
    public class Sample : ISerializerCallback
    {
        public string Name;
        public Item[] Items;

        /// <summary>
        /// NonSerialized keeps this field out of binary and SOAP output and XmlIgnore keeps it out
        /// of XML, so a read instance starts with Calls null and gains only the Deserialized entry.
        /// </summary>
        [NonSerialized, XmlIgnore]
        public string Calls;

        public void Serializing() { Calls += "Serializing;"; }
        public void Serialized() { Calls += "Serialized;"; }
        public void Deserialized() { Calls += "Deserialized;"; }

        public static Sample Create()
        {
            return new Sample
            {
                Name = "plain-text-name",
                Items = new[] { new Item { Label = "a", Count = 1 }, new Item { Label = "b", Count = 2 }, new Item { Label = "c", Count = 3 } }
            };
        }
    }

    public class SerializerTests
    {
        /// <summary>
        /// Each row pairs the text the serializer's ToString is expected to return with the factory
        /// method that builds it, for nine formatter and compression combinations.
        /// </summary>
        public static IEnumerable<object[]> Factories()
        {
            yield return new object[] { "XmlFormatter, None", new Func<ISerializer<Sample>>(SerializerFactory.CreateXmlSerializer<Sample>) };
            yield return new object[] { "XmlFormatter, Deflate", new Func<ISerializer<Sample>>(SerializerFactory.CreateXmlSerializerDeflate<Sample>) };
            yield return new object[] { "XmlFormatter, GZip", new Func<ISerializer<Sample>>(SerializerFactory.CreateXmlSerializerGZip<Sample>) };
            yield return new object[] { "BinaryFormatter, None", new Func<ISerializer<Sample>>(SerializerFactory.CreateBinarySerializer<Sample>) };
            yield return new object[] { "BinaryFormatter, Deflate", new Func<ISerializer<Sample>>(SerializerFactory.CreateBinarySerializerDeflate<Sample>) };
            yield return new object[] { "BinaryFormatter, GZip", new Func<ISerializer<Sample>>(SerializerFactory.CreateBinarySerializerGZip<Sample>) };
            yield return new object[] { "SoapFormatter, None", new Func<ISerializer<Sample>>(SerializerFactory.CreateSoapSerializer<Sample>) };
            yield return new object[] { "SoapFormatter, Deflate", new Func<ISerializer<Sample>>(SerializerFactory.CreateSoapSerializerDeflate<Sample>) };
            yield return new object[] { "SoapFormatter, GZip", new Func<ISerializer<Sample>>(SerializerFactory.CreateSoapSerializerGZip<Sample>) };
        }

        /// <summary>
        /// Returns the whole serialized output, because ToArray copies the buffer regardless of the
        /// stream's position after writing.
        /// </summary>
        private static byte[] Write<T>(ISerializer<T> serializer, T instance) where T : new()
        {
            var stream = new MemoryStream();
            serializer.Serialize(stream, instance);
            return stream.ToArray();
        }

        private static string TempFile()
        {
            // A GUID in N format gives a 32 hex digit name, so separate tests are unlikely to
            // share a file.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        }

        [Theory]
        [MemberData(nameof(Factories))]
        public void EveryFactoryMethodRoundTripsThroughAStream(string expected, Func<ISerializer<Sample>> factory)
        {
            var serializer = factory();
            var bytes = Write(serializer, Sample.Create());
            var read = serializer.Deserialize(new MemoryStream(bytes));

            Assert.Equal(expected, serializer.ToString());
            // Only uncompressed output is expected to contain the name as readable UTF-8 text. For
            // example, "BinaryFormatter, GZip" does not end with None, so the substring must be
            // absent.
            Assert.Equal(expected.EndsWith("None"), Encoding.UTF8.GetString(bytes).Contains("plain-text-name"));
            Assert.Equal("plain-text-name", read.Name);
            Assert.Equal(new[] { "a1", "b2", "c3" }, Array.ConvertAll(read.Items, i => i.Label + i.Count));
        }

        [Fact]
        public void EncryptedFileRoundTripsAndNeedsTheSameKey()
        {
            var serializer = SerializerFactory.CreateXmlSerializer<Sample>();
            var fileName = TempFile();
            try
            {
                using (var aes = Aes.Create())
                using (var otherKey = Aes.Create())
                {
                    serializer.Serialize(fileName, Sample.Create(), aes);

                    // After writing with the key, the file must not hold the name in readable
                    // form.
                    Assert.DoesNotContain("plain-text-name", Encoding.UTF8.GetString(File.ReadAllBytes(fileName)));
                    Assert.Equal("c", serializer.Deserialize(fileName, true, aes).Items[2].Label);
                    // A second Aes object gets its own random key, so decrypting with it fails,
                    // and the test expects that failure as SerializerException.
                    Assert.Throws<SerializerException>(() => serializer.Deserialize(fileName, true, otherKey));
                }
            }
            finally
            {
                File.Delete(fileName);
            }
        }

        [Fact]
        public void MissingFileYieldsANewInstanceOrThrows()
        {
            var serializer = SerializerFactory.CreateBinarySerializer<Sample>();
            var fileName = TempFile();

            // With false, a missing file yields a new instance instead of an error; with true, the
            // same call throws FileNotFoundException.
            Assert.NotNull(serializer.Deserialize(fileName, false));
            Assert.Throws<FileNotFoundException>(() => serializer.Deserialize(fileName, true));
        }

        [Fact]
        public void CallbacksAreCalledOnTheWrittenAndTheReadInstance()
        {
            var serializer = SerializerFactory.CreateBinarySerializerGZip<Sample>();
            var written = Sample.Create();

            var read = serializer.Deserialize(new MemoryStream(Write(serializer, written)));

            // Serializing must run before Serialized on the written instance, while the read
            // instance sees only Deserialized because Calls is never carried across.
            Assert.Equal("Serializing;Serialized;", written.Calls);
            Assert.Equal("Deserialized;", read.Calls);
        }

        [Fact]
        public void ErrorsComeBackAsSerializerExceptionOrArgumentNullException()
        {
            var serializer = SerializerFactory.CreateBinarySerializer<Sample>();

            // Bytes that are not a serialized object must surface as SerializerException, with the
            // underlying error kept as InnerException.
            var ex = Assert.Throws<SerializerException>(() => serializer.Deserialize(new MemoryStream(Encoding.UTF8.GetBytes("no serialized object"))));
            Assert.NotNull(ex.InnerException);
            // Null arguments are expected as plain ArgumentNullException rather than wrapped in
            // SerializerException.
            Assert.Throws<ArgumentNullException>(() => serializer.Serialize(new MemoryStream(), null));
            Assert.Throws<ArgumentNullException>(() => serializer.Serialize((Stream)null, Sample.Create()));
            Assert.Throws<ArgumentNullException>(() => serializer.Deserialize((Stream)null));
        }

        [Fact]
        public void XmlRoundTripsAGenericRootType()
        {
            // The formatter comes from the type argument and the compression from the constructor,
            // bypassing SerializerFactory; List<Item> checks that XML handles a generic root type.
            var serializer = new Serializer<List<Item>, XmlFormatter>(CompressionAlgorithm.GZip);
            var items = new List<Item>(Sample.Create().Items);

            var read = serializer.Deserialize(new MemoryStream(Write(serializer, items)));

            Assert.Equal(new[] { "a", "b", "c" }, read.ConvertAll(i => i.Label));
        }
    }
}
