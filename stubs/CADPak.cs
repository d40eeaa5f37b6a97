// Stand-in for CADPak, the CAD system's .NET API (a host program that can't be had here):
// only Dlg.AciToRGB, which the legend editor calls, computing the colour of an AutoCAD Colour Index.
using System;
using System.Globalization;

namespace CADPak
{
    public static class Dlg
    {
        private static readonly int[][] standard =
        {
            new[] { 0, 0, 0 }, new[] { 255, 0, 0 }, new[] { 255, 255, 0 }, new[] { 0, 255, 0 }, new[] { 0, 255, 255 },
            new[] { 0, 0, 255 }, new[] { 255, 0, 255 }, new[] { 255, 255, 255 }, new[] { 128, 128, 128 }, new[] { 192, 192, 192 }
        };

        private static readonly double[] shades = { 1.0, 0.65, 0.5, 0.3, 0.15 };

        /// <summary>
        /// Returns "RGB:r,g,b" for an ACI from 1 to 255: 1 to 9 the standard colours,
        /// 10 to 249 a hue from the tens and a shade from the last digit (odd: half saturation), 250 to 255 greys.
        /// </summary>
        public static string AciToRGB(string aci)
        {
            int n = int.Parse(aci, CultureInfo.InvariantCulture);
            int[] rgb;
            if (n < 1 || n > 255)
                throw new ArgumentOutOfRangeException(nameof(aci), aci, "ACI 1 to 255");
            if (n < 10)
                rgb = standard[n];
            else if (n >= 250)
            {
                int grey = (int)Math.Round(51 + (n - 250) * 40.8);
                rgb = new[] { grey, grey, grey };
            }
            else
                rgb = FromHsv((n / 10 - 1) * 15.0, n % 2 == 0 ? 1.0 : 0.5, shades[n % 10 / 2]);

            return $"RGB:{rgb[0]},{rgb[1]},{rgb[2]}";
        }

        private static int[] FromHsv(double hue, double saturation, double value)
        {
            int[] rgb = new int[3];
            for (int i = 0; i < 3; i++)
            {
                // red at 0 degrees, green at 120, blue at 240
                double k = (5 - 2 * i + hue / 60) % 6;
                double f = value - value * saturation * Math.Max(0, Math.Min(Math.Min(k, 4 - k), 1));
                rgb[i] = (int)Math.Round(f * 255);
            }
            return rgb;
        }
    }
}
