// Stand-in for the smoothing program that ConfiguratorUI's CPU benchmark runs, which is not to be
// had. It does no smoothing: it reads the points of the input file and writes each one's x, y and
// z to output.txt in the working directory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace speedtest
{
    public static class Program
    {
        // The input starts with six "name value" lines (JERK, amax, vmax, NBpts, step, limit).
        private const int HeaderLines = 6;

        public static void Main(string[] args)
        {
            // The caller passes the path unquoted, so a path with spaces arrives in pieces.
            string inputFile = string.Join(" ", args);
            List<string> output = new List<string>();

            foreach (string line in File.ReadAllLines(inputFile).Skip(HeaderLines))
            {
                // Each point is "x y z feed", written with a '.' decimal point.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (words.Length >= 3)
                {
                    double x = double.Parse(words[0], CultureInfo.InvariantCulture);
                    double y = double.Parse(words[1], CultureInfo.InvariantCulture);
                    double z = double.Parse(words[2], CultureInfo.InvariantCulture);
                    output.Add(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", x, y, z));
                }
            }

            File.WriteAllLines("output.txt", output);
        }
    }
}
