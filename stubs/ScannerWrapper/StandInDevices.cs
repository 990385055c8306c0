// Stand-in for the scanner wrapper's device side (TWAIN/WIA drivers), which is native code that
// is not part of these sources. The attached scanners are read from a plain list instead.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ScannerWrapper
{
    /// <summary>
    /// The stand-in's scanners, one a line in the list file (Scanners.txt beside the program, or
    /// ListPath): type;friendly name;client name;pass or fail;then the device information —
    /// manufacturer;product name;product family;TWAIN version;protocol for Twain, or
    /// manufacturer;description;driver version;WIA version for Wia. Lines starting with # are
    /// comments. The type is one of Twain, Wia, Cam, Rpos, RepositoryScan.
    /// </summary>
    public static class StandInDevices
    {
        private static readonly string[] Types = { "Twain", "Wia", "Cam", "Rpos", "RepositoryScan" };

        public static string ListPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Scanners.txt");

        internal static List<string[]> Read()
        {
            if (!File.Exists(ListPath))
            {
                return new List<string[]>();
            }
            return File.ReadAllLines(ListPath)
                .Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
                .Select(line => line.Split(';').Select(field => field.Trim()).ToArray())
                .ToList();
        }

        /// <summary>
        /// The device's line; a scanner that is not attached has none.
        /// </summary>
        internal static string[] Find(ClientScanner scanner)
        {
            return Read().FirstOrDefault(device => device[2] == scanner.getClientName());
        }

        /// <summary>
        /// The capabilities a query reports start with the scanner type as a 32-bit number.
        /// </summary>
        internal static byte[] Capabilities(string type)
        {
            return BitConverter.GetBytes(Array.IndexOf(Types, type));
        }

        /// <summary>
        /// A scanner that is not attached reports empty device information.
        /// </summary>
        internal static string[] Attached(ClientScanner scanner)
        {
            return Find(scanner) ?? Enumerable.Repeat(string.Empty, 9).ToArray();
        }
    }
}
