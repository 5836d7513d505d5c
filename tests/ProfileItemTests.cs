/*
 * Builds minimal ICC profiles in memory and writes each into the media folder under a Profile's
 * file name. The tests check what ProfileItem.ToString shows: the v2 desc text or the v4 mluc
 * text, with " [Default]" added when isDefault is true, or the file name when no description can
 * be read.
 */
using System;
using System.IO;
using System.Text;
using PribeLio;

namespace PribeLio.Tests
{
    public class ProfileItemTests
    {
        private static readonly string Folder = JSONConfig.GetFenmeNoMediaFolder();

        /// <summary>
        /// ICC numbers are big-endian. BitConverter gives host order, so reversing yields
        /// big-endian on a little-endian host.
        /// </summary>
        private static byte[] BigEndian(int value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return bytes;
        }

        // An ICC profile: a header signed 'acsp', a tag table of one 'desc' entry at 144, then the tag
        private static byte[] IccProfile(byte[] descTag)
        {
            // Layout: 128 zeroed header bytes, a tag count at 128, and the desc entry (signature,
            // offset, size) at 132. The tag data starts at 144 = 128 + 4 + 12, matching the offset
            // written.
            var icc = new MemoryStream();
            icc.Write(new byte[128]);
            icc.Write(BigEndian(1));
            icc.Write(Encoding.ASCII.GetBytes("desc"));
            icc.Write(BigEndian(144));
            icc.Write(BigEndian(descTag.Length));
            icc.Write(descTag);
            byte[] bytes = icc.ToArray();
            // The file signature belongs at byte 36 of the header, so it is patched into the
            // finished array.
            Encoding.ASCII.GetBytes("acsp").CopyTo(bytes, 36);
            return bytes;
        }

        private static string ShowItem(string fileName, byte[] content, bool isDefault)
        {
            if (content != null)
            {
                File.WriteAllBytes(Folder + fileName, content);
            }
            try
            {
                return new ProfileItem(new Profile { profile = fileName }, isDefault).ToString();
            }
            finally
            {
                File.Delete(Folder + fileName);
            }
        }

        [Fact]
        public void ItemShowsTheProfileDescription()
        {
            // ICC v2 textDescriptionType: 'desc', reserved, ASCII count with its NUL, the text
            var tag = new MemoryStream();
            tag.Write(Encoding.ASCII.GetBytes("desc\0\0\0\0"));
            // 17 is the 16 characters of the text plus its terminating NUL.
            tag.Write(BigEndian(17));
            tag.Write(Encoding.ASCII.GetBytes("Kiaro Portrait A\0\0\0\0\0"));
            Assert.Equal("Kiaro Portrait A [Default]", ShowItem("PribeLio test v2.icm", IccProfile(tag.ToArray()), true));
        }

        [Fact]
        public void ItemShowsAVersion4Description()
        {
            // ICC v4 multiLocalizedUnicodeType: 'mluc', reserved, one record of 12 bytes, its length and offset, UTF-16BE text
            byte[] text = Encoding.BigEndianUnicode.GetBytes("Paysage é");
            var tag = new MemoryStream();
            tag.Write(Encoding.ASCII.GetBytes("mluc\0\0\0\0"));
            tag.Write(BigEndian(1));
            // Each record is 12 bytes: language and country, length, offset.
            tag.Write(BigEndian(12));
            tag.Write(Encoding.ASCII.GetBytes("enUS"));
            // The length is in bytes: 9 UTF-16 characters give 18.
            tag.Write(BigEndian(text.Length));
            // The offset counts from the tag start: 8 + 4 + 4 + one 12-byte record = 28.
            tag.Write(BigEndian(28));
            tag.Write(text);
            Assert.Equal("Paysage é", ShowItem("PribeLio test v4.icc", IccProfile(tag.ToArray()), false));
        }

        [Fact]
        public void ItemShowsTheFileNameWhenTheProfileCannotBeRead()
        {
            // 200 zero bytes lack the signature, so the file name is shown with the default
            // suffix.
            Assert.Equal("PribeLio not icc.icm [Default]", ShowItem("PribeLio not icc.icm", new byte[200], true));
            // Null content writes no file, so the missing-file path is taken.
            Assert.Equal("PribeLio missing.icm", ShowItem("PribeLio missing.icm", null, false));
        }
    }
}
