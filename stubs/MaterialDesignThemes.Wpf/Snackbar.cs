// Stand-in for the package MaterialDesignThemes (not served here): a plain control, the menu only places it.
using System.Windows.Controls;

namespace MaterialDesignThemes.Wpf {
    public class Snackbar : Control {
    }
}
