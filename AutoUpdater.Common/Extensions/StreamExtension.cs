/*
 * Re-encodes a stream's remaining bytes as Base64 text. It returns a new in-memory stream holding
 * that text's UTF-8 bytes, positioned at its start.
 */
using System;
using System.IO;
using System.Text;

namespace AutoUpdater.Common.Extensions
{
    public static class StreamExtension
    {
        public static Stream ConvertToBase64(this Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                var base64 = Convert.ToBase64String(ms.ToArray());
                return new MemoryStream(Encoding.UTF8.GetBytes(base64));
            }
        }
    }
}
