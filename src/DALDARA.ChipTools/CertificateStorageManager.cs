/*
 * Maps firmware download ids to certificate image paths and saves the map as JSON in a folder
 * under the user's temp directory. The static constructor creates that folder and reloads the map
 * before any member runs. CertificateDownloaded records a path and GetFilePath resolves one, and
 * each saves the map whenever it changes it. Read and write errors are swallowed, so the map may
 * exist only in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace DALDARA.ChipTools
{
    public static class CertificateStorageManager
    {
        private const string TempFolderName = "DaldaraCertStorage";
        private const string StateFileName = "data.json";
        private static readonly string TempPath;
        /// <summary>
        /// When written only through CertificateDownloaded, a path is held by at most one id.
        /// </summary>
        private static readonly IDictionary<int, string> DownloadedCertificates;

        private static readonly JsonSerializer JsonSerializer;

        static CertificateStorageManager()
        {
            TempPath = Path.Combine(Path.GetTempPath(), TempFolderName);

            DownloadedCertificates = new Dictionary<int, string>();

            JsonSerializer = JsonSerializer.CreateDefault();

            if (!Directory.Exists(TempPath))
            {
                Directory.CreateDirectory(TempPath);
            }

            LoadState();
        }

        public static string GetTempFilePath(int firmwareDownloadId)
        {
            return Path.Combine(TempPath, string.Format("{0}.jpg", firmwareDownloadId));
        }

        public static string GetFilePath(int firmwareDownloadId)
        {
            // A recorded path whose file has gone is dropped and saved, so later calls go straight
            // to the fallback.
            if (DownloadedCertificates.ContainsKey(firmwareDownloadId))
            {
                if (File.Exists(DownloadedCertificates[firmwareDownloadId]))
                {
                    return DownloadedCertificates[firmwareDownloadId];
                }

                DownloadedCertificates.Remove(firmwareDownloadId);
                SaveState();
            }

            // The fallback is "<id>.jpg" in the storage folder; id 42 gives
            // DaldaraCertStorage\42.jpg under the temp path.
            if (File.Exists(GetTempFilePath(firmwareDownloadId)))
            {
                return GetTempFilePath(firmwareDownloadId);
            }

            // Callers get an empty string, not null, when neither location has a file.
            return string.Empty;
        }

        public static void CertificateDownloaded(int firmwareDownloadId, string filePath)
        {
            // Paths are compared ignoring case under the current culture, so a path recorded for
            // an older id moves to the new id.
            if (DownloadedCertificates.Any(x => string.Equals(x.Value, filePath, StringComparison.CurrentCultureIgnoreCase)))
            {
                DownloadedCertificates.Remove(DownloadedCertificates
                                                  .First(x =>
                                                         string.Equals(x.Value, filePath,
                                                                       StringComparison.CurrentCultureIgnoreCase))
                                                  .Key);
            }

            // The indexer replaces any path already recorded for this id rather than throwing.
            DownloadedCertificates[firmwareDownloadId] = filePath;
            SaveState();
        }

        #region persistence

        private static void SaveState()
        {
            try
            {
                // StreamWriter truncates the file, so each save rewrites the whole map.
                using (var writer = new StreamWriter(Path.Combine(TempPath, StateFileName)))
                {
                    JsonSerializer.Serialize(writer, DownloadedCertificates);
                }
            }
            catch
            {
            }
        }

        private static void LoadState()
        {
            try
            {
                var saveFilePath = Path.Combine(TempPath, StateFileName);
                if (File.Exists(saveFilePath))
                {
                    using (var reader = new StreamReader(saveFilePath))
                    {
                        using (var jsonReader = new JsonTextReader(reader))
                        {
                            var state = JsonSerializer.Deserialize<IDictionary<int, string>>(jsonReader);
                            // The map is cleared only after deserializing succeeds, so a bad file
                            // leaves the existing entries in place.
                            DownloadedCertificates.Clear();
                            foreach (var item in state)
                            {
                                DownloadedCertificates.Add(item);
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        #endregion
    }
}
