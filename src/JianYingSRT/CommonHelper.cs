using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace JianYingSRT
{
    public class CommonHelper
    {
        /// <summary>
        /// The 32 hex characters of the MD5 of the string's UTF-8 bytes.
        /// </summary>
        public static string GetMD5String(string str)
        {
            return Window2.EncryptString(str);
        }

        /// <summary>
        /// One pair for each text track that has subtitles, in track order: the track's SRT text,
        /// and the number of cues plus one (Window1 shows Value - 1). Throws when the draft file
        /// can't be read or parsed.
        /// </summary>
        public static List<KeyValuePair<string, int>> GetSrtTracks(string draftJsonFile)
        {
            JObject jsonToken = JObject.Parse(File.ReadAllText(draftJsonFile));

            var contents = new Dictionary<string, string>();
            foreach (JToken text in jsonToken["materials"]["texts"])
            {
                contents[text["id"].ToString()] = text["content"].ToString();
            }

            var srtTracks = new List<KeyValuePair<string, int>>();
            foreach (JToken track in jsonToken["tracks"])
            {
                if (track["type"].ToString() != "text")
                {
                    continue;
                }
                var segments = track["segments"]
                    .Where(segment => contents.ContainsKey(segment["material_id"].ToString()))
                    .OrderBy(segment => (long)segment["target_timerange"]["start"]);
                StringBuilder srt = new StringBuilder();
                int num = 0;
                foreach (JToken segment in segments)
                {
                    long start = (long)segment["target_timerange"]["start"];
                    long end = start + (long)segment["target_timerange"]["duration"];
                    num++;
                    srt.Append(num).Append(Environment.NewLine);
                    srt.Append(SrtTime(start)).Append(" --> ").Append(SrtTime(end)).Append(Environment.NewLine);
                    srt.Append(contents[segment["material_id"].ToString()]).Append(Environment.NewLine);
                    srt.Append(Environment.NewLine);
                }
                if (num > 0)
                {
                    srtTracks.Add(new KeyValuePair<string, int>(srt.ToString(), num + 1));
                }
            }
            return srtTracks;
        }

        /// <summary>
        /// Microseconds as HH:mm:ss,fff.
        /// </summary>
        static string SrtTime(long microseconds)
        {
            return new DateTime(microseconds * 10).ToString("HH:mm:ss,fff", CultureInfo.InvariantCulture);
        }
    }
}
