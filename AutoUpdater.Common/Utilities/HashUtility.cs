/*
 * Computes a SHA-256 hash of a stream's remaining bytes, or, when isBase64 is set, of the UTF-8
 * bytes of their Base64 text.
 */
using System.IO;
using System.Security.Cryptography;
using AutoUpdater.Common.Extensions;

namespace AutoUpdater.Common.Utilities
{
    public static class HashUtility
    {
        public static byte[] ComputeHash(Stream inputStream, bool isBase64 = false)
        {
            using (var sha256 = SHA256.Create())
            {
                // The flag must match the one used for the stored hash, because the two modes give
                // different digests.
                if (isBase64)
                {
                    using (var stream = inputStream.ConvertToBase64())
                    {
                        return sha256.ComputeHash(stream);
                    }
                }
                else
                {
                    return sha256.ComputeHash(inputStream);
                }
            }
        }
    }
}
