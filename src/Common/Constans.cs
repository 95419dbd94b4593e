/*
 * Holds the live view's status and alert texts, in Spanish, and the starting values of a row, with
 * the sample count as text and the total as an int.
 */
namespace tr_app_desktop_weight_capture.Common {
    /// <summary>
    /// Texts and defaults of the live view.
    /// </summary>
    public static class Constans {
        public const string EXCEPTION_RETRY = "Reintentando conexión...";
        public const string EXCEPTION_DISCONNECT = "Desconectada";
        public const string SAMPLES_DEFAULT = "0";
        public const int TOTAL_DEFAULT = 0;
        public const string TEXT_ALERT_RESTART = "Se crearán los reportes y se borrarán los pesos guardados. ¿Desea continuar?";
        public const string TEXT_ALERT_REPORT = "Reporte";
        public const string TEXT_ALERT_REPORT_CREATED = "Reportes creados con éxito.";
    }
}
