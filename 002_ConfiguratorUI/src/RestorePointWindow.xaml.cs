using System;
using System.Management;
using System.Windows;

namespace ConfiguratorUI
{
    /// <summary>
    /// Shown before every Windows configuration. The answer lands in the owner's
    /// restorePointCreated, which the configuration waits on. Owner is set after construction, so
    /// it is read in the click handlers.
    /// </summary>
    public partial class RestorePointWindow : Window
    {
        public RestorePointWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creates the restore point through WMI: type 12 (settings modified), event 100 (begin
        /// system change). A ReturnValue of 0 is success.
        /// </summary>
        private void ConfirmButton_Click(object sender, RoutedEventArgs e)
        {
            bool created = false;

            try
            {
                using (ManagementClass systemRestore = new ManagementClass(new ManagementScope("\\\\.\\root\\default"), new ManagementPath("SystemRestore"), null))
                {
                    ManagementBaseObject inParams = systemRestore.GetMethodParameters("CreateRestorePoint");
                    inParams["Description"] = "CNC PC Configurator";
                    inParams["RestorePointType"] = 12;
                    inParams["EventType"] = 100;

                    ManagementBaseObject outParams = systemRestore.InvokeMethod("CreateRestorePoint", inParams, null);
                    created = (uint)outParams["ReturnValue"] == 0;
                }
            }
            catch (Exception)
            {
            }

            ((MainWindow)Owner).restorePointCreated = created;
            this.DialogResult = created;
        }

        private void DenyButton_Click(object sender, RoutedEventArgs e)
        {
            ((MainWindow)Owner).restorePointCreated = false;
            this.DialogResult = false;
        }
    }
}
