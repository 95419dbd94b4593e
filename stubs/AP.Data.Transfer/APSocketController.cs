// Stand-in for the library AP.Data.Transfer (not served here): a TCP server that the scales connect
// to. A scale sends one text line a message: "<number> <unit>" (such as "12.50 kg") for a reading,
// any other text for its status.
using AP.Data.Transfer.Models;
using AP.Data.Transfer.Services;
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace AP.Data.Transfer.Controllers {
    public class APSocketController {
        /// <summary>
        /// Port listened on when the environment variable AP_SOCKET_PORT is not set.
        /// </summary>
        public const int DEFAULT_PORT = 5000;

        public Socket serverSocket;

        public event EventHandler<APSerialPortDataEventArgs> NewSerialPortDataRecieved;
        public event APCommunicationSignal.ShowMessage OnShowMessage;
        public event APCommunicationSignal.Offline OnOffline;
        public event APCommunicationSignal.Online OnOnline;
        public event APCommunicationSignal.Retry OnRetry;
        public event APCommunicationSignal.Disconnect OnDisconnect;
        public event APCommunicationSignal.CheckNetwork OnCheckNetwork;
        public event APCommunicationSignal.SecurityPermission OnSecurityPermission;
        public event APCommunicationSignal.SocketClosed OnSocketClosed;
        public event APCommunicationSignal.ScaleStatus OnScaleStatus;

        /// <summary>
        /// Listens on all IPv4 addresses, so a client's address reads as plain "a.b.c.d".
        /// </summary>
        public void Init() {
            string port = Environment.GetEnvironmentVariable("AP_SOCKET_PORT");
            serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            serverSocket.Bind(new IPEndPoint(IPAddress.Any, string.IsNullOrEmpty(port) ? DEFAULT_PORT : int.Parse(port)));
            serverSocket.Listen();
        }

        /// <summary>
        /// Reads the scale's lines in the background and raises the events on that thread.
        /// </summary>
        public void Sync(Socket client) {
            OnOnline?.Invoke();
            Task.Run(() => Read(client));
        }

        private async Task Read(Socket client) {
            string ip = ((IPEndPoint)client.RemoteEndPoint).Address.ToString();
            int key = 0;
            try {
                using (StreamReader reader = new StreamReader(new NetworkStream(client))) {
                    string line;
                    while ((line = await reader.ReadLineAsync()) != null) {
                        string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                        if (parts.Length == 2 && double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                            NewSerialPortDataRecieved?.Invoke(this, new APSerialPortDataEventArgs { Scale = new APScale { ip = ip, key = ++key, weight = parts[0], unit = parts[1] } });
                        else if (line.Trim() != "")
                            OnScaleStatus?.Invoke(new APScale { ip = ip, message = line.Trim() });
                    }
                }
                OnOffline?.Invoke(client);
            } catch (Exception ex) when (ex is IOException || ex is SocketException) {
                OnRetry?.Invoke(client);
            } finally {
                client.Close();
            }
        }
    }
}
