using System;
using System.IO;
using System.Text;


namespace WCS
{
    // The WindowsColorSystem static class reads information out of
    // ICC colour profile files
    //
    public static class WindowsColorSystem
    {
        // Read the internal name of a colour profile: the text of its
        // ICC description tag ('desc'), the name Windows Color System reports.
        // Returns false, appending nothing, when the file can't be read,
        // is not an ICC profile or has no description tag.
        //
        public static bool GetInternalNameFromColorProfile(string profileFilePath, StringBuilder internalName)
        {
            try
            {
                byte[] data = File.ReadAllBytes(profileFilePath);

                // An ICC profile carries the signature 'acsp' in its header
                if (Encoding.ASCII.GetString(data, 36, 4) != "acsp")
                {
                    return false;
                }

                // The tag table follows the 128 byte header: a count, then
                // 12 byte entries of signature, offset and size
                uint tagCount = ReadUInt32(data, 128);
                for (uint i = 0; i < tagCount; i++)
                {
                    int entry = 132 + (int)i * 12;
                    if (Encoding.ASCII.GetString(data, entry, 4) != "desc")
                    {
                        continue;
                    }

                    int tag = (int)ReadUInt32(data, entry + 4);
                    string tagType = Encoding.ASCII.GetString(data, tag, 4);
                    string text;
                    if (tagType == "desc")
                    {
                        // ICC v2 textDescriptionType: ASCII count, then the text up to its NUL
                        text = Encoding.ASCII.GetString(data, tag + 12, (int)ReadUInt32(data, tag + 8));
                        int nul = text.IndexOf('\0');
                        if (nul >= 0)
                        {
                            text = text.Substring(0, nul);
                        }
                    }
                    else if (tagType == "mluc")
                    {
                        // ICC v4 multiLocalizedUnicodeType: the first record's text in UTF-16BE
                        int length = (int)ReadUInt32(data, tag + 20);
                        int offset = (int)ReadUInt32(data, tag + 24);
                        text = Encoding.BigEndianUnicode.GetString(data, tag + offset, length);
                    }
                    else
                    {
                        return false;
                    }

                    internalName.Append(text);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }

            return false;
        }

        // Read a big-endian unsigned 32 bit number
        //
        private static uint ReadUInt32(byte[] data, int index)
        {
            return (uint)(data[index] << 24 | data[index + 1] << 16 | data[index + 2] << 8 | data[index + 3]);
        }
    }
}
