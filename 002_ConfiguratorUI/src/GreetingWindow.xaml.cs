/*
 * Shows a greeting dialog that either passes the user on to the owner window's verification or
 * simply closes. Confirming raises a Click event on the main window's VerifyButton, so its
 * handlers run before this window closes; denying or exiting closes it only when Owner is a
 * MainWindow. Close calls go through a static field that the constructor sets. Shared mouse
 * handlers recolour the buttons by Name for hover, press and release feedback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ConfiguratorUI
{
    /// <summary>
    /// Interaction logic for GreetingWindow.xaml
    /// </summary>
    public partial class GreetingWindow : Window
    {
        /// <summary>
        /// Overwritten by each constructor call, so it refers to the newest instance; every Close
        /// call in this class goes through it.
        /// </summary>
        internal static GreetingWindow greetingWindow;
        MainWindow mainWin;

        public GreetingWindow(MainWindow owner)
        {
            InitializeComponent();
            // The constructor argument is kept separately from the Owner property; the confirm
            // button uses this reference, while the exit and deny buttons test Owner.
            mainWin = owner;
            greetingWindow = this;
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            // If Owner was never set to a MainWindow, this click leaves the window open.
            if (this.Owner is MainWindow)
            {
                greetingWindow.Close();
            }
        }

        private void DenyButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.Owner is MainWindow)
            {
                greetingWindow.Close();
            }
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            // RaiseEvent runs VerifyButton's Click handlers synchronously, so verification starts
            // before this window closes; the event is routed as if that button had been clicked.
            mainWin.VerifyButton.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent, mainWin.VerifyButton));
            greetingWindow.Close();
        }

        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null) return;
            // Cases match the markup's x:Name values; a button with another name keeps its
            // background.
            switch (btn.Name)
            {
                case "ConfirmButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFABB1B3");
                    break;
                case "DenyButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFABB1B3");
                    break;
                case "GreetingExitButton":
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
                case "GreetingExitButton":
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
                case "GreetingExitButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("#FFFF7F7F");
                    break;
            }
        }

        /// <summary>
        /// Release sets the resting colour again, the same one the leave handler uses, rather than
        /// the hover shade.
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
                case "GreetingExitButton":
                    btn.Background = (Brush)new BrushConverter().ConvertFrom("Red");
                    break;
            }
        }
    }
}
