/*
 * Reads the game's mod folders and profile files under SteamHandler.ModPath to list installed
 * riders, bikes, tracks, profiles and stored lap records. Each method builds its path by appending
 * to ModPath, returns an empty list when that folder or file is missing, and keeps no state
 * between calls. GetClientRecords parses a profile's records.ini section by section and uses
 * FormatTime to turn raw seconds into display text.
 */
using Microsoft.Maui.Controls;
using System.Globalization;

namespace MxBikesLauncher.Components
{
    internal class GameHelper
    {
        public static List<string> GetClientRiderModels()
        {
            List<string> RiderList = [];
            string ridersPath = SteamHandler.ModPath + "/mods/rider/riders/";
            if (!Directory.Exists(ridersPath)) return RiderList;

            // Each subfolder name is taken as a rider model, and loose files in the folder are
            // ignored.
            foreach (string folder in Directory.GetDirectories(ridersPath))
            {
                string folderName = Path.GetFileName(folder);
                RiderList.Add(folderName);
            }

            return RiderList;
        }

        public static List<string> GetClientBikeModels()
        {
            string directoryPath = SteamHandler.ModPath + "/mods/bikes/";
            List<string> bikes = new List<string>();

            if (Directory.Exists(directoryPath))
            {
                // Only .pkz files directly in the bikes folder are listed, and their names keep
                // the extension.
                bikes = Directory.GetFiles(directoryPath, "*.pkz")
                                .Select(Path.GetFileName)
                                .ToList();
            }

            return bikes;
        }

        public static List<TrackInfo> GetClientTracks()
        {
            string tracksPath = SteamHandler.ModPath + "/mods/tracks/";
            List<TrackInfo> tracks = new List<TrackInfo>();

            if (Directory.Exists(tracksPath))
            {
                // Tracks are expected one folder deep, and each subfolder's name becomes the
                // category. A .pkz file placed directly in the tracks folder is not listed.
                foreach (string categoryFolder in Directory.GetDirectories(tracksPath))
                {
                    string category = Path.GetFileName(categoryFolder);

                    // Get all .pkz files in the current category folder
                    var trackFilesInCategory = Directory.GetFiles(categoryFolder, "*.pkz")
                        .Select(filePath => new TrackInfo(Path.GetFileName(filePath), category));

                    tracks.AddRange(trackFilesInCategory);
                }
            }

            return tracks;
        }
        /// <summary>
        /// FileName includes the .pkz extension, and Category is the name of the containing folder.
        /// </summary>
        public record TrackInfo(string FileName, string Category);


        /// <summary>
        /// For 83.456 it gives minutes 1, seconds 23 and milliseconds 456, formatted as
        /// "01:23.456". The fraction is truncated, not rounded.
        /// </summary>
        public static string FormatTime(double totalSeconds)
        {
            int minutes = (int)(totalSeconds / 60); // Get full minutes
            int seconds = (int)(totalSeconds % 60); // Get remaining seconds
            int milliseconds = (int)(((decimal)totalSeconds - (int)totalSeconds) * 1000); // Convert fraction to ms
            // D2 sets only a minimum width, so 125 minutes prints as "125".
            return string.Format("{0:D2}:{1:D2}.{2:D3}", minutes, seconds, milliseconds);
        }

        public record RecordInfo(string TrackName, string Bike, string Time, DateTime RecordDate);

        public static List<RecordInfo> GetClientRecords(string Profile)
        {
            string recordsPath = SteamHandler.ModPath + "/profiles/"+Profile+"/records.ini";
            List<RecordInfo> records = new List<RecordInfo>();

            if (!File.Exists(recordsPath)) return records;

            string[] lines = File.ReadAllLines(recordsPath);
            // Holds the most recent [section] name. Key=value lines that come before any section
            // header are skipped while it is null.
            string? currentTrack = null;

            foreach (string rawLine in lines)
            {
                string line = rawLine.Trim();
                if (string.IsNullOrEmpty(line)) continue;

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    currentTrack = line.Substring(1, line.Length - 2);
                }
                else if (line.Contains("=") && currentTrack != null)
                {
                    // The split is on every '=', so a line containing a second '=' gives more than
                    // two parts and is dropped.
                    string[] parts = line.Split('=');
                    if (parts.Length == 2)
                    {
                        string bikeName = parts[0].Trim();
                        // The value is expected as seconds, a space, then a Unix timestamp, and
                        // any fields after those two are ignored. A double space leaves an empty
                        // second field, so the timestamp parse fails.
                        string[] recordData = parts[1].Trim().Split(' ');

                        if (recordData.Length >= 2)
                        {
                            string rawTimeStr = recordData[0].Trim();
                            Console.WriteLine("Parsing time string: '" + rawTimeStr + "'"); // Debug output

                            // The time is parsed with the invariant culture, so '.' is the decimal
                            // separator whatever the system locale.
                            if (double.TryParse(rawTimeStr, NumberStyles.Float, CultureInfo.InvariantCulture, out double rawTimeSeconds) &&
                                long.TryParse(recordData[1], out long timestamp))
                            {
                                Console.WriteLine($"Parsed time: {rawTimeSeconds}");

                                string formattedTime = FormatTime(rawTimeSeconds);
                                // A timestamp outside the range DateTimeOffset supports throws
                                // ArgumentOutOfRangeException. The resulting DateTime holds UTC
                                // time with an unspecified Kind.
                                var date = DateTimeOffset.FromUnixTimeSeconds(timestamp).DateTime;
                                records.Add(new RecordInfo(currentTrack, bikeName, formattedTime, date));
                            }
                            else
                            {
                                // Reached when either the time or the timestamp fails to parse,
                                // and that record is skipped.
                                Console.WriteLine("Failed to parse time: '" + rawTimeStr + "'");
                            }
                        }
                    }
                }
            }


            return records;
        }

        /// <summary>
        /// Each subfolder name under profiles is a profile, usable as the Profile argument of
        /// GetClientRecords.
        /// </summary>
        public static List<string> GetAvailableProfiles()
        {
            string directoryPath = SteamHandler.ModPath + "/profiles/";

            if (!Directory.Exists(directoryPath))
            {
                return new List<string>(); // Return an empty list if the directory doesn't exist
            }

            // Get all folders in the profiles directory and extract their names
            return Directory.GetDirectories(directoryPath)
                            .Select(Path.GetFileName)
                            .ToList();
        }

    }
}
