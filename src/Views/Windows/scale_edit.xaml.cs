/*
 * Window for changing or removing one stored scale. The caller runs LoadScale with an IP to fill
 * the form from the stored settings, then shows the window. Both edit and delete act on whatever
 * vIP holds at click time and close the window on success, which lets the opener refresh its list
 * through Closing. Form validation and the name and weight key filters match the add window; there
 * is no IP filter.
 */
using System;
using System.Windows;
using System.Windows.Input;
using tr_app_desktop_weight_capture.Models;
using System.Text.RegularExpressions;

namespace tr_app_desktop_weight_capture.Views.Windows {
    /// <summary>
    /// Lógica de interacción para scale_edit.xaml
    /// </summary>
    public partial class scale_edit : Window {
        public scale_edit() {
            InitializeComponent();
        }

        public void LoadScale(string ip) {
            try {
                // There is no early exit, so if several records share the IP the last one fills
                // the form; if none match, the form is left unfilled.
                foreach (TRSocketSettings item in TRSocketSettings.GetSocketSettings()) {
                    if (item.ip == ip) {
                        vName.Text = item.name;
                        vIP.Text = item.ip;
                        iMinWeight.Text = item.minWeight.ToString();
                        bSaveZero.IsChecked = item.saveZero;
                    }
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        private void BtnDelete_Click(object sender, RoutedEventArgs e) {
            var result = MessageBox.Show("¿Seguro que desea eliminar esta báscula?",
              "Eliminar",
              MessageBoxButton.YesNo);
            // Only an explicit Yes deletes; No keeps the record and leaves the window open.
            if (result is MessageBoxResult.Yes) {
                TRSocketSettings.DeleteSocketSettings(vIP.Text);
                this.Close();
            }
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e) {
            try {
                if (isFormValid()) {
                    // If the minimum weight fails to parse, the catch below shows the message and
                    // the window stays open.
                    TRSocketSettings.EditSocketSettings(vName.Text, vIP.Text, Int32.Parse(iMinWeight.Text), (bool)bSaveZero.IsChecked);
                    MessageBox.Show("La báscula " + vName.Text + " editada con exito.");
                    this.Close();
                } else {
                    MessageBox.Show("Es necesario llenar todos los campos.");
                }
            } catch (Exception ex) {
                MessageBox.Show(ex.Message);
            }
        }

        public bool isFormValid() {
            bool isValid = true;
            if (vName.Text == "") isValid = false;
            else if (vIP.Text == "") isValid = false;
            else if (iMinWeight.Text == "") isValid = false;
            return isValid;
        }

        private void iMinWeight_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            Regex regex = new Regex("[^0-9.]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void vName_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            Regex regex = new Regex("[^a-zA-Z0-9\\s]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
