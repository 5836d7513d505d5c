using System.Collections.Generic;
using PribeLio;

namespace PribeLio.Tests
{
    // JSON snippets in the config and interface formats (Newtonsoft reads single quotes)
    internal static class TestData
    {
        // A profile object with every colour value set to value
        public static string Profile(string name, int value)
        {
            return $"{{'profile':'{name}','plainCyan':{value},'plainMagenta':{value},'plainYellow':{value},'plainBlack':{value},"
                + $"'pluralCyan':{value},'pluralMagenta':{value},'pluralYellow':{value},'pluralBlack':{value}}}";
        }

        // The utility's configuration: printer "Kiaro!" with media types 1 and 2, each of
        // best, fast and econ holding "<slot><type>A" (the default, values 1) and "<slot><type>B" (values 2)
        public static List<Printer> Utility()
        {
            var media = new List<string>();
            foreach (int type in new[] { 1, 2 })
            {
                var slots = new List<string>();
                foreach (string slot in new[] { "best", "fast", "econ" })
                {
                    slots.Add($"'{slot}':[{Profile(slot + type + "A", 1)},{Profile(slot + type + "B", 2)}]");
                }
                media.Add($"{{'type':{type},'name_en':'Media {type}',{string.Join(",", slots)}}}");
            }
            return JSONConfig.ParseJsonConfigString($"[{{'printer':'Kiaro!','mediaType':[{string.Join(",", media)}]}}]");
        }

        // A user's configuration choosing the non-default "fast1B" for media type 1 of "Kiaro!"
        public static List<Printer> UserChoosesFast1B()
        {
            return JSONConfig.ParseJsonConfigString($"[{{'printer':'Kiaro!','mediaType':[{{'type':1,'fast':[{Profile("fast1B", 2)}]}}]}}]");
        }

        // An interface file's text: media types 1 and 2, each slot holding "i<slot><type>" (values 3)
        public static string Interface()
        {
            var media = new List<string>();
            foreach (int type in new[] { 1, 2 })
            {
                var slots = new List<string>();
                foreach (string slot in new[] { "best", "fast", "econ", "best+", "fast+", "econ+" })
                {
                    slots.Add($"'{slot}':{Profile("i" + slot + type, 3)}");
                }
                media.Add($"{{'type':{type},'name-en':'Media {type}',{string.Join(",", slots)}}}");
            }
            return $"[{string.Join(",", media)}]";
        }
    }
}
