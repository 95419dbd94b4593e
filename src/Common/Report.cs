using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using tr_app_desktop_weight_capture.Models;

namespace tr_app_desktop_weight_capture.Common {
    /// <summary>
    /// The readings of each scale, kept in its own SQLite file "&lt;ip with its dots as _&gt;.db" in the
    /// working directory, and the CSV reports written from them into the folder "reports".
    /// </summary>
    public static class Report {
        public const string REPORTS_FOLDER = "reports";

        /// <summary>
        /// Stores one reading; the weight is text as the view formats it in the current culture.
        /// The reading is written when save returns.
        /// </summary>
        public static void save(int key, string weight, string unit, string ip, string database) {
            using (SqliteConnection connection = open(database)) {
                TRDataBase.command(connection, "INSERT INTO weights (key, weight, unit, date) VALUES ($key, $weight, $unit, $date)",
                    ("$key", key), ("$weight", float.Parse(weight)), ("$unit", unit), ("$date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The scale's samples and total as stored, as text that float.Parse reads back.
        /// </summary>
        public static Task<TRScaleOnLine> getInfoTotalByDataBase(string name, string ip) {
            (long samples, float total) = totals(ip);
            return Task.FromResult(new TRScaleOnLine { name = name, ip = ip, samples = samples.ToString(), total = total.ToString() });
        }

        /// <summary>
        /// Writes "reports/&lt;name&gt;_&lt;ip&gt;_&lt;time&gt;.csv": a line per stored reading, then its samples and total.
        /// </summary>
        public static Task createReport(string name, string ip) {
            StringBuilder csv = new StringBuilder("key,weight,unit,date\n");
            using (SqliteConnection connection = open(database(ip)))
            using (SqliteDataReader reader = TRDataBase.command(connection, "SELECT key, weight, unit, date FROM weights ORDER BY rowid").ExecuteReader()) {
                while (reader.Read())
                    csv.Append(reader.GetInt32(0) + "," + reader.GetFloat(1).ToString(CultureInfo.InvariantCulture) + "," + reader.GetString(2) + "," + reader.GetString(3) + "\n");
            }
            (long samples, float total) = totals(ip);
            csv.Append("samples," + samples + ",total," + total.ToString(CultureInfo.InvariantCulture) + "\n");
            write(name + "_" + ip.Replace(".", "_"), csv);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Writes "reports/final_&lt;time&gt;.csv": each saved scale with its samples and total, then the
        /// grand total.
        /// </summary>
        public static Task finalReport() {
            StringBuilder csv = new StringBuilder("name,ip,samples,total\n");
            float grandTotal = 0;
            foreach (TRSocketSettings setting in TRSocketSettings.GetSocketSettings()) {
                (long samples, float total) = totals(setting.ip);
                grandTotal += total;
                csv.Append(setting.name + "," + setting.ip + "," + samples + "," + total.ToString(CultureInfo.InvariantCulture) + "\n");
            }
            csv.Append("total,,," + grandTotal.ToString(CultureInfo.InvariantCulture) + "\n");
            write("final", csv);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes the scale's stored readings.
        /// </summary>
        public static Task delete(string ip) {
            using (SqliteConnection connection = open(database(ip))) {
                TRDataBase.command(connection, "DELETE FROM weights").ExecuteNonQuery();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The file that holds the scale's readings: its IP with the dots as "_", then ".db".
        /// </summary>
        public static string database(string ip) {
            return ip.Replace(".", "_") + ".db";
        }

        private static SqliteConnection open(string database) {
            SqliteConnection connection = TRDataBase.open(database);
            TRDataBase.command(connection, "CREATE TABLE IF NOT EXISTS weights (key INTEGER NOT NULL, weight REAL NOT NULL, unit TEXT NOT NULL, date TEXT NOT NULL)").ExecuteNonQuery();
            return connection;
        }

        private static (long samples, float total) totals(string ip) {
            using (SqliteConnection connection = open(database(ip)))
            using (SqliteDataReader reader = TRDataBase.command(connection, "SELECT COUNT(*), TOTAL(weight) FROM weights").ExecuteReader()) {
                reader.Read();
                return (reader.GetInt64(0), (float)reader.GetDouble(1));
            }
        }

        /// <summary>
        /// The time in the name, to the millisecond, keeps each report from overwriting another.
        /// </summary>
        private static void write(string name, StringBuilder csv) {
            Directory.CreateDirectory(REPORTS_FOLDER);
            File.WriteAllText(Path.Combine(REPORTS_FOLDER, name + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".csv"), csv.ToString());
        }
    }
}
