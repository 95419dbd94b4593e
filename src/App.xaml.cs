using System.Windows;
using MaterialDesignThemes.Wpf;

namespace tr_app_desktop_weight_capture {
    public partial class App : Application {
    }
}
