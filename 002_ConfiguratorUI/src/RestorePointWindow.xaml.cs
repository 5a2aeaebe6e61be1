using System;
using System.ComponentModel;
using System.Management;
using System.Windows;

namespace ConfiguratorUI
{
    /// <summary>
    /// Shown before every Windows configuration. The answer lands in the owner's
    /// restorePointCreated, which the configuration waits on. Owner is set after construction, so
    /// it is read when the dialog closes.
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

            this.DialogResult = created;
        }

        private void DenyButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        /// <summary>
        /// However the dialog closes, the owner learns whether a restore point was created;
        /// closing it without an answer counts as No.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ((MainWindow)Owner).restorePointCreated = this.DialogResult == true;
        }
    }
}
