/*
 * Converts an object to a byte array and back with BinaryFormatter, each call using its own memory
 * stream; the object's type must be marked serializable, as LoginRecord is, or serialization
 * throws.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Solredex.CC.DigitalHelper
{
    /// <summary>
    /// 二进制序列化帮助类
    /// </summary>
    public static class P2PHelper
    {
        /// <summary>
        /// 将对象序列化为二进制数据
        /// </summary>
        /// <param name="obj">对象</param>
        public static byte[] GetBinaryFormatData(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, obj);
                // ToArray copies only the bytes written, not the stream's whole internal buffer.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// 将二进制数据反序列化为对象
        /// </summary>
        /// <param name="data">二进制数据</param>
        public static object RetrieveObject(byte[] data)
        {
            using (MemoryStream stream = new MemoryStream(data))
            {
                return new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
