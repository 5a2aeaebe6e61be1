/*
 * Keeps a keyboard-jog legend window open beside a running CNC control program, and exits when
 * that program is no longer running. The window learns which program it serves from a substring of
 * the working directory. It checks that program at startup and then every 500 ms. It builds the
 * button list in three stages: a fixed grid, nine aux slots that the active VCP skin may rename,
 * and jog buttons chosen by process name and a machine parameter. Only after that does it turn
 * each entry into a VcpButton in ButtonGrid. After most user actions it raises the CNC program's
 * windows and keeps this one topmost, and a pin flag blocks moving, minimizing and maximizing.
 */
using CentroidAPI;
using Svg2Xaml;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;
using Image = System.Windows.Controls.Image;
using Size = System.Windows.Size;

namespace KeyboardJogPanel {
    public partial class MainWindow : Window {
        /// <summary>
        /// Win32 call used to hand the foreground to the CNC program's main window; its return
        /// value is ignored.
        /// </summary>
        [DllImport("user32.dll")]
        internal extern static int SetForegroundWindow(IntPtr hwnd);

        /// <summary>
        /// Content written to ButtonMaximize while maximized (normalSizeGlyph while normal); both
        /// the click handler and WindowMain_StateChanged set it, so the two must stay in step.
        /// </summary>
        private const string maximizeSizeGlyph = "2";
        private const string normalSizeGlyph = "1";
        /// <summary>
        /// ButtonPin text names the action the next click performs: this one while free,
        /// windowUnPinText while pinned.
        /// </summary>
        private const string windowPinText = "PUSH TO PIN";
        private const string windowUnPinText = "PUSH TO FREE";
        /// <summary>
        /// Each entry gives the folder and file name under resources\vcp\Buttons for the SVG, the
        /// shortcut label, whether the LED shows, and the ButtonGrid cell. The cells left empty
        /// here (columns 2 to 4 of rows 0 to 2, and the jog cells of rows 5 to 7) are filled by
        /// GetAuxButtons and GetSoftwareSpecificButtons.
        /// </summary>
        private List<(string bmp, string kbl, bool isLED, int gridCol, int gridRow)> buttons = new List<(string bmp, string kbl, bool isLED, int gridCol, int gridRow)>() {
            ("spindle_plus",              "Ctrl >",      false, 0, 0),
            ("spindle_auto_man",          "Ctrl A",      true,  1, 0),
            ("spindle_100",               "Ctrl ?",      true,  0, 1),
            ("spindle_cw",                "Ctrl C",      true,  1, 1),
            ("spindle_minus",             "Ctrl <",      false, 0, 2),
            ("spindle_ccw",               "Ctrl W",      true,  1, 2),
            ("spindle_cancel",            "Ctrl Q",      false, 0, 3),
            ("spindle_start",             "Ctrl S",      false, 1, 3),
            ("coolant_auto_man",          "Ctrl M",      true,  2, 3),
            ("dust_collector",            "Ctrl N",      true,  3, 3),
            ("hold_down_vac",             "Ctrl K",      true,  4, 3),
            ("incr_cont",                 "Ctrl I",      true,  0, 4),
            ("x1",                        "Delete",      true,  1, 4),
            ("x10",                       "Del\\Ins",    true,  2, 4),
            ("x100",                      "Insert",      true,  3, 4),
            ("x_negative_y_positive",     "Ctrl 7",      false, 1, 5),
            ("x_positive_y_positive",     "Ctrl 9",      false, 3, 5),
            ("tortoise_hare",             "Ctrl F",      true,  2, 6),

            ("x_negative_y_negative",     "Ctrl 1",      false, 1, 7),
            ("x_positive_y_negative",     "Ctrl 3",      false, 3, 7),
            ("cycle_cancel",              "Esc",         false, 0, 8),
            ("single_block",              "Ctrl B",      true,  1, 8),
            ("tool_check",                "Ctrl T",      false, 2, 8),
            ("feed_hold",                 "Space",       true,  3, 8),
            ("cycle_start",               "Alt S",       false, 4, 8),

            ("feedrate_negative",         "Ctrl -",      false, 2, 9),
            ("feedrate_100",              "Ctrl \\",     true,  3, 9),
            ("feedrate_positive",         "Ctrl +",      false, 4, 9),
        };
        //Timer to check if CNC Software is active
        private DispatcherTimer cncSoftwareActive;
        //Does App state = Pinned or not
        private bool isPinned = false;
        //App can close when this software closes
        private string processName;
        //Access to parameters for offsets to CNC software
        private CNCPipe cncPipe;
        //So we can access this window instance in the print dialog method
        internal static MainWindow mainWindow;

