using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using PribeLio;
using static PribeLio.Tests.TestData;

namespace PribeLio.Tests
{
    public class JSONConfigTests
    {
        private static KiaroMediaConfig Media(List<Printer> list, string printer, int type)
        {
            return (KiaroMediaConfig)JSONConfig.FindMedia(JSONConfig.FindPrinter(list, printer).mediaType, type);
        }

        private static string TempFile(string text)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, text, Encoding.GetEncoding("iso-8859-1"));
            return path;
        }

        [Fact]
        public void FilesLiveInTheFenmeNoMediaFolder()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\FenmeNo Media\\";
            Assert.Equal(folder, JSONConfig.GetFenmeNoMediaFolder());
            Assert.Equal(folder + "user.dat", JSONConfig.GetUserConfigurationFilePath());
        }

        [Fact]
        public void ConfigurationLoadsFromFileStreamAndString()
        {
            string json = "[{'printer':'Kiaro!','mediaType':[{'type':2,'name_en':'Landscape','name_fr':'Paysage','name_de':'Querformat',"
                + $"'best':[{Profile("b1", 200)},{Profile("b2", 0)}],'econ_plus':[{Profile("e+", 255)}]}}]}}]";
            string path = TempFile(json);
            try
            {
                var loaded = new[] {
                    JSONConfig.ParseJsonConfigStringFromFile(path),
                    JSONConfig.ParseJsonConfigStringFromStream(new MemoryStream(Encoding.UTF8.GetBytes(json))),
                    JSONConfig.ParseJsonConfigString(json) };
                foreach (List<Printer> list in loaded)
                {
                    KiaroMediaConfig media = Assert.IsType<KiaroMediaConfig>(Assert.Single(Assert.Single(list).mediaType));
                    Assert.Equal("Kiaro!", list[0].printer);
                    Assert.Equal(new object[] { 2, "Landscape", "Paysage", "Querformat" }, new object[] { media.type, media.name_en, media.name_fr, media.name_de });
                    Assert.Equal(new[] { "b1", "b2" }, media.best.ConvertAll(p => p.profile));
                    Assert.Equal(200, media.best[0].plainCyan);
                    Assert.Equal(200, media.best[0].pluralBlack);
                    Assert.Equal(255, Assert.Single(media.econ_plus).pluralMagenta);
                    Assert.Empty(media.fast);
                    Assert.Empty(media.best_plus);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ConfigurationErrors()
        {
            Assert.Empty(JSONConfig.ParseJsonConfigStringFromFile(Path.Combine(Path.GetTempPath(), "no such config.json")));
            string json = $"[{{'printer':'Kiaro!','mediaType':[{{'type':1,'best':[{Profile("b", 300)}]}}]}}]";
            Assert.Throws<OverflowException>(() => JSONConfig.ParseJsonConfigString(json));
        }

        [Fact]
        public void ValidateKeepsAChoiceAndClearsTheDefault()
        {
            var user = JSONConfig.ParseJsonConfigString(
                $"[{{'printer':'Kiaro!','mediaType':[{{'type':1,'best':[{Profile("best1B", 2)}],'fast':[{Profile("fast1A", 1)}]}}]}}]");
            var validated = JSONConfig.ValidateUserConfig(user, Utility());
            KiaroMediaConfig media = Media(validated, "Kiaro!", 1);
            Assert.Equal("best1B", Assert.Single(media.best).profile);
            Assert.Empty(media.fast);
        }

        [Fact]
        public void ValidateDropsWhatTheUtilityDoesNotKnow()
        {
            var user = JSONConfig.ParseJsonConfigString("[{'printer':'Other','mediaType':[]},{'printer':'Kiaro!','mediaType':["
                + $"{{'type':9,'best':[{Profile("best1B", 2)}]}},{{'type':2,'econ':[{Profile("unknown", 2)},{Profile("econ2B", 2)}],'fast':[{Profile("fast2B", 2)}]}}]}}]");
            var validated = JSONConfig.ValidateUserConfig(user, Utility());
            Printer printer = Assert.Single(validated);
            KiaroMediaConfig media = Assert.IsType<KiaroMediaConfig>(Assert.Single(printer.mediaType));
            Assert.Equal(2, media.type);
            Assert.Empty(media.econ);
            Assert.Single(media.fast);
        }

        [Fact]
        public void ResetRemovesEmptyMediaThenEmptyPrinters()
        {
            var list = JSONConfig.ParseJsonConfigString("[{'printer':'Kiaro!','mediaType':["
                + $"{{'type':1,'fast':[{Profile("f", 1)}]}},{{'type':2,'best_plus':[{Profile("b+", 1)}],'fast_plus':[{Profile("f+", 1)}],'econ_plus':[{Profile("e+", 1)}]}}]}},"
                + $"{{'printer':'Plus only','mediaType':[{{'type':1,'best_plus':[{Profile("b+", 1)}]}}]}},{{'printer':'None','mediaType':[]}}]");
            var result = JSONConfig.RemoveEmptyConfigSettings(list);
            Assert.Same(list, result);
            Printer printer = Assert.Single(result);
            Assert.Equal("Kiaro!", printer.printer);
            Assert.Equal(1, Assert.Single(printer.mediaType).type);
        }

        [Fact]
        public void MergeAddsPrintersAndReplacesOrAddsMedia()
        {
            var changes = JSONConfig.ParseJsonConfigString("[{'printer':'Kiaro!','mediaType':["
                + $"{{'type':1,'econ':[{Profile("new", 5)}]}},{{'type':3,'best':[{Profile("three", 5)}]}}]}},{{'printer':'Other','mediaType':[]}}]");
            var merged = JSONConfig.MergeChangesIntoPrinterList(Utility(), changes);
            Assert.Equal(new[] { "Kiaro!", "Other" }, merged.ConvertAll(p => p.printer));
            KiaroMediaConfig media1 = Media(merged, "Kiaro!", 1);
            Assert.Same(changes[0].mediaType[0], media1);
            Assert.Empty(media1.best);
            Assert.Equal("best2A", Media(merged, "Kiaro!", 2).best[0].profile);
            Assert.Equal("three", Media(merged, "Kiaro!", 3).best[0].profile);
        }

        [Fact]
        public void LookupGivesTheFirstProfileOfTheSlot()
        {
            var utility = Utility();
            Assert.Equal("best2A", JSONConfig.LookupCurrentKiaroProfile(utility, "Kiaro!", 2, KiaroProfileType.Best).profile);
            Assert.Equal("fast2A", JSONConfig.LookupCurrentKiaroProfile(utility, "Kiaro!", 2, KiaroProfileType.Fast).profile);
            Assert.Equal("econ2A", JSONConfig.LookupCurrentKiaroProfile(utility, "Kiaro!", 2, KiaroProfileType.Econ).profile);
        }

        [Fact]
        public void FindAndLookupMissesAndFallThrough()
        {
            var utility = Utility();
            Assert.Null(JSONConfig.FindPrinter(utility, "kiaro!"));
            Assert.Null(JSONConfig.LookupCurrentKiaroProfile(utility, "Other", 1, KiaroProfileType.Best));
            Assert.Null(JSONConfig.LookupCurrentKiaroProfile(utility, "Kiaro!", 9, KiaroProfileType.Best));
            Assert.Equal("econ1A", JSONConfig.LookupCurrentKiaroProfile(utility, "Kiaro!", 1, KiaroProfileType.BestPlus).profile);
            Media(utility, "Kiaro!", 1).fast.Clear();
            Assert.Null(JSONConfig.LookupCurrentKiaroProfile(utility, "Kiaro!", 1, KiaroProfileType.Fast));

            List<KiaroProfile> best = Media(utility, "Kiaro!", 1).best;
            Assert.Same(best[1], JSONConfig.FindKiaroProfile(best, "best1B"));
            Assert.Null(JSONConfig.FindKiaroProfile(best, "best1C"));
            List<Profile> profiles = new List<Profile>(best) { new Profile { profile = "best1A" } };
            Assert.Same(best[0], JSONConfig.FindProfile(profiles, "best1A"));
            Assert.Null(JSONConfig.FindProfile(profiles, "best1C"));
        }

        [Fact]
        public void InterfaceFileReads()
        {
            string path = TempFile(Interface());
            try
            {
                Printer printer = JSONConfig.ParseJsonInterfaceString(path, "Kiaro!");
                Assert.Equal("Kiaro!", printer.printer);
                Assert.Equal(2, printer.mediaType.Count);
                KiaroMedia media = Assert.IsType<KiaroMedia>(printer.mediaType[1]);
                Assert.Equal(new object[] { 2, "Media 2" }, new object[] { media.type, media.name_en });
                Assert.Equal(new[] { "ibest2", "ifast2", "iecon2", "ibest+2", "ifast+2", "iecon+2" },
                    new[] { media.best, media.fast, media.econ, media.best_plus, media.fast_plus, media.econ_plus }.Select(p => p.profile));
                Assert.Equal(3, media.econ_plus.pluralYellow);
            }
            finally
            {
                File.Delete(path);
            }
            Assert.Null(JSONConfig.ParseJsonInterfaceString(path, "Kiaro!"));
        }

        [Fact]
        public void MergeUserChoiceIntoInterfacePrinter()
        {
            string path = TempFile(Interface());
            Printer interfacePrinter = JSONConfig.ParseJsonInterfaceString(path, "Kiaro!");
            File.Delete(path);

            Printer merged = JSONConfig.MergeUserConfigPrinterIntoInterfacePrinter(interfacePrinter, JSONConfig.FindPrinter(Utility(), "Kiaro!"), UserChoosesFast1B()[0]);
            var media1 = (KiaroMedia)merged.mediaType[0];
            var media2 = (KiaroMedia)merged.mediaType[1];
            Assert.Equal(new[] { "best1A", "fast1B", "econ1A", "ibest+1", "ifast+1", "iecon+1" },
                new[] { media1.best, media1.fast, media1.econ, media1.best_plus, media1.fast_plus, media1.econ_plus }.Select(p => p.profile));
            Assert.Equal(new[] { "best2A", "fast2A", "econ2A", "ibest+2" },
                new[] { media2.best, media2.fast, media2.econ, media2.best_plus }.Select(p => p.profile));
        }

        [Fact]
        public void InterfaceFileWritesWhatItReadsBack()
        {
            string path = TempFile(Interface());
            try
            {
                Printer printer = JSONConfig.ParseJsonInterfaceString(path, "Kiaro!");
                var media = (KiaroMedia)printer.mediaType[0];
                media.name_fr = "Portrait é";
                media.fast_plus = new KiaroProfile { profile = "w", plainCyan = 1, plainMagenta = 2, plainYellow = 3, plainBlack = 4,
                    pluralCyan = 5, pluralMagenta = 6, pluralYellow = 7, pluralBlack = 255 };
                JSONConfig.WritePrinterToInterfaceFile(path, printer);

                var read = (KiaroMedia)JSONConfig.ParseJsonInterfaceString(path, "Kiaro!").mediaType[0];
                Assert.Equal("Portrait é", read.name_fr);
                KiaroProfile p = read.fast_plus;
                Assert.Equal(new object[] { "w", 1, 2, 3, 4, 5, 6, 7, 255 }, new object[] { p.profile, (int)p.plainCyan, (int)p.plainMagenta,
                    (int)p.plainYellow, (int)p.plainBlack, (int)p.pluralCyan, (int)p.pluralMagenta, (int)p.pluralYellow, (int)p.pluralBlack });
                Assert.Equal("ibest1", read.best.profile);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DisplayNamesFollowTheCulture()
        {
            var media = new Media { name_en = "Portrait", name_fr = "Portrait fr", name_de = "Hochformat" };
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                var shown = new List<string>();
                foreach (string name in new[] { "fr-FR", "de-DE", "fr-CA", "en-GB" })
                {
                    CultureInfo.CurrentCulture = new CultureInfo(name);
                    shown.Add(media.ToString());
                }
                Assert.Equal(new[] { "Portrait fr", "Hochformat", "Portrait", "Portrait" }, shown);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal("Kiaro!", new Printer { printer = "Kiaro!" }.ToString());
        }
    }
}
