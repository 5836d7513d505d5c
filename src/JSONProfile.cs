using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace PribeLio
{
    // Class to represent a generic profile
    // Kiaro only has one media type for each portrait and landscape
    // Other profiles e.g. FenmeNo has four
    //
    public class Profile
    {
        public string profile;
    }  

    // Class to represent Kiaro profile (colour settings) colour 
    // settings vary between Australian and UK
    public class KiaroProfile : Profile
    {
        public byte plainCyan;
        public byte plainMagenta;
        public byte plainYellow;
        public byte plainBlack;
        public byte pluralCyan;
        public byte pluralMagenta;
        public byte pluralYellow;
        public byte pluralBlack;
    }
 
    // Common class to represent a media type (for FenmeNo)
    // and portrait/landscape (for Kiaro)
    //
    public class Media
    {
        public int type;
        public string name_en;
        public string name_fr;
        public string name_de;
    
        public override string ToString()
        {
            CultureInfo ci = CultureInfo.CurrentCulture;

            if (ci.Name.Equals("fr-FR")) {
                return name_fr;
            } else if(ci.Name.Equals("de-DE")) {
                return name_de;
            }
            return name_en;
        }
    }
    
    // Class to represent a KiaroMedia type for a FenmeNo printer
    // which allows associating one or more profiles with the media type
	//
    public class KiaroMediaConfig : Media
    {
        public List<KiaroProfile> best;
        public List<KiaroProfile> fast;
        public List<KiaroProfile> econ;
        public List<KiaroProfile> best_plus;
        public List<KiaroProfile> fast_plus;
        public List<KiaroProfile> econ_plus;
    }
    
    // Class to represent a KiaroMedia type for the Kiaro printer
    // which allows associating only one profile with the media type
	//
    public class KiaroMedia : Media
    {
        public KiaroProfile best;
        public KiaroProfile fast;
        public KiaroProfile econ;
        public KiaroProfile best_plus;
        public KiaroProfile fast_plus;
        public KiaroProfile econ_plus;     
    }

    // Class to represent a printer
    //
    public class Printer
    {
         public string printer;
         public List<Media> mediaType = new List<Media>();   // note empty media list for user config

        public override string ToString()
        {
            return printer;
        }
    }

    // The JSONConfig static class holds static helper methods
    // used to manage media and colour profile configuration information
    // both in the used config file and the one supplied with the utility tool
    //
    public static class JSONConfig
    {

        // Get the FenmeNo Media configuration folder
        // inside the common application data folder
        //
        public static string GetFenmeNoMediaFolder()
        {
            string sDirectory = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            sDirectory += "\\" + "FenmeNo Media\\";

            return sDirectory;
        }

        // Return the path to the User configuration file 
        //
        public static string GetUserConfigurationFilePath()
        {
            string sFilename = GetFenmeNoMediaFolder();
            sFilename += "user.dat";
            return sFilename;
        }

        // This function validates the list of printer settings
        // in the user configuration before we write it out.
        // It checks each printer (printer 'Kiaro') for valid media
        // types (portrait or landscape), then checks each profile
        // associated with that media is in one of the printer config
        // files that we ship with the utility. 
        // If it finds any that are not from these files it removes
        // them from the group (meaning that we use the default values
        // for those media types instead.
        //
        public static List<Printer> ValidateUserConfig(List<Printer> lstUserConfig, List<Printer> lstUtilityConfig)
        {
            // List of printers to remove from the new user config
            //
            List<Printer> lstPrintersToRemove = new List<Printer>();

            // Loop through each of the printers in the user's config
            //
            foreach (Printer printer in lstUserConfig)
            {
                Printer utilityPrinter = FindPrinter(lstUtilityConfig, printer.printer);

                // If the utility config doesn't have this printer flag it to be removed
                //
                if (utilityPrinter == null)
                {
                    lstPrintersToRemove.Add(printer);
                }
                else        // if we have a valid printer loop through the media types it has
                {           // and check media exists and the profiles for those exists       
                    // Removals are collected and applied after the loop because removing from
                    // printer.mediaType while enumerating it throws InvalidOperationException.
                    List<KiaroMediaConfig> lstMediaToRemove = new List<KiaroMediaConfig>();

                    // Every user media entry must be a KiaroMediaConfig with all six lists
                    // non-null, as ParseJsonConfigString builds them, or the cast or Count throws.
                    foreach (KiaroMediaConfig media in printer.mediaType)
                    {
                        // The cast throws InvalidCastException if the utility list holds a plain
                        // Media or KiaroMedia; lists built by ParseJsonConfigString always hold
                        // KiaroMediaConfig.
                        KiaroMediaConfig config = (KiaroMediaConfig)FindMedia(utilityPrinter.mediaType, media.type); 
                        if (config == null)
                        {
                            lstMediaToRemove.Add(media);
                        }
                        else  // Check the profiles in this media type
                        {
                            
                            // Only the first user profile in each slot is checked; any further
                            // entries are left as they are.
                            if (media.best.Count > 0)
                            {
                                KiaroProfile profile = FindKiaroProfile(config.best, media.best[0].profile);
                                // A user profile is kept only when it exists in the supplied list
                                // and is not the supplied list's first entry; matching the first
                                // entry means the user chose the default, so the slot is cleared
                                // and the default is used.
                                if (profile == null || config.best[0].profile.Equals(media.best[0].profile))
                                {
                                    media.best.Clear();
                                }

                            }
                            if (media.fast.Count > 0)
                            {
                                KiaroProfile profile = FindKiaroProfile(config.fast, media.fast[0].profile);
                                if (profile == null || config.fast[0].profile.Equals(media.fast[0].profile))
                                {
                                    media.fast.Clear();
                                }

                            }
                            if (media.econ.Count > 0)
                            {
                                KiaroProfile profile = FindKiaroProfile(config.econ, media.econ[0].profile);
                                if (profile == null || config.econ[0].profile.Equals(media.econ[0].profile))
                                {
                                    media.econ.Clear();
                                }

                            }
                            if (media.best_plus.Count > 0)
                            {
                                KiaroProfile profile = FindKiaroProfile(config.best_plus, media.best_plus[0].profile);
                                if (profile == null || config.best_plus[0].profile.Equals(media.best_plus[0].profile))
                                {
                                    media.best_plus.Clear();
                                }

                            }
                            if (media.fast_plus.Count > 0)
                            {
                                KiaroProfile profile = FindKiaroProfile(config.fast_plus, media.fast_plus[0].profile);
                                if (profile == null || config.fast_plus[0].profile.Equals(media.fast_plus[0].profile))
                                {
                                    media.fast_plus.Clear();
                                }

                            }
                            if (media.econ_plus.Count > 0)
                            {
                                KiaroProfile profile = FindKiaroProfile(config.econ_plus, media.econ_plus[0].profile);
                                if (profile == null || config.econ_plus[0].profile.Equals(media.econ_plus[0].profile))
                                {
                                    media.econ_plus.Clear();
                                }

                            }
                        }
                    }
                    // Remove media types we've flagged as bad
                    //
                    foreach (Media media in lstMediaToRemove)
                    {
                        printer.mediaType.Remove(media);
                    }
                }
            }

            // Remove printers we've flagged as bad
            //
            foreach (Printer printer in lstPrintersToRemove)
            {
                lstUserConfig.Remove(printer);
            }

            return lstUserConfig;
        }

        // Loop through the printer list and remove any settings 
        // that have no colour profiles or no media configured for them
        // Used when we reset the configuration
        //
        public static List<Printer> RemoveEmptyConfigSettings(List<Printer> lstBase)
        {
            // The list passed in is changed in place; the return value is the same instance.
            List<Printer> lstPrintersToRemove = new List<Printer>();

            foreach (Printer printer in lstBase)
            {
                List<Media> lstMediaToRemove = new List<Media>();
                // Only econ, fast and best are tested; a media type with only the plus slots
                // filled is still treated as empty and removed.
                foreach (KiaroMediaConfig mediaType in printer.mediaType)
                {
                       if(  (mediaType.econ.Count == 0) 
                            && (mediaType.fast.Count == 0)
                            && (mediaType.best.Count == 0))
                        {
                            lstMediaToRemove.Add(mediaType);
                        }
                    }
                    // Removed after the scan so the list is not changed while it is being
                    // enumerated.
                    foreach (KiaroMediaConfig mediaType in lstMediaToRemove)
                    {
                    printer.mediaType.Remove(mediaType);
                    }
                    // A printer left with no media types, including one that started with none, is
                    // dropped.
                    if (printer.mediaType.Count == 0)
                    {
                        lstPrintersToRemove.Add(printer);
                    }
                }
            foreach (Printer printer in lstPrintersToRemove)
            {
                lstBase.Remove(printer);
            }
            return lstBase;
        }

        // Merge the new printer settings list into the printer settings list
        // Used to merge the System configuration with user changes
        //
        public static List<Printer> MergeChangesIntoPrinterList(List<Printer> lstBase, List<Printer> lstChanges)
        {
            foreach (Printer newPrinter in lstChanges)
            {
                // Printers are matched by exact, case-sensitive name.
                Printer basePrinter = FindPrinter(lstBase, newPrinter.printer);

                // if this is a new printer for our base config, then just add it and all its media configs
                //
                if (basePrinter == null)
                {
                    // The change's own Printer object is added, so lstBase and lstChanges then
                    // share it.
                    lstBase.Add(newPrinter);
                    continue;
                }

                // A matching media type is replaced as a whole, not merged slot by slot, so empty
                // slots in the change replace filled slots in the base.
                foreach (KiaroMediaConfig newMedia in newPrinter.mediaType)
                {
                    Media baseMedia = FindMedia(basePrinter.mediaType, newMedia.type);

                    if (baseMedia == null)
                    {
                        basePrinter.mediaType.Add(newMedia);
                    }
                    else
                    {
                        // Removing and re-adding moves the replaced media type to the end of the
                        // list, so media order can change after a merge.
                        basePrinter.mediaType.Remove(baseMedia);
                        basePrinter.mediaType.Add(newMedia);
                    }

                }
            }
            
            return lstBase;

        }

        // Reads the contents of a JSON file and calls the ParseJsonConfigString to 
        // Create a JSON hierarchical list from it.
        //
        public static List<Printer> ParseJsonConfigStringFromFile(string sFileName)
        {
            String jsonString;

            try
            {
                // ISO-8859-1 maps every byte to one character, so any byte sequence reads without
                // decoding errors.
                StreamReader reader = new StreamReader(sFileName, Encoding.GetEncoding("iso-8859-1"));
                jsonString = reader.ReadToEnd();
                reader.Close();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                return new List<Printer>();
            }

            // Parse errors are not caught here; malformed JSON throws from ParseJsonConfigString.
            return ParseJsonConfigString(jsonString);
        }

        // Reads the contents of a JSON file from a stream and calls the ParseJsonConfigString to 
        // Create a JSON hierarchical list from it.
        //
        public static List<Printer> ParseJsonConfigStringFromStream(Stream sFileStream)
        {
            String jsonString;

            try
            {
                // Closing the reader also closes the caller's stream.
                StreamReader reader = new StreamReader(sFileStream, Encoding.GetEncoding("iso-8859-1"));
                jsonString = reader.ReadToEnd();
                reader.Close();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                return new List<Printer>();
            }

            return ParseJsonConfigString(jsonString);
        }

        // Parses a string containing a JSON configuration file into a 
        // hierarchical list.
        //
        public static List<Printer> ParseJsonConfigString(string jsonString)
        {

            // The root must be a JSON array; JArray.Parse throws on any other root or on invalid
            // text.
            JArray jArray = JArray.Parse(jsonString);
            List<Printer> printerList = new List<Printer>();

            foreach (JObject jprinter in jArray)
            {
                Printer printer = new Printer();
                printer.printer = (string)jprinter["printer"];
                printer.mediaType = new List<Media>();

                // A printer without "mediaType" gives null here and the foreach throws
                // NullReferenceException.
                JArray ajmediaType = (JArray)jprinter["mediaType"];
                foreach (JObject jmediaType in ajmediaType)
                {
                    KiaroMediaConfig mediaType = new KiaroMediaConfig();

                    // Casting a missing "type" to int throws, so every media entry must carry a
                    // type.
                    mediaType.type = (int)jmediaType["type"];
                    mediaType.name_en = (string)jmediaType["name_en"];
                    mediaType.name_fr = (string)jmediaType["name_fr"];
                    mediaType.name_de = (string)jmediaType["name_de"];

                    // All six lists are always created, even when their keys are missing, so later
                    // code can read Count without null checks.
                    mediaType.best = new List<KiaroProfile>();
                    mediaType.fast = new List<KiaroProfile>();
                    mediaType.econ = new List<KiaroProfile>();

                    mediaType.best_plus = new List<KiaroProfile>();
                    mediaType.fast_plus = new List<KiaroProfile>();
                    mediaType.econ_plus = new List<KiaroProfile>();

                    // Profile slots are optional here; a missing key leaves the list empty.
                    JArray ajProfile = (JArray)jmediaType["best"];
                    if (ajProfile != null)
                    {
                        foreach (JObject jprofile in ajProfile)
                        {
                            KiaroProfile profile = ParseKiaroProfileFromProfileObject(jprofile);
                            mediaType.best.Add(profile);
                        }
                    }


                    ajProfile = (JArray)jmediaType["fast"];
                    if (ajProfile != null)
                    {
                        foreach (JObject jprofile in ajProfile)
                        {
                            KiaroProfile profile = ParseKiaroProfileFromProfileObject(jprofile);
                            mediaType.fast.Add(profile);
                        }
                    }

                    ajProfile = (JArray)jmediaType["econ"];
                    if (ajProfile != null)
                    {
                        foreach (JObject jprofile in ajProfile)
                        {
                            KiaroProfile profile = ParseKiaroProfileFromProfileObject(jprofile);
                            mediaType.econ.Add(profile);
                        }
                    }

                    ajProfile = (JArray)jmediaType["best_plus"];
                    if (ajProfile != null)
                    {

                        foreach (JObject jprofile in ajProfile)
                        {
                            KiaroProfile profile = ParseKiaroProfileFromProfileObject(jprofile);
                            mediaType.best_plus.Add(profile);
                        }
                    }

                    ajProfile = (JArray)jmediaType["fast_plus"];
                    if (ajProfile != null)
                    {
                        foreach (JObject jprofile in ajProfile)
                        {
                            KiaroProfile profile = ParseKiaroProfileFromProfileObject(jprofile);
                            mediaType.fast_plus.Add(profile);
                        }
                    }

                    ajProfile = (JArray)jmediaType["econ_plus"];
                    if (ajProfile != null)
                    {
                        foreach (JObject jprofile in ajProfile)
                        {
                            KiaroProfile profile = ParseKiaroProfileFromProfileObject(jprofile);
                            mediaType.econ_plus.Add(profile);
                        }
                    }


                    printer.mediaType.Add(mediaType);
                }

                printerList.Add(printer);
            }

            return printerList;
        }

        // Parse a JSON profile object into a hierarchical list
        // Used to read in a configuration file.
        //
        private static KiaroProfile ParseKiaroProfileFromProfileObject(JObject joProfile)
        {
            // Each colour value is cast to byte, so a missing key or a value outside 0 to 255
            // throws; for example 300 fails while 200 is accepted.
            return new KiaroProfile()
            {
                profile = (string)joProfile["profile"],
                plainCyan = (byte)joProfile["plainCyan"],
                plainMagenta = (byte)joProfile["plainMagenta"],
                plainYellow = (byte)joProfile["plainYellow"],
                plainBlack = (byte)joProfile["plainBlack"],
                pluralCyan = (byte)joProfile["pluralCyan"],
                pluralMagenta = (byte)joProfile["pluralMagenta"],
                pluralYellow = (byte)joProfile["pluralYellow"],
                pluralBlack = (byte)joProfile["pluralBlack"]
            };

        }

        //  Interface files are deprecated except for reading in the 
        //  original upgrade from version 1 to version 2 printer.
        //  This code parses the interface file into a list
        //
        public static Printer ParseJsonInterfaceString(string sFileName, string PrinterModel)
        {
            String jsonString;
            StreamReader reader;

            try
            {
                // This format stores one profile object per slot and uses hyphenated keys such as
                // "name-en" and "best+", unlike the config format's underscores and lists.
                reader = new StreamReader(sFileName, Encoding.GetEncoding("iso-8859-1"));
                jsonString = reader.ReadToEnd();
                reader.Close();
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
                // ApplyUserConfigurationFileToInterfaceFiles returns false on null.
                return null;
            }

            Printer printer = new Printer();
            printer.printer = PrinterModel;
            printer.mediaType = new List<Media>();

            JArray jArray = JArray.Parse(jsonString);

            foreach (JObject jmediaType in jArray)
            {
                KiaroMedia mediaType = new KiaroMedia();

                mediaType.type = (int)jmediaType["type"];
                mediaType.name_en = (string)jmediaType["name-en"];
                mediaType.name_fr = (string)jmediaType["name-fr"];
                mediaType.name_de = (string)jmediaType["name-de"];

                // These defaults are overwritten just below, so every slot key must be present, or
                // parsing a null JObject throws.
                mediaType.best = new KiaroProfile();
                mediaType.fast = new KiaroProfile();
                mediaType.econ = new KiaroProfile();

                mediaType.best_plus = new KiaroProfile();
                mediaType.fast_plus = new KiaroProfile();
                mediaType.econ_plus = new KiaroProfile();

                JObject jProfile = (JObject)jmediaType["best"];
                KiaroProfile profile = ParseKiaroProfileFromProfileObject(jProfile);
                mediaType.best = profile;

                jProfile = (JObject)jmediaType["fast"];
                profile = ParseKiaroProfileFromProfileObject(jProfile);
                mediaType.fast = profile;

                jProfile = (JObject)jmediaType["econ"];
                profile = ParseKiaroProfileFromProfileObject(jProfile);
                mediaType.econ = profile;

                jProfile = (JObject)jmediaType["best+"];
                profile = ParseKiaroProfileFromProfileObject(jProfile);
                mediaType.best_plus = profile;

                jProfile = (JObject)jmediaType["fast+"];
                profile = ParseKiaroProfileFromProfileObject(jProfile);
                mediaType.fast_plus = profile;

                jProfile = (JObject)jmediaType["econ+"];
                profile = ParseKiaroProfileFromProfileObject(jProfile);
                mediaType.econ_plus = profile;

                printer.mediaType.Add(mediaType);
            }

            return printer;
        }

        // Dictionary for list of interface files for Kiaro printers
        // we want to update. These go to the FenmeNo Media folder
        //
        public static Dictionary<string,string> dictInterfaceFiles = new Dictionary<string, string> { { "Kiaro!", "Kiaro.dat" } };

        // This function takes a user configuration and writes it out to the
        // interface files so the printserver that reads them will behave with this config.
        // This function is deprecated. 
        // We no longer write in the interface files, but the config only config.
        //
        public static bool ApplyUserConfigurationFileToInterfaceFiles(List<Printer> lstUserConfig, List<Printer> lstUtilityConfig)
        {

            bool bSuccess = false;

            // The keys are copied so the loop does not enumerate the dictionary directly.
            List<string> keys = new List<string>(dictInterfaceFiles.Keys);
            foreach (string key in keys)
            {
                Printer userPrinter = FindPrinter(lstUserConfig, key);
                if (userPrinter == null)
                {
                    userPrinter = new Printer();
                    userPrinter.printer = key;
                    userPrinter.mediaType = new List<Media>();
                }

                // A null utility printer throws in the merge step whenever fallback is needed.
                Printer utilityPrinter = FindPrinter(lstUtilityConfig, key);

                string filename = GetFenmeNoMediaFolder();
                filename += dictInterfaceFiles[key];

                Printer interfacePrinter = ParseJsonInterfaceString(filename, key);
                if (interfacePrinter == null)
                {
                    return false;
                }
                Printer newPrinter = MergeUserConfigPrinterIntoInterfacePrinter(interfacePrinter, utilityPrinter, userPrinter);

                // The .dat files are written even if the JSON interface file write fails; either
                // failure makes the result false.
                bool bWritten = WritePrinterToInterfaceFile(filename, newPrinter);

                bSuccess = INIConfig.WritePrinterToInterfaceDatFiles(newPrinter) && bWritten;
                if (!bSuccess)
                {
                    // The first failure stops the loop, and that false is returned; with no keys
                    // the result is false.
                    break;
                }
            }

            return bSuccess;
        }

        //
        // Merge the user's printer settings into the printer configuration
        // read from the interface file, falling back to the utility's settings
        //
        public static Printer MergeUserConfigPrinterIntoInterfacePrinter( Printer interfacePrinter, Printer utilityPrinter, Printer userConfigPrinter ) 
                                                                
        {
            // Only media types already in the interface file are updated; user or utility media
            // absent from it are ignored.
            foreach (KiaroMedia imedia in interfacePrinter.mediaType)
            {
                // Fields are replaced on the interface objects themselves, so interfacePrinter is
                // changed in place and returned.
                KiaroMediaConfig umedia = (KiaroMediaConfig)FindMedia(userConfigPrinter.mediaType, imedia.type);
                if (umedia == null)
                {
                    KiaroMediaConfig cmedia = (KiaroMediaConfig)FindMedia(utilityPrinter.mediaType, imedia.type);
                    if (cmedia != null) 
                    { 
                        // Only best, fast and econ are merged; the plus slots keep the values read
                        // from the interface file.
                        if (cmedia.best.Count > 0) { imedia.best = cmedia.best[0]; }
                        if (cmedia.fast.Count > 0) { imedia.fast = cmedia.fast[0]; }
                        if (cmedia.econ.Count > 0) { imedia.econ = cmedia.econ[0]; }
                    }
                    continue;
                }

                if (umedia.best.Count > 0) { imedia.best = umedia.best[0]; }
                else
                {
                    // The utility media is assumed to exist here; if it does not, cmedia is null
                    // and Count throws.
                    KiaroMediaConfig cmedia = (KiaroMediaConfig)FindMedia(utilityPrinter.mediaType, imedia.type);
                    if (cmedia.best.Count > 0) { imedia.best = cmedia.best[0]; }
                }

                if (umedia.fast.Count > 0) { imedia.fast = umedia.fast[0]; }
                else
                {
                    KiaroMediaConfig cmedia = (KiaroMediaConfig)FindMedia(utilityPrinter.mediaType, imedia.type);
                    if (cmedia.fast.Count > 0) { imedia.fast = cmedia.fast[0]; }
                }

                if (umedia.econ.Count > 0) { imedia.econ = umedia.econ[0]; }
                else
                {
                    KiaroMediaConfig cmedia = (KiaroMediaConfig)FindMedia(utilityPrinter.mediaType, imedia.type);
                    if (cmedia.econ.Count > 0) { imedia.econ = cmedia.econ[0]; }
                }
            }
            return interfacePrinter;
        }

        //
        // Write printer configuration in JSON format into an interface file.
        // Kiaro only has one media type per orientation. We don't write different profiles.
        //
        public static bool WritePrinterToInterfaceFile(string InterfaceFilePath, Printer InterfacePrinter)
        {
            // Every element must be a KiaroMedia with all six profiles set, or the cast or
            // CreateJObjectFromKiaroProfile throws.
            JArray jArray = new JArray();

            // Convert the Printer's media types and profiles into a hierarchical 
            // Newtonsoft JSON hierarchical list and write them out using the Newtonsoft.Json library
            //

            foreach (KiaroMedia mediaType in InterfacePrinter.mediaType)
            {            
                JObject jProfileBest = CreateJObjectFromKiaroProfile(mediaType.best);
                JObject jProfileFast = CreateJObjectFromKiaroProfile(mediaType.fast);
                JObject jProfileEcon = CreateJObjectFromKiaroProfile(mediaType.econ);

                JObject jProfileBestPlus = CreateJObjectFromKiaroProfile(mediaType.best_plus);
                JObject jProfileFastPlus = CreateJObjectFromKiaroProfile(mediaType.fast_plus);
                JObject jProfileEconPlus = CreateJObjectFromKiaroProfile(mediaType.econ_plus);

                JObject jMedia = new JObject();
                jMedia.Add("type", mediaType.type);
                jMedia.Add("name-en", mediaType.name_en);
                jMedia.Add("name-fr", mediaType.name_fr);
                jMedia.Add("name-de", mediaType.name_de);

                jMedia.Add("best", jProfileBest);
                jMedia.Add("fast", jProfileFast);
                jMedia.Add("econ", jProfileEcon);

                // The "+" keys match those ParseJsonInterfaceString reads, so a written file can
                // be parsed back.
                jMedia.Add("best+", jProfileBestPlus);
                jMedia.Add("fast+", jProfileFastPlus);
                jMedia.Add("econ+", jProfileEconPlus);

                jArray.Add(jMedia);
            }

            // Write the list to an output file.
            //
            {
                string jsonString;

                try
                {
                    jsonString = JsonConvert.SerializeObject(jArray, Formatting.Indented);
                    // Written as ISO-8859-1 to match the reader; characters outside that set in
                    // names do not survive.
                    File.WriteAllText(InterfaceFilePath, jsonString, Encoding.GetEncoding("iso-8859-1"));
                }
                catch (Exception ex)
                {
                    // Serialisation and write errors are logged and reported as false.
                    Console.Write(ex.Message);
                    return false;
                }
            }
            return true;
        }

        // Create a profile JObject from a KiaroProfile object
        //
        private static JObject CreateJObjectFromKiaroProfile(KiaroProfile profile)
        {
            JObject jProfile = new JObject();
            jProfile.Add("profile", profile.profile);
            jProfile.Add("plainCyan", profile.plainCyan);
            jProfile.Add("plainMagenta", profile.plainMagenta);
            jProfile.Add("plainYellow", profile.plainYellow);
            jProfile.Add("plainBlack", profile.plainBlack);
            jProfile.Add("pluralCyan", profile.pluralCyan);
            jProfile.Add("pluralMagenta", profile.pluralMagenta);
            jProfile.Add("pluralYellow", profile.pluralYellow);
            jProfile.Add("pluralBlack", profile.pluralBlack);

            return jProfile;
        }

        // Find a printer object in the list based on the printer name
        //
        public static Printer FindPrinter(List<Printer> list, string printer)
        {
            // Names are compared with case-sensitive Equals; an entry whose name is null throws
            // NullReferenceException.
            return list.Find(delegate(Printer pr) { return pr.printer.Equals(printer); });
        }

        // Find a media object in a list based on a media type
        //
        public static Media FindMedia(List<Media> list, int type)
        {
            // The first media with the type wins; later duplicates are never found.
            return list.Find(delegate(Media me) { return (me.type == type); });
        }

        // Find a profile object in a list based on a profile name
        //
        public static Profile FindProfile(List<Profile> list, string profilename)
        {
            return list.Find(delegate (Profile pr) { return pr.profile.Equals(profilename); });
        }

        // Find a kiaro profile object in a list base on a profile name
        //
        public static KiaroProfile FindKiaroProfile(List<KiaroProfile> list, string profilename)
        {
            // The first match is returned; an entry whose profile name is null throws.
            return list.Find(delegate (KiaroProfile pr) { return pr.profile.Equals(profilename); });
        }

        // Looks up current profile associated with a media type using the configuration
        //
        public static KiaroProfile LookupCurrentKiaroProfile(List<Printer> lstSettings, string Printer, int Media, KiaroProfileType ProfileType)
        {

            Printer sPrinter = FindPrinter(lstSettings, Printer);
            if (sPrinter == null)
            {
                return null;
            }
            // The cast throws if the matched media is not a KiaroMediaConfig.
            KiaroMediaConfig config = (KiaroMediaConfig)FindMedia(sPrinter.mediaType, Media);

            if (config == null)
            {
                return null;
            }

            KiaroProfile profile = null;
            switch (ProfileType)
            {

                case KiaroProfileType.Best:
                    if (config.best.Count > 0)
                    {
                        profile = config.best[0];
                    }
                    break;
                case KiaroProfileType.Fast:
                    if (config.fast.Count > 0)
                    {
                        profile = config.fast[0];
                    }
                    break;

                case KiaroProfileType.Econ:
                // Any value not handled above, including plus types, falls through to econ.
                default:
                    if (config.econ.Count > 0)
                    {
                        profile = config.econ[0];
                    }
                    break;
            }

            return profile;
        }
    }


    // Encapsulates a profile object for display in a listview
    //
    internal class ProfileItem
    {
        private string internalname;
 
        private Profile profile;

        public string InternalName { get { return internalname; } }

        public string FileName { get { return profile.profile; } }

        public Profile Profile { get { return profile; } }

        // Calls the OS specific static class to read a filename fragment 
        // to get the internal name inside the color profile file
        private void GetInternalProfileName()
        {
            string profileFilepath = JSONConfig.GetFenmeNoMediaFolder();
            profileFilepath += profile.profile;

            // 255 is only the starting capacity; a longer name is appended in full.
            StringBuilder sb = new StringBuilder(255);


            bool bSuccess = WCS.WindowsColorSystem.GetInternalNameFromColorProfile(profileFilepath, sb);
            if (bSuccess)
            {
                internalname = sb.ToString();
            }
            else
            {
                // If the internal name cannot be read, the file name is shown instead, so the list
                // never shows an empty entry.
                internalname = profile.profile;
            }
        }

        public ProfileItem(Profile profile, bool isdefault)
        {
            this.profile = profile;
            // This must run before the default tag is added, since it overwrites internalname.
            GetInternalProfileName();
            if (isdefault)
            {
                internalname += " [Default]";
            }
        }
        public override string ToString()
        {
            return internalname;
        }
    }
}
