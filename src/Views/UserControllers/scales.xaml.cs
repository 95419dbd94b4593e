/*
 * Shows the stored scale settings in a data grid and opens windows to add or edit them.
 * LoadControl rebuilds listScales from TRSocketSettings.GetSocketSettings at several points: when
 * the menu shows this control, when its title is pressed, and when an add or edit window it opened
 * starts closing, because each such window has its Closing event wired to OnWindowClosing.
 * Selecting a row opens an edit window loaded by that row's IP.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using tr_app_desktop_weight_capture.Models;
using tr_app_desktop_weight_capture.Views.Windows;

namespace tr_app_desktop_weight_capture.Views.UserControllers {
    /// <summary>
    /// Lógica de interacción para scales.xaml
    /// </summary>
    public partial class scales : UserControl {
        /// <summary>
        /// Backing list for the grid. LoadControl refills this same instance rather than replacing
        /// it.
        /// </summary>
        IList<TRSocketSettings> listScales = new List<TRSocketSettings>();

        public scales() {
            InitializeComponent();
            LoadControl();
        }

        public void LoadControl() {
            try {
                if (TRDataBase.createDB()) {
                    // Detaching first matters because listScales is the same instance each time.
                    // Reassigning an unchanged ItemsSource raises no change, so the grid would not
                    // show the refilled rows.
                    dgSacales.ItemsSource = null;
                    listScales.Clear();
                    foreach (TRSocketSettings item in TRSocketSettings.GetSocketSettings()) {
                        // Only these four properties are copied; any others stay at their
                        // defaults.
                        listScales.Add(new TRSocketSettings {
                            name = item.name,
                            ip = item.ip,
                            minWeight = item.minWeight,
                            saveZero = item.saveZero
                        });
                    }

                    dgSacales.ItemsSource = listScales;
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        private void title_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            LoadControl();
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e) {
            scale_add scale_add = new scale_add();
            scale_add.Show();
            scale_add.Closing += OnWindowClosing;
        }

        public void OnWindowClosing(object sender, CancelEventArgs e) {
            LoadControl();
        }

        private void dgSacales_SelectedCellsChanged(object sender, SelectedCellsChangedEventArgs e) {
            try {
                TRSocketSettings row = (TRSocketSettings)dgSacales.SelectedItem;
                if (row != null) {
                    var scale_edit = new scale_edit();
                    // Each selection change opens another edit window, which finds its record by
                    // this IP.
                    scale_edit.LoadScale(row.ip);
                    scale_edit.Show();
                    scale_edit.Closing += OnWindowClosing;
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
