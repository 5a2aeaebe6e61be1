using System.Windows;

namespace ConfiguratorUI
{
    /// <summary>
    /// Asks whether to run the steps again; ShowDialog returns true for Yes and false for No.
    /// </summary>
    public partial class RerunNotepadWindow : Window
    {
        public RerunNotepadWindow(MainWindow owner)
        {
            InitializeComponent();
        }

        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void DenyButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
