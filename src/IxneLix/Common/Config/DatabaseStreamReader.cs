/*
 * Reads fixed-size integers from a stream through one shared 4-byte buffer, converting with
 * BitConverter in the machine's byte order, and sends text keys starting with '#' to a translation
 * delegate the game installs.
 */
using DWORD = System.UInt32;
using WORD = System.UInt16;
using System;
using System.IO;

namespace IxneLix.Common.Config
{
    /// <summary>
    /// Reader tools for database, only in this .Net library!
    /// </summary>
    static class DatabaseStreamReader
    {
        /// <summary>
        /// Shared by all readers; ReadUShort fills and converts only the first two bytes.
        /// </summary>
        private static byte[] reader_buffer = new byte[4];

        private static void FillBuffer(Stream stream, int count)
        {
            int offset = 0;
            while (offset < count)
            {
                int n = stream.Read(reader_buffer, offset, count - offset);
                if (n <= 0)
                    throw new EndOfStreamException();
                offset += n;
            }
        }

        public static WORD ReadUShort(Stream stream)
        {
            FillBuffer(stream, 2);
            return BitConverter.ToUInt16(reader_buffer, 0);
        }

        public static int ReadInt(Stream stream)
        {
            FillBuffer(stream, 4);
            return BitConverter.ToInt32(reader_buffer, 0);
        }

        public static DWORD ReadUInt(Stream stream)
        {
            FillBuffer(stream, 4);
            return BitConverter.ToUInt32(reader_buffer, 0);
        }
    }


    /// <summary>
    /// Make more language support for multi-language supported database.
    /// Call 'SetGetString' to load tables dynamiclly
    /// </summary>
    public static class MultiLanguageSupport
    {
        public delegate string GetStringDelegate(string key, out bool cache);

        private static bool sLockDelegate = false;
        public static GetStringDelegate sGetString = null;

        /// <summary>
        /// Returns false and changes nothing once an earlier call locked it with noLongerChanged
        /// true; otherwise installs func, which may be null.
        /// </summary>
        public static bool SetGetString(GetStringDelegate func, bool noLongerChanged)
        {
            if (sLockDelegate)
                return false;

            sGetString = func;
            sLockDelegate = noLongerChanged;

            return true;
        }

        static internal string GetString(string key, out bool cache)
        {
            // Only keys beginning with '#' are translated: "title" comes back unchanged with cache
            // false, while "#title" goes to the delegate, which sets cache itself.
            if (string.IsNullOrEmpty(key) || key[0] != '#')
            {
                cache = false;
                return key;
            }
            if (sGetString != null)
                return sGetString(key, out cache);
            else
            {
                cache = false;
                return key;
            }
        }
    }
}
