/*
 * Writes an order to a temporary file through a GZip binary serializer encrypted with a fresh AES
 * key, reads it back with that same key, prints it and then deletes the file.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Talvirel.Runtime.Serialization;

namespace Talvirel.Runtime.Serialization.Example
{
    [Serializable]
    public class Order
    {
        public string Customer;
        public string[] Lines;
    }

    public static class Program
    {
        public static void Main()
        {
            var serializer = SerializerFactory.CreateBinarySerializerGZip<Order>();
            var fileName = Path.Combine(Path.GetTempPath(), "talvirel-example.bin");

            using (var aes = Aes.Create())
            {
                serializer.Serialize(fileName, new Order { Customer = "Ada", Lines = new[] { "2 x tea", "1 x scone", "3 x jam" } }, aes);
                // Reading with the same Aes object supplies the key and IV the file was written
                // with; passing true selects the second Deserialize mode.
                var order = serializer.Deserialize(fileName, true, aes);
                Console.WriteLine("{0} ({1}): {2}", order.Customer, serializer, string.Join(", ", order.Lines));
            }

            File.Delete(fileName);
        }
    }
}
