/*
 * Window for registering a new scale. BtnAdd_Click requires name, IP and minimum weight to be
 * non-empty, reads all stored settings to reject an IP already present, and only then saves and
 * closes. On a duplicate IP or an empty field the window stays open. The PreviewTextInput handlers
 * filter keystrokes before they reach the text boxes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using tr_app_desktop_weight_capture.Models;
using System.Text.RegularExpressions;

namespace tr_app_desktop_weight_capture.Views.Windows {
    /// <summary>
    /// Lógica de interacción para scale_add.xaml
    /// </summary>
    public partial class scale_add : Window {
        public scale_add() {
            InitializeComponent();
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void BtnAdd_Click(object sender, RoutedEventArgs e) {
            bool exists = false;
            try {
                if (isFormValid()) {
                    //Buscar si ya existe ip
                    foreach (TRSocketSettings item in TRSocketSettings.GetSocketSettings()) {
                        // There is no break, so every stored record is scanned; any single match
                        // marks the IP as taken.
                        if (item.ip == vIP.Text) exists = true;
                    }
                    if (exists) MessageBox.Show("La báscula " + vIP.Text + " ya existe en el sistema.");
                    else {
                        // A minimum weight that Int32.Parse rejects throws here and is shown by
                        // the catch below.
                        TRSocketSettings.SaveSocketSettings(vName.Text, vIP.Text, Int32.Parse(iMinWeight.Text), (bool)bSaveZero.IsChecked);
                        MessageBox.Show("La báscula " + vIP.Text + " guardada con exito.");
                        this.Close();
                    }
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
            // Blocks any input containing a character other than a digit or a dot.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void vIP_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            Regex regex = new Regex("^[A-Za-z\\s@]*$");
            // Blocks input made only of letters, whitespace or @, so digits, dots and other
            // symbols pass.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void vName_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            Regex regex = new Regex("[^a-zA-Z0-9\\s]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
