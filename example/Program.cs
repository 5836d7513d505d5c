using System;
using System.Collections.Generic;
using PribeLio;

// Prints the profile in use for each media type of each printer:
// the user's choice where there is one, else the utility's default.
//
// dotnet run --project example -- <utility config> [<user config>]
//
List<Printer> lstUtilityConfig = JSONConfig.ParseJsonConfigStringFromFile(args[0]);
string sUserFile = args.Length > 1 ? args[1] : JSONConfig.GetUserConfigurationFilePath();
List<Printer> lstUserConfig = JSONConfig.ValidateUserConfig(JSONConfig.ParseJsonConfigStringFromFile(sUserFile), lstUtilityConfig);

foreach (Printer printer in lstUtilityConfig)
{
    Console.WriteLine(printer);
    foreach (Media media in printer.mediaType)
    {
        Console.WriteLine("  " + media);
        foreach (KiaroProfileType type in new[] { KiaroProfileType.Best, KiaroProfileType.Fast, KiaroProfileType.Econ })
        {
            KiaroProfile profile = JSONConfig.LookupCurrentKiaroProfile(lstUserConfig, printer.printer, media.type, type);
            string source = "user";
            if (profile == null)
            {
                profile = JSONConfig.LookupCurrentKiaroProfile(lstUtilityConfig, printer.printer, media.type, type);
                source = "default";
            }
            Console.WriteLine("    " + type + ": " + (profile == null ? "(none)" : profile.profile + " (" + source + ")"));
        }
    }
}
