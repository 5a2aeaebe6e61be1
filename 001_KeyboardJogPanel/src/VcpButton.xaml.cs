/*
 * A legend button whose properties pass straight through to named XAML parts: ButtonMain's
 * background, the Led fill and KeyboardShortcutLabel's content. The control is its own
 * DataContext, so its XAML can bind to these properties.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace KeyboardJogPanel {
    public partial class VcpButton : UserControl {
        public bool HasImage { get; set; }
        public Brush ButtonBackground { get => ButtonMain.Background; set => ButtonMain.Background = value; }
        public bool HasLed { get => _hasLed; set => HandleLed(value); }
        public Brush LedColor { get => Led.Fill; set => Led.Fill = value; }
        public Brush HoverColor { get; set; }
        public string KeyboardShortcut { get => KeyboardShortcutLabel.Content.ToString(); set => KeyboardShortcutLabel.Content = value; }
        public double HoverOpacity { get; set; } = 100;

        private bool _hasLed = false;

        public VcpButton() {
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Shows or hides the first child of contentGrid. Images that MainWindow adds later are
        /// appended, so they do not shift that index. Hidden keeps the element's layout space.
        /// </summary>
        public bool HandleLed(bool showLed) {
            _hasLed = showLed;

            if (_hasLed) {
                contentGrid.Children[0].Visibility = Visibility.Visible;
            }
            else {
                contentGrid.Children[0].Visibility = Visibility.Hidden;
            }

            return _hasLed;
        }
    }
}