        public MainWindow() {
            InitializeComponent();

            // Created before anything else because the parameter reads and the screen-position
            // query below all go through this pipe.
            cncPipe = new CNCPipe();

            // processName must be set before the liveness check runs, and before
            // GetSoftwareSpecificButtons switches on it.
            FindSoftwareVersion();
            CheckForCncSoftwareActive(this, new EventArgs());
            // Published for PrintUtils, which reads ButtonGrid through this static field.
            mainWindow = this;

            cncSoftwareActive = new System.Windows.Threading.DispatcherTimer();
            cncSoftwareActive.Tick += new EventHandler(CheckForCncSoftwareActive);
            // TimeSpan(days, hours, minutes, seconds, milliseconds), so the tick runs every 500
            // ms.
            cncSoftwareActive.Interval = new TimeSpan(0, 0, 0, 0, 500);
            cncSoftwareActive.Start();

            // Both Get* methods only append tuples to buttons; AddButtons must come after them or
            // those entries would never become controls.
            GetAuxButtons();

            GetSoftwareSpecificButtons();

            AddButtons();

            SetLocationAboveCncSoftware();

            ReturnFocusToCncSoftware();
        }

        /// <summary>
        /// Centres the window on the rectangle the CNC program reports. For example, origin (0,0),
        /// size 1920x1080 and a 400x600 window give Top = 540 - 300 = 240 and Left = 960 - 200 =
        /// 760. The halving of width and height is integer division, so an odd size drops half a
        /// pixel.
        /// </summary>
        public void SetLocationAboveCncSoftware() {
            int x, y;
            cncPipe.state.GetScreenPosition(out x, out y);
            int width, height;
            cncPipe.state.GetScreenSize(out width, out height);

            this.Top = (y + (height / 2)) - (this.Height / 2);
            this.Left = (x + (width / 2)) - (this.Width / 2);
        }

        /// <summary>
        /// Ignored while pinned. The tooltip names the state a click would switch to; the content
        /// glyph is also rewritten by WindowMain_StateChanged, which fires on this change.
        /// </summary>
        private void ButtonMaximize_Click(object sender, RoutedEventArgs e) {
            if (isPinned == false) {
                if (this.WindowState == WindowState.Maximized) {
                    (sender as Button).Content = normalSizeGlyph;
                    this.WindowState = WindowState.Normal;
                    (sender as Button).ToolTip = "Maximize";
                }
                else {
                    (sender as Button).Content = maximizeSizeGlyph;
                    this.WindowState = WindowState.Maximized;
                    (sender as Button).ToolTip = "Normal";
                }
            }
        }

