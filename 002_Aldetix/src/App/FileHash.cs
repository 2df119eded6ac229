/*
 * Hashes a file's contents with MD5 and compares the result with stored text.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace App
{
    /// <summary>MD5 hashes of the map files, kept as text in InternalSettings.</summary>
    internal static class FileHash
    {
        internal static byte[] Compute(string path)
        {
            using (MD5 md5 = MD5.Create())
            using (FileStream stream = File.OpenRead(path))
            {
                return md5.ComputeHash(stream);
            }
        }

        /// <summary>
        /// Gives 32 uppercase hex digits; Matches compares case-sensitively, so the stored text
        /// must use the same form.
        /// </summary>
        internal static string ToText(byte[] hash) => BitConverter.ToString(hash).Replace("-", "");

        internal static bool Matches(byte[] hash, string text) => ToText(hash) == text;
    }
}
