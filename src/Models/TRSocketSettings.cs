/*
 * Reads and writes the scale list in the socket_settings table of settings.db, one row per scale,
 * through TRDataBase's open, command and execute. Each method opens its own connection and closes
 * it before returning, so calls share no state. TRDataBase.createDB must have made the table
 * before any of these run.
 */
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace tr_app_desktop_weight_capture.Models {
    /// <summary>
    /// The settings of one scale, kept in the settings database; the IP identifies the scale.
    /// </summary>
    public class TRSocketSettings {
        public string name { get; set; }
        public string ip { get; set; }
        public int minWeight { get; set; }
        public bool saveZero { get; set; }

        /// <summary>
        /// Every saved scale, in the order saved.
        /// </summary>
        public static List<TRSocketSettings> GetSocketSettings() {
            List<TRSocketSettings> settings = new List<TRSocketSettings>();
            using (SqliteConnection connection = TRDataBase.open(TRDataBase.SETTINGS_DB))
            using (SqliteDataReader reader = TRDataBase.command(connection, "SELECT name, ip, minWeight, saveZero FROM socket_settings ORDER BY rowid").ExecuteReader()) {
                while (reader.Read()) {
                    // saveZero is stored as an INTEGER, 1 or 0, and GetBoolean turns it back into
                    // a bool.
                    settings.Add(new TRSocketSettings {
                        name = reader.GetString(0),
                        ip = reader.GetString(1),
                        minWeight = reader.GetInt32(2),
                        saveZero = reader.GetBoolean(3)
                    });
                }
            }
            return settings;
        }

        /// <summary>
        /// Appends a row without checking the IP, so saving the same IP twice leaves two rows, and
        /// Edit and Delete then both match them.
        /// </summary>
        public static void SaveSocketSettings(string name, string ip, int minWeight, bool saveZero) {
            TRDataBase.execute(TRDataBase.SETTINGS_DB, "INSERT INTO socket_settings (name, ip, minWeight, saveZero) VALUES ($name, $ip, $minWeight, $saveZero)",
                ("$name", name), ("$ip", ip), ("$minWeight", minWeight), ("$saveZero", saveZero));
        }

        /// <summary>
        /// Changes the scale saved with that IP.
        /// </summary>
        public static void EditSocketSettings(string name, string ip, int minWeight, bool saveZero) {
            // The IP only selects the row and is never updated; an unknown IP changes nothing.
            TRDataBase.execute(TRDataBase.SETTINGS_DB, "UPDATE socket_settings SET name = $name, minWeight = $minWeight, saveZero = $saveZero WHERE ip = $ip",
                ("$name", name), ("$ip", ip), ("$minWeight", minWeight), ("$saveZero", saveZero));
        }

        public static void DeleteSocketSettings(string ip) {
            TRDataBase.execute(TRDataBase.SETTINGS_DB, "DELETE FROM socket_settings WHERE ip = $ip", ("$ip", ip));
        }
    }
}
