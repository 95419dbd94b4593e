namespace tr_app_desktop_weight_capture.Models {
    /// <summary>
    /// One row of the live view, all as text as the grid shows it.
    /// </summary>
    public class TRScaleOnLine {
        public string name { get; set; }
        public string ip { get; set; }
        public string samples { get; set; }
        public string weight { get; set; }
        public string total { get; set; }
    }
}
