// Stand-in for the library AP.Data.Transfer (not served here): the data a scale hands on.
using System;

namespace AP.Data.Transfer.Models {
    /// <summary>
    /// One message of a scale: a reading (key, weight, unit) or a status text (message).
    /// </summary>
    public class APScale {
        public string ip { get; set; }
        public int key { get; set; }
        public string weight { get; set; }
        public string unit { get; set; }
        public string message { get; set; }
    }

    public class APSerialPortDataEventArgs : EventArgs {
        public APScale Scale { get; set; }
    }
}
