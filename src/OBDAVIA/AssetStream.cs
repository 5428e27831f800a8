using System.IO;
using System.Text;
using UnityEngine;

namespace OBDAVIA
{
    public class AssetStream
    {
        public AssetStream()
        {
        }

        // Finds where the bytes of fileName lie inside the zip at zipFilePath, as an app package is
        // read in place: offset is the first byte of its data, length what the data takes there.
        public static bool GetZipFileOffsetLength(string zipFilePath, string fileName, out long offset, out long length)
        {
            offset = 0L;
            length = 0L;
            using (BinaryReader reader = new BinaryReader(File.OpenRead(zipFilePath)))
            {
                Stream stream = reader.BaseStream;
                // The end of central directory record (22 bytes and a comment) closes the zip.
                long end = stream.Length - 22;
                for (; end >= 0; end--)
                {
                    stream.Position = end;
                    if (reader.ReadUInt32() == 0x06054b50)
                        break;
                }
                if (end < 0)
                    return false;
                stream.Position = end + 10;
                int entries = reader.ReadUInt16();
                stream.Position = end + 16;
                stream.Position = reader.ReadUInt32();
                for (int i = 0; i < entries; i++)
                {
                    long header = stream.Position;
                    stream.Position = header + 20;
                    long compressedSize = reader.ReadUInt32();
                    stream.Position = header + 28;
                    int nameLength = reader.ReadUInt16();
                    int extraLength = reader.ReadUInt16();
                    int commentLength = reader.ReadUInt16();
                    stream.Position = header + 42;
                    long localHeader = reader.ReadUInt32();
                    if (Encoding.UTF8.GetString(reader.ReadBytes(nameLength)) == fileName)
                    {
                        // The local header's name and extra field lengths may differ from the directory's.
                        stream.Position = localHeader + 26;
                        offset = localHeader + 30 + reader.ReadUInt16() + reader.ReadUInt16();
                        length = compressedSize;
                        return true;
                    }
                    stream.Position = header + 46 + nameLength + extraLength + commentLength;
                }
            }
            return false;
        }
    }
}
