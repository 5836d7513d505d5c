/*
 * Seeds Kiaro.dat in the shared media folder with the interface text, then applies the user's
 * choice of fast1B through JSONConfig.ApplyUserConfigurationFileToInterfaceFiles. It re-reads
 * Kiaro.dat and compares each media's Kiaro!_N.dat file line by line. Remove runs in every finally
 * block, so each test starts and ends with none of the three paths present.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PribeLio;
using static PribeLio.Tests.TestData;

namespace PribeLio.Tests
{
    // Writes Kiaro.dat and its .dat files in the FenmeNo Media folder: the tests of this class run one after the other
    public class InterfaceFilesTests
    {
        private static readonly string Folder = JSONConfig.GetFenmeNoMediaFolder();
        private static readonly string[] Files = { "Kiaro.dat", "Kiaro!_1.dat", "Kiaro!_2.dat" };

        private static void Remove()
        {
            foreach (string file in Files)
            {
                // The failure test leaves an empty directory under a .dat name, and File.Delete
                // cannot remove a directory. Deleting it first lets the next line run; File.Delete
                // does not throw when the file is missing.
                if (Directory.Exists(Folder + file))
                {
                    Directory.Delete(Folder + file);
                }
                File.Delete(Folder + file);
            }
        }

        [Fact]
        public void UserConfigurationGoesToTheInterfaceFiles()
        {
            File.WriteAllText(Folder + "Kiaro.dat", Interface());
            try
            {
                Assert.True(JSONConfig.ApplyUserConfigurationFileToInterfaceFiles(UserChoosesFast1B(), Utility()));

                Printer written = JSONConfig.ParseJsonInterfaceString(Folder + "Kiaro.dat", "Kiaro!");
                foreach (KiaroMedia media in written.mediaType)
                {
                    // Only type 1 takes the user's fast1B; every other type keeps the utility's
                    // default, so type 2 expects best2A, fast2A, econ2A and ibest+2.
                    string fast = media.type == 1 ? "fast1B" : "fast" + media.type + "A";
                    Assert.Equal(new[] { "best" + media.type + "A", fast, "econ" + media.type + "A", "ibest+" + media.type },
                        new[] { media.best, media.fast, media.econ, media.best_plus }.Select(p => p.profile));

                    var expected = new List<string>();
                    // The six slots are listed in the order the file must hold them. Each gives a
                    // [slot] header plus nine key lines, so 60 lines per media.
                    var slots = new[] { ("best", media.best), ("fast", media.fast), ("econ", media.econ),
                        ("best+", media.best_plus), ("fast+", media.fast_plus), ("econ+", media.econ_plus) };
                    foreach ((string slot, KiaroProfile p) in slots)
                    {
                        expected.AddRange(new[] { $"[{slot}]", "profile=" + p.profile, "plainCyan=" + p.plainCyan, "plainMagenta=" + p.plainMagenta,
                            "plainYellow=" + p.plainYellow, "plainBlack=" + p.plainBlack, "pluralCyan=" + p.pluralCyan,
                            "pluralMagenta=" + p.pluralMagenta, "pluralYellow=" + p.pluralYellow, "pluralBlack=" + p.pluralBlack });
                    }
                    // The media type picks the file, as in Kiaro!_1.dat and Kiaro!_2.dat from
                    // Files.
                    Assert.Equal(expected, File.ReadAllLines(Folder + "Kiaro!_" + media.type + ".dat"));
                }
            }
            finally
            {
                Remove();
            }
        }

        [Fact]
        public void ApplyFailsWhenAFileCannotBeReadOrWritten()
        {
            Remove();
            // With no Kiaro.dat the apply returns false, and the next line shows it created no
            // per-media file.
            Assert.False(JSONConfig.ApplyUserConfigurationFileToInterfaceFiles(UserChoosesFast1B(), Utility()));
            Assert.False(File.Exists(Folder + "Kiaro!_1.dat"));

            File.WriteAllText(Folder + "Kiaro.dat", Interface());
            // An empty directory at the Kiaro!_2.dat path makes the write for media 2 fail.
            Directory.CreateDirectory(Folder + "Kiaro!_2.dat");
            try
            {
                Assert.False(JSONConfig.ApplyUserConfigurationFileToInterfaceFiles(UserChoosesFast1B(), Utility()));
                // Although the call failed, Kiaro.dat already holds the fast1B choice.
                Assert.Equal("fast1B", ((KiaroMedia)JSONConfig.ParseJsonInterfaceString(Folder + "Kiaro.dat", "Kiaro!").mediaType[0]).fast.profile);
            }
            finally
            {
                Remove();
            }
        }
    }
}
