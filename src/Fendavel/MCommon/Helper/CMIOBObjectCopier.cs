using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace MCommon.Helper
{
    /// <summary>
    /// Creates a deep copy of MIOB.
    /// </summary>
    public static class CMIOBObjectCopier
    {
        /// <summary>
        /// Perform a deep copy of the object.
        /// </summary>
        /// <typeparam name="T">The type of object being copied.</typeparam>
        /// <param name="source">The object instance to copy.</param>
        /// <returns>The copied object.</returns>
        public static T Clone<T>(T source)
        {
            // Don't serialize a null object, simply return the default for that object
            if (ReferenceEquals(source, null))
            {
                // A null source returns default(T) without serializing.
                return default(T);
            }

            // Checks the runtime type, not T. Members that are not serializable can still throw
            // during Serialize.
            if (!source.GetType().IsSerializable)
            {
                throw new System.ArgumentException("The type must be serializable.", "source");
            }

            IFormatter formatter = new BinaryFormatter();
            Stream stream = new MemoryStream();
            using (stream)
            {
                formatter.Serialize(stream, source);
                // The stream must be rewound before deserializing, because Serialize leaves the
                // position at the end.
                stream.Seek(0, SeekOrigin.Begin);
                return (T)formatter.Deserialize(stream);
            }
        }
    }
}