        /// <summary>
        /// Minimizing is refused while pinned, so a pinned window stays visible.
        /// </summary>
        private void ButtonMinimize_Click(object sender, RoutedEventArgs e) {
            if (isPinned == false)
                this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// The flag is read by the maximize, minimize and drag handlers. WindowMain_StateChanged
        /// disables this button while maximized, so a pin can only be set from the normal state.
        /// </summary>
        private void ButtonPin_Click(object sender, RoutedEventArgs e) {
            if (isPinned == false) {
                isPinned = true;
                ButtonPin.Content = windowUnPinText;
            }
            else {
                isPinned = false;
                ButtonPin.Content = windowPinText;
            }
        }

        /// <summary>
        /// Serves both as the timer tick and as a direct startup call with an empty EventArgs.
        /// Environment.Exit ends the process at once, without the WPF shutdown path that
        /// ButtonClose_Click uses.
        /// </summary>
        private void CheckForCncSoftwareActive(object source, EventArgs e) {
            if (System.Diagnostics.Process.GetProcessesByName(processName).Length <= 0)
                Environment.Exit(0);
        }

        /// <summary>
        /// The first substring match wins, so the order of the checks matters. For example, a path
        /// containing both "cnct" and "cncm" yields "cnct". The two offline directory names are
        /// tested before "cncm", and they map to demo process names. Contains is case-sensitive,
        /// and if nothing matches, processName keeps its default of null.
        /// </summary>
        private void FindSoftwareVersion() {
            string currentDirectory = System.IO.Directory.GetCurrentDirectory();

            if (currentDirectory.Contains("cnct")) {
                processName = "cnct";
                return;
            }

            if (currentDirectory.Contains("Centroid_Mill_Intercon_Offline")) {
                processName = "MillDemo";
                return;
            }

            if (currentDirectory.Contains("Centroid_Lathe_Intercon_Offline")) {
                processName = "LatheDemo";
                return;
            }

            if (currentDirectory.Contains("cncm")) {
                processName = "cncm";
                return;
            }

            if (currentDirectory.Contains("cncr")) {
                processName = "cncr";
                return;
            }

            if (currentDirectory.Contains("cncp")) {
                processName = "cncp";
                return;
            }

            if (currentDirectory.Contains("cncl")) {
                processName = "cncl";
                return;
            }
        }

        /// <summary>
        /// Runs on every mouse move over the drag area. DragMove throws unless the left button is
        /// down, which is why the button state is tested first.
        /// </summary>
        private void OnDragMoveWindow(object sender, System.Windows.Input.MouseEventArgs e) {
            if (isPinned == false) {
                if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed ) {
                    // DragMove does not move a maximized window, so the window is first restored.
                    // It is placed with the cursor 10 px below its top edge and centred
                    // horizontally, and the drag continues from there.
                    if (this.WindowState == WindowState.Maximized) {
                        Point relativeMousePos = this.PointToScreen(Mouse.GetPosition(this));
                        this.Top = relativeMousePos.Y - 10;
                        this.Left = relativeMousePos.X - this.Width / 2;

                        this.WindowState = WindowState.Normal;
                    }

                    this.DragMove();
                }
            }

            // Runs for every mouse move, pinned or not, dragged or not.
            ReturnFocusToCncSoftware();
        }

        /// <summary>
        /// PrintUtils reads the grid through MainWindow.mainWindow, so it depends on the
        /// constructor having set it.
        /// </summary>
        private void Print_Click(object sender, RoutedEventArgs e) {
            PrintUtils printUtils = new PrintUtils();

            printUtils.RunPrintDialog();

            ReturnFocusToCncSoftware();
        }

        /// <summary>
        /// Every process with the matching name gets a SetForegroundWindow call, so with several
        /// instances the last one raised ends up in front. Topmost is reasserted on each pass so
        /// this window stays above the program it just raised. It is also called from the
        /// constructor before the window is shown.
        /// </summary>
        private void ReturnFocusToCncSoftware() {
            if (Process.GetProcessesByName(processName).Length > 0) {
                // Bring the app to the front
                Process[] candidates = Process.GetProcessesByName(processName);

                foreach (Process process in candidates) {
                    SetForegroundWindow(process.MainWindowHandle);
                    this.Dispatcher.Invoke(() => {
                        Topmost = true;
                    });
                }
            }
        }

        private void WindowMain_Loaded(object sender, EventArgs e) {
            ReturnFocusToCncSoftware();
        }

        /// <summary>
        /// Fires for any state change, including the ones set in code, so the glyph and the pin
        /// availability always follow the real state; a maximized window cannot be pinned.
        /// </summary>
        private void WindowMain_StateChanged(object sender, EventArgs e) {
            if (WindowState == WindowState.Maximized) {
                ButtonMaximize.Content = maximizeSizeGlyph;
                ButtonPin.IsEnabled = false;
            }
            else {
                ButtonMaximize.Content = normalSizeGlyph;
                ButtonPin.IsEnabled = true;
            }
        }

