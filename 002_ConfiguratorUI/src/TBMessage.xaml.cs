using System.Windows;

namespace ConfiguratorUI
{
    /// <summary>
    /// Shown once per session after Run All or the Windows configuration.
    /// </summary>
    public partial class TBMessage : Window
    {
        public TBMessage()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
