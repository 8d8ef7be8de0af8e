/*
 * Converts integer lists and integer-to-string maps to and from Base64 text through in-memory
 * binary streams. Saving writes a count followed by each entry with BinaryWriter, then encodes the
 * stream's bytes into a string array. Loading joins the array, decodes it and reads the entries
 * back in the same order. The array holds chunks of at most SaveToStringLimit characters, so every
 * element must be kept, in order, for decoding to succeed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace TELRETIA.Common
{
    public class TELRETIASerialization
    {
        /// <summary>
        /// One below Int32.MaxValue; encoded text longer than this is split into several strings.
        /// </summary>
        public const int SaveToStringLimit = Int32.MaxValue - 1;

        public static BinaryReader CreateBinaryReader(ref string[] FromString)
        {
            int idx = 0;
            List<char> lBytes = new List<char>();
            // All elements are joined before decoding, because a chunk boundary need not fall on a
            // four-character Base64 group.
            for (idx = 0; idx < FromString.Length; idx++)
            {
                lBytes.AddRange(FromString[idx]);
            }
            MemoryStream Byte = null;
            // Invalid Base64 gives null rather than an exception.
            try { Byte = new MemoryStream(Convert.FromBase64CharArray(lBytes.ToArray(), 0, lBytes.Count)); }
            catch { return null; }
            if (Byte == null) { return null; }
            BinaryReader Data;
            Data = new BinaryReader(Byte);
            Data.BaseStream.Seek(0, SeekOrigin.Begin);
            return Data;
        }

        public static BinaryWriter CreateBinaryWriter()
        {
            MemoryStream Byte = new MemoryStream();
            BinaryWriter Data = new BinaryWriter(Byte);
            return Data;
        }

        public static bool SaveToString(ref string[] ToString, ref Dictionary<int, string> ListData)
        {
            BinaryWriter Data = CreateBinaryWriter();
            if (ListData != null)
            {
                // A null map is written as count 0, so it loads back as an empty map.
                Data.Write(ListData.Count);
                foreach (int Key in ListData.Keys)
                {
                    Data.Write(Key);
                    Data.Write(ListData[Key]);
                }
            }
            else
            {
                Data.Write(0);
            }
            bool Result = SaveToString(ref ToString, Data);
            // Closing the writer also closes its MemoryStream, and the bytes were already copied
            // out by ToArray.
            Data.Close();
            return Result;
        }

        public static bool LoadFromString(ref string[] FromString, ref Dictionary<int, string> ListData)
        {
            if (ListData == null) { ListData = new Dictionary<int, string>(); }
            BinaryReader Data = CreateBinaryReader(ref FromString);
            // Undecodable text reports failure and leaves the map as it is.
            if (Data == null) { return false; }
            int Count = Data.ReadInt32();
            for (int idx = 0; idx < Count; idx++)
            {
                // Entries are added to whatever the map already holds, and a key that is already
                // present makes Add throw.
                ListData.Add(Data.ReadInt32(), Data.ReadString());
            }
            Data.Close();
            return true;
        }

        public static bool SaveToString(ref string[] ToString, ref List<int> ListData)
        {
            BinaryWriter Data = CreateBinaryWriter();
            if (ListData != null)
            {
                Data.Write(ListData.Count);
                for (int idx = 0; idx < ListData.Count; idx++)
                {
                    Data.Write(ListData[idx]);
                }
            }
            else
            {
                Data.Write(0);
            }
            bool Result = SaveToString(ref ToString, Data);
            Data.Close();
            return Result;
        }

        public static bool LoadFromString(ref string[] FromString, ref List<int> ListData)
        {
            // A list passed in is appended to, not cleared.
            if (ListData == null) { ListData = new List<int>(); }
            BinaryReader Data = CreateBinaryReader(ref FromString);
            if (Data == null) { return false; }
            int Count = Data.ReadInt32();
            for (int idx = 0; idx < Count; idx++)
            {
                ListData.Add(Data.ReadInt32());
            }
            Data.Close();
            return true;
        }

        public static bool SaveToString(ref string[] ToString, BinaryWriter Data)
        {
            bool Result = true;
            // Only a writer backed by a MemoryStream can be encoded; any other writer gives false
            // and leaves ToString unchanged.
            MemoryStream lData = Data.BaseStream as MemoryStream;
            if (lData == null) { return false; }
            List<string> FromString = new List<string>();
            if (Result)
            {
                byte[] Byte = lData.ToArray();
                // Base64 needs 4 characters per 3 bytes, rounded up to a multiple of 4: for
                // example, 10 bytes gives 13.33, truncated to 13 and padded to 16, which matches
                // the 16 characters Convert writes.
                long Size = (long)(1.3333333333333333 * Byte.Length);
                if (Size % 4 != 0) { Size = Size + (4 - (Size % 4)); }  //Align to 4
                char[] lBytes = null;
                try
                {
                    lBytes = new char[Size];
                    // A buffer of the wrong size, or one too large to allocate, throws and is
                    // reported as false.
                    Convert.ToBase64CharArray(Byte, 0, Byte.Length, lBytes, 0);
                }
                catch
                {
                    return false;
                }
                if (lBytes == null) { return false; }
                if (lBytes.Length > SaveToStringLimit)
                {
                    int idx = 0;
                    // Full chunks are taken while more than one chunk's worth remains, and the
                    // remainder, which may be a whole chunk, goes last.
                    while (idx + SaveToStringLimit < lBytes.Length)
                    {
                        FromString.Add(new string(lBytes, idx, SaveToStringLimit));
                        idx = idx + SaveToStringLimit;
                    }
                    if (idx < lBytes.Length)
                    {
                        FromString.Add(new string(lBytes, idx, lBytes.Length - idx));
                    }
                }
                else
                {
                    FromString.Add(new string(lBytes));
                }
            }
            ToString = FromString.ToArray();
            return Result;
        }

        /// <summary>
        /// Unlike CreateBinaryReader, this hands the reader back through Data without seeking, and
        /// Data is replaced only when decoding succeeds.
        /// </summary>
        public static bool LoadFromString(ref string[] FromString, ref BinaryReader Data)
        {
            bool Result = true;
            int idx = 0;
            List<char> lBytes = new List<char>();
            for (idx = 0; idx < FromString.Length; idx++)
            {
                lBytes.AddRange(FromString[idx]);
            }
            MemoryStream lData = null;
            try { lData = new MemoryStream(Convert.FromBase64CharArray(lBytes.ToArray(), 0, lBytes.Count)); }
            catch { return false; }
            if (lData == null) { return false; }
            Data = new BinaryReader(lData);
            return Result;
        }
    }
}
