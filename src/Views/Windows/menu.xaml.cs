/*
 * Main window that swaps two user controls in ContentMenu: the online scales view, shown at start,
 * and the scale settings list. Both controls are created once with the window and reused, so the
 * menu handlers call their load methods before showing them to refresh the data. The window title
 * carries the assembly version. The side menu closes on mouse-up unless the click was on a scroll
 * bar.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using tr_app_desktop_weight_capture.Models;
using tr_app_desktop_weight_capture.Views.UserControllers;

namespace tr_app_desktop_weight_capture.Views.Windows {
    /// <summary>
    /// Lógica de interacción para menu.xaml
    /// </summary>
    public partial class menu : Window {
        private scales_online Scales_Online = new scales_online();
        private scales Scales = new scales();

        public menu() {
            InitializeComponent();
            Title = "Ver. " + Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString();
            ContentMenu.Content = Scales_Online;
        }

        #region Interactions

        private void UIElement_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            //Si clic en scrollbar, no cerrar
            for (DependencyObject dep = (DependencyObject)Mouse.Captured; dep != null; dep = VisualTreeHelper.GetParent(dep)) {
                if (dep is ScrollBar) return;
            }
            MenuToggleButton.IsChecked = false;
        }

        private void OnCopy(object sender, ExecutedRoutedEventArgs e) {
            if (e.Parameter is string s) {
                try {
                    Clipboard.SetDataObject(s);
                } catch (Exception ex) {
                    // Clipboard failures are only traced, not shown to the user.
                    Trace.WriteLine(ex.ToString());
                }
            }
        }

        private void OnSelectedItemChanged(object sender, DependencyPropertyChangedEventArgs e) {
            //Reinicia la posición del Scroll siempre que hay un cambio de control
            MainScrollViewer.ScrollToHome();
        }

        private void MenuToggleButton_OnClick(object sender, RoutedEventArgs e) {
        }

        #endregion

        private void ItemScale_Selected(object sender, RoutedEventArgs e) {
            Scales.LoadControl();
            ContentMenu.Content = Scales;
        }

        private void ItemScale_in_process_Selected(object sender, RoutedEventArgs e) {
            Scales_Online.LoadScales();
            ContentMenu.Content = Scales_Online;
        }

        private void btnExit_Click(object sender, RoutedEventArgs e) {
            Close();
        }
    }
}
