// Stand-in for the library AP.Data.Transfer (not served here): the kinds of communication, the
// factory that makes them and the signals they raise.
using AP.Data.Transfer.Controllers;
using AP.Data.Transfer.Models;
using System.Net.Sockets;

namespace AP.Data.Transfer.Common {
    public enum CommunicationType {
        Socket
    }
}

namespace AP.Data.Transfer.Sdk.Services {
    public static class APCommunicationFactory {
        /// <summary>
        /// Socket is the only kind there is: each call gives a new controller.
        /// </summary>
        public static object GetCommunication(AP.Data.Transfer.Common.CommunicationType type) {
            return new APSocketController();
        }
    }
}

namespace AP.Data.Transfer.Services {
    public static class APCommunicationSignal {
        public delegate void ShowMessage(string Message);
        public delegate void Offline(Socket Client);
        public delegate void Online();
        public delegate void Retry(Socket Client);
        public delegate void Disconnect(APScale Scale);
        public delegate void CheckNetwork(string Message);
        public delegate void SecurityPermission(string Message);
        public delegate void SocketClosed(string Message);
        public delegate void ScaleStatus(APScale Scale);
    }
}
