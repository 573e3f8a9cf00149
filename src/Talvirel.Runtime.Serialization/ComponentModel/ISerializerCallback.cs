/*
 * Hooks that Serializer invokes around writing an instance and after reading one.
 */
namespace Talvirel.Runtime.Serialization.ComponentModel
{
    public interface ISerializerCallback
    {
        void Serializing();
        void Serialized();
        void Deserialized();
    }
}
