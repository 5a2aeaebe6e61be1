// Stand-in for the running CNC control software: the legend exits unless a process named cncm is
// running. This folder also serves as the control's working folder, with its machine parameters
// and VCP skin files.
using System;

namespace cncm {
    public static class Program {
        public static void Main() {
            Console.WriteLine("cncm stand-in running. Press Enter to stop.");
            Console.ReadLine();
        }
    }
}
