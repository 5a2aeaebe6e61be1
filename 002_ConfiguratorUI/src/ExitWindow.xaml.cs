/*
 * Shows a confirmation dialog with a warning icon and reports the user's choice through
 * DialogResult. The confirm button yields true, while the deny and exit buttons both yield false,
 * and each then closes the window. The constructor loads the icon from an embedded SVG resource
 * and records the window in a static field. Four shared mouse handlers recolour the buttons by
 * their Name so they look hovered, pressed and released.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Reflection;
using System.Resources;
using System.IO;


namespace ConfiguratorUI
{
    /// <summary>
    /// Interaction logic for ExitWindow.xaml
    /// </summary>
    public partial class ExitWindow : Window
    {
        /// <summary>
        /// Set by the constructor, so it refers to the most recently created instance; creating
        /// another ExitWindow replaces it.
        /// </summary>
        internal static ExitWindow exitWindow;
        MainWindow mainWin;
        public ExitWindow(MainWindow owner)
        {
            InitializeComponent();
            // The resource name must match the assembly's embedded resource name exactly; the
            // using block disposes the stream once Svg2Xaml has loaded it.
            using (Stream svgg = Assembly.GetExecutingAssembly().GetManifestResourceStream("ConfiguratorUI.attachments.warning.svg"))
            {
                warningSymbol.Source = Svg2Xaml.SvgReader.Load(svgg);
            }
            mainWin = owner;
            exitWindow = this;
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult requires the window to have been opened with ShowDialog; false
            // here matches the deny button, so closing by this button counts as declining.
            this.DialogResult = false;
            this.Close();
        }

        private void DenyButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            // True is the only result that signals confirmation; ShowDialog returns it to the
            // caller.
            this.DialogResult = true;
            this.Close(); 
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null) return;
            // Names must match the x:Name values in the markup; a button with any other name keeps
            // its current background.
            switch (btn.Name)
            {
                case "ConfirmButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFABB1B3");
                    break;
                case "DenyButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFABB1B3");
                    break;
                case "ExitXButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFB30000");
                    break;
            }
        }
        private void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null) return;
            switch (btn.Name)
            {
                case "ConfirmButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFC9D6DC");
                    break;
                case "DenyButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFC9D6DC");
                    break;
                case "ExitXButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("Red");
                    break;
            }
        }

        private void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null) return;
            switch (btn.Name)
            {
                case "ConfirmButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFB5B5B5");
                    break;
                case "DenyButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFB5B5B5");
                    break;
                case "ExitXButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFFF7F7F");
                    break;
            }
        }

        /// <summary>
        /// Release resets the button to its resting colour rather than the hover shade, even while
        /// the pointer is still over the button.
        /// </summary>
        private void Button_PreviewMouseLeftButonUp(object sender, MouseButtonEventArgs e) 
        {
            Button btn = sender as Button;
            if (btn == null) return;
            switch (btn.Name)
            {
                case "ConfirmButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFC9D6DC");
                    break;
                case "DenyButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFC9D6DC");
                    break;
                case "ExitXButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("Red");
                    break;
            }
        }
    }
}
