/*
 * Drives a WPF window that checks a PC's hardware and settings and applies a series of system
 * configuration steps. Each result is shown as a box with a check mark or a red X on four panels:
 * Run All, Windows configuration, editor setup and PC specs. The constructor loads the SVG icons
 * and calls FetchPCSpecs, which measures the OS build, disk speed, RAM, drives, screen and DPI
 * once at startup; later spec runs judge those stored numbers again and redo only the CPU
 * benchmark. Button_Click picks a panel from a button's Uid and, for the Verify button, runs
 * SetSpecs, ExecuteConfiguration and SetNotepadExtensions on a worker thread, which changes
 * controls only through Dispatcher.Invoke. Those steps pause on one shared TaskCompletionSource
 * that the Proceed, Skip and Cancel buttons complete and then replace. The was*Run flags let a
 * later run redraw past successes instead of redoing them, and the rerun handlers clear those
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using Svg2Xaml;

namespace ConfiguratorUI
{
    public partial class MainWindow : Window

    {
        /// <summary>
        /// Raised through OnPropertyChanged with the name of the property that changed; it stays
        /// null until a handler subscribes, and the null-conditional call then does nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Collects status lines from CPUStressTest, two per failure: a summary such as a timeout
        /// or a failed start, then a detail line.
        /// </summary>
        public ObservableCollection<string> MetaData { get; set; } = new ObservableCollection<string>();

        /// <summary>
        /// Set as the ItemsSource of AdapterListView in the constructor. SetSpecs fills it on the
        /// UI thread with the adapters left after its WMI filter, so rows appear in the list as
        /// they are added.
        /// </summary>
        public ObservableCollection<NetworkAdapter> Adapters { get; set; } = new ObservableCollection<NetworkAdapter>();

        /// <summary>
        /// A separate Window instance, distinct from this one; FetchPCSpecs stores the primary
        /// screen's width and height on it.
        /// </summary>
        private Window window = new Window();

        /// <summary>
        /// Panel chosen by the last panel button: 0 Run All, 1 Windows configuration, 2 editor
        /// setup, 3 PC specs. The Verify button (Uid "4") dispatches on this value, so the default
        /// 0 takes the Run All path if no panel was picked first.
        /// </summary>
        private int buttonID;

        public int MetaDataRows { get; set; } = 1; // Number of rows in the grid

        public int MetaDataColumns { get; set; } = 2;

        /// <summary>
        /// True once an adapter holds the fixed static address. SetSpecs sets it either when it
        /// finds the address already present on an Ethernet interface or when EnableStatic returns
        /// 0. The Run All redraw and the final row-6 marks read it.
        /// </summary>
        private bool wasIPSet = false;

        /// <summary>
        /// ID of the adapter picked in AdapterListView, or -1 while nothing has been picked.
        /// SetSpecs keeps asking while it is -1 before it applies the static address. Clearing the
        /// selection does not set it back to -1.
        /// </summary>
        private int adapterID = -1;

        /// <summary>
        /// Sum of the installed memory modules in whole GB, filled once by FetchPCSpecs. SetSpecs
        /// fails the RAM row below 4, warns above 4 and below 8, and passes otherwise.
        /// </summary>
        private double totalMemoryGB = 0;

        /// <summary>
        /// Set from the PowerShell media type query in FetchPCSpecs and cleared by the rerun
        /// handlers. The drive row in SetSpecs is judged by the measured speeds, and this flag is
        /// not read there.
        /// </summary>
        private bool usesSSD = false;

        /// <summary>
        /// True only when the primary screen is exactly 1920x1080 or 1024x768, as measured in
        /// FetchPCSpecs.
        /// </summary>
        private bool isScreenSizeSufficient = false;

        /// <summary>
        /// Gates the CPU benchmark in SetSpecs. While it is false the benchmark runs; once the
        /// benchmark passes it is skipped until rerunSpecs or rerunAll clears the flag.
        /// </summary>
        private bool isCPUSufficient = false;

        /// <summary>
        /// Set when the framework Release value read from the registry meets the threshold in
        /// SetSpecs. After Run All, Button_Click shows the framework download link when this is
        /// false.
        /// </summary>
        private bool isFrameworkSufficient = false;

        /// <summary>
        /// wasSpecsRun is set at the end of every SetSpecs run, pass or fail, while the other
        /// was*Run flags below are set only on their step's success path. A set flag makes the run
        /// paths redraw the stored marks instead of running the step again, and the rerun handlers
        /// clear the flags for the steps they redo.
        /// </summary>
        private bool wasSpecsRun = false;

        private bool wasAdminRun = false;

        private bool wasUpdatesRun = false;

        private bool wasFirewallRun = false;

        private bool was3rdPartyRun = false;

        private bool wasPowerRun = false;

        private bool wasTimeAndRegionRun = false;

        private bool wasNotepadRun = false;

        /// <summary>
        /// True when, during the last Check3rdPartyFirewall run, a SecurityCenter2 firewall product
        /// had every bit of the state mask set.
        /// </summary>
        private bool firewallDetected = false;

        /// <summary>
        /// Keeps SetSpecs from adding the adapters to Adapters more than once when the NIC setup is
        /// entered again in the same session.
        /// </summary>
        private bool adaptersChecked = false;

        /// <summary>
        /// Limits the TBMessage dialog to one showing per session, after the first finished Run All
        /// or configuration run.
        /// </summary>
        private bool wasTBMessageDisplayed = false;

        /// <summary>
        /// Divisor for each progress step: every finished step adds Progress.Maximum / numTasks.
        /// Button_Click sets it per panel before starting (16, 5, 7 or 10). For example, with a
        /// Maximum of 100 and numTasks 5, each configuration step adds 20. With the default of 1, a
        /// single step would fill the bar.
        /// </summary>
        private int numTasks = 1;

        /// <summary>
        /// Starts true and is cleared only by the build check in FetchPCSpecs. If the WMI OS query
        /// throws, the flag stays true and the Windows row still passes.
        /// </summary>
        private bool validWindowsVersion = true;

        /// <summary>
        /// Overall pass flag for the spec checks. It starts true and is cleared by any failing spec
        /// row, a detected third-party firewall, or Skip or Cancel in the NIC setup. SetSpecs turns
        /// it into the Run All row 1 mark, and Button_Click folds it into the overall result.
        /// </summary>
        private bool specStatus = true;

        /// <summary>
        /// Cleared by any failing configuration step and by a failing spec set. Button_Click resets
        /// it to true when the Run All or configuration panel is picked and again at the start of
        /// each Run All run.
        /// </summary>
        private bool optionsCompletedSuccessfully = true;

        /// <summary>
        /// Set after the first Verify on the Run All panel, whether or not that run went ahead, so
        /// every later Run All asks first through rerunAll.
        /// </summary>
        private bool ranAll = false;

        /// <summary>
        /// Cleared when the editor is not found or its extension association fails. Button_Click
        /// resets it when the Run All or editor panel is picked. The Run All redraw uses it to
        /// choose check marks or red X for rows 7 and 8 and all editor rows.
        /// </summary>
        private bool notepadStatus = true;

        /// <summary>
        /// Measured once in FetchPCSpecs, in MiB per second. Both speeds stay 0 if the timing code
        /// throws, which makes the drive row fail in SetSpecs and in the Run All redraw.
        /// </summary>
        private double writeSpeedMBps = 0;

        private double readSpeedMBps = 0;

        /// <summary>
        /// WMI searcher and its sorted result for the adapter query in SetSpecs. The list is
        /// rebuilt on each SetSpecs run, and its count decides the single-adapter layout and
        /// warning.
        /// </summary>
        private ManagementObjectSearcher mos;

        private IList<ManagementObject> managementObjectList;

        /// <summary>
        /// Source of the embedded SVG resources that the constructor loads into the image controls.
        /// </summary>
        private Assembly thisAssembly = Assembly.GetExecutingAssembly();

        //Paths for input, outpt, and execution files necessary for Smoothing 
        public readonly string smoothingInputFile = AppDomain.CurrentDomain.BaseDirectory + "input.txt";
        /// <summary>
        /// Benchmark input read by CPUStressTest. This name and the output and program names below
        /// have no directory, so file calls resolve them against the current directory, while the
        /// smoothing input is written beside the executable.
        /// </summary>
        public const string inputFile = "speedtest.inv";
        public const string smoothingOutputFile = "output.txt";
        public const string smoothingExe = "speedtest.exe";

        /// <summary>
        /// One Hyperlink per message block, created once and appended again to AllMessage or
        /// NotepadMessage on each plugin failure in SetNotepadExtensions.
        /// </summary>
        private Hyperlink pluginLinkAll = new Hyperlink(new Run("install the NCnetic G code plugin"));
        private Hyperlink pluginLinkNotepad = new Hyperlink(new Run("install the NCnetic G code plugin"));

        //Constant values for Smoothing
        public const double Jerk = 0.00023039;
        /// <summary>
        /// These values, together with Jerk above, become the six name/value header lines of the
        /// smoothing input file, each formatted in the invariant culture.
        /// </summary>
        public const double amax = 0.12901566;
        public const double vmax = 288.99508667;
        public const int NBpts = 20;
        public const double step = 0.001;
        public const int limit = 20000;

        //Custom point structure for Smoothing input
        public struct Point3D
        {
            /// <summary>
            /// One scraped coordinate. CPUStressTest carries X, Y and Z over from earlier lines, so
            /// a line that sets only some axes still yields a full point.
            /// </summary>
            public double X;
            public double Y;
            public double Z;
        }

        /// <summary>
        /// Gate for Run All and configuration runs. Button_Click reads it after the restore-point
        /// or rerun dialog closes and starts the run only when it is true; it starts false.
        /// </summary>
        public Boolean restorePointCreated { get; set; } = false;

        /// <summary>
        /// Shared pause point for the worker thread. DisplayError and NICMenu await its Task, and
        /// the Proceed, Skip and Cancel handlers complete it with true or false and then store a
        /// fresh one, so each wait is released by the next such click.
        /// RunContinuationsAsynchronously keeps the awaiting code from resuming inside the click
        /// handler itself.
        /// </summary>
        private TaskCompletionSource<bool> buttonClickedTaskCompletionSource;

        /// <summary>
        /// Builds the UI, binds it, loads every icon and then measures the PC. InitializeComponent
        /// must run first because it creates every named control used below.
        /// </summary>
        public MainWindow()

        {
            InitializeComponent();
            // Created before any run so that the first DisplayError or NICMenu has a source to
            // await.
            buttonClickedTaskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            // The list view reads Adapters directly, while setting DataContext to this serves the
            // XAML bindings to the public properties such as MetaData.
            AdapterListView.ItemsSource = Adapters;
            DataContext = this;
            // Appends the release tag from ExtractVersion, or "Unknown", to the header text set in
            // XAML.
            Header.Content += ExtractVersion();
            // Each image gets its own stream from GetManifestResourceStream, which returns null
            // for a name that is not embedded. These names must therefore match the embedded
            // resource names exactly, spaces included.
            var streamLogo = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.Windows_11_logo.svg");
            winLogo.Source = SvgReader.Load(streamLogo);
            var streamHover = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.Windows_11_logo on hover.svg");
            winLogoHover.Source = SvgReader.Load(streamHover);
            // The hover and click variants start hidden; the mouse handlers swap them with the
            // normal image.
            winLogoHover.Visibility = Visibility.Hidden;
            var streamClick = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.Windows_11_logo on_click rev2.svg");
            winLogoClick.Source = SvgReader.Load(streamClick);
            winLogoClick.Visibility = Visibility.Hidden;
            var streamLogoC_1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.quatelio cncpc config icon.svg");
            var streamLogoC_2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.cncpc check icon.svg");
            var streamHoverC_1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.cncpc check icon on hover.svg");
            var streamClickC_1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.cncpc check icon on click.svg");
            // The same hidden-variant setup is used for the specs button icon, whose hover and
            // click images are swapped by the mouse handlers.
            configPC.Source = SvgReader.Load(streamLogoC_1);
            checkPC.Source = SvgReader.Load(streamLogoC_2);
            checkPCHover.Source = SvgReader.Load(streamHoverC_1);
            checkPCHover.Visibility = Visibility.Hidden;
            checkPCClick.Source = SvgReader.Load(streamClickC_1);
            checkPCClick.Visibility = Visibility.Hidden;
            // Every status row has three stacked images: a box, a check mark and a red X, each
            // loaded from its own stream. The run methods show a result by changing their
            // visibility. The Run All panel has 8 rows, configure 6, editor 12 and specs 7.
            var streamBox1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            RunAllBox1.Source = SvgReader.Load(streamBox1);
            var streamBox2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            RunAllBox2.Source = SvgReader.Load(streamBox2);
            var streamBox3 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            RunAllBox3.Source = SvgReader.Load(streamBox3);
            var streamBox4 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            RunAllBox4.Source = SvgReader.Load(streamBox4);
            var streamBox5 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            RunAllBox5.Source = SvgReader.Load(streamBox5);
            var streamBox6 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            RunAllBox6.Source = SvgReader.Load(streamBox6);

            var streamBox7 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            RunAllBox7.Source = SvgReader.Load(streamBox7);
            var streamBox8 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            RunAllBox8.Source = SvgReader.Load(streamBox8);
            var streamBox9 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            ConfigureBox1.Source = SvgReader.Load(streamBox9);
            var streamBox10 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            ConfigureBox2.Source = SvgReader.Load(streamBox10);
            var streamBox11 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            ConfigureBox3.Source = SvgReader.Load(streamBox11);
            var streamBox12 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            ConfigureBox4.Source = SvgReader.Load(streamBox12);
            var streamBox13 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            ConfigureBox5.Source = SvgReader.Load(streamBox13);
            var streamBox14 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            ConfigureBox6.Source = SvgReader.Load(streamBox14);

            var streamNPBox1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox1.Source = SvgReader.Load(streamNPBox1);
            var streamNPBox2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox2.Source = SvgReader.Load(streamNPBox2);
            var streamNPBox3 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox3.Source = SvgReader.Load(streamNPBox3);
            var streamNPBox4 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox4.Source = SvgReader.Load(streamNPBox4);
            var streamNPBox5 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox5.Source = SvgReader.Load(streamNPBox5);
            var streamNPBox6 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox6.Source = SvgReader.Load(streamNPBox6);
            var streamNPBox7 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox7.Source = SvgReader.Load(streamNPBox7);
            var streamNPBox8 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox8.Source = SvgReader.Load(streamNPBox8);
            var streamNPBox9 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox9.Source = SvgReader.Load(streamNPBox9);
            var streamNPBox10 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox10.Source = SvgReader.Load(streamNPBox10);
            var streamNPBox11 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox11.Source = SvgReader.Load(streamNPBox11);
            var streamNPBox12 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            NotepadBox12.Source = SvgReader.Load(streamNPBox12);

            var streamSpecBox1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            SpecsBox1.Source = SvgReader.Load(streamSpecBox1);
            var streamSpecBox2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            SpecsBox2.Source = SvgReader.Load(streamSpecBox2);
            var streamSpecBox3 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            SpecsBox3.Source = SvgReader.Load(streamSpecBox3);
            var streamSpecBox4 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            SpecsBox4.Source = SvgReader.Load(streamSpecBox4);
            var streamSpecBox5 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            SpecsBox5.Source = SvgReader.Load(streamSpecBox5);
            var streamSpecBox6 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            SpecsBox6.Source = SvgReader.Load(streamSpecBox6);
            var streamSpecBox7 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.box.svg");
            SpecsBox7.Source = SvgReader.Load(streamSpecBox7);

            // Check marks for the same rows, in the same Run All, configure, editor and specs
            // order as the boxes.
            var streamCheck1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            RunAllCheck1.Source = SvgReader.Load(streamCheck1);
            var streamCheck2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            RunAllCheck2.Source = SvgReader.Load(streamCheck2);
            var streamCheck3 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            RunAllCheck3.Source = SvgReader.Load(streamCheck3);
            var streamCheck4 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            RunAllCheck4.Source = SvgReader.Load(streamCheck4);
            var streamCheck5 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            RunAllCheck5.Source = SvgReader.Load(streamCheck5);
            var streamCheck6 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            RunAllCheck6.Source = SvgReader.Load(streamCheck6);
            var streamCheck7 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            RunAllCheck7.Source = SvgReader.Load(streamCheck7);
            var streamCheck8 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            RunAllCheck8.Source = SvgReader.Load(streamCheck8);
            var streamCheck9 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            ConfigureCheck1.Source = SvgReader.Load(streamCheck9);
            var streamCheck10 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            ConfigureCheck2.Source = SvgReader.Load(streamCheck10);
            var streamCheck11 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            ConfigureCheck3.Source = SvgReader.Load(streamCheck11);
            var streamCheck12 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            ConfigureCheck4.Source = SvgReader.Load(streamCheck12);
            var streamCheck13 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            ConfigureCheck5.Source = SvgReader.Load(streamCheck13);
            var streamCheck14 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            ConfigureCheck6.Source = SvgReader.Load(streamCheck14);
            var streamNPCheck1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck1.Source = SvgReader.Load(streamNPCheck1);
            var streamNPCheck2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck2.Source = SvgReader.Load(streamNPCheck2);
            var streamNPCheck3 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck3.Source = SvgReader.Load(streamNPCheck3);
            var streamNPCheck4 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck4.Source = SvgReader.Load(streamNPCheck4);
            var streamNPCheck5 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck5.Source = SvgReader.Load(streamNPCheck5);
            var streamNPCheck6 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck6.Source = SvgReader.Load(streamNPCheck6);
            var streamNPCheck7 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck7.Source = SvgReader.Load(streamNPCheck7);
            var streamNPCheck8 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck8.Source = SvgReader.Load(streamNPCheck8);
            var streamNPCheck9 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck9.Source = SvgReader.Load(streamNPCheck9);
            var streamNPCheck10 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck10.Source = SvgReader.Load(streamNPCheck10);
            var streamNPCheck11 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck11.Source = SvgReader.Load(streamNPCheck11);
            var streamNPCheck12 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            NotepadCheck12.Source = SvgReader.Load(streamNPCheck12);
            var streamSpecCheck1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            SpecsCheck1.Source = SvgReader.Load(streamSpecCheck1);
            var streamSpecCheck2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            SpecsCheck2.Source = SvgReader.Load(streamSpecCheck2);
            var streamSpecCheck3 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            SpecsCheck3.Source = SvgReader.Load(streamSpecCheck3);
            var streamSpecCheck4 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            SpecsCheck4.Source = SvgReader.Load(streamSpecCheck4);
            var streamSpecCheck5 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            SpecsCheck5.Source = SvgReader.Load(streamSpecCheck5);
            var streamSpecCheck6 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            SpecsCheck6.Source = SvgReader.Load(streamSpecCheck6);
            var streamSpecCheck7 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.checkmark without box.svg");
            SpecsCheck7.Source = SvgReader.Load(streamSpecCheck7);

            // Red X images, one per row, matching the boxes and check marks above.
            var streamX1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            RunAllRedX1.Source = SvgReader.Load(streamX1);
            var streamX2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            RunAllRedX2.Source = SvgReader.Load(streamX2);
            var streamX3 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            RunAllRedX3.Source = SvgReader.Load(streamX3);
            var streamX4 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            RunAllRedX4.Source = SvgReader.Load(streamX4);
            var streamX5 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            RunAllRedX5.Source = SvgReader.Load(streamX5);
            var streamX6 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            RunAllRedX6.Source = SvgReader.Load(streamX6);
            var streamX7 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            RunAllRedX7.Source = SvgReader.Load(streamX7);
            var streamX8 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            RunAllRedX8.Source = SvgReader.Load(streamX8);
            var streamX9 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            ConfigureRedX1.Source = SvgReader.Load(streamX9);
            var streamX10 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            ConfigureRedX2.Source = SvgReader.Load(streamX10);
            var streamX11 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            ConfigureRedX3.Source = SvgReader.Load(streamX11);
            var streamX12 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            ConfigureRedX4.Source = SvgReader.Load(streamX12);
            var streamX13 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            ConfigureRedX5.Source = SvgReader.Load(streamX13);
            var streamX14 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            ConfigureRedX6.Source = SvgReader.Load(streamX14);
            var streamNPX1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX1.Source = SvgReader.Load(streamNPX1);
            var streamNPX2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX2.Source = SvgReader.Load(streamNPX2);
            var streamNPX3 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX3.Source = SvgReader.Load(streamNPX3);
            var streamNPX4 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX4.Source = SvgReader.Load(streamNPX4);
            var streamNPX5 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX5.Source = SvgReader.Load(streamNPX5);
            var streamNPX6 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX6.Source = SvgReader.Load(streamNPX6);
            var streamNPX7 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX7.Source = SvgReader.Load(streamNPX7);
            var streamNPX8 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX8.Source = SvgReader.Load(streamNPX8);
            var streamNPX9 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX9.Source = SvgReader.Load(streamNPX9);
            var streamNPX10 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX10.Source = SvgReader.Load(streamNPX10);
            var streamNPX11 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX11.Source = SvgReader.Load(streamNPX11);
            var streamNPX12 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            NotepadRedX12.Source = SvgReader.Load(streamNPX12);
            var streamSpecsX1 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            SpecsRedX1.Source = SvgReader.Load(streamSpecsX1);
            var streamSpecsX2 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            SpecsRedX2.Source = SvgReader.Load(streamSpecsX2);
            var streamSpecsX3 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            SpecsRedX3.Source = SvgReader.Load(streamSpecsX3);
            var streamSpecsX4 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            SpecsRedX4.Source = SvgReader.Load(streamSpecsX4);
            var streamSpecsX5 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            SpecsRedX5.Source = SvgReader.Load(streamSpecsX5);
            var streamSpecsX6 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            SpecsRedX6.Source = SvgReader.Load(streamSpecsX6);
            var streamSpecsX7 = thisAssembly.GetManifestResourceStream("ConfiguratorUI.attachments.red x with box.svg");
            SpecsRedX7.Source = SvgReader.Load(streamSpecsX7);

            // Not awaited. FetchPCSpecs contains no await, so it runs to its end here on the UI
            // thread before the constructor returns, including the 100 MiB disk test and the
            // PowerShell call. An exception inside it is stored in the returned Task instead of
            // being thrown here.
            FetchPCSpecs();
        }

        /// <summary>
        /// Asks whether to redo the configuration. On yes it shows the restore-point dialog, clears
        /// the six configuration flags, and hides Run All rows 2 to 6 and all configure-panel
        /// marks, so ExecuteConfiguration runs every step again. On no nothing changes, and
        /// Button_Click still checks restorePointCreated afterwards.
        /// </summary>
        private void rerunConfig(object sender, RoutedEventArgs e)
        {
            var yesNo = new RerunConfigWindow(this);
            yesNo.Owner = this;
            if (yesNo.ShowDialog() == true)
            {
                // The restore-point dialog is shown here instead of in Button_Click, so a
                // confirmed rerun passes through it once.
                RestorePointWindow restorePointWindow = new RestorePointWindow();
                restorePointWindow.Owner = this;
                restorePointWindow.ShowDialog();
                wasAdminRun = false;
                wasUpdatesRun = false;
                was3rdPartyRun = false;
                wasFirewallRun = false;
                wasPowerRun = false;
                wasTimeAndRegionRun = false;
                RunAllRedX2.Visibility = Visibility.Hidden;
                RunAllRedX3.Visibility = Visibility.Hidden;
                RunAllRedX4.Visibility = Visibility.Hidden;
                RunAllRedX5.Visibility = Visibility.Hidden;
                RunAllRedX6.Visibility = Visibility.Hidden;
                RunAllBox2.Visibility = Visibility.Hidden;
                RunAllBox3.Visibility = Visibility.Hidden;
                RunAllBox4.Visibility = Visibility.Hidden;
                RunAllBox5.Visibility = Visibility.Hidden;
                RunAllBox6.Visibility = Visibility.Hidden;
                RunAllCheck2.Visibility = Visibility.Hidden;
                RunAllCheck3.Visibility = Visibility.Hidden;
                RunAllCheck4.Visibility = Visibility.Hidden;
                RunAllCheck5.Visibility = Visibility.Hidden;
                RunAllCheck6.Visibility = Visibility.Hidden;
                ConfigureRedX1.Visibility = Visibility.Hidden;
                ConfigureRedX2.Visibility = Visibility.Hidden;
                ConfigureRedX3.Visibility = Visibility.Hidden;
                ConfigureRedX4.Visibility = Visibility.Hidden;
                ConfigureRedX5.Visibility = Visibility.Hidden;
                ConfigureRedX6.Visibility = Visibility.Hidden;
                ConfigureBox1.Visibility = Visibility.Hidden;
                ConfigureBox2.Visibility = Visibility.Hidden;
                ConfigureBox3.Visibility = Visibility.Hidden;
                ConfigureBox4.Visibility = Visibility.Hidden;
                ConfigureBox5.Visibility = Visibility.Hidden;
                ConfigureBox6.Visibility = Visibility.Hidden;
                ConfigureCheck1.Visibility = Visibility.Hidden;
                ConfigureCheck2.Visibility = Visibility.Hidden;
                ConfigureCheck3.Visibility = Visibility.Hidden;
                ConfigureCheck4.Visibility = Visibility.Hidden;
                ConfigureCheck5.Visibility = Visibility.Hidden;
                ConfigureCheck6.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Clears the spec flags and hides the spec marks on confirm. Of the cleared flags, only
        /// isCPUSufficient makes SetSpecs redo work, by running the CPU benchmark again. The
        /// speeds, screen, RAM and Windows results come from FetchPCSpecs at startup, so a rerun
        /// judges the same numbers again. No restore-point dialog is shown for specs.
        /// </summary>
        private void rerunSpecs(object sender, RoutedEventArgs e)
        {
            var yesNo = new RerunSpecsWindow(this);
            yesNo.Owner = this;
            if (yesNo.ShowDialog() == true)
            {
                wasSpecsRun = false;
                isCPUSufficient = false;
                usesSSD = false;
                isFrameworkSufficient = false;
                RunAllRedX1.Visibility = Visibility.Hidden;
                RunAllBox1.Visibility = Visibility.Hidden;
                RunAllCheck1.Visibility = Visibility.Hidden;
                SpecsRedX1.Visibility = Visibility.Hidden;
                SpecsRedX2.Visibility = Visibility.Hidden;
                SpecsRedX3.Visibility = Visibility.Hidden;
                SpecsRedX4.Visibility = Visibility.Hidden;
                SpecsRedX5.Visibility = Visibility.Hidden;
                SpecsRedX6.Visibility = Visibility.Hidden;
                SpecsRedX7.Visibility = Visibility.Hidden;
                SpecsCheck1.Visibility = Visibility.Hidden;
                SpecsCheck2.Visibility = Visibility.Hidden;
                SpecsCheck3.Visibility = Visibility.Hidden;
                SpecsCheck4.Visibility = Visibility.Hidden;
                SpecsCheck5.Visibility = Visibility.Hidden;
                SpecsCheck6.Visibility = Visibility.Hidden;
                SpecsCheck7.Visibility = Visibility.Hidden;
                SpecsBox1.Visibility = Visibility.Hidden;
                SpecsBox2.Visibility = Visibility.Hidden;
                SpecsBox3.Visibility = Visibility.Hidden;
                SpecsBox4.Visibility = Visibility.Hidden;
                SpecsBox5.Visibility = Visibility.Hidden;
                SpecsBox6.Visibility = Visibility.Hidden;
                SpecsBox7.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// On confirm, clears wasNotepadRun and hides the Run All rows 7 and 8 and every
        /// editor-panel mark, so the next editor run calls SetNotepadExtensions again.
        /// </summary>
        private void rerunNotepad(object sender, RoutedEventArgs e)
        {
            var yesNo = new RerunNotepadWindow(this);
            yesNo.Owner = this;
            if (yesNo.ShowDialog() == true)
            {
                wasNotepadRun = false;
                RunAllRedX7.Visibility = Visibility.Hidden;
                RunAllRedX8.Visibility = Visibility.Hidden;
                RunAllCheck7.Visibility = Visibility.Hidden;
                RunAllCheck8.Visibility = Visibility.Hidden;
                RunAllBox7.Visibility = Visibility.Hidden;
                RunAllBox8.Visibility = Visibility.Hidden;
                NotepadRedX1.Visibility = Visibility.Hidden;
                NotepadRedX2.Visibility = Visibility.Hidden;
                NotepadRedX3.Visibility = Visibility.Hidden;
                NotepadRedX4.Visibility = Visibility.Hidden;
                NotepadRedX5.Visibility = Visibility.Hidden;
                NotepadRedX6.Visibility = Visibility.Hidden;
                NotepadRedX7.Visibility = Visibility.Hidden;
                NotepadRedX8.Visibility = Visibility.Hidden;
                NotepadRedX9.Visibility = Visibility.Hidden;
                NotepadRedX10.Visibility = Visibility.Hidden;
                NotepadRedX11.Visibility = Visibility.Hidden;
                NotepadRedX12.Visibility = Visibility.Hidden;
                NotepadCheck1.Visibility = Visibility.Hidden;
                NotepadCheck2.Visibility = Visibility.Hidden;
                NotepadCheck3.Visibility = Visibility.Hidden;
                NotepadCheck4.Visibility = Visibility.Hidden;
                NotepadCheck5.Visibility = Visibility.Hidden;
                NotepadCheck6.Visibility = Visibility.Hidden;
                NotepadCheck7.Visibility = Visibility.Hidden;
                NotepadCheck8.Visibility = Visibility.Hidden;
                NotepadCheck9.Visibility = Visibility.Hidden;
                NotepadCheck10.Visibility = Visibility.Hidden;
                NotepadCheck11.Visibility = Visibility.Hidden;
                NotepadCheck12.Visibility = Visibility.Hidden;
                NotepadBox1.Visibility = Visibility.Hidden;
                NotepadBox2.Visibility = Visibility.Hidden;
                NotepadBox3.Visibility = Visibility.Hidden;
                NotepadBox4.Visibility = Visibility.Hidden;
                NotepadBox5.Visibility = Visibility.Hidden;
                NotepadBox6.Visibility = Visibility.Hidden;
                NotepadBox7.Visibility = Visibility.Hidden;
                NotepadBox8.Visibility = Visibility.Hidden;
                NotepadBox9.Visibility = Visibility.Hidden;
                NotepadBox10.Visibility = Visibility.Hidden;
                NotepadBox11.Visibility = Visibility.Hidden;
                NotepadBox12.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Combines rerunConfig, rerunSpecs and rerunNotepad: one confirmation, the restore-point
        /// dialog, every flag those handlers clear, and every mark on the four panels hidden.
        /// </summary>
        private void rerunAll(object sender, RoutedEventArgs e)
        {
            var yesNo = new RerunAllWindow(this);
            yesNo.Owner = this;
            if (yesNo.ShowDialog() == true)
            {
                RestorePointWindow restorePointWindow = new RestorePointWindow();
                restorePointWindow.Owner = this;
                restorePointWindow.ShowDialog();
                wasAdminRun = false;
                wasUpdatesRun = false;
                was3rdPartyRun = false;
                wasFirewallRun = false;
                wasPowerRun = false;
                wasTimeAndRegionRun = false;
                wasSpecsRun = false;
                isCPUSufficient = false;
                usesSSD = false;
                isFrameworkSufficient = false;
                wasNotepadRun = false;
                RunAllRedX1.Visibility = Visibility.Hidden;
                RunAllRedX2.Visibility = Visibility.Hidden;
                RunAllRedX3.Visibility = Visibility.Hidden;
                RunAllRedX4.Visibility = Visibility.Hidden;
                RunAllRedX5.Visibility = Visibility.Hidden;
                RunAllRedX6.Visibility = Visibility.Hidden;
                RunAllRedX7.Visibility = Visibility.Hidden;
                RunAllRedX8.Visibility = Visibility.Hidden;
                RunAllBox1.Visibility = Visibility.Hidden;
                RunAllBox2.Visibility = Visibility.Hidden;
                RunAllBox3.Visibility = Visibility.Hidden;
                RunAllBox4.Visibility = Visibility.Hidden;
                RunAllBox5.Visibility = Visibility.Hidden;
                RunAllBox6.Visibility = Visibility.Hidden;
                RunAllBox7.Visibility = Visibility.Hidden;
                RunAllBox8.Visibility = Visibility.Hidden;
                RunAllCheck1.Visibility = Visibility.Hidden;
                RunAllCheck2.Visibility = Visibility.Hidden;
                RunAllCheck3.Visibility = Visibility.Hidden;
                RunAllCheck4.Visibility = Visibility.Hidden;
                RunAllCheck5.Visibility = Visibility.Hidden;
                RunAllCheck6.Visibility = Visibility.Hidden;
                RunAllCheck7.Visibility = Visibility.Hidden;
                RunAllCheck8.Visibility = Visibility.Hidden;
                ConfigureRedX1.Visibility = Visibility.Hidden;
                ConfigureRedX2.Visibility = Visibility.Hidden;
                ConfigureRedX3.Visibility = Visibility.Hidden;
                ConfigureRedX4.Visibility = Visibility.Hidden;
                ConfigureRedX5.Visibility = Visibility.Hidden;
                ConfigureRedX6.Visibility = Visibility.Hidden;
                ConfigureBox1.Visibility = Visibility.Hidden;
                ConfigureBox2.Visibility = Visibility.Hidden;
                ConfigureBox3.Visibility = Visibility.Hidden;
                ConfigureBox4.Visibility = Visibility.Hidden;
                ConfigureBox5.Visibility = Visibility.Hidden;
                ConfigureBox6.Visibility = Visibility.Hidden;
                ConfigureCheck1.Visibility = Visibility.Hidden;
                ConfigureCheck2.Visibility = Visibility.Hidden;
                ConfigureCheck3.Visibility = Visibility.Hidden;
                ConfigureCheck4.Visibility = Visibility.Hidden;
                ConfigureCheck5.Visibility = Visibility.Hidden;
                ConfigureCheck6.Visibility = Visibility.Hidden;
                SpecsRedX1.Visibility = Visibility.Hidden;
                SpecsRedX2.Visibility = Visibility.Hidden;
                SpecsRedX3.Visibility = Visibility.Hidden;
                SpecsRedX4.Visibility = Visibility.Hidden;
                SpecsRedX5.Visibility = Visibility.Hidden;
                SpecsRedX6.Visibility = Visibility.Hidden;
                SpecsRedX7.Visibility = Visibility.Hidden;
                SpecsBox1.Visibility = Visibility.Hidden;
                SpecsBox2.Visibility = Visibility.Hidden;
                SpecsBox3.Visibility = Visibility.Hidden;
                SpecsBox4.Visibility = Visibility.Hidden;
                SpecsBox5.Visibility = Visibility.Hidden;
                SpecsBox6.Visibility = Visibility.Hidden;
                SpecsBox7.Visibility = Visibility.Hidden;
                SpecsCheck1.Visibility = Visibility.Hidden;
                SpecsCheck2.Visibility = Visibility.Hidden;
                SpecsCheck3.Visibility = Visibility.Hidden;
                SpecsCheck4.Visibility = Visibility.Hidden;
                SpecsCheck5.Visibility = Visibility.Hidden;
                SpecsCheck6.Visibility = Visibility.Hidden;
                SpecsCheck7.Visibility = Visibility.Hidden;
                NotepadRedX1.Visibility = Visibility.Hidden;
                NotepadRedX2.Visibility = Visibility.Hidden;
                NotepadRedX3.Visibility = Visibility.Hidden;
                NotepadRedX4.Visibility = Visibility.Hidden;
                NotepadRedX5.Visibility = Visibility.Hidden;
                NotepadRedX6.Visibility = Visibility.Hidden;
                NotepadRedX7.Visibility = Visibility.Hidden;
                NotepadRedX8.Visibility = Visibility.Hidden;
                NotepadRedX9.Visibility = Visibility.Hidden;
                NotepadRedX10.Visibility = Visibility.Hidden;
                NotepadRedX11.Visibility = Visibility.Hidden;
                NotepadRedX12.Visibility = Visibility.Hidden;
                NotepadCheck1.Visibility = Visibility.Hidden;
                NotepadCheck2.Visibility = Visibility.Hidden;
                NotepadCheck3.Visibility = Visibility.Hidden;
                NotepadCheck4.Visibility = Visibility.Hidden;
                NotepadCheck5.Visibility = Visibility.Hidden;
                NotepadCheck6.Visibility = Visibility.Hidden;
                NotepadCheck7.Visibility = Visibility.Hidden;
                NotepadCheck8.Visibility = Visibility.Hidden;
                NotepadCheck9.Visibility = Visibility.Hidden;
                NotepadCheck10.Visibility = Visibility.Hidden;
                NotepadCheck11.Visibility = Visibility.Hidden;
                NotepadCheck12.Visibility = Visibility.Hidden;
                NotepadBox1.Visibility = Visibility.Hidden;
                NotepadBox2.Visibility = Visibility.Hidden;
                NotepadBox3.Visibility = Visibility.Hidden;
                NotepadBox4.Visibility = Visibility.Hidden;
                NotepadBox5.Visibility = Visibility.Hidden;
                NotepadBox6.Visibility = Visibility.Hidden;
                NotepadBox7.Visibility = Visibility.Hidden;
                NotepadBox8.Visibility = Visibility.Hidden;
                NotepadBox9.Visibility = Visibility.Hidden;
                NotepadBox10.Visibility = Visibility.Hidden;
                NotepadBox11.Visibility = Visibility.Hidden;
                NotepadBox12.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Confirms exit with ExitWindow. A yes ends the process through App_Exit; any other
        /// result, including closing the dialog, cancels the close.
        /// </summary>
        public void Window_Closing(object sender, CancelEventArgs e)
        {
            var yesNo = new ExitWindow(this);
            yesNo.Owner = this;
            if (yesNo.ShowDialog() == true)
            {
                App_Exit(sender, null);
            }
            else
            {
                e.Cancel = true; // Cancel the window close event
            }
        }

        /// <summary>
        /// Shows GreetingWindow modally, owned by this window.
        /// </summary>
        private void Greeting(object sender, RoutedEventArgs e)
        {
            GreetingWindow greetingWindow = new GreetingWindow(this);
            greetingWindow.Owner = this;
            greetingWindow.ShowDialog();
        }

        /// <summary>
        /// Returns the first capital R followed by digits in RepoInfo.RepoURL; for example, a URL
        /// containing "-R14/" gives "R14". The match is case-sensitive and the earliest one wins.
        /// Without a match it returns "Unknown".
        /// </summary>
        public string ExtractVersion()
        {
            Match match = Regex.Match(RepoInfo.RepoURL, @"R\d+");
            if (!match.Success)
            {
                return "Unknown";
            }
            return match.Value;
        }

        /// <summary>
        /// Raises PropertyChanged for propertyName with this window as the sender.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Opens the link target by passing its absolute URI to Process.Start, then marks the
        /// routed event handled so it goes no further.
        /// </summary>
        private void Hyperlink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Process.Start(e.Uri.AbsoluteUri);
            e.Handled = true;
        }

        /// <summary>
        /// Benchmarks the CPU by turning a G-code file into a point list, running an external
        /// smoothing program on it, and timing the whole job. It returns the elapsed time as a
        /// TimeSpan string, such as "00:00:09.4711234". It returns "invalid", after adding two
        /// MetaData lines, when the program cannot start, produces no output in time, or writes an
        /// empty output. The time includes reading and writing the files as well as the program
        /// run.
        /// </summary>
        private string CPUStressTest()
        {
            //Stopwatch to measure the time to scrape and the time for Smoothing to 
            Stopwatch stopwatch = new Stopwatch();
            // The stopwatch starts before the input is read, so scraping and writing the input
            // file count toward the score.
            stopwatch.Start();
            List<Point3D> points = new List<Point3D>();

            // Read from the current directory; a missing file throws out of this method and out of
            // SetSpecs.
            var fileString = File.ReadAllLines(inputFile).ToList();

            double newX = 0.00;
            double newY = 0.00;
            double newZ = 0.00;
            // The G code is modal. newG starts at 1000, so axis words are ignored and no point is
            // added until a G0 or G1 word has been seen.
            int newG = 1000;

            //Scrape for X, Y, Z and G data from the .inv file, save as Points as to be used in .speed file
            for (int i = 0; i < fileString.Count; i++)
            {
                // Tokens are split on single spaces only. A packed token such as "X1.5Y2" stays
                // one token: its X parse of "1.5Y2" throws, is caught, and leaves X unchanged.
                var temp = fileString[i].Split(' ').ToList();

                for (int j = 0; j < temp.Count; j++)
                {
                    // A G word sets the mode for the rest of the line and for later lines. "G01"
                    // parses as 1, while "G" alone or "G0.5" throws, is caught, and leaves the
                    // mode as it was.
                    if (temp[j].StartsWith("G") || temp[j].StartsWith("g"))
                    {
                        try
                        {
                            newG = Convert.ToInt32(temp[j].Substring(1));
                        }
                        catch { }
                    }

                    // The mode is tested per token in order, so only axis words after the G word
                    // on the same line see the new mode. In "X5 G1", the X5 is read under the
                    // previous mode.
                    if (newG == 0 || newG == 1)
                    {
                        if (temp[j].StartsWith("X") || temp[j].StartsWith("x"))
                        {
                            try
                            {
                                // The invariant culture keeps '.' as the decimal separator
                                // whatever the regional settings. A number that fails to parse
                                // keeps the axis at its previous value.
                                newX = Convert.ToDouble(temp[j].Substring(1), CultureInfo.InvariantCulture);
                            }
                            catch { }
                        }

                        if (temp[j].StartsWith("Y") || temp[j].StartsWith("y"))
                        {
                            try
                            {
                                newY = Convert.ToDouble(temp[j].Substring(1), CultureInfo.InvariantCulture);
                            }
                            catch { }
                        }

                        if (temp[j].StartsWith("Z") || temp[j].StartsWith("z"))
                        {

                            try
                            {
                                newZ = Convert.ToDouble(temp[j].Substring(1), CultureInfo.InvariantCulture);
                            }
                            catch { }
                        }
                    }
                }
                // One point is added per line while in G0 or G1 mode, even for a line with no axis
                // words or an empty line, which then repeats the last position.
                if (newG == 0 || newG == 1)
                {
                    points.Add(new Point3D { X = newX, Y = newY, Z = newZ });
                }
            }

            //Write the accumulated Poinnts, along with other necessary data, into input.txt
            List<string> lines = new List<string>
            {
                "JERK " + Jerk.ToString(CultureInfo.InvariantCulture),
                "amax " + amax.ToString(CultureInfo.InvariantCulture),
                "vmax " + vmax.ToString(CultureInfo.InvariantCulture),
                "NBpts " + NBpts.ToString(CultureInfo.InvariantCulture),
                "step " + step.ToString(CultureInfo.InvariantCulture),
                "limit " + limit.ToString(CultureInfo.InvariantCulture)
            };


            foreach (var point in points)
            {
                // Each point is written as "x y z 100" after six header lines of name/value pairs.
                // Numbers are read and written in the invariant culture, with a '.' decimal point,
                // whatever the PC's regional settings.
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} 100", point.X, point.Y, point.Z));
            }
            // Overwrites any earlier input.txt beside the executable. The program receives this
            // full path as its only argument.
            File.WriteAllLines(smoothingInputFile, lines);

            // Call Smoothing Exe
            bool check = false;

            try
            {
                // Starts the smoothing program with no window. FileName has no directory, so the
                // program is found the way Process.Start finds a bare file name, not by the
                // location of input.txt.
                System.Diagnostics.Process p = new Process()
                {
                    StartInfo =
                { FileName = smoothingExe,
                    Arguments = smoothingInputFile,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden}
                };
                p.Start();
                // Waits at most 300000 ms (5 minutes) for the program to exit. A program still
                // running after that is not stopped, and the method goes on to the output poll.
                p.WaitForExit(300000);
            }
            catch (Exception ex)
            {
                // A program that cannot be started is reported at once, not as a timeout.
                MetaData.Add("Smoothing failed to start");
                // The exception message is kept as the detail line, and "invalid" makes SetSpecs
                // fail the CPU row.
                MetaData.Add(ex.Message);
                stopwatch.Stop();
                return "invalid";
            }

            //Time out after 6 minutes
            for (int i = 0; i < 60; i++)
            {
                // After the wait, the output file is polled once a second up to 60 times, which
                // adds up to one more minute. The first time the file exists, the loop stops.
                if (File.Exists(smoothingOutputFile))
                {
                    check = true;
                }
                if (check)
                {
                    break;
                }
                Thread.Sleep(1000);
            }
            // No output after the poll returns "invalid", which SetSpecs turns into a failing CPU
            // row.
            if (check == false)
            {
                MetaData.Add("Smoothing timed out");
                MetaData.Add("at 6 minutes");
                stopwatch.Stop();
                return "invalid";
            }

            //Delete output.txt, read for check if the file is empty
            fileString = File.ReadAllLines(smoothingOutputFile).ToList();
            // Deleted right after reading, so the next run's poll cannot find a file from this
            // run.
            File.Delete(smoothingOutputFile);
            // An output file with no lines counts as a failed run.
            if (fileString.Count == 0)
            {
                MetaData.Add("Smoothing failed");
                MetaData.Add("File doesn't exist");
                stopwatch.Stop();
                return "invalid";
            }

            //Output time to complete smoothing on benchmark file
            stopwatch.Stop();
            // TimeSpan.ToString gives "hh:mm:ss" plus fractional seconds, which SetSpecs splits on
            // ':'.
            return stopwatch.Elapsed.ToString();
        }
        /// <summary>
        /// Looks for a third-party firewall product in the Security Center. If one is found, it
        /// shows a message, waits for Proceed, clears specStatus, and marks configure row 3 and Run
        /// All row 4 red. Otherwise it marks row 3 passed and sets was3rdPartyRun. After a
        /// detection the flag stays false, so each later configuration run checks again. It adds no
        /// progress step.
        /// </summary>
        private async Task Check3rdPartyFirewall()
        {
            // Each run checks afresh, so a firewall removed since the last run is not reported.
            firewallDetected = false;
            // Queries the FirewallProduct class in the root\SecurityCenter2 namespace; the using
            // block disposes the searcher. An empty result passes the check.
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"root\SecurityCenter2", "SELECT * FROM FirewallProduct"))
            {
                foreach (ManagementObject instance in searcher.Get())
                {
                    // Get the security state of the firewall product
                    int securityState = Convert.ToInt32(instance["productState"]) & 266240;

                    // productState is masked with the constant, and a product counts only when
                    // every masked bit is set. A product with just some of those bits set passes,
                    // and the loop moves on to the next product.
                    if (securityState == 266240)
                    {
                        // specStatus is cleared here, not optionsCompletedSuccessfully, so a
                        // detected firewall shows up in the spec result and in the overall result.
                        firewallDetected = true;
                        specStatus = false;
                        break;
                    }
                }
                if (firewallDetected)
                {
                    // The message is appended to AllMessage, and the whole new AllMessage text is
                    // copied to ConfigureMessage, so both panels show it.
                    Dispatcher.Invoke(() =>
                    {
                        ConfigureMessage.Text = AllMessage.Text += "We have detected the PC is running a 3rd Party Firewall such as McAfee, Norton, or Avast. This software must be removed, otherwise these exceptions must be set manually. Please contact your Firewall Software provider on how to add exceptions for the associated Quatelio Executables. Or switch to using Windows Firewall and the Configurator can automatically set up the exceptions.";
                    });
                    // Blocks this worker until a Proceed click completes the shared source.
                    await DisplayError();

                    // RunAllRedX4 is shown here, but SetFirewall runs next in ExecuteConfiguration
                    // and redraws Run All row 4 from its own result, so that row ends up showing
                    // the firewall-exception outcome.
                    Dispatcher.Invoke(() =>
                    {
                        ConfigureMessage.Text = AllMessage.Text = "";

                        ConfigureBox3.Visibility = Visibility.Visible;
                        RunAllBox4.Visibility = Visibility.Visible;
                        ConfigureRedX3.Visibility = Visibility.Visible;
                        RunAllRedX4.Visibility = Visibility.Visible;
                        RunAllCheck4.Visibility = Visibility.Collapsed;
                    });
                }
                else
                {
                    // Set only when no product is found, so a clean result is not checked again
                    // until a rerun clears the flag.
                    was3rdPartyRun = true;
                    Dispatcher.Invoke(() =>
                    {
                        ConfigureBox3.Visibility = Visibility.Visible;
                        ConfigureCheck3.Visibility = Visibility.Visible;
                        ConfigureRedX3.Visibility = Visibility.Collapsed;
                    });
                }
            }

            return;
        }

        /// <summary>
        /// Measures the PC once at startup and stores the results in fields for SetSpecs to judge:
        /// Windows build and bitness, disk write and read speed, total RAM, drive list, SSD media
        /// type, screen size and DPI. The WMI, disk and PowerShell measurements each sit in their
        /// own try, so a failing one clears specStatus and the rest still run. Specs.Content is
        /// replaced by the OS line and appended to by the others, which builds the spec summary.
        /// </summary>
        private async Task FetchPCSpecs()

        {
            // A location path that contains "C:" nowhere, as with another drive letter, adds a
            // notice to AllMessage. The check is a plain substring test on the whole path.
            if (!Assembly.GetExecutingAssembly().Location.Contains("C:"))
            {
                AllMessage.Text += "We have detected that you are running this application from a secondary drive. In order to achieve the most accurate results for your device, the configurator should be run directly from the system.";
            }

            //Checks to make sure the Windows version is accepted version, Windows 10 or 11
            try
            {
                // Each OS instance overwrites Specs.Content, so the summary starts from the OS
                // line. Any failure here, such as a BuildNumber that does not parse, clears
                // specStatus and leaves validWindowsVersion true.
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");

                foreach (ManagementObject os in searcher.Get())
                {

                    int buildNumber = int.Parse(os["BuildNumber"].ToString());
                    string name = "";

                    // Builds of 22000 and above are reported as Windows 11. Builds from 10240, the
                    // first Windows 10 build, to 21999 are reported as Windows 10. Anything else
                    // marks the version as invalid and leaves the name empty.
                    if (buildNumber >= 22000)
                    {
                        name = "Windows 11";
                    }
                    else if (buildNumber >= 10240 && buildNumber < 22000)
                    {
                        name = "Windows 10";
                    }
                    else
                    {
                        validWindowsVersion = false;
                    }

                    // Bitness comes from the running OS, not from this process.
                    string bitness = Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit";

                    Specs.Content = name + " " + bitness + "\n";
                }


            }
            catch (Exception e) 
            {
                // Reached on any WMI or parse error above; no message is shown, and only the
                // overall spec result reflects it.
                specStatus = false;
            }


            //Test the read and write speed from the drive after file generation

            // A drive that cannot be written or read leaves its speed at 0, so the drive row
            // fails, and the specs after it are still read.
            try
            {
                // The test file is written to the current directory, so the measured speeds are
                // those of the drive that holds that directory.
                string filePath = "testfile.bin";
                // 104857600 bytes is 100 MiB, written and read in 1048576-byte (1 MiB) blocks, so
                // each loop runs 100 times.
                long fileSizeBytes = 104857600;
                int bufferSize = 1048576;
            
                // The file is first created at full size with random bytes, so the timed write
                // below overwrites existing space instead of growing the file.
                GenerateTestFile(filePath, fileSizeBytes);

                // Measure write speed
                Stopwatch stopwatch = new Stopwatch();
            
                stopwatch.Start();
            
                // FileMode.Open writes over the file from its start with zero-filled blocks. The
                // loop adds whole blocks, so fileSizeBytes must be a multiple of bufferSize for
                // exactly that many bytes to be written.
                using (FileStream writeFileStream = new FileStream(filePath, FileMode.Open, FileAccess.Write))
                {
                    byte[] buffer = new byte[bufferSize];
                    long totalBytesWritten = 0;

                    while (totalBytesWritten < fileSizeBytes)
                    {
                        writeFileStream.Write(buffer, 0, bufferSize);
                        totalBytesWritten += bufferSize;
                    }
                }
            
                stopwatch.Stop();
            
                // Bytes per second divided by 1024*1024 gives MiB/s. For example, 104857600 bytes
                // in 0.4 s is 262144000 bytes/s, which is 250, exactly the write limit SetSpecs
                // accepts.
                writeSpeedMBps = fileSizeBytes / stopwatch.Elapsed.TotalSeconds / (1024 * 1024);

                // Reset clears the elapsed time, so the read timing starts from zero.
                stopwatch.Reset();

                // Measure read speed
                stopwatch.Start();
            
                // Reads the same file back right after writing it. The loop adds the count that
                // each Read returns, since a Read may return fewer bytes than requested.
                using (FileStream readFileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    byte[] buffer = new byte[bufferSize];
                    long totalBytesRead = 0;

                    while (totalBytesRead < fileSizeBytes)
                    {
                        int bytesRead = readFileStream.Read(buffer, 0, bufferSize);
                        totalBytesRead += bytesRead;
                    }
                }
            
                stopwatch.Stop();
            
                // Same conversion as the write speed; SetSpecs needs at least 140 here.
                readSpeedMBps = fileSizeBytes / stopwatch.Elapsed.TotalSeconds / (1024 * 1024);
         
                Console.WriteLine($"Write Speed: {writeSpeedMBps:F2} MB/s");
                Console.WriteLine($"Read Speed: {readSpeedMBps:F2} MB/s");
            
                // The test file is removed only when every step above succeeded, because an
                // exception skips this line.
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                // Leaves whichever speed was not yet measured at 0, which fails the drive row
                // later.
                specStatus = false;
            }
          
            //Checks the amount of ram, it must be atleast 4GB, starts issuing recommendations at 8GB
            try
            {
                // Win32_PhysicalMemory has one instance per installed module, so the total is
                // summed over the modules.
                var ramSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");


                foreach (ManagementObject os in ramSearcher.Get())
                {
                    UInt64 capacity = Convert.ToUInt64(os["Capacity"]);
                    // Capacity in bytes divided by 1073741824 (1024^3) gives GiB, rounded to two
                    // places and then truncated by the int cast. An 8589934592-byte module adds 8,
                    // and a 1.5 GiB module adds 1. This is the only place the sum grows, and it
                    // runs once at startup.
                    totalMemoryGB = totalMemoryGB + (int)Math.Round(capacity / 1073741824.0, 2);
                }

                // The RAM line follows the OS line in the spec summary.
                string specsRam = totalMemoryGB + " GB RAM\n";
                Specs.Content += specsRam;


            }
            catch (Exception ex)
            {
                specStatus = false;
            }

            //Checks for SSD, if not wish to recommend upping ram
            try
            {


                // Adds one line per disk drive with its caption and media type. A drive whose
                // MediaType is null makes ToString throw, which ends the listing at that drive and
                // clears specStatus.
                var driveSearcher = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");

                foreach (ManagementObject drive in driveSearcher.Get())
                {
                    string model = drive["Caption"].ToString();
                    string mediaType = drive["MediaType"].ToString();
                    string interfaceType = drive["InterfaceType"]?.ToString();
                    string specDrive = model + " " + mediaType + " " + "\n";
                    Specs.Content += specDrive;
                }
            }
            catch (Exception ex)
            {
                specStatus = false;
            }

            try
            {


                // Asks PowerShell for the media type of every physical disk. One disk that reports
                // SSD is enough to set usesSSD.
                var process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = "powershell.exe",
                        RedirectStandardOutput = true,
                        UseShellExecute = false,
                        CreateNoWindow = true,
                        Arguments = "(Get-PhysicalDisk).MediaType"
                    }
                };
                process.Start();
                // ReadToEnd runs before WaitForExit, so the redirected output is drained while the
                // child writes; waiting first could stall a child whose output fills the pipe.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();

                // The output is compared in lower case, so "SSD" anywhere in it matches.
                if (output.ToLower().Contains("ssd"))
                {
                    usesSSD = true;

                }
                else
                {
                    usesSSD = false;
                }
            }
            catch (Exception ex)
            {
                // A PowerShell start failure clears specStatus and leaves usesSSD at its previous
                // value.
                specStatus = false;
            }



            // Get the screen resolution
            int screenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            // Uses the Windows Forms Screen class for the primary screen's pixel bounds. Only
            // exact matches of the two sizes below pass, so 2560x1440, for example, fails.
            int screenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;

            //Checks for Resolution
            if ((screenWidth == 1920 && screenHeight == 1080) || (screenWidth == 1024 && screenHeight == 768))
            {
                isScreenSizeSufficient = true;
            }
            else
            {
                isScreenSizeSufficient = false;
            }

            // The constructor calls this method on the UI thread, so Invoke runs the append
            // inline.
            Dispatcher.Invoke(() =>
            {
                Specs.Content += "Display Size " + screenWidth + "x" + screenHeight + "\n";
            });

            window.Height = screenHeight;
            window.Width = screenWidth;

            //Check for display DPI scaling to resize the Configurator if it goes above acceptable size
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                // 96 DPI is 100% scaling. Anything above it, such as 120 at 125%, sets this
                // window's height to 705. Only the horizontal DPI is tested.
                float dpiX = graphics.DpiX;
                float dpiY = graphics.DpiY;

                if (dpiX > 96)
                {
                    this.Height = 705;
                }

            }

        }

        /// <summary>
        /// Writes fileSizeBytes random bytes to filePath, replacing any existing file. The whole
        /// content is built in one byte array first, so fileSizeBytes must fit in a single array,
        /// and the call holds that much memory while it runs: 100 MiB for the disk test.
        /// </summary>
        public void GenerateTestFile(string filePath, long fileSizeBytes)
        {
            using (FileStream fileStream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
            {
                byte[] buffer = new byte[fileSizeBytes];

                // Fill the buffer with random bytes
                Random random = new Random();
                // A new unseeded Random is enough here, since the bytes only need to fill the
                // file.
                random.NextBytes(buffer);

                // Write the buffer to the file
                fileStream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Copies the editor plugin DLL into the editor's plugins folder and returns true when the
        /// copy succeeds. The 64-bit editor folder is tried before the x86 one, and each branch
        /// also needs the plugin build folder to exist; the matching 64-bit or 32-bit DLL path is
        /// then appended. Missing folders, or any exception such as a denied write under Program
        /// Files, return false.
        /// </summary>
        private Boolean NCneticNppSetup()
        {
            bool setPlugin = false;

            string pathToNppx64 = "C:\\Program Files\\Notepad++";
            string pathToNppx86 = "C:\\Program Files (x86)\\Notepad++";

            // Base folder of the plugin build, used only to check that it exists until a branch
            // extends it to the DLL path.
            string pathToPluginBuilddir = "C:\\Program Files (x86)\\Quatelio\\NCneticNpp";
            string pathToNppPlugin = "";

            try
            {
                // Both the editor folder and the build folder must exist for a branch to be taken.
                // The DLL path is built only after a branch is chosen, so the final else returns
                // false without touching the disk.
                if (Directory.Exists(pathToNppx64) && Directory.Exists(pathToPluginBuilddir))
                {
                    // The build path is extended to the DLL inside the 64-bit subfolder.
                    // CreateDirectory creates the plugin folder and does nothing if the folder
                    // already exists.
                    pathToPluginBuilddir += "\\64bit x64\\NCneticNpp\\NCneticNpp.dll";
                    pathToNppPlugin = pathToNppx64 + "\\plugins\\NCneticNpp";
                    Directory.CreateDirectory(pathToNppPlugin);
                }

                else if (Directory.Exists(pathToNppx86) && Directory.Exists(pathToPluginBuilddir))
                {
                    pathToPluginBuilddir += "\\32bit x86\\NCneticNpp\\NCneticNpp.dll";
                    pathToNppPlugin = pathToNppx86 + "\\plugins\\NCneticNpp";
                    Directory.CreateDirectory(pathToNppPlugin);
                }

                else
                {
                    return setPlugin;
                }
                
                // Move dll to notepad++ dir
                File.Copy(pathToPluginBuilddir, Path.Combine(pathToNppPlugin, "NCneticNpp.dll"), true);

                // Reached only after File.Copy, whose true argument overwrites a DLL left by an
                // earlier run.
                setPlugin = true;


            }
            catch (Exception ex)
            {
                // Any failure, including a missing source DLL or no write access, is reported only
                // through the false result.
                return setPlugin;
            }

            return setPlugin;
            
        }

        /// <summary>
        /// Returns the first entry of the IPAddress array from the adapter configuration whose
        /// Index equals deviceID. It returns null when no configuration has an address or the WMI
        /// query throws. The array can hold several addresses, and only the first is returned.
        /// </summary>
        private string GetIPAddress(int deviceID)
        {
            try
            {
                // The using blocks dispose both the searcher and its result collection, whether
                // the loop returns early or runs to its end.
                using (ManagementObjectSearcher configSearcher = new ManagementObjectSearcher(
                    $"SELECT * FROM Win32_NetworkAdapterConfiguration WHERE Index = {deviceID}"))
                using (ManagementObjectCollection configs = configSearcher.Get())
                {
                    foreach (ManagementObject config in configs)
                    {
                        string[] ipAddresses = (string[])config["IPAddress"];
                        // A configuration with a null or empty address array is skipped, so a
                        // disconnected adapter gives null.
                        if (ipAddresses != null && ipAddresses.Length > 0)
                        {
                            return ipAddresses[0];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only written to the console, and the caller gets null.
                Console.WriteLine("An error occurred while getting IP address: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Judges the stored startup measurements and runs the interactive adapter setup, in row
        /// order: CPU benchmark, drive speed, screen, framework version, Windows version, network
        /// adapter, RAM. A failing row clears specStatus, shows its red X and message, and waits in
        /// DisplayError before going on. It runs on a worker thread, so every UI change goes
        /// through Dispatcher.Invoke. It ends by setting Run All row 1 from specStatus and setting
        /// wasSpecsRun.
        /// </summary>
        private async Task SetSpecs()

        {
            //Status textbox for SInitial spec check
            if (!isCPUSufficient)
            {
                // The spinners are shown before the benchmark and hidden after it, because
                // CPUStressTest blocks this thread for its whole run.
                Dispatcher.Invoke(() =>
                {
                    LoadingSpinnerCPU.Visibility = Visibility.Visible;
                    LoadingSpinnerAllCPU.Visibility = Visibility.Visible;
                    RunAllSet1Loading.Visibility = Visibility.Visible;
                    CPULoading.Visibility = Visibility.Visible;
                });
                string newTimeString = CPUStressTest();
                Dispatcher.Invoke(() =>
                {
                    LoadingSpinnerCPU.Visibility = Visibility.Collapsed;
                    LoadingSpinnerAllCPU.Visibility = Visibility.Collapsed;
                    RunAllSet1Loading.Visibility = Visibility.Collapsed;
                    CPULoading.Visibility = Visibility.Collapsed;
                });
                // A time string "hh:mm:ss.fffffff" splits into three parts, and the hours part is
                // ignored.
                string[] timeParts = newTimeString.Split(':');
                // Pass limit in seconds for the benchmark. A time equal to the limit still passes,
                // because the test below is strictly greater-than.
                double max = 12.50;
                // totalTime starts above the limit, so "invalid", which splits into one part,
                // fails the row.
                double totalTime = max + 1;
                // For "00:00:09.4711234" the parts are 00, 00 and 09.4711234, giving 0*60 + 9.47 =
                // 9.47 seconds. That is under 12.5, so the CPU row passes.
                if (timeParts.Length == 3)
                {
                    double minutes = double.Parse(timeParts[1], CultureInfo.InvariantCulture);
                    double seconds = double.Parse(timeParts[2], CultureInfo.InvariantCulture);
                    totalTime = (minutes * 60) + seconds;
                }


                if (totalTime > max)
                {
                    specStatus = false;
                    Dispatcher.Invoke(() =>
                    {
                        SpecsRedX1.Visibility = Visibility.Visible;
                        SpecsBox1.Visibility = Visibility.Visible;
                    });

                    Dispatcher.Invoke(() =>
                    {
                        SpecsMessage.Text = AllMessage.Text = "Error: We have detected that your device's CPU falls under the recommended score of 1500. See the links provided at the end of the check for more information. Click 'Proceed with Remaining Checks' to continue.";
                    });
                    await DisplayError();
                    Dispatcher.Invoke(() =>
                    {
                        SpecsMessage.Text = AllMessage.Text = "";
                    });

                }
                else
                {
                    // Once set, the benchmark is skipped on later runs until a rerun handler
                    // clears the flag.
                    isCPUSufficient = true;
                    Dispatcher.Invoke(() =>
                    {
                        SpecsCheck1.Visibility = Visibility.Visible;
                        SpecsBox1.Visibility = Visibility.Visible;
                    });

                }

                Dispatcher.Invoke(() =>
                {
                    // The CPU step counts toward progress only when it runs; a skipped benchmark
                    // adds nothing here.
                    Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
                });
            }


            // The drive row fails if either speed is under its limit: read below 140 or write
            // below 250 MiB/s. Both stay 0 when the startup test threw, which fails the row.
            // usesSSD is not read here.
            if ((readSpeedMBps < 140) || (writeSpeedMBps < 250))
            {
                specStatus = false;
                Dispatcher.Invoke(() =>
                {
                    SpecsRedX2.Visibility = Visibility.Visible;
                    SpecsBox2.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "Warning: We have detected that your device does not use an SSD. This may result in unexpected performance issues. Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "";
                });
            }
            else
            {
                Dispatcher.Invoke(() =>
                {
                    SpecsCheck2.Visibility = Visibility.Visible;
                    SpecsBox2.Visibility = Visibility.Visible;
                });

            }

            Dispatcher.Invoke(() =>
            {
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });

            // Uses the flag that FetchPCSpecs set from the exact screen size.
            if (!isScreenSizeSufficient)
            {
                specStatus = false;
                Dispatcher.Invoke(() =>
                {
                    SpecsRedX3.Visibility = Visibility.Visible;
                    SpecsBox3.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "Warning: This PC's screen resolution settings are not compatible with CNC12 PC Screen resolution settings.\n- 1920x1080 (16:9) is required for use with the Quatelio Virtual Touch Screen Control Panel\n- 1024x768 (4:3) is required for Quatelio M400/T400 CNC Consoles with the Hard Operators Panel\n- Higher resolutions may work as long as they maintain the intended aspect ratio for use with the VCP (16:9) or without the VCP (4:3)";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "";
                });
            }

            else
            {
                Dispatcher.Invoke(() =>
                {
                    SpecsCheck3.Visibility = Visibility.Visible;
                    SpecsBox3.Visibility = Visibility.Visible;
                });

            }

            Dispatcher.Invoke(() =>
            {
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });


            // Reads the framework Release value from the 32-bit registry view of HKLM. A missing
            // Release value converts to 0 and fails the row.
            using (RegistryKey ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                int releaseKey = Convert.ToInt32(ndpKey.GetValue("Release"));
                if (releaseKey >= 528040) // Check if the .NET Framework version is 4.8 or higher
                {
                    isFrameworkSufficient = true;
                    Dispatcher.Invoke(() =>
                    {
                        SpecsCheck4.Visibility = Visibility.Visible;
                        SpecsBox4.Visibility = Visibility.Visible;
                    });

                }
                else
                {
                    specStatus = false;
                    Dispatcher.Invoke(() =>
                    {
                        OpenNETSpec.Visibility = Visibility.Visible;
                        SpecsRedX4.Visibility = Visibility.Visible;
                        SpecsBox4.Visibility = Visibility.Visible;
                    });

                    Dispatcher.Invoke(() =>
                    {
                        SpecsMessage.Text = AllMessage.Text = "Error: We have detected that your .NET Framework is out of date. To fix this, follow the link included below. Click 'Proceed with Remaining Checks' to continue.";
                    });
                    await DisplayError();
                    Dispatcher.Invoke(() =>
                    {
                        SpecsMessage.Text = AllMessage.Text = "";
                    });
                }
            }

            Dispatcher.Invoke(() =>
            {
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });

            // validWindowsVersion comes from the startup build check; a failed OS query leaves it
            // true, and this row then passes.
            if (validWindowsVersion)
            {
                Dispatcher.Invoke(() =>
                {
                    SpecsCheck5.Visibility = Visibility.Visible;
                    SpecsBox5.Visibility = Visibility.Visible;
                });

            }

            else
            {
                specStatus = false;
                Dispatcher.Invoke(() =>
                {
                    SpecsRedX5.Visibility = Visibility.Visible;
                    SpecsBox5.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "Error: We have detected that you are using a version of Windows other than 10 or 11. You may experience unexpected performance issues. Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "";
                });
            }

            Dispatcher.Invoke(() =>
            {
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });


            // Get the network interfaces on the machine
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            // Set only from the first NICMenu answer. A false answer skips the adapter list and
            // goes straight to the row's final bookkeeping.
            bool willNICProceed = false;

            // Checks to see if the Preferred Adapter is preselected
            if (networkInterfaces.Length == 0)
            {
                // With no interfaces at all the row fails here, and the prompt below still appears
                // because no adapter can hold the address.
                specStatus = false;
                Dispatcher.Invoke(() =>
                {
                    SpecsRedX6.Visibility = Visibility.Visible;
                    SpecsBox6.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "Error: We were unable to find any ethernet network adapter connection. You may experience unexpected performance issues. Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "";
                });
            }

            bool isAdapterSelected = false;

            // The row passes without any prompt if an Ethernet interface already holds the IPv4
            // address 10.168.41.1. wasIPSet records the pass for the Run All redraw.
            foreach (var networkInterface in networkInterfaces)
            {
                // Stops at the first interface holding the address. Only Ethernet-type interfaces
                // are examined, so a Wi-Fi adapter with that address does not count.
                if (isAdapterSelected)
                {
                    break;
                }
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {

                    var ipProperties = networkInterface.GetIPProperties();

                    // Look for the IP address 10.168.41.1
                    foreach (UnicastIPAddressInformation ipAddress in ipProperties.UnicastAddresses)
                    {
                        if (ipAddress.Address.AddressFamily == AddressFamily.InterNetwork
                            && ipAddress.Address.ToString() == "10.168.41.1")
                        {
                            isAdapterSelected = true;
                            wasIPSet = true;
                            Dispatcher.Invoke(() =>
                            {
                                SpecsCheck6.Visibility = Visibility.Visible;
                                SpecsBox6.Visibility = Visibility.Visible;
                            });

                            break;
                        }
                    }
                }
            }
            // Lists candidate adapters for the setup. The query leaves out one manufacturer,
            // devices whose PNP ID starts with ROOT\, one adapter type, and a connection named
            // exactly Wi-Fi; sorting by Index gives a stable list order. The query runs on every
            // SetSpecs call, even when the address was already found.
            mos = new ManagementObjectSearcher("SELECT * FROM Win32_NetworkAdapter WHERE Manufacturer != 'Microsoft' AND NOT PNPDeviceID LIKE 'ROOT\\\\%' AND AdapterTypeID != 71 AND NOT NetConnectionID LIKE 'Wi-Fi'");
            managementObjectList = mos.Get().Cast<ManagementObject>().OrderBy(p => Convert.ToUInt32(p.Properties["Index"].Value)).ToList();

            // The prompt text is appended and Skip and Cancel are shown. NICMenu then shows
            // Proceed and waits for one of the three: Proceed returns true, while Skip and Cancel
            // return false after marking the row red themselves.
            if (!isAdapterSelected)
            {
                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text += "Would you currently like to set up your adapter for CNC use? You may cancel this process at any time.";

                    SkipNICMainButton.Visibility = Visibility.Visible;
                    CancelNICMainButton.Visibility = Visibility.Visible;
                });
                willNICProceed = await NICMenu();
            }

            if (willNICProceed)
            {

                Dispatcher.Invoke(() =>
                {

                    SpecsMessage.Text = AllMessage.Text = "";
                    NICFetchMessage.Visibility = Visibility.Visible;
                    AdapterListView.Visibility = Visibility.Visible;
                });
                string ipAddress = "10.168.41.1";
                string subnetMask = "255.255.255.0";
                string preferredAdapter = "";


                // The adapter count drives the layout. With exactly one adapter, the list is
                // shortened and a warning explains that the board needs its own Ethernet adapter.
                int numAdapter = managementObjectList.Count;


                // Adapters are listed once per session; a later run shows the same entries without
                // querying their addresses again.
                if (!adaptersChecked)
                {
                    foreach (ManagementObject o in managementObjectList)
                    {
                        // Name is the connection name and Description the device name. ID is taken
                        // from DeviceID and is later matched against the configuration Index.
                        var currentAdapter = new NetworkAdapter()
                        {
                            Name = o.Properties["NetConnectionID"].Value.ToString(),
                            Description = o.Properties["Name"].Value.ToString(),
                            ID = Convert.ToInt32(o.Properties["DeviceID"].Value)
                        };

                        // Each adapter's current address is looked up before it is added. It may
                        // be null when the adapter has none.
                        currentAdapter.Address = GetIPAddress(currentAdapter.ID);
                        // Items are added on the UI thread because Adapters is bound to the list
                        // view.
                        Dispatcher.Invoke(() =>
                        {
                            Adapters.Add(currentAdapter);
                        });

                    }
                    // Set even when the list is empty, so an empty result is not queried again in
                    // this session.
                    adaptersChecked = true;
                }

                Dispatcher.Invoke(() =>
                {
                    NICFetchMessage.Visibility = Visibility.Collapsed;
                    SpecsMessage.Text = AllMessage.Text = "";
                    ProceedNICMainButton.Content = "Use Selected Adapter";
                    SpecsMessage.Text = AllMessage.Text += "Select the adapter to modify\n";
                    // This layout code runs on the UI thread inside the Invoke, so it uses the
                    // count captured above instead of the list itself.
                    if (numAdapter == 1)
                    {
                        AdapterListView.Height = 60;
                        AdapterListView.Margin = new Thickness(2, -35, 0, 0);
                        SpecsMessage.Text = AllMessage.Text += "Warning: We detected only one adapter which means you will" +
                            " need to find an alternate method of connecting to the internet (e.g. Wi-Fi) as a board" +
                            " connection requires a dedicated ethernet adapter.\n";
                    }
                    else if (!String.IsNullOrEmpty(preferredAdapter))
                    {
                        AdapterListView.Height = 95;
                        AdapterListView.Margin = new Thickness(2, -70, 0, 0);
                        SpecsMessage.Text = AllMessage.Text += "We have detected that " + preferredAdapter + " is the ideal adapter\n";
                    }
                });
                
                // Second wait. Proceed, now labelled "Use Selected Adapter", goes on to apply the
                // address; Skip or Cancel return false, the whole block is skipped, and the
                // handlers have already marked the row red.
                if (await NICMenu())

                {
                    // While no adapter is picked, each Proceed repeats the request. Skip or Cancel
                    // ends the loop with row 6 and Run All row 1 marked red.
                    while (adapterID == -1)
                    {
                        Dispatcher.Invoke(() =>
                        {
                            SpecsMessage.Text = AllMessage.Text = "No adapter selected. Please select an adapter before proceeding";
                        });

                        if (!await NICMenu())
                        {
                            Dispatcher.Invoke(() =>
                            {
                                SpecsRedX6.Visibility = Visibility.Visible;
                                SpecsBox6.Visibility = Visibility.Visible;
                                RunAllRedX1.Visibility = Visibility.Visible;
                                RunAllCheck1.Visibility = Visibility.Collapsed;
                                RunAllBox1.Visibility = Visibility.Visible;
                            });
                            break;
                        }

                    }
                    // Runs only when an adapter was picked. A cancelled selection falls through to
                    // the final marks with wasIPSet unchanged.
                    if (adapterID != -1)
                    {
                        try
                        {
                            // Retrieve the network adapter configuration for the selected device
                            ManagementObjectSearcher configSearcher = new ManagementObjectSearcher(
                                $"SELECT * FROM Win32_NetworkAdapterConfiguration WHERE Index = {adapterID}");

                            // Iterate through the result and modify the IP address and subnet mask
                            foreach (ManagementObject config in configSearcher.Get())
                            {
                                // Prepare the parameters for the EnableStatic method
                                ManagementBaseObject inParams = config.GetMethodParameters("EnableStatic");
                                // EnableStatic takes string arrays for the address and the mask,
                                // here with one entry each.
                                inParams["IPAddress"] = new string[] { ipAddress };
                                inParams["SubnetMask"] = new string[] { subnetMask };

                                // Set the IP address and subnet mask for the network adapter
                                ManagementBaseObject outParams = config.InvokeMethod("EnableStatic", inParams, null);

                                // The list is hidden once the call returns, whatever the outcome.
                                // The code treats a ReturnValue of 0 as success and sets wasIPSet;
                                // any other value only reports failure.
                                Dispatcher.Invoke(() =>
                                {
                                    AdapterListView.Visibility = Visibility.Collapsed;
                                });
                                // Check the return value of the operation
                                if ((uint)outParams["ReturnValue"] == 0)
                                {
                                    // Operation was successful
                                    wasIPSet = true;
                                    Dispatcher.Invoke(() =>
                                    {
                                        SpecsMessage.Text = AllMessage.Text = "IP address and subnet mask modified successfully\n";
                                    });
                                }
                                else
                                {
                                    // Operation failed
                                    Dispatcher.Invoke(() =>
                                    {
                                        SpecsMessage.Text = AllMessage.Text = "Failed to modify IP address and subnet mask\n";
                                    });
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A WMI error leaves wasIPSet as it was and replaces the message.
                            Dispatcher.Invoke(() =>
                            {
                                SpecsMessage.Text = AllMessage.Text = "An unexpected error occurred";
                            });
                        }

                        // On success Cancel is hidden and Proceed is relabelled Finish; on failure
                        // Proceed is hidden, leaving only Cancel. Either way, the NICMenu wait
                        // below ends the setup when the remaining button is clicked.
                        if (wasIPSet)
                        {

                            Dispatcher.Invoke(() =>
                            {
                                CancelNICMainButton.Visibility = Visibility.Collapsed;
                                SpecsMessage.Text = AllMessage.Text += "NIC Settings Successfully Set. Click 'Finish' to finalize NIC setup";
                                ProceedNICMainButton.Content = "Finish";
                            });
                        }
                        else
                        {
                            Dispatcher.Invoke(() =>
                            {
                                ProceedNICMainButton.Visibility = Visibility.Collapsed;
                                SpecsMessage.Text = AllMessage.Text += "Something went wrong and we were unable to successfully set your NIC settings. Click 'Cancel to return to the rest of the PC check";
                            });
                        }
                        await NICMenu();
                    }
                    // The final row-6 mark is chosen from wasIPSet.
                    Dispatcher.Invoke(() =>
                    {
                        if (wasIPSet)
                        {
                            SpecsCheck6.Visibility = Visibility.Visible;
                            SpecsBox6.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            SpecsRedX6.Visibility = Visibility.Visible;
                            SpecsBox6.Visibility = Visibility.Visible;
                        }
                    });

                }
            }

            // Clears the NIC controls and message however the setup ended, and counts the network
            // row toward progress.
            Dispatcher.Invoke(() =>
            {
                SpecsMessage.Text = AllMessage.Text = "";
                AdapterListView.Visibility = Visibility.Collapsed;
                ProceedNICMainButton.Visibility = Visibility.Collapsed;
                CancelNICMainButton.Visibility = Visibility.Collapsed;
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });

            // RAM ranges: above 4 and below 8 passes with a warning and a wait; below 4 fails;
            // exactly 4, or 8 and above, passes without a message. For example, 6 warns, 4 passes
            // silently and 3 fails.
            if (totalMemoryGB < 8 && totalMemoryGB > 4)
            {
                Dispatcher.Invoke(() =>
                {
                    SpecsCheck7.Visibility = Visibility.Visible;
                    SpecsBox7.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "Warning: We have detected that the amount of available RAM on your device is between 4 and 8 GB." +
                       " We recommend 8 GB or more, as you may experience unexpected issues with lower amounts. Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "";
                });

            }
            else if (totalMemoryGB < 4)
            {
                // Only this RAM branch clears specStatus; the warning range above keeps the row
                // passed.
                specStatus = false;
                Dispatcher.Invoke(() =>
                {
                    SpecsRedX7.Visibility = Visibility.Visible;
                    SpecsBox7.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "Error: We have detected that the amount of available RAM on your device" +
                        " is less than 4 GB. The recommended value is 8 GB or greater. Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    SpecsMessage.Text = AllMessage.Text = "";
                });
            }
            else
            {

                Dispatcher.Invoke(() =>
                {
                    SpecsCheck7.Visibility = Visibility.Visible;
                    SpecsBox7.Visibility = Visibility.Visible;
                });

            }

            // The CPU link on the specs panel is shown whenever the benchmark has not passed;
            // Button_Click hides it again on the next click.
            if (!isCPUSufficient)
            {
                Dispatcher.Invoke(() =>
                {
                    OpenPCSpec.Visibility = Visibility.Visible;
                });
            }


            // specStatus also reflects Skip or Cancel in the NIC setup and a detected third-party
            // firewall, so any of these makes Run All row 1 red.
            if (specStatus)
            {
                Dispatcher.Invoke(() =>
                {
                    RunAllCheck1.Visibility = Visibility.Visible;
                    RunAllRedX1.Visibility = Visibility.Collapsed;
                    RunAllBox1.Visibility = Visibility.Visible;
                });
            }
            else
            {
                // A failing spec run also clears the configuration result flag, so the overall
                // result in Button_Click reports it twice over.
                optionsCompletedSuccessfully = false;
                Dispatcher.Invoke(() =>
                {
                    RunAllRedX1.Visibility = Visibility.Visible;
                    RunAllCheck1.Visibility = Visibility.Collapsed;
                    RunAllBox1.Visibility = Visibility.Visible;
                });
            }


            Dispatcher.Invoke(() =>
            {
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });
            // Set even when rows failed, so the next Run All redraws these results instead of
            // measuring again, until a rerun clears it.
            wasSpecsRun = true;
        }

        //Functions to set settings and change outputs for each respective check
        private async Task SetAdmin()
        {

            // Runs SettingsCall.Admin and marks configure row 1 and Run All row 2. Success here is
            // a return of -1, while the other SettingsCall steps below treat 1 as success. Any
            // other value clears optionsCompletedSuccessfully, shows the message and waits for
            // Proceed. wasAdminRun is set only on success, so a failed step runs again on the next
            // run.
            if (SettingsCall.Admin() == -1)
            {

                Dispatcher.Invoke(() =>
                {
                    ConfigureCheck1.Visibility = Visibility.Visible;
                    RunAllCheck2.Visibility = Visibility.Visible;
                    RunAllRedX2.Visibility = Visibility.Collapsed;
                    ConfigureBox1.Visibility = Visibility.Visible;
                    RunAllBox2.Visibility = Visibility.Visible;
                });

                wasAdminRun = true;
            }
            else
            {
                optionsCompletedSuccessfully = false;
                Dispatcher.Invoke(() =>
                {
                    ConfigureRedX1.Visibility = Visibility.Visible;
                    RunAllRedX2.Visibility = Visibility.Visible;
                    RunAllCheck2.Visibility = Visibility.Collapsed;
                    ConfigureBox1.Visibility = Visibility.Visible;
                    RunAllBox2.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "Error: We were unable to modify the current user's access privilges. Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "";
                });
            }

            Dispatcher.Invoke(() =>
            {
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });
        }

        /// <summary>
        /// Same pattern as SetAdmin for SettingsCall.Update on configure row 2 and Run All row 3,
        /// with 1 as success. The update links are shown later by Button_Click, not here.
        /// </summary>
        private async Task SetUpdates()
        {

            if (SettingsCall.Update() == 1)
            {
                Dispatcher.Invoke(() =>
                {
                    RunAllCheck3.Visibility = Visibility.Visible;
                    RunAllRedX3.Visibility = Visibility.Collapsed;
                    ConfigureCheck2.Visibility = Visibility.Visible;
                    RunAllBox3.Visibility = Visibility.Visible;
                    ConfigureBox2.Visibility = Visibility.Visible;
                });

                wasUpdatesRun = true;
            }
            else
            {
                optionsCompletedSuccessfully = false;
                Dispatcher.Invoke(() =>
                {
                    RunAllRedX3.Visibility = Visibility.Visible;
                    RunAllCheck3.Visibility = Visibility.Collapsed;
                    ConfigureRedX2.Visibility = Visibility.Visible;
                    RunAllBox3.Visibility = Visibility.Visible;
                    ConfigureBox2.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "Error: We were unable to check for any available Windows updates. To update your system manually, use the provided link. Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "";
                });
            }

            Dispatcher.Invoke(() =>
            {
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });
        }

        /// <summary>
        /// Same pattern for SettingsCall.Firewall on configure row 4 and Run All row 4, with 1 as
        /// success. The spinners are visible while the call blocks this worker thread, and they are
        /// hidden in the final Invoke together with the progress step.
        /// </summary>
        private async Task SetFirewall()
        {

            Dispatcher.Invoke(() =>
            {
                LoadingSpinnerFirewall.Visibility = Visibility.Visible;
                LoadingSpinnerAllFirewall.Visibility = Visibility.Visible;
                RunAllSet4Loading.Visibility = Visibility.Visible;
                FirewallLoading.Visibility = Visibility.Visible;
            });
            
            if (SettingsCall.Firewall() == 1)
            {
                Dispatcher.Invoke(() =>
                {
                    RunAllBox4.Visibility = Visibility.Visible;
                    ConfigureBox4.Visibility = Visibility.Visible;
                    RunAllCheck4.Visibility = Visibility.Visible;
                    RunAllRedX4.Visibility = Visibility.Collapsed;
                    ConfigureCheck4.Visibility = Visibility.Visible;
                });

                wasFirewallRun = true;
            }
            else
            {
                optionsCompletedSuccessfully = false;
                Dispatcher.Invoke(() =>
                {
                    RunAllBox4.Visibility = Visibility.Visible;
                    ConfigureBox4.Visibility = Visibility.Visible;
                    RunAllRedX4.Visibility = Visibility.Visible;
                    RunAllCheck4.Visibility = Visibility.Collapsed;
                    ConfigureRedX4.Visibility = Visibility.Visible;
                });
                
                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "Error: We were unable to access your device's firewall." +
                        " If you are using a 3rd party firewall, you will have to manually add exceptions for Quatelio software." +
                        " Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "";
                });
            }

            Dispatcher.Invoke(() =>
            {
                LoadingSpinnerFirewall.Visibility = Visibility.Collapsed;
                LoadingSpinnerAllFirewall.Visibility = Visibility.Collapsed;
                RunAllSet4Loading.Visibility = Visibility.Collapsed;
                FirewallLoading.Visibility = Visibility.Collapsed;
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });
        }

        /// <summary>
        /// Same pattern for SettingsCall.Power on configure row 5 and Run All row 5, with 1 as
        /// success.
        /// </summary>
        private async Task SetPower()
        {
            if (SettingsCall.Power() == 1)
            {
                Dispatcher.Invoke(() =>
                {
                    RunAllBox5.Visibility = Visibility.Visible;
                    ConfigureBox5.Visibility = Visibility.Visible;
                    RunAllCheck5.Visibility = Visibility.Visible;
                    RunAllRedX5.Visibility = Visibility.Collapsed;
                    ConfigureCheck5.Visibility = Visibility.Visible;
                });

                wasPowerRun = true;
            }
            else
            {
                optionsCompletedSuccessfully = false;
                Dispatcher.Invoke(() =>
                {
                    RunAllBox5.Visibility = Visibility.Visible;
                    ConfigureBox5.Visibility = Visibility.Visible;
                    RunAllRedX5.Visibility = Visibility.Visible;
                    RunAllCheck5.Visibility = Visibility.Collapsed;
                    ConfigureRedX5.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "Error: We were unable to access one or more of your device's power settings." +
                        " To manually change these, go to your device's Control Panel and follow the instructions provided in TB#309 provided" +
                        " by Quatelio. Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "";
                });
            }

            Dispatcher.Invoke(() =>
            {
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });
        }

        /// <summary>
        /// Same pattern for SettingsCall.TimeAndRegion on configure row 6 and Run All row 6, with 1
        /// as success.
        /// </summary>
        private async Task SetTimeAndRegion()
        {
            if (SettingsCall.TimeAndRegion() == 1)
            {
                Dispatcher.Invoke(() =>
                {
                    RunAllBox6.Visibility = Visibility.Visible;
                    ConfigureBox6.Visibility = Visibility.Visible;
                    RunAllCheck6.Visibility = Visibility.Visible;
                    RunAllRedX6.Visibility = Visibility.Collapsed;
                    ConfigureCheck6.Visibility = Visibility.Visible;
                });

                wasTimeAndRegionRun = true;
            }
            else
            {
                optionsCompletedSuccessfully = false;
                Dispatcher.Invoke(() =>
                {
                    RunAllBox6.Visibility = Visibility.Visible;
                    ConfigureBox6.Visibility = Visibility.Visible;
                    RunAllRedX6.Visibility = Visibility.Visible;
                    RunAllCheck6.Visibility = Visibility.Collapsed;
                    ConfigureRedX6.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "Error: We were unable modify the time and region settings of your device. To manually" +
                        " change these, go to your device's Control Panel and follow the instructions provided in TB#309 provided by Quatelio." +
                        " Click 'Proceed with Remaining Checks' to continue.";
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    ConfigureMessage.Text = AllMessage.Text = "";
                });
            }

            Dispatcher.Invoke(() =>
            {
                Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
            });
        }

        /// <summary>
        /// Sets up the editor in three stages: SettingsCall.Notepad for editor row 1 and Run All
        /// row 7, NCneticNppSetup for the plugin on row 2, then SettingsCall.Extension for the
        /// file-extension rows 3 to 12. Run All row 8 is drawn by the plugin stage and then again
        /// by the extension stage, so it ends up showing the extension result. If the first stage
        /// fails, the link buttons are shown, the method waits for Proceed, and rows 2 to 12 are
        /// marked red without trying the other stages. It adds two progress steps at the end.
        /// </summary>
        private async Task SetNotepadExtensions()
        {
            if (SettingsCall.Notepad() == 1)
            {
                Dispatcher.Invoke(() =>
                {
                    RunAllCheck7.Visibility = Visibility.Visible;
                    RunAllRedX7.Visibility = Visibility.Collapsed;
                    RunAllBox7.Visibility = Visibility.Visible;
                    NotepadCheck1.Visibility = Visibility.Visible;
                    NotepadBox1.Visibility = Visibility.Visible;
                });
                // The plugin copy result decides row 2 only; a failure adds the manual-install
                // link and waits for Proceed, and then the extension stage still runs.
                if (NCneticNppSetup())
                {
                    Dispatcher.Invoke(() =>
                    {
                        NotepadCheck2.Visibility = Visibility.Visible;
                        NotepadBox2.Visibility = Visibility.Visible;
                        RunAllCheck8.Visibility = Visibility.Visible;
                        RunAllRedX8.Visibility = Visibility.Collapsed;
                        RunAllBox8.Visibility = Visibility.Visible;
                    });
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        NotepadRedX2.Visibility = Visibility.Visible;
                        NotepadBox2.Visibility = Visibility.Visible;
                        RunAllRedX8.Visibility = Visibility.Visible;
                        RunAllCheck8.Visibility = Visibility.Collapsed;
                        RunAllBox8.Visibility = Visibility.Visible;
                        // wasNotepadRun is cleared here, but a successful extension stage below
                        // sets it true again, so a plugin failure alone does not make the next run
                        // repeat the setup.
                        wasNotepadRun = false;
                        NotepadMessage.Text = AllMessage.Text = "Error: We detected an installation of Notepad++ on your device, but were unable to install the NCnetic G&M code editor plugin. Instructions to manually install the plugin can be found here: ";

                        // The links are single fields added again on each failure. Text is cleared
                        // after Proceed, which removes them from view. The handler is removed
                        // before it is added, so each link keeps exactly one.
                        pluginLinkAll.TextDecorations = TextDecorations.Underline;
                        pluginLinkAll.NavigateUri = new Uri("https://ncnetic.com/notepad-gcode-plugin");
                        pluginLinkAll.RequestNavigate -= Hyperlink_RequestNavigate;
                        pluginLinkAll.RequestNavigate += Hyperlink_RequestNavigate;
                        AllMessage.Inlines.Add(pluginLinkAll);

                        pluginLinkNotepad.TextDecorations = TextDecorations.Underline;
                        pluginLinkNotepad.NavigateUri = new Uri("https://ncnetic.com/notepad-gcode-plugin");
                        pluginLinkNotepad.RequestNavigate -= Hyperlink_RequestNavigate;
                        pluginLinkNotepad.RequestNavigate += Hyperlink_RequestNavigate;
                        NotepadMessage.Inlines.Add(pluginLinkNotepad);

                        
                    });
                    await DisplayError();
                    Dispatcher.Invoke(() =>
                    {
                        NotepadMessage.Text = AllMessage.Text = "";
                    });

                }
                // The extension stage runs whether or not the plugin copy succeeded.
                if (SettingsCall.Extension() == 1)
                {
                    Dispatcher.Invoke(() =>
                    {
                        RunAllBox8.Visibility = Visibility.Visible;
                        RunAllCheck8.Visibility = Visibility.Visible;
                        RunAllRedX8.Visibility = Visibility.Collapsed;
                        NotepadCheck3.Visibility = Visibility.Visible;
                        NotepadCheck4.Visibility = Visibility.Visible;
                        NotepadCheck5.Visibility = Visibility.Visible;
                        NotepadCheck6.Visibility = Visibility.Visible;
                        NotepadCheck7.Visibility = Visibility.Visible;
                        NotepadCheck8.Visibility = Visibility.Visible;
                        NotepadCheck9.Visibility = Visibility.Visible;
                        NotepadCheck10.Visibility = Visibility.Visible;
                        NotepadCheck11.Visibility = Visibility.Visible;
                        NotepadCheck12.Visibility = Visibility.Visible;
                        NotepadBox3.Visibility = Visibility.Visible;
                        NotepadBox4.Visibility = Visibility.Visible;
                        NotepadBox5.Visibility = Visibility.Visible;
                        NotepadBox6.Visibility = Visibility.Visible;
                        NotepadBox7.Visibility = Visibility.Visible;
                        NotepadBox8.Visibility = Visibility.Visible;
                        NotepadBox9.Visibility = Visibility.Visible;
                        NotepadBox10.Visibility = Visibility.Visible;
                        NotepadBox11.Visibility = Visibility.Visible;
                        NotepadBox12.Visibility = Visibility.Visible;
                    });

                    wasNotepadRun = true;
                }
                else
                {
                    // notepadStatus false makes the Run All redraw show every editor row red on
                    // later runs, and it lowers the overall result.
                    notepadStatus = false;
                    Dispatcher.Invoke(() =>
                    {
                        RunAllBox8.Visibility = Visibility.Visible;
                        RunAllRedX8.Visibility = Visibility.Visible;
                        RunAllCheck8.Visibility = Visibility.Collapsed;
                        NotepadRedX3.Visibility = Visibility.Visible;
                        NotepadRedX4.Visibility = Visibility.Visible;
                        NotepadRedX5.Visibility = Visibility.Visible;
                        NotepadRedX6.Visibility = Visibility.Visible;
                        NotepadRedX7.Visibility = Visibility.Visible;
                        NotepadRedX8.Visibility = Visibility.Visible;
                        NotepadRedX9.Visibility = Visibility.Visible;
                        NotepadRedX10.Visibility = Visibility.Visible;
                        NotepadRedX11.Visibility = Visibility.Visible;
                        NotepadRedX12.Visibility = Visibility.Visible;
                        NotepadBox3.Visibility = Visibility.Visible;
                        NotepadBox4.Visibility = Visibility.Visible;
                        NotepadBox5.Visibility = Visibility.Visible;
                        NotepadBox6.Visibility = Visibility.Visible;
                        NotepadBox7.Visibility = Visibility.Visible;
                        NotepadBox8.Visibility = Visibility.Visible;
                        NotepadBox9.Visibility = Visibility.Visible;
                        NotepadBox10.Visibility = Visibility.Visible;
                        NotepadBox11.Visibility = Visibility.Visible;
                        NotepadBox12.Visibility = Visibility.Visible;
                    });

                    Dispatcher.Invoke(() =>
                    {
                        NotepadMessage.Text = AllMessage.Text = "Error: We detected an installation of Notepad++ on your device, but" +
                            " were unable to associate one or more G-code file extensions with Notepad++. Click 'Proceed with" +
                            " Remaining Checks' to continue.";
                    });
                    await DisplayError();
                    Dispatcher.Invoke(() =>
                    {
                        NotepadMessage.Text = AllMessage.Text = "";
                    });
                }

            }
            else
            {
                notepadStatus = false;
                Dispatcher.Invoke(() =>
                {
                    RunAllRedX7.Visibility = Visibility.Visible;
                    RunAllCheck7.Visibility = Visibility.Collapsed;
                    RunAllBox7.Visibility = Visibility.Visible;
                    NotepadRedX1.Visibility = Visibility.Visible;
                    NotepadBox1.Visibility = Visibility.Visible;
                });

                Dispatcher.Invoke(() =>
                {
                    // OpenPCAll is hidden, and the editor links are shown only for the duration of
                    // the wait below.
                    OpenPCAll.Visibility = Visibility.Collapsed;
                    OpenNPAll.Visibility = Visibility.Visible;
                    OpenNP.Visibility = Visibility.Visible;
                });
                await DisplayError();
                Dispatcher.Invoke(() =>
                {
                    OpenNPAll.Visibility = Visibility.Collapsed;
                    OpenNP.Visibility = Visibility.Collapsed;
                });
                // Without the editor, none of the later stages are attempted, and their rows are
                // marked red directly.
                wasNotepadRun = false;
                Dispatcher.Invoke(() =>
                {
                    RunAllRedX8.Visibility = Visibility.Visible;
                    RunAllBox8.Visibility = Visibility.Visible;
                    RunAllCheck8.Visibility = Visibility.Collapsed; 
                    NotepadRedX2.Visibility = Visibility.Visible;
                    NotepadRedX3.Visibility = Visibility.Visible;
                    NotepadRedX4.Visibility = Visibility.Visible;
                    NotepadRedX5.Visibility = Visibility.Visible;
                    NotepadRedX6.Visibility = Visibility.Visible;
                    NotepadRedX7.Visibility = Visibility.Visible;
                    NotepadRedX8.Visibility = Visibility.Visible;
                    NotepadRedX9.Visibility = Visibility.Visible;
                    NotepadRedX10.Visibility = Visibility.Visible;
                    NotepadRedX11.Visibility = Visibility.Visible;
                    NotepadRedX12.Visibility = Visibility.Visible;
                    NotepadBox2.Visibility = Visibility.Visible;
                    NotepadBox3.Visibility = Visibility.Visible;
                    NotepadBox4.Visibility = Visibility.Visible;
                    NotepadBox5.Visibility = Visibility.Visible;
                    NotepadBox6.Visibility = Visibility.Visible;
                    NotepadBox7.Visibility = Visibility.Visible;
                    NotepadBox8.Visibility = Visibility.Visible;
                    NotepadBox9.Visibility = Visibility.Visible;
                    NotepadBox10.Visibility = Visibility.Visible;
                    NotepadBox11.Visibility = Visibility.Visible;
                    NotepadBox12.Visibility = Visibility.Visible;
                });
                
            }

            Dispatcher.Invoke(() =>
            {
                // Two steps, one for each Run All row, 7 and 8, that this method draws.
                Progress.Value = Progress.Value + ((Progress.Maximum / numTasks) * 2);
            });
        }

        /// <summary>
        /// Runs the configuration steps in order on a thread-pool thread: admin rights, updates,
        /// third-party firewall check, firewall exceptions, power, then time and region. A step
        /// whose was*Run flag is set is not run again; its success marks are redrawn instead.
        /// SettingsCall.UACSettings runs last on every call, whatever the earlier steps returned.
        /// </summary>
        private async Task ExecuteConfiguration()
        {
            // Task.Run moves the blocking SettingsCall calls off the UI thread. The awaited steps
            // still pause in DisplayError until Proceed is clicked.
            await Task.Run(async () =>
            {
                if (!wasAdminRun)
                {
                    await SetAdmin();
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        RunAllBox2.Visibility = Visibility.Visible;
                        RunAllCheck2.Visibility = Visibility.Visible;
                        RunAllRedX2.Visibility = Visibility.Collapsed;
                        ConfigureCheck1.Visibility = Visibility.Visible;
                        ConfigureBox1.Visibility = Visibility.Visible;
                    });
                    
                }

                if (!wasUpdatesRun)
                {
                    await SetUpdates();
                }
                else {
                    Dispatcher.Invoke(() =>
                    {
                        RunAllBox3.Visibility = Visibility.Visible;
                        RunAllCheck3.Visibility = Visibility.Visible;
                        RunAllRedX3.Visibility = Visibility.Collapsed;
                        ConfigureCheck2.Visibility = Visibility.Visible;
                        ConfigureBox2.Visibility = Visibility.Visible;
                    });
                    
                }

                // The third-party firewall check has no Run All row of its own and adds no
                // progress step; its success redraw touches configure row 3 only.
                if (!was3rdPartyRun)
                {
                    await Check3rdPartyFirewall();
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        ConfigureCheck3.Visibility = Visibility.Visible;
                        ConfigureBox3.Visibility = Visibility.Visible;
                    });
                }

                if (!wasFirewallRun)
                {
                    await SetFirewall();
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        RunAllCheck4.Visibility = Visibility.Visible;
                        RunAllRedX4.Visibility = Visibility.Collapsed;
                        RunAllBox4.Visibility = Visibility.Visible;
                        ConfigureCheck4.Visibility = Visibility.Visible;
                        ConfigureBox4.Visibility = Visibility.Visible;
                    });
                }

                if (!wasPowerRun)
                {
                    await SetPower();
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        RunAllBox5.Visibility = Visibility.Visible;
                        RunAllRedX5.Visibility = Visibility.Collapsed;
                        RunAllCheck5.Visibility = Visibility.Visible;
                        ConfigureCheck5.Visibility = Visibility.Visible;
                        ConfigureBox5.Visibility = Visibility.Visible;
                    });
                   
                }

                if (!wasTimeAndRegionRun)
                {
                    await SetTimeAndRegion();
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        RunAllBox6.Visibility = Visibility.Visible;
                        RunAllCheck6.Visibility = Visibility.Visible;
                        RunAllRedX6.Visibility = Visibility.Collapsed;
                        ConfigureBox6.Visibility = Visibility.Visible;
                        ConfigureCheck6.Visibility = Visibility.Visible;
                    });
                    
                }
                SettingsCall.UACSettings();
            });
        }

        /// <summary>
        /// Swaps each large button's normal image for its hover image; VerifyButton gets a black
        /// border instead. Buttons with other names are ignored.
        /// </summary>
        private async void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            if (sender is Button button)
            {
                switch (button.Name)
                {
                    case "ConfigButton":
                        winLogo.Visibility = Visibility.Collapsed;
                        winLogoHover.Visibility = Visibility.Visible;
                        break;
                    case "SpecsButton":
                        checkPC.Visibility = Visibility.Collapsed;
                        checkPCHover.Visibility = Visibility.Visible;
                        break;
                    case "NotepadButton":
                        notepadLogo.Visibility = Visibility.Collapsed;
                        notepadLogoHover.Visibility = Visibility.Visible;
                        break;
                    case "RunAllButton":
                        runAllImage.Visibility = Visibility.Collapsed;
                        runAllHover.Visibility = Visibility.Visible;
                        break;
                    case "VerifyButton":
                        VerifyButton.BorderBrush = Brushes.Black;
                        break;

                }
            }
        }

        /// <summary>
        /// Undoes Button_MouseEnter: the hover image goes back to the normal one, and
        /// VerifyButton's border returns to white.
        /// </summary>
        private async void Button_MouseLeave(object sender, MouseEventArgs e)
        {
            if (sender is Button button)
            {
                switch (button.Name)
                {
                    case "ConfigButton":
                        winLogoHover.Visibility = Visibility.Collapsed;
                        winLogo.Visibility = Visibility.Visible;
                        break;
                    case "SpecsButton":
                        checkPCHover.Visibility = Visibility.Collapsed;
                        checkPC.Visibility = Visibility.Visible;
                        break;
                    case "NotepadButton":
                        notepadLogoHover.Visibility = Visibility.Collapsed;
                        notepadLogo.Visibility = Visibility.Visible;
                        break;
                    case "RunAllButton":
                        runAllHover.Visibility = Visibility.Collapsed;
                        runAllImage.Visibility = Visibility.Visible;
                        break;
                    case "VerifyButton":
                        VerifyButton.BorderBrush = Brushes.White;
                        break;

                }
            }
        }

        /// <summary>
        /// On press, the hover image gives way to the click image, and VerifyButton gets a blue
        /// background. Preview events fire before the button's own click handling.
        /// </summary>
        private async void Button_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Button button)
            {
                switch (button.Name)
                {
                    case "ConfigButton":
                        winLogoHover.Visibility = Visibility.Collapsed;
                        winLogoClick.Visibility = Visibility.Visible;
                        break;
                    case "SpecsButton":
                        checkPCHover.Visibility = Visibility.Collapsed;
                        checkPCClick.Visibility = Visibility.Visible;
                        break;
                    case "NotepadButton":
                        notepadLogoHover.Visibility = Visibility.Collapsed;
                        notepadLogoClick.Visibility = Visibility.Visible;
                        break;
                    case "RunAllButton":
                        runAllHover.Visibility = Visibility.Collapsed;
                        runAllClick.Visibility = Visibility.Visible;
                        break;
                    case "VerifyButton":
                        VerifyButton.Background = (Brush)new BrushConverter().ConvertFrom("#0C76EA");
                        break;

                }
            }
        }

        /// <summary>
        /// On release, the click image goes back to the hover image, since the pointer is still
        /// over the button, and VerifyButton's background returns to light grey.
        /// </summary>
        private async void Button_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Button button)
            {
                switch (button.Name)
                {
                    case "ConfigButton":
                        winLogoClick.Visibility = Visibility.Collapsed;
                        winLogoHover.Visibility = Visibility.Visible;
                        break;
                    case "SpecsButton":
                        checkPCClick.Visibility = Visibility.Collapsed;
                        checkPCHover.Visibility = Visibility.Visible;
                        break;
                    case "NotepadButton":
                        notepadLogoClick.Visibility = Visibility.Collapsed;
                        notepadLogoHover.Visibility = Visibility.Visible;
                        break;
                    case "RunAllButton":
                        runAllClick.Visibility = Visibility.Collapsed;
                        runAllHover.Visibility = Visibility.Visible;
                        break;
                    case "VerifyButton":
                        VerifyButton.Background = (Brush)new BrushConverter().ConvertFrom("#EDEDED");
                        break;

                }
            }
        }

        /// <summary>
        /// Shows Proceed and waits on the shared completion source. The awaited result is
        /// discarded, so whichever button completes the source ends the wait. It is called from
        /// worker threads, so the button is shown through Dispatcher.Invoke.
        /// </summary>
        private async Task DisplayError()
        {
            Dispatcher.Invoke(() =>
            {
                ProceedErrorButton.Visibility = Visibility.Visible;

            });

            // The current source is read when the await starts, and the click handler completes
            // that instance before replacing it, so this wait ends on the next completing click.
            await buttonClickedTaskCompletionSource.Task;
        }

        /// <summary>
        /// Stores the picked adapter's ID in adapterID for SetSpecs. When the selection is cleared,
        /// SelectedItem is null and the previous ID is kept.
        /// </summary>
        private async void AdapterListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var selectedAdapter = (NetworkAdapter)AdapterListView.SelectedItem;

            if (AdapterListView.SelectedItem != null)
            {
                adapterID = selectedAdapter.ID;
            }
        }

        /// <summary>
        /// Shows Proceed and waits on the shared source, returning true for Proceed and false for
        /// Skip or Cancel. This method shows only Proceed, so the caller must already have shown
        /// Skip and Cancel where they are wanted.
        /// </summary>
        private async Task<Boolean> NICMenu()
        {
            Dispatcher.Invoke(() =>
            {
                ProceedNICMainButton.Visibility = Visibility.Visible;

            });

            return await buttonClickedTaskCompletionSource.Task;
        }

        /// <summary>
        /// Releases the step waiting in DisplayError with true, then hides the button.
        /// </summary>
        private async void ProceedErrorButton_Click(object sender, RoutedEventArgs e)
        {

            // The old source is completed before the new one is stored. Its continuations run
            // asynchronously, so the waiting step resumes only after the fresh instance is stored,
            // and any later wait blocks on it. Swapping these two lines would complete a source
            // nobody waits on.
            buttonClickedTaskCompletionSource.SetResult(true);
            buttonClickedTaskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            Dispatcher.Invoke(() =>
            {
                ProceedErrorButton.Visibility = Visibility.Collapsed;
            });
        }

        /// <summary>
        /// Releases a NICMenu wait with true and hides Skip, so after the first Proceed only
        /// Proceed and Cancel remain. It uses the same complete-then-replace order as
        /// ProceedErrorButton_Click.
        /// </summary>
        private async void ProceedNICMainButton_Click(object sender, RoutedEventArgs e)
        {

            Dispatcher.Invoke(() =>
            {
                SkipNICMainButton.Visibility = Visibility.Collapsed;
            });

            buttonClickedTaskCompletionSource.SetResult(true);
            buttonClickedTaskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);


        }
        /// <summary>
        /// Releases a NICMenu wait with false, hides all three NIC buttons, marks the network row
        /// red and clears specStatus.
        /// </summary>
        private async void SkipNICMainButton_Click(object sender, RoutedEventArgs e)
        {

            buttonClickedTaskCompletionSource.SetResult(false);
            buttonClickedTaskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            specStatus = false;
            Dispatcher.Invoke(() =>
            {
                ProceedNICMainButton.Visibility = Visibility.Collapsed;
                SkipNICMainButton.Visibility = Visibility.Collapsed;
                CancelNICMainButton.Visibility = Visibility.Collapsed;
                SpecsRedX6.Visibility = Visibility.Visible;
                SpecsBox6.Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// Like Skip, but it also hides the adapter list. It runs on the UI thread, so the direct
        /// Visibility changes need no Dispatcher.
        /// </summary>
        private async void CancelNICMainButton_Click(object sender, RoutedEventArgs e)
        {
            buttonClickedTaskCompletionSource.SetResult(false);
            buttonClickedTaskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            ProceedNICMainButton.Visibility = Visibility.Collapsed;
            CancelNICMainButton.Visibility = Visibility.Collapsed;
            SkipNICMainButton.Visibility = Visibility.Collapsed;
            AdapterListView.Visibility = Visibility.Collapsed;
            specStatus = false;
            Dispatcher.Invoke(() =>
            {
                SpecsRedX6.Visibility = Visibility.Visible;
                SpecsBox6.Visibility = Visibility.Visible;
            });
        }

        /// <summary>
        /// Ends the app by calling Shutdown, closing the main window, then Environment.Exit(0),
        /// which stops the process with exit code 0 even if the close has not finished.
        /// </summary>
        private void App_Exit(object sender, ExitEventArgs e)
        {
            Application.Current.Shutdown();
            Process p = Process.GetCurrentProcess();
            p.CloseMainWindow();
            Environment.Exit(0);
        }

        /// <summary>
        /// Shared click handler. Uid "0" to "3" switch to the Run All, configuration, editor or
        /// specs panel and set buttonID; Uid "4", the Verify button, runs the work for the current
        /// buttonID. Every click first hides the resource links from the last run. The work goes to
        /// a worker thread with Task.Run, and this handler resumes on the UI thread to finish the
        /// progress bar and show Finished.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            bool overallStatus = true;

            OpenPCAll.Visibility = Visibility.Collapsed;
            OpenPCSpec.Visibility = Visibility.Collapsed;
            OpenNETAll.Visibility = Visibility.Collapsed;
            OpenNETSpec.Visibility = Visibility.Collapsed;
            OpenUpdateWindowAll.Visibility = Visibility.Collapsed;
            OpenUpdateWindowConfig.Visibility = Visibility.Collapsed;
            OpenNPAll.Visibility = Visibility.Collapsed;
            OpenNP.Visibility = Visibility.Collapsed;

            if (sender is Button button)
            {
                if (button.Uid == "0")
                {
                    RunAllGrid.Visibility = Visibility.Visible;
                    ConfigureGrid.Visibility = Visibility.Collapsed;
                    NotepadGrid.Visibility = Visibility.Collapsed;
                    SpecsGrid.Visibility = Visibility.Collapsed;
                    buttonID = 0;
                    // Picking a panel resets the status flags that the panel's run reports, so the
                    // result reflects the new run; specStatus is not reset here.
                    optionsCompletedSuccessfully = true;
                    notepadStatus = true;
                    VerifyButton.Width = 392;
                    VerifyButton.Margin = new Thickness(165, 10, 0, 15);
                    VerifyButton.Content = "Click to Run All Windows Setups and PC Checks";

                }
                else if (button.Uid == "1")
                {
                    RunAllGrid.Visibility = Visibility.Collapsed;
                    ConfigureGrid.Visibility = Visibility.Visible;
                    NotepadGrid.Visibility = Visibility.Collapsed;
                    SpecsGrid.Visibility = Visibility.Collapsed;
                    buttonID = 1;
                    optionsCompletedSuccessfully = true;
                    VerifyButton.Width = 342;
                    VerifyButton.Margin = new Thickness(215, 10, 0, 15);
                    VerifyButton.Content = "Click to Configure Windows for CNC use";

                }
                else if (button.Uid == "2")
                {
                    RunAllGrid.Visibility = Visibility.Collapsed;
                    ConfigureGrid.Visibility = Visibility.Collapsed;
                    NotepadGrid.Visibility = Visibility.Visible;
                    SpecsGrid.Visibility = Visibility.Collapsed;
                    buttonID = 2;
                    notepadStatus = true;
                    VerifyButton.Width = 342;
                    VerifyButton.Margin = new Thickness(215, 10, 0, 15);
                    VerifyButton.Content = "Click to Configure Notepad++ for CNC use";

                }
                else if (button.Uid == "3")
                {
                    RunAllGrid.Visibility = Visibility.Collapsed;
                    ConfigureGrid.Visibility = Visibility.Collapsed;
                    NotepadGrid.Visibility = Visibility.Collapsed;
                    SpecsGrid.Visibility = Visibility.Visible;
                    buttonID = 3;
                    VerifyButton.Width = 355;
                    VerifyButton.Margin = new Thickness(202, 10, 0, 15);
                    VerifyButton.Content = "Click to Check PC Performance Requirements";
                }


                if (button.Uid == "4")
                {
                    // Each Verify starts with an empty bar and message and with the Finished and
                    // Running markers hidden.
                    Progress.Value = 0;
                    Finished.Visibility = Visibility.Hidden;
                    Running.Visibility = Visibility.Hidden;
                    AllMessage.Text = "";

                    // Both dialogs are created up front. The restore-point dialog is shown only
                    // when no rerun dialog is used, and TBMessage is shown once per session.
                    RestorePointWindow restorePointWindow = new RestorePointWindow();
                    restorePointWindow.Owner = this;

                    TBMessage tbMessageWindow = new TBMessage();
                    tbMessageWindow.Owner = this;

                    switch (buttonID)
                    {
                        //Common Check + Changes
                        case 0:
                            // A repeat Run All, or one after both the editor and specs runs, goes
                            // through rerunAll, which shows the restore-point dialog itself on
                            // yes.
                            if (ranAll || (wasNotepadRun && wasSpecsRun))
                            {
                                rerunAll(sender, e);
                            }
                            else
                            {
                                restorePointWindow.ShowDialog();
                            }

                            // The run goes ahead only when restorePointCreated is true after the
                            // dialogs. Declining the rerun keeps any earlier true value, so the
                            // run then goes ahead and redraws the cached results.
                            if (restorePointCreated)
                            {
                                numTasks = 16;
                                AllMessage.Text = "";
                                RunAllGrid.Visibility = Visibility.Visible;
                                Running.Visibility = Visibility.Visible;
                                await Task.Run(async () =>
                                {

                                    // Reset again inside the run, so only failures from this run
                                    // clear it.
                                    optionsCompletedSuccessfully = true;

                                    if (!wasSpecsRun)
                                    {
                                        await SetSpecs();
                                    }
                                    else
                                    {
                                        // Redraws the spec results from the stored flags and
                                        // measurements, without any prompt or wait.
                                        Dispatcher.Invoke(() =>
                                        {
                                            RunAllBox1.Visibility = Visibility.Visible;
                                            if (specStatus)
                                            {
                                                RunAllCheck1.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                RunAllRedX1.Visibility = Visibility.Visible;
                                            }
                                            SpecsBox1.Visibility = Visibility.Visible;
                                            if (isCPUSufficient)
                                            {
                                                SpecsCheck1.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                SpecsRedX1.Visibility = Visibility.Visible;
                                            }
                                            SpecsBox2.Visibility = Visibility.Visible;
                                            // The redraw uses the limits that SetSpecs applied:
                                            // at least 140 read and at least 250 write.
                                            if (readSpeedMBps >= 140 && writeSpeedMBps >= 250)
                                            {
                                                SpecsCheck2.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                SpecsRedX2.Visibility = Visibility.Visible;
                                            }
                                            SpecsBox3.Visibility = Visibility.Visible;
                                            if (isScreenSizeSufficient)
                                            {
                                                SpecsCheck3.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                SpecsRedX3.Visibility = Visibility.Visible;
                                            }
                                            SpecsBox4.Visibility = Visibility.Visible;
                                            if (isFrameworkSufficient)
                                            {
                                                SpecsCheck4.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                SpecsRedX4.Visibility = Visibility.Visible;
                                            }
                                            SpecsBox5.Visibility = Visibility.Visible;
                                            if (validWindowsVersion)
                                            {
                                                SpecsCheck5.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                SpecsRedX5.Visibility = Visibility.Visible;
                                            }
                                            SpecsBox6.Visibility = Visibility.Visible;
                                            // Row 6 passes only if wasIPSet is true; skipping or
                                            // cancelling the NIC setup earlier leaves it false.
                                            if (wasIPSet)
                                            {
                                                SpecsCheck6.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                SpecsRedX6.Visibility = Visibility.Visible;
                                            }
                                            SpecsBox7.Visibility = Visibility.Visible;
                                            // 4 GB or more passes, as in SetSpecs.
                                            if (totalMemoryGB >= 4)
                                            {
                                                SpecsCheck7.Visibility = Visibility.Visible;
                                            }
                                            else
                                            {
                                                SpecsRedX7.Visibility = Visibility.Visible;
                                            }

                                        });

                                    }

                                    // Configuration follows specs on the same worker thread, so
                                    // its prompts come after any spec prompts.
                                    await ExecuteConfiguration();

                                    //Update page to alert user to the result, or success of configuration checks

                                    Dispatcher.Invoke(() =>
                                    {
                                        ConfigureMessage.Text = "";
                                        OpenUpdateWindowConfig.Visibility = Visibility.Visible;
                                    });

                                    //Execute query for Notepad Configs on Run All
                                    if (!wasNotepadRun)
                                    {
                                        await SetNotepadExtensions();
                                        // The plugin copy runs once inside SetNotepadExtensions
                                        // and once more here.
                                        NCneticNppSetup();
                                    }
                                    else if(notepadStatus)
                                    {
                                        // A past editor run redraws every editor row as passed
                                        // when notepadStatus is still true, and all of them red
                                        // otherwise.
                                        Dispatcher.Invoke(() =>
                                        {
                                            RunAllCheck7.Visibility = Visibility.Visible;
                                            RunAllRedX7.Visibility = Visibility.Collapsed;
                                            RunAllBox7.Visibility = Visibility.Visible;
                                            RunAllCheck8.Visibility = Visibility.Visible;
                                            RunAllRedX8.Visibility = Visibility.Collapsed;
                                            RunAllBox8.Visibility = Visibility.Visible;
                                            NotepadCheck1.Visibility = Visibility.Visible;
                                            NotepadCheck2.Visibility = Visibility.Visible;
                                            NotepadCheck3.Visibility = Visibility.Visible;
                                            NotepadCheck4.Visibility = Visibility.Visible;
                                            NotepadCheck5.Visibility = Visibility.Visible;
                                            NotepadCheck6.Visibility = Visibility.Visible;
                                            NotepadCheck7.Visibility = Visibility.Visible;
                                            NotepadCheck8.Visibility = Visibility.Visible;
                                            NotepadCheck9.Visibility = Visibility.Visible;
                                            NotepadCheck10.Visibility = Visibility.Visible;
                                            NotepadCheck11.Visibility = Visibility.Visible;
                                            NotepadCheck12.Visibility = Visibility.Visible;
                                            NotepadBox1.Visibility = Visibility.Visible;
                                            NotepadBox2.Visibility = Visibility.Visible;
                                            NotepadBox3.Visibility = Visibility.Visible;
                                            NotepadBox4.Visibility = Visibility.Visible;
                                            NotepadBox5.Visibility = Visibility.Visible;
                                            NotepadBox6.Visibility = Visibility.Visible;
                                            NotepadBox7.Visibility = Visibility.Visible;
                                            NotepadBox8.Visibility = Visibility.Visible;
                                            NotepadBox9.Visibility = Visibility.Visible;
                                            NotepadBox10.Visibility = Visibility.Visible;
                                            NotepadBox11.Visibility = Visibility.Visible;
                                            NotepadBox12.Visibility = Visibility.Visible;
                                        });
                                    }
                                    else
                                    {
                                        Dispatcher.Invoke(() =>
                                        {
                                            RunAllRedX7.Visibility = Visibility.Visible;
                                            RunAllCheck7.Visibility = Visibility.Collapsed;
                                            RunAllBox7.Visibility = Visibility.Visible;
                                            RunAllRedX8.Visibility = Visibility.Visible;
                                            RunAllCheck8.Visibility = Visibility.Collapsed;
                                            RunAllBox8.Visibility = Visibility.Visible;
                                            NotepadRedX1.Visibility = Visibility.Visible;
                                            NotepadRedX2.Visibility = Visibility.Visible;
                                            NotepadRedX3.Visibility = Visibility.Visible;
                                            NotepadRedX4.Visibility = Visibility.Visible;
                                            NotepadRedX5.Visibility = Visibility.Visible;
                                            NotepadRedX6.Visibility = Visibility.Visible;
                                            NotepadRedX7.Visibility = Visibility.Visible;
                                            NotepadRedX8.Visibility = Visibility.Visible;
                                            NotepadRedX9.Visibility = Visibility.Visible;
                                            NotepadRedX10.Visibility = Visibility.Visible;
                                            NotepadRedX11.Visibility = Visibility.Visible;
                                            NotepadRedX12.Visibility = Visibility.Visible;
                                            NotepadBox1.Visibility = Visibility.Visible;
                                            NotepadBox2.Visibility = Visibility.Visible;
                                            NotepadBox3.Visibility = Visibility.Visible;
                                            NotepadBox4.Visibility = Visibility.Visible;
                                            NotepadBox5.Visibility = Visibility.Visible;
                                            NotepadBox6.Visibility = Visibility.Visible;
                                            NotepadBox7.Visibility = Visibility.Visible;
                                            NotepadBox8.Visibility = Visibility.Visible;
                                            NotepadBox9.Visibility = Visibility.Visible;
                                            NotepadBox10.Visibility = Visibility.Visible;
                                            NotepadBox11.Visibility = Visibility.Visible;
                                            NotepadBox12.Visibility = Visibility.Visible;
                                        });
                                    }
                                });

                                //Display links to appropriate resources if user's performance is subpar
                                if (!isCPUSufficient)
                                {
                                    // This handler is back on the UI thread after the await, so
                                    // these links are set directly.
                                    OpenPCAll.Visibility = Visibility.Visible;
                                }
                                if (!isFrameworkSufficient)
                                {
                                    OpenNETAll.Visibility = Visibility.Visible;
                                }

                                // The update links are shown after every Run All that went ahead,
                                // whatever the update step returned.
                                OpenUpdateWindowAll.Visibility = Visibility.Visible;
                            }
                            if (!ranAll)
                            {
                                ranAll = true;
                            }
                                break;
                        
                        //Config on Windows Stuff
                        case 1:
                            // A repeat goes through rerunConfig only when all six configuration
                            // flags are set. Otherwise the restore-point dialog is shown, and the
                            // run skips the steps already done.
                            if (wasAdminRun && wasUpdatesRun && was3rdPartyRun && wasFirewallRun && wasPowerRun && wasTimeAndRegionRun)
                            {
                                rerunConfig(sender, e);
                            }
                            else
                            {
                                restorePointWindow.ShowDialog();
                            }
                            if (restorePointCreated)
                            {
                                // Five progress steps, one each for admin, updates, firewall,
                                // power, and time and region; skipped steps add nothing.
                                numTasks = 5;
                                ConfigureMessage.Text = "";
                                Running.Visibility = Visibility.Visible;

                                await Task.Run(async () =>
                                {
                                    await ExecuteConfiguration();
                                    //Update page to alert user to the result, or success of configuration checks
                                    Dispatcher.Invoke(() =>
                                    {
                                        OpenUpdateWindowConfig.Visibility = Visibility.Visible;
                                    });
                                });
                            }
                            break;
                        
                        //Notepad Config
                        case 2:
                            // The editor path needs no restore point. SetNotepadExtensions adds
                            // two of the seven steps, and the final fill below completes the bar.
                            numTasks = 7;
                            NotepadMessage.Text = "";
                            // After a previous run, the rerun dialog decides. Yes clears
                            // wasNotepadRun and the setup runs again; no leaves the flag set, and
                            // only the first row is redrawn as passed.
                            if (wasNotepadRun)
                            {
                                rerunNotepad(sender, e);
                            }
                            Running.Visibility = Visibility.Visible;
                            await Task.Run(async () =>
                            {
                                if (!wasNotepadRun)
                                {
                                    await SetNotepadExtensions();
                                    NCneticNppSetup();
                                }
                                else
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        RunAllCheck7.Visibility = Visibility.Visible;
                                        RunAllBox7.Visibility = Visibility.Visible;
                                        NotepadCheck1.Visibility = Visibility.Visible;
                                        NotepadBox1.Visibility = Visibility.Visible;
                                    });
                                }
                            });
                            break;
                        
                        //Specs check
                        case 3:
                            // Ten steps for at most seven spec increments; the bar is forced full
                            // at the end anyway.
                            numTasks = 10;
                            SpecsMessage.Text = "";
                            // Same rerun choice as the editor path: yes clears the flags and
                            // SetSpecs runs again, while no redraws only Run All row 1, with a
                            // check mark.
                            if (wasSpecsRun)
                            {
                                rerunSpecs(sender, e);
                            }
                            Running.Visibility = Visibility.Visible;
                            await Task.Run(async () =>
                            {
                                if (!wasSpecsRun)
                                {
                                    await SetSpecs();
                                }
                                else
                                {
                                    Dispatcher.Invoke(() =>
                                    {
                                        RunAllCheck1.Visibility = Visibility.Visible;
                                        RunAllBox1.Visibility = Visibility.Visible;
                                    });
                                }
                            });
                            break;
                    }

                    overallStatus = overallStatus && optionsCompletedSuccessfully;
                    overallStatus = overallStatus && specStatus;
                    overallStatus = overallStatus && notepadStatus;

                    // Editor and specs runs always finish the bar; Run All and configuration
                    // finish it only when a restore point let them run.
                    if (restorePointCreated || buttonID == 2 || buttonID == 3)
                    {
                        Progress.Value = Progress.Value + (Progress.Maximum / numTasks);
                        // The last step plus this clamp leave the bar exactly full even when fewer
                        // than numTasks steps ran, for example when the benchmark was skipped.
                        if (Progress.Value != Progress.Maximum)
                        {
                            Progress.Value = Progress.Maximum;
                        }
                        Finished.Visibility = Visibility.Visible;
                        // TBMessage is shown once per session, after the first finished Run All or
                        // configuration run.
                        if (!wasTBMessageDisplayed && (buttonID == 0 || buttonID == 1))
                        {
                             tbMessageWindow.ShowDialog();
                            wasTBMessageDisplayed = true;
                        }
                    }
                    
                }
            }
        }
    }
}
