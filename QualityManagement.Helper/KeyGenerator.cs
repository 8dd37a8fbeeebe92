using System.Security.Cryptography;

namespace QualityManagement.Helper
{
    public static class KeyGenerator
    {
        /// <summary>A new AES key (Item1) and IV (Item2), with which the storage services encrypt a file.</summary>
        public static Tuple<byte[], byte[]> GenerateKeyAndIV()
        {
            using var aes = Aes.Create();
            return Tuple.Create(aes.Key, aes.IV);
        }
    }
}
