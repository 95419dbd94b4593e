using System.IO;
using Microsoft.Data.Sqlite;

namespace tr_app_desktop_weight_capture.Models {
    /// <summary>
    /// The SQLite files of the program, in the working directory: the scale settings in settings.db.
    /// </summary>
    public static class TRDataBase {
        public const string SETTINGS_DB = "settings.db";

        /// <summary>
        /// Creates the settings database and its table when missing; true once they are ready.
        /// </summary>
        public static bool createDB() {
            execute(SETTINGS_DB, "CREATE TABLE IF NOT EXISTS socket_settings (name TEXT NOT NULL, ip TEXT NOT NULL, minWeight INTEGER NOT NULL, saveZero INTEGER NOT NULL)");
            return true;
        }

        /// <summary>
        /// Opens the file, created when missing, by its full path, so that a pooled connection is
        /// never reused for the same name in another working directory.
        /// </summary>
        public static SqliteConnection open(string database) {
            SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = Path.GetFullPath(database) }.ToString());
            connection.Open();
            return connection;
        }

        public static SqliteCommand command(SqliteConnection connection, string sql, params (string name, object value)[] parameters) {
            SqliteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            foreach ((string name, object value) in parameters)
                command.Parameters.AddWithValue(name, value);
            return command;
        }

        public static void execute(string database, string sql, params (string name, object value)[] parameters) {
            using (SqliteConnection connection = open(database)) {
                command(connection, sql, parameters).ExecuteNonQuery();
            }
        }
    }
}
