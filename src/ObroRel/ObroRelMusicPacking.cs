/*
 * Bundles several files into one pack file and extracts them again, either to disk or into memory.
 * A pack starts with three BinaryFormatter records: the file count, the bare file names and the
 * file sizes. These are followed by each file's bytes in the same order, with every byte rotated
 * left by one bit. Unpacking reads the header through PackedHeaderBinder, then reads each entry by
 * its recorded size and rotates the bits back; ShiftBitLeft and ShiftBitRight are exact inverses,
 * so contents round-trip byte for byte.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ObroRel
{
    class ObroRelMusicPacking
    {
        public ObroRelMusicPacking()
        {

        }

        /// <summary>
        /// Returns false for an empty list. Names are stored without their directories, cut at the
        /// last backslash, so "C:\a\song.ogg" is stored as "song.ogg". Sizes come from FileInfo and
        /// are cast to int, so each file must stay under 2 GB.
        /// </summary>
        public bool PackingFile(string writePath, string[] fileNames)
        {
            int packedFileNum;
            List<string> listFileNames = new List<string>();
            List<int> listFileSizes = new List<int>();

            if (fileNames.Length == 0)
            {
                return false;
            }

            packedFileNum = fileNames.Length;

            for (int i = 0; i < fileNames.Length; i++)
            {
                string[] tmp = fileNames[i].Split('\\');

                if (tmp.Length > 0)
                {
                    listFileNames.Add(tmp[tmp.Length - 1]);
                    FileInfo fileInfo = new FileInfo(fileNames[i]);
                    listFileSizes.Add((int)fileInfo.Length);
                }
                else
                {
                    return false;
                }
            }

            Stream writeStream = new FileStream(writePath, FileMode.Create);
            BinaryFormatter writeBinaryFormat = new BinaryFormatter();

            // The header order of count, names and sizes must match the reads in both
            // UnpackingFile overloads.
            writeBinaryFormat.Serialize(writeStream, packedFileNum);
            writeBinaryFormat.Serialize(writeStream, listFileNames);
            writeBinaryFormat.Serialize(writeStream, listFileSizes);

            for (int i = 0; i < fileNames.Length; i++)
            {
                // Each input path must contain a dot, or packing stops with false.
                string[] splitTmp = fileNames[i].Split('.');

                if (splitTmp.Length > 1)
                {
                    Stream readStream = new FileStream(fileNames[i], FileMode.Open);
                    int writeSize = (int)readStream.Length;
                    byte[] readBytes = new byte[writeSize];

                    int readSize = readStream.Read(readBytes, 0, writeSize);

                    // A short read ends packing with false, since the header already promises the
                    // full size for this entry.
                    if (readSize == writeSize)
                    {

                        // Rotation example: 0x81 (1000 0001) becomes 0x03 (0000 0011), and
                        // ShiftBitRight turns 0x03 back into 0x81.
                        byte[] encryptBytes = ShiftBitLeft(readBytes);
                        writeStream.Write(encryptBytes, 0, readSize);

                    }
                    else
                    {
                        readStream.Close();
                        writeStream.Close();

                        return false;
                    }
                    readStream.Close();
                }
                else
                {
                    writeStream.Close();
                    return false;
                }
            }

            writeStream.Flush();
            writeStream.Close();

            return true;
        }

        /// <summary>
        /// Writes the entries next to the pack file. The output folder is everything up to and
        /// including the last backslash of packedFileName, so "D:\music\pack.bin" unpacks into
        /// "D:\music\". A name without a backslash gives an empty folder, which IsInsideFolder
        /// resolves against the current directory.
        /// </summary>
        public bool UnpackingFile(string packedFileName)
        {
            int packedFileNum;
            List<string> listFileNames;
            List<int> listFileSizes;

            Stream readStream = new FileStream(packedFileName, FileMode.Open);
            BinaryFormatter readBinaryFormat = new BinaryFormatter();
            // The binder limits deserialization to the three header types, and any other type in
            // the stream throws SerializationException.
            readBinaryFormat.Binder = new PackedHeaderBinder();

            packedFileNum = (int)readBinaryFormat.Deserialize(readStream);
            listFileNames = (List<string>)readBinaryFormat.Deserialize(readStream);
            listFileSizes = (List<int>)readBinaryFormat.Deserialize(readStream);

            string[] path = packedFileName.Split('\\');
            string unpackedPath = string.Empty;

            for (int i = 0; i < path.Length - 1; i++)
            {
                unpackedPath += path[i] + "\\";
            }

            // Entries are driven by the size list and index the name list in parallel, so both
            // lists need the same count.
            for (int i = 0; i < listFileSizes.Count; i++)
            {
                // Same dot rule as packing: a name without a dot stops unpacking with false, and
                // files already written stay in place.
                string[] splitTmp = listFileNames[i].Split('.');

                if (splitTmp.Length > 1)
                {
                    int byteSize = listFileSizes[i];
                    byte[] bytes = new byte[listFileSizes[i]];

                    int readSize = readStream.Read(bytes, 0, byteSize);

                    if (readSize == byteSize)
                    {
                        string writePath = unpackedPath + listFileNames[i];

                        // Stops with false when an entry's name resolves outside the output
                        // folder, for example one starting with "..\"; earlier entries stay
                        // written.
                        if (!IsInsideFolder(unpackedPath, writePath))
                        {
                            readStream.Close();
                            return false;
                        }

                        Stream writeStream = new FileStream(writePath, FileMode.Create);
                        byte[] tmpByte = ShiftBitRight(bytes);

                        writeStream.Write(tmpByte, 0, readSize);
                        writeStream.Flush();
                        writeStream.Close();
                    }
                    else
                    {
                        readStream.Close();
                        return false;
                    }

                }
                else
                {
                    readStream.Close();
                    return false;
                }
            }

            readStream.Close();

            return true;
        }

        /// <summary>
        /// Returns the names, sizes and decoded contents without touching disk, and unlike the file
        /// overload it needs no dot in names. A short read sets the result to false but the loop
        /// goes on, and that entry is left out of listOutBytes. Any exception, including one from
        /// the binder, sets all three lists to null, logs the error and returns false.
        /// </summary>
        public bool UnpackingFile(byte[] packedBytes, out List<string> listFileNames,out List<int> listFileSizes ,out List<byte[]> listOutBytes)
        {
            bool returnBool = true;

            listOutBytes = new List<byte[]>();

            try
            {
                int packedFileNum;
                MemoryStream memoryStream = new MemoryStream();
                BinaryFormatter binaryFormat = new BinaryFormatter();
                binaryFormat.Binder = new PackedHeaderBinder();

                // The bytes are copied into a new stream and rewound, so the reads start at the
                // header.
                memoryStream.Write(packedBytes, 0, packedBytes.Length);
                memoryStream.Seek(0, SeekOrigin.Begin);

                packedFileNum = (int)binaryFormat.Deserialize(memoryStream);
                listFileNames = (List<string>)binaryFormat.Deserialize(memoryStream);
                listFileSizes = (List<int>)binaryFormat.Deserialize(memoryStream);

                for (int i = 0; i < listFileSizes.Count; i++)
                {
                    int byteSize = listFileSizes[i];
                    byte[] bytes = new byte[listFileSizes[i]];

                    int readSize = memoryStream.Read(bytes, 0, byteSize);

                    if (readSize == byteSize)
                    {
                        byte[] tmpByte = ShiftBitRight(bytes);
                        listOutBytes.Add(tmpByte);
                    }
                    else
                    {
                        returnBool = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                listOutBytes = null;
                listFileNames = null;
                listFileSizes = null;

                returnBool = false;

                Debug.LogError("error - unpacking : " + ex.ToString());
            }

            return returnBool;
        }


        /// <summary>
        /// Compares full paths ordinally, so case matters. The separator appended to the folder
        /// keeps a sibling like "music2" from passing as inside "music", and an empty folder stands
        /// for the current directory.
        /// </summary>
        private static bool IsInsideFolder(string folder, string path)
        {
            string folderFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);

            if (!folderFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                folderFull += Path.DirectorySeparatorChar;

            string pathFull = Path.GetFullPath(path);

            return pathFull.StartsWith(folderFull, StringComparison.Ordinal);
        }

        private byte[] ShiftBitLeft(byte[] bytes)
        {
            byte[] returnBytes = new byte[bytes.Length];

            for (int i = 0; i < bytes.Length; i++)
            {
                byte tmpByte = bytes[i];
                // The top bit pushed out by the left shift comes back in as bit 0 through the
                // shift right by 7; the byte cast drops the ninth bit.
                byte returnByte = (byte)((tmpByte << 1) | (tmpByte >> 7));
                returnBytes[i] = returnByte;
            }

            return returnBytes;
        }

        private byte[] ShiftBitRight(byte[] bytes)
        {
            byte[] returnBytes = new byte[bytes.Length];

            for (int i = 0; i < bytes.Length; i++)
            {
                byte tmpByte = bytes[i];
                // Inverse of ShiftBitLeft: bit 0 moves to the top through the shift left by 7.
                byte returnByte = (byte)((tmpByte >> 1) | (tmpByte << 7));
                returnBytes[i] = returnByte;
            }

            return returnBytes;
        }

        // only the header types of a packed file may be read back
        private sealed class PackedHeaderBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the requested type and accepts only int, List&lt;string&gt; and
            /// List&lt;int&gt;. An unresolvable name gives null, which also fails the check and
            /// throws.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName);

                if (type == typeof(int) || type == typeof(List<string>) || type == typeof(List<int>))
                    return type;

                throw new SerializationException("unexpected type in packed file : " + typeName);
            }
        }
    }
}
