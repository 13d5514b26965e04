/*
 * Helpers for mod handling. It defines the data shapes for mod listings, ratings and files, and
 * checks for ReShade in the game folder. It fetches ratings and writes them onto a ModInfo in
 * place. It keeps a download record as a JSON array of mod IDs, which SaveDownloadStatus writes
 * and CheckIfModDownloaded reads, both through DownloadStatusFile. IsReshadeInstalled depends on
 * SteamHandler.GamePath having been set beforehand.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace MxBikesLauncher.Components
{
    internal class LauncherHelper
    {
        /// <summary>
        /// A relative file name, so it resolves against the process's current working directory;
        /// its content is a JSON array of mod IDs such as [3, 7].
        /// </summary>
        public const string DownloadStatusFile = "mod_downloads.json";

        public class ModsResponse
        {
            public List<ModInfo> Mods { get; set; }
        }

        public class ModInfo
        {
            public int Id { get; set; }                      // ID des Mod
            public string Title { get; set; }                     // Titel des Mods
            public string Author { get; set; }                    // Name des Autors
            public DateTime ReleaseDate { get; set; }             // Veröffentlichungsdatum
            public string ImageUrl { get; set; }                  // URL des Mod-Icons
            public double Rating { get; set; }                    // Durchschnittliche Bewertung
            public int RatingCount { get; set; }                  // Anzahl der Bewertungen
            public int IsGameInstallation { get; set; }           // Malt der Mod die MXB-Installation?
            public int IsReshade { get; set; }                    // Malt der Mod Reshade (Grafik-Injektor)?
            public string Description { get; set; }               // Ausführlichere Beschreibung des Mods
            public List<string> IsBikePaintingFor { get; set; }   // Welche Fahrzeugklasse wird adressiert
            public int IsRiderGearPaint { get; set; }             // Werden Rider Skins angeboten?
            public int IsRiderGloves { get; set; }                // Malt der Mod die Rider-Handschuhe?
            public bool IsModDownloaded { get; set; }             // Flag zur Repräsentation ob die Mod installiert ist
            public List<string> Categories { get; set; }          // Kategorien, in die der Mod eingeordnet ist
            public List<ModFile> Files { get; set; }              // Mitgelieferte Dateien im Mod
            public List<ModRating> RatingData { get; set; }       // Ratings
        }
        /// <summary>
        /// Pairs one download URL with the path it is meant to be stored under.
        /// </summary>
        public class ModFile
        {
            public string Url { get; set; }
            public string TargetPath { get; set; }
        }

        /// <summary>
        /// Shape of the rating endpoint's reply; GetRating copies its Rating and RatingCount onto
        /// the ModInfo.
        /// </summary>
        public class ModRating
        {
            public int ModId { get; set; }
            public int RatingCount { get; set; }
            public double Rating { get; set; }
        }


        /// <summary>
        /// Returns true only when the game folder exists and holds both ReShade.ini and
        /// opengl32.dll; a null or missing GamePath, a missing file or any exception gives false.
        /// </summary>
        public static bool IsReshadeInstalled()
        {
            string GameFolderPath = SteamHandler.GamePath;
            string[] requiredFiles = { "ReShade.ini", "opengl32.dll" };

            try
            {
                if (!Directory.Exists(GameFolderPath))
                {
                    return false;
                }

                foreach (string fileName in requiredFiles)
                {
                    if (!File.Exists(Path.Combine(GameFolderPath, fileName)))
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fetches one ModRating by mod ID. When the reply is not null, it appends it to RatingData
        /// and overwrites Rating and RatingCount with it. Calling twice leaves two entries in
        /// RatingData but only the latest values in the fields. Any failure is written to the
        /// console and leaves the mod as it was.
        /// </summary>
        public static async Task GetRating(ModInfo mod)
        {
            try
            {
                var ratingResponse = await HttpClient.clientHttp.GetFromJsonAsync<ModRating>($"Launcher/api/GetModRating?ModId={mod.Id}");

                if (ratingResponse != null)
                {
                    // Creates the list on first use so Add does not hit a null list.
                    mod.RatingData ??= new List<ModRating>();
                    mod.RatingData.Add(ratingResponse);

                    mod.Rating = ratingResponse.Rating;
                    mod.RatingCount = ratingResponse.RatingCount;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler beim Abrufen der Rating-Daten für Mod {mod.Id}: {ex.Message}");
            }
        }


        /// <summary>
        /// Reads the whole record on every call. A missing file, a literal null JSON value or any
        /// read or parse error all give false, so an error reads the same as not downloaded.
        /// </summary>
        public static async Task<bool> CheckIfModDownloaded (int ModId)
        {
            // Prüft, ob eine Datei heruntergeladen wurde
            try
            {
                if (!File.Exists(DownloadStatusFile))
                    return false;

                var json = await File.ReadAllTextAsync(DownloadStatusFile);
                var downloadedMods = JsonConvert.DeserializeObject<HashSet<int>>(json) ?? new HashSet<int>();

                return downloadedMods.Contains(ModId);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler beim Prüfen der Mod {ModId}: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Read-modify-write of the record: loads the existing set, adds the ID and rewrites the
        /// whole file. Adding an ID already present changes nothing, so saving 7 over [3, 7] writes
        /// [3, 7] again. Unlike the check, nothing is caught here, so a read, parse or write error
        /// reaches the caller.
        /// </summary>
        public static void SaveDownloadStatus(int ModId)
        {
            // Speichere in einer Datei, welche Mods heruntergeladen wurden
            var downloadedMods = new HashSet<int>();

            if (File.Exists(DownloadStatusFile))
            {
                downloadedMods = JsonConvert.DeserializeObject<HashSet<int>>(File.ReadAllText(DownloadStatusFile))
                                  ?? new HashSet<int>();
            }

            downloadedMods.Add(ModId);

            File.WriteAllText(DownloadStatusFile,
                              JsonConvert.SerializeObject(downloadedMods, Formatting.Indented));
        }

        /// <summary>
        /// Takes a file path, not a folder, and creates its parent folder; Mods/tracks/a.pkz
        /// creates Mods/tracks along with any missing folders above it.
        /// </summary>
        public static void EnsureDirectoryExists(string filePath)
        {
            // Sorgt dafür, dass das Verzeichnis existiert
            string directory = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
                Console.WriteLine($"Verzeichnis erstellt: {directory}");
            }
        }

    }
}
