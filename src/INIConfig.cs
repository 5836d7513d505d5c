using System;
using System.IO;
using System.Text;


namespace PribeLio
{
    // The INIConfig static class writes a printer's settings
    // into the interface .dat files in INI form, so the printserver
    // that reads them will behave with this config
    //
    public static class INIConfig
    {
        // Write one .dat file for each media type of the printer,
        // named <printer>_<type>.dat, into the FenmeNo Media folder
        //
        public static bool WritePrinterToInterfaceDatFiles(Printer printer)
        {
            foreach (KiaroMedia mediaType in printer.mediaType)
            {
                string filename = JSONConfig.GetFenmeNoMediaFolder();
                filename += printer.printer + "_" + mediaType.type + ".dat";

                StringBuilder sb = new StringBuilder();
                AppendProfileSection(sb, "best", mediaType.best);
                AppendProfileSection(sb, "fast", mediaType.fast);
                AppendProfileSection(sb, "econ", mediaType.econ);
                AppendProfileSection(sb, "best+", mediaType.best_plus);
                AppendProfileSection(sb, "fast+", mediaType.fast_plus);
                AppendProfileSection(sb, "econ+", mediaType.econ_plus);

                try
                {
                    File.WriteAllText(filename, sb.ToString(), Encoding.GetEncoding("iso-8859-1"));
                }
                catch (Exception ex)
                {
                    Console.Write(ex.Message);
                    return false;
                }
            }

            return true;
        }

        // Append one INI section holding a profile name and its colour values
        //
        private static void AppendProfileSection(StringBuilder sb, string section, KiaroProfile profile)
        {
            sb.AppendLine("[" + section + "]");
            sb.AppendLine("profile=" + profile.profile);
            sb.AppendLine("plainCyan=" + profile.plainCyan);
            sb.AppendLine("plainMagenta=" + profile.plainMagenta);
            sb.AppendLine("plainYellow=" + profile.plainYellow);
            sb.AppendLine("plainBlack=" + profile.plainBlack);
            sb.AppendLine("pluralCyan=" + profile.pluralCyan);
            sb.AppendLine("pluralMagenta=" + profile.pluralMagenta);
            sb.AppendLine("pluralYellow=" + profile.pluralYellow);
            sb.AppendLine("pluralBlack=" + profile.pluralBlack);
        }
    }
}
