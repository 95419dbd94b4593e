/*
 * A WPF view that shows one grid row per configured scale and keeps the rows current from a socket
 * controller. LoadScales builds the rows and the ip-keyed settings from stored data. When the
 * control first loads, LoadComunication wires the controller's events, initializes it and starts a
 * background loop that accepts clients. Each reading is moved to the UI thread, compared with the
 * scale's minimum, shown, saved, and then all totals are reloaded from storage by LoadReportScale.
 * Rows, settings and incoming readings are matched by ip string, so LoadScales must fill the
 * dictionary before any reading can be matched.
 */
using AP.Data.Transfer.Common;
using AP.Data.Transfer.Controllers;
using AP.Data.Transfer.Models;
using AP.Data.Transfer.Sdk.Services;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using tr_app_desktop_weight_capture.Common;
using tr_app_desktop_weight_capture.Models;

namespace tr_app_desktop_weight_capture.Views.UserControllers
{
    public partial class scales_online : UserControl
    {
        /// <summary>
        /// Stays null until LoadComunication assigns it, and Loaded uses that null as its once-only
        /// guard.
        /// </summary>
        public APSocketController socketController;
        /// <summary>
        /// Keyed by ip. A duplicate ip in the stored settings makes Add throw, and LoadScales then
        /// stops with a message box.
        /// </summary>
        public Dictionary<string , TRSocketSettings> settingScalesDictionary { get; set; } = new Dictionary<string, TRSocketSettings>();
        public Dictionary<string, int> keyScalesDictionary { get; set; } = new Dictionary<string, int>();

        /// <summary>
        /// Backs the grid. Rows are changed in place and the grid is refreshed afterwards, rather
        /// than being replaced.
        /// </summary>
        IList<TRScaleOnLine> listScales = new List<TRScaleOnLine>();

        /// <summary>
        /// Holds the last accepted reading after the minimum-weight check, so a reading below the
        /// minimum is stored as 0.
        /// </summary>
        public float fWeight = 0;

        /// <summary>
        /// Sum of the stored totals of every configured scale, as last computed by LoadReportScale.
        /// </summary>
        public float total = 0;
        
        public scales_online()
        {
            InitializeComponent();
        }

        private void scales_online_Loaded(object sender, RoutedEventArgs e)
        {
            LoadScales();
            // Loaded runs again each time the menu shows this view; the communication is started once.
            if (socketController == null)
                LoadComunication();
        }

        /// <summary>
        /// Puts the controller's status text for this scale into the row's weight column.
        /// </summary>
        private void ScaleStatus(APScale Scale)
        {
            RefreshRow(Scale.ip, Scale.message);
        }

        private void SocketClose(string Message)
        {
            Trace.WriteLine("SocketClose");
        }


        private void SecurityPermission(string Message)
        {
            Trace.WriteLine("SecurityPermission");
        }

        private void CheckNetwork(string Message)
        {
            Trace.WriteLine("CheckNetwork");
        }

        private async void Disconnect(APScale Scale)
        {
            await RefreshRow(Scale.ip, Constans.EXCEPTION_RETRY);
        }

        private void Retry(Socket Client)
        {
            // The row is located by the remote address's text, so it must equal the ip stored in
            // the settings.
            String ip = ((IPEndPoint)Client.RemoteEndPoint).Address.ToString();
            RefreshRow(ip, Constans.EXCEPTION_RETRY);
        }

        private void Online()
        {
            Trace.WriteLine("Online");
        }

        private void Offline(Socket Client)
        {
            String ip = ((IPEndPoint)Client.RemoteEndPoint).Address.ToString();
            RefreshRow(ip, Constans.EXCEPTION_DISCONNECT);
        }

        private void ShowMessage(string Message)
        {
            Trace.WriteLine("ShowMessage: " + Message);
        }

