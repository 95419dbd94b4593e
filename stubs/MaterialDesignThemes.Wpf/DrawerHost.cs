// Stand-in for the package MaterialDesignThemes (not served here): only what this program uses.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://materialdesigninxaml.net/winfx/xaml/themes", "MaterialDesignThemes.Wpf")]

namespace MaterialDesignThemes.Wpf {
    /// <summary>
    /// Shows LeftDrawerContent at the left edge, over Content, while IsLeftDrawerOpen is true; its look
    /// is in Themes/MaterialDesignTheme.Defaults.xaml.
    /// </summary>
    public class DrawerHost : ContentControl {
        public static readonly DependencyProperty LeftDrawerContentProperty =
            DependencyProperty.Register(nameof(LeftDrawerContent), typeof(object), typeof(DrawerHost));

        public static readonly DependencyProperty IsLeftDrawerOpenProperty =
            DependencyProperty.Register(nameof(IsLeftDrawerOpen), typeof(bool), typeof(DrawerHost));

        public object LeftDrawerContent {
            get { return GetValue(LeftDrawerContentProperty); }
            set { SetValue(LeftDrawerContentProperty, value); }
        }

        public bool IsLeftDrawerOpen {
            get { return (bool)GetValue(IsLeftDrawerOpenProperty); }
            set { SetValue(IsLeftDrawerOpenProperty, value); }
        }
    }
}
