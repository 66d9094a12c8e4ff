using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace FT.GenericBL
{
    public class jZlib
    {
        // The request protocol's "param": Base64 of zlib-compressed UTF-8 text.
        public static string UnCompressDataJZLib(string strData)
        {
            byte[] bytData = Convert.FromBase64String(strData);
            // DeflateStream reads raw deflate: the 2-byte zlib header is skipped.
            using (MemoryStream objStream = new MemoryStream(bytData, 2, bytData.Length - 2))
            using (DeflateStream objDeflate = new DeflateStream(objStream, CompressionMode.Decompress))
            using (StreamReader objReader = new StreamReader(objDeflate, Encoding.UTF8))
            {
                return objReader.ReadToEnd();
            }
        }
    }
}
