// Stand-in for the CNC control software's API, which is not to be had. It reports the primary
// screen as the control's window and reads machine parameters from machine_parameters.txt in the
// working directory, one "number value" pair a line.
using System;
using System.Globalization;
using System.IO;
using System.Windows;

namespace CentroidAPI {
    public class CNCPipe {
        public State state = new State();
        public Parameter parameter = new Parameter();

        public class State {
            public void GetScreenPosition(out int x, out int y) {
                x = 0;
                y = 0;
            }

            public void GetScreenSize(out int width, out int height) {
                width = (int)SystemParameters.PrimaryScreenWidth;
                height = (int)SystemParameters.PrimaryScreenHeight;
            }
        }

        public class Parameter {
            private const string ParameterFile = "machine_parameters.txt";

            /// <summary>
            /// A number that is not in the file reads as 0.
            /// </summary>
            public void GetMachineParameterValue<T>(int number, out T value) {
                double found = 0;

                foreach (string line in File.ReadAllLines(ParameterFile)) {
                    string[] pair = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                    if (pair.Length == 2 && pair[0] == number.ToString(CultureInfo.InvariantCulture)) {
                        found = double.Parse(pair[1], CultureInfo.InvariantCulture);
                    }
                }

                value = (T)Convert.ChangeType(found, typeof(T), CultureInfo.InvariantCulture);
            }
        }
    }
}
