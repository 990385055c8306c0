/*
 * Saves and restores a window's size, position and state as XML of the Win32 WINDOWPLACEMENT
 * structure, using GetWindowPlacement and SetWindowPlacement. The Window extension methods get the
 * native handle via WindowInteropHelper, which is zero until the window's native window exists.
 * GetPlacement's output is the string SetPlacement expects.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Xml;
using System.Xml.Serialization;
using Beldemex.Library.WinApi.User32;

namespace Beldemex.Library
{
    public static class WindowPlacement
    {
        /// <summary>
        /// Both directions share one serializer, built once for the structure type.
        /// </summary>
        static Encoding encoding = new UTF8Encoding();
        static XmlSerializer serializer = new XmlSerializer(typeof(WINDOWPLACEMENT));

        const int SW_SHOWNORMAL = 1;
        const int SW_SHOWMINIMIZED = 2;

        public static void SetPlacement(this Window window, string placementXml)
        {
            SetPlacement(new WindowInteropHelper(window).Handle, placementXml);
        }

        public static string GetPlacement(this Window window)
        {
            return GetPlacement(new WindowInteropHelper(window).Handle);
        }

        public static void SetPlacement(System.IntPtr windowHandle, string placementXml)
        {
            // Null or empty means nothing was saved, so the window keeps its current placement.
            if (string.IsNullOrEmpty(placementXml))
                return;

            WINDOWPLACEMENT placement;
            byte[] xmlBytes = encoding.GetBytes(placementXml);

            try
            {
                using (MemoryStream memoryStream = new MemoryStream(xmlBytes))
                {
                    placement = (WINDOWPLACEMENT)serializer.Deserialize(memoryStream);
                }

                // length has to hold the structure's size for SetWindowPlacement, so it is set
                // here rather than taken from the XML; flags are cleared.
                placement.length = Marshal.SizeOf(typeof(WINDOWPLACEMENT));
                placement.flags = 0;
                // A window saved while minimized reopens in its normal state; every other show
                // command is kept.
                placement.showCmd = (placement.showCmd == SW_SHOWMINIMIZED ? SW_SHOWNORMAL : placement.showCmd);
                User32.SetWindowPlacement(windowHandle, ref placement);
            }
            catch (System.InvalidOperationException)
            {
                // Parsing placement XML failed. Fail silently.
            }
        }

        public static string GetPlacement(System.IntPtr windowHandle)
        {
            WINDOWPLACEMENT placement;
            placement = new WINDOWPLACEMENT();
            User32.GetWindowPlacement(windowHandle, out placement);

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    serializer.Serialize(xmlTextWriter, placement);
                    byte[] xmlBytes = memoryStream.ToArray();
                    return encoding.GetString(xmlBytes);
                }
            }
        }
    }
}