        public void LoadScales()
        {
            try
            {
                // ItemsSource is detached before listScales is cleared. Reassigning the same list
                // at the end makes the grid rebind. If Add throws on a duplicate ip, the binding
                // is never restored and the grid stays empty.
                dgSacales.ItemsSource = null;
                settingScalesDictionary.Clear();
                keyScalesDictionary.Clear();
                listScales.Clear();

                // When createDB returns false, no rows are added and the grid binds to an empty
                // list.
                if(TRDataBase.createDB())
                {
                    foreach(TRSocketSettings setting in TRSocketSettings.GetSocketSettings())
                    {
                        listScales.Add(new TRScaleOnLine
                        {
                            name = setting.name,
                            ip = setting.ip,
                            samples = Constans.SAMPLES_DEFAULT,
                            weight = Constans.EXCEPTION_DISCONNECT,
                            total = Constans.TOTAL_DEFAULT.ToString()
                        });
                        settingScalesDictionary.Add(setting.ip, setting);
                        keyScalesDictionary.Add(setting.ip, 0);
                    }
                }

                dgSacales.ItemsSource = listScales;
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void LoadComunication()
        {
            try
            {
                // If the cast fails, socketController stays null and the next Loaded tries again.
                // If Init throws after the assignment, no retry happens.
                socketController = (APSocketController)APCommunicationFactory.GetCommunication(CommunicationType.Socket);
                socketController.NewSerialPortDataRecieved += SocketController_NewSocketDataRecieved;
                socketController.OnShowMessage += ShowMessage;

                socketController.OnOffline += Offline;

                socketController.OnOnline += Online;

                socketController.OnRetry += Retry;

                socketController.OnDisconnect += Disconnect;

                socketController.OnCheckNetwork += CheckNetwork;

                socketController.OnSecurityPermission += SecurityPermission;

                socketController.OnSocketClosed += SocketClose;

                socketController.OnScaleStatus += ScaleStatus;

                socketController.Init();
                // This runs on the thread pool for the life of the app and has no exit condition.
                // Sync is called synchronously, so the next accept only starts after Sync returns.
                Task.Run(async () =>
                {
                    while (true)
                    {
                        // A failed accept or sync is reported and the next connection is still accepted.
                        try
                        {
                            Socket client = await socketController.serverSocket.AcceptAsync();
                            socketController.Sync(client);
                        }
                        catch (Exception ex)
                        {
                            // ShowMessage only writes a trace, so failures in the loop are not
                            // shown to the user.
                            ShowMessage(ex.Message);
                        }
                    }
                });
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Example: stored totals "12.5" and "7.25" give a sumTotal of 19.75, shown as "19.75". An
        /// unparsable stored total makes float.Parse throw out of this method. When the grid has no
        /// ItemsSource, total is zeroed but the labels are left as they were.
        /// </summary>
        public async Task LoadReportScale(string unit)
        {

            // The combined total is rebuilt from zero on each call, summing the stored total of
            // every configured scale in a local, so calls that overlap at their awaits don't add
            // to each other's sum.
            total = 0;
            float weight = 0;
            float sumTotal = 0;

            if (dgSacales.ItemsSource != null)
            {
                foreach (KeyValuePair<string, TRSocketSettings> scale in settingScalesDictionary)
                {
                    TRScaleOnLine storedScale = await Report.getInfoTotalByDataBase(scale.Value.name, scale.Value.ip);
                    weight = float.Parse(storedScale.total);
                    sumTotal += weight;
                    foreach (TRScaleOnLine row in dgSacales.Items)
                    {
                        if (row.ip == storedScale.ip)
                        {
                            row.samples = storedScale.samples;
                            // Each row's total uses the same n2 format as the combined total, for
                            // example 1234.5 shows as 1,234.50 under en-US.
                            row.total = weight.ToString("n2");
                        }
                    }
                }

                total = sumTotal;
                totalWeight.Text = total.ToString("n2");
                unitWeight.Text = unit;
                dgSacales.Items.Refresh();
            }
        }


        /// <summary>
        /// Dispatcher.Invoke runs this method again on the UI thread and returns its Task, which is
        /// awaited here.
        /// </summary>
        private async Task RefreshRow(string ip, string message)
        {
            // Status events arrive on the controller's thread; the grid is touched on the UI thread only.
            if (!Dispatcher.CheckAccess())
            {
                await Dispatcher.Invoke(() => RefreshRow(ip, message));
                return;
            }
            if (dgSacales.ItemsSource != null)
            {
                foreach (TRScaleOnLine row in dgSacales.Items)
                {
                    if (row.ip == ip)
                        row.weight = message;
                }
                // Rows were changed in place, so the view is rebuilt for the new text to appear.
                dgSacales.Items.Refresh();
            }
        }

        /// <summary>
        /// A zero reading is stored only when saveZero is true. Any other value is parsed and
        /// re-formatted to two decimals.
        /// </summary>
        private async Task Save(int key, string weight, string unit, string ip, string database, bool saveZero)
        {
            bool save = true;
            // The incoming string was produced with n2. Parse's default style allows thousands
            // separators, so "1,234.50" reads back as 1234.5 under the same culture.
            float fweight = float.Parse(weight);
            if (fweight == 0)
                save = saveZero;

            if(save)
                Report.save(key, fweight.ToString("n2"), unit, ip, database);
        }

        private void SocketController_NewSocketDataRecieved(object sender, APSerialPortDataEventArgs e)
        {
            // The pool thread only schedules the work. The handler body runs on the UI thread, so
            // dictionary reads and grid updates happen there.
            Task.Run(() => {

                Dispatcher.Invoke(async () => {

                    TRSocketSettings settingScale;

                    // Readings with no scale or no ip are dropped without notice. So are readings
                    // from an ip that has no settings.
                    if (e.Scale == null || e.Scale.ip == null)
                        return;

                    if (!settingScalesDictionary.TryGetValue(e.Scale.ip, out settingScale) || settingScale == null)
                        return;

                    float readWeight;
                    // Unparsable, NaN and infinite readings are discarded, and the row keeps its
                    // previous text.
                    if (!float.TryParse(e.Scale.weight, out readWeight) || !float.IsFinite(readWeight))
                        return;

                    // Example: with minWeight 0.5, a reading of 0.3 becomes 0. If that scale's
                    // saveZero is false, Save then stores nothing.
                    fWeight = readWeight < settingScale.minWeight ? 0 : readWeight;
                    

                    // Display comes first, then storage. Totals are reloaded last so they include
                    // the reading just saved.
                    await RefreshRow(e.Scale.ip, fWeight.ToString("n2") + " "+e.Scale.unit);
                    await Save(e.Scale.key, fWeight.ToString("n2"), e.Scale.unit, e.Scale.ip, Report.database(e.Scale.ip), settingScale.saveZero);
                    await LoadReportScale(e.Scale.unit);
                });
            });
        }

        private async void BtnReport_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Per-scale reports are created before the final report, and stored data is
                // deleted only after both. An exception at any step skips the steps after it.
                if (MessageBox.Show(Constans.TEXT_ALERT_RESTART, Constans.TEXT_ALERT_REPORT, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    foreach (KeyValuePair<string, TRSocketSettings> scale in settingScalesDictionary)
                        await Report.createReport(scale.Value.name, scale.Value.ip);

                    await Report.finalReport();

                    foreach (KeyValuePair<string, TRSocketSettings> scale in settingScalesDictionary)
                        await Report.delete(scale.Value.ip);

                    // The empty unit clears the unit label. After the deletion, the totals come
                    // from whatever storage still holds.
                    await LoadReportScale("");
                    MessageBox.Show(Constans.TEXT_ALERT_REPORT_CREATED, Constans.TEXT_ALERT_REPORT);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