        private void ButtonClose_Click(object sender, RoutedEventArgs e) {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Turns each tuple into a VcpButton. For example, "x1" loads
        /// resources\vcp\Buttons\x1\x1.svg, with the path relative to the working directory.
        /// </summary>
        private void AddButtons() {
            // Note: The value assigned to keyboard shortcut is just display to the user. Setting the value does not change what shortcut triggers the intended/desired function

            foreach ((string buttonName, string keyboardShortcut, bool hasLed, int column, int row) in buttons) {
                VcpButton button = new VcpButton();
                string svgFilePath = @"resources\vcp\Buttons\" + buttonName + @"\" + buttonName + ".svg";

                Image image = null;

                // Any exception from opening or parsing the SVG is swallowed. The button then has
                // no image and HasImage stays false, but its LED, label and cell are still set.
                try {
                    using (StreamReader reader = new StreamReader(svgFilePath)) {
                        image = new Image {
                            Source = SvgReader.Load(reader.BaseStream),
                        };
                    }

                    button.HasImage = true;
                }
                catch (Exception) {
                }

                if (image != null) {
                    // A Z-index of -1 places the image behind the LED and label already in
                    // contentGrid.
                    Panel.SetZIndex(image, -1);
                    button.contentGrid.Children.Add(image);
                }

                button.HasLed = hasLed;

                // The fill and stroke get the same colour; whether it shows depends on HasLed.
                button.LedColor = (SolidColorBrush)new BrushConverter().ConvertFromString("#81151C");

                button.Led.Stroke = (SolidColorBrush)new BrushConverter().ConvertFromString("#81151C");

                button.KeyboardShortcut = keyboardShortcut;

                // The buttons take the window's background so they blend with it.
                button.ButtonBackground = this.Background;

                // Two tuples with the same row and column would overlap in one cell.
                Grid.SetRow(button, row);
                Grid.SetColumn(button, column);

                ButtonGrid.Children.Add(button);
            }
        }

        /// <summary>
        /// Fills the nine aux slots in columns 2 to 4 of rows 0 to 2 with button names. Each slot
        /// starts as aux1 to aux9. When machine parameter 219 is above zero, the skin named in
        /// options.xml can replace any slot. XmlDocument.Load, the Value lookup and Convert.ToInt32
        /// are not guarded here, so a missing file or Value node, or a non-numeric event number,
        /// throws out of this method and out of the constructor.
        /// </summary>
        private void GetAuxButtons() {
            // Defaults
            string[] auxButtons = new string[] { "aux1", "aux2", "aux3", "aux4", "aux5", "aux6", "aux7", "aux8", "aux9" };
            // Index i holds the skin event number for auxButtons[i]; the switch below repeats this
            // pairing, so the two must change together.
            int[] targetEventNumbers = new int[] { 3, 4, 5, 8, 9, 10, 13, 14, 15 };

            double vcpEnabled;
            // The value is only compared with zero.
            cncPipe.parameter.GetMachineParameterValue(219, out vcpEnabled);

            if (vcpEnabled > 0) {
                XmlDocument doc = new XmlDocument();
                string skinFileName = "";

                // The same XmlDocument is reloaded for the skin file below; skinFileName is
                // extracted before that happens.
                doc.Load(@".\resources\vcp\options.xml");

                XmlNodeList optionNodes = doc.DocumentElement.SelectNodes("VcpOption");

                foreach (XmlNode node in optionNodes) {
                    XmlNode nameNode = node.SelectSingleNode("Name");

                    if (nameNode != null && nameNode.InnerText == "Skin") {
                        skinFileName = node.SelectSingleNode("Value").InnerText;
                        // Only the first VcpOption named "Skin" is used.
                        break;
                    }
                }

                if (!string.IsNullOrEmpty(skinFileName)) {
                    doc.Load(@".\resources\vcp\skins\" + skinFileName + ".vcp");

                    XmlNodeList buttonNodes = doc.DocumentElement.SelectNodes("button");

                    // For each skin button, that button's own XML supplies skin_event_num. For
                    // example, a button whose number is 9 replaces auxButtons[4], so it shows at
                    // column 3, row 1 as "Ctrl F5". Numbers outside the list are ignored, and a
                    // later button with the same number overwrites an earlier one.
                    foreach (XmlNode buttonNode in buttonNodes) {
                        string buttonName = buttonNode.InnerText;

                        XmlDocument buttonDoc = new XmlDocument();
                        buttonDoc.Load(@".\resources\vcp\Buttons\" + buttonName + @"\" + buttonName + ".xml");

                        XmlNode skinEventNode = buttonDoc.DocumentElement.SelectSingleNode("skin_event_num");

                        if (skinEventNode != null) { 
                            int skinEventValue = Convert.ToInt32(skinEventNode.InnerText);

                            if (targetEventNumbers.Contains(skinEventValue)) {
                                switch (skinEventValue) {
                                    case 3:
                                        auxButtons[0] = buttonName;
                                        break;
                                    case 4:
                                        auxButtons[1] = buttonName;
                                        break;
                                    case 5:
                                        auxButtons[2] = buttonName;
                                        break;
                                    case 8:
                                        auxButtons[3] = buttonName;
                                        break;
                                    case 9:
                                        auxButtons[4] = buttonName;
                                        break;
                                    case 10:
                                        auxButtons[5] = buttonName;
                                        break;
                                    case 13:
                                        auxButtons[6] = buttonName;
                                        break;
                                    case 14:
                                        auxButtons[7] = buttonName;
                                        break;
                                    case 15:
                                        auxButtons[8] = buttonName;
                                        break;
                                }
                            }
                        }
                    }
                }
            }

            // The slots fill the grid in row-major order, labelled Ctrl F1 to Ctrl F9.
            buttons.Add((auxButtons[0], "Ctrl F1", false, 2, 0));
            buttons.Add((auxButtons[1], "Ctrl F2", false, 3, 0));
            buttons.Add((auxButtons[2], "Ctrl F3", false, 4, 0));
            buttons.Add((auxButtons[3], "Ctrl F4", false, 2, 1));
            buttons.Add((auxButtons[4], "Ctrl F5", false, 3, 1));
            buttons.Add((auxButtons[5], "Ctrl F6", false, 4, 1));
            buttons.Add((auxButtons[6], "Ctrl F7", false, 2, 2));
            buttons.Add((auxButtons[7], "Ctrl F8", false, 3, 2));
            buttons.Add((auxButtons[8], "Ctrl F9", false, 4, 2));
        }

        /// <summary>
        /// Adds the jog buttons. For "cnct", it adds C-axis buttons plus four jog buttons picked by
        /// the integer part of machine parameter 1, and cells (0,5) and (0,7) stay empty. Every
        /// other process name, including a null one, gets the eight-button set in the default
        /// branch.
        /// </summary>
        private void GetSoftwareSpecificButtons() {
            switch (processName) {
                case "cnct":
                    buttons.Add(("c_positive", "Ctrl Pg Up", false, 4, 5));
                    buttons.Add(("c_negative", "Ctrl Pg Dn", false, 4, 7));

                    double plane;
                    cncPipe.parameter.GetMachineParameterValue<double>(1, out plane);

                    // The cast truncates toward zero; for example, 12.7 becomes 12.
                    int planeValue = (int)plane;

                    switch (planeValue) {
                        case 0: {
                                buttons.Add(("lathe_z_negative",         "Ctrl ←", false, 1, 6));
                                buttons.Add(("lathe_z_positive",         "Ctrl →", false, 3, 6));
                                buttons.Add(("x_positive_rear_mount",    "Ctrl ↑", false, 2, 5));
                                buttons.Add(("x_negative_rear_mount",    "Ctrl ↓", false, 2, 7));
                                break;
                            }
                        // Value 3 and any value not listed share this set.
                        case 3:
                        default: {
                                buttons.Add(("lathe_z_negative",         "Ctrl ←", false, 1, 6));
                                buttons.Add(("lathe_z_positive",         "Ctrl →", false, 3, 6));
                                buttons.Add(("x_negative_front_mount",   "Ctrl ↑", false, 2, 5));
                                buttons.Add(("x_positive_front_mount",   "Ctrl ↓", false, 2, 7));
                                break;
                            }
                        case 12:
                            buttons.Add(("x_negative",                   "Ctrl ←", false, 1, 6));
                            buttons.Add(("x_positive",                   "Ctrl →", false, 3, 6));
                            buttons.Add(("z_positive_vertical",          "Ctrl ↑", false, 2, 5));
                            buttons.Add(("z_negative_vertical",          "Ctrl ↓", false, 2, 7));
                            break;
                        case 15:
                            buttons.Add(("x_positive_left_vertical",     "Ctrl ←", false, 1, 6));
                            buttons.Add(("x_negative_left_vertical",     "Ctrl →", false, 3, 6));

                            buttons.Add(("z_positive_vertical",          "Ctrl ↑", false, 2, 5));
                            buttons.Add(("z_negative_vertical",          "Ctrl ↓", false, 2, 7));
                            break;
                    }
                    break;
                case "cncp":
                case "cncr":
                case "cncm":
                default:
                    buttons.Add(("4th_positive", "Ctrl Home", false, 0, 5));
                    buttons.Add(("y_positive",   "Ctrl ↑", false, 2, 5));
                    buttons.Add(("z_positive",   "Ctrl Pg Up", false, 4, 5));

                    buttons.Add(("x_negative",   "Ctrl ←", false, 1, 6));
                    buttons.Add(("x_positive",   "Ctrl →", false, 3, 6));

                    buttons.Add(("4th_negative", "Ctrl End", false, 0, 7));
                    buttons.Add(("y_negative",   "Ctrl ↓", false, 2, 7));
                    buttons.Add(("z_negative",   "Ctrl Pg Dn", false, 4, 7));
                    break;
            }
        }
    }
}
