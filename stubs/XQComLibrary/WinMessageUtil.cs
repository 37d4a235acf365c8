// Replacement for the outside library XQComLibrary (its WinMessageUtil only), which no registry
// serves. The original finds a top-level window by its title and hands it a string through user32.
// Here a window that takes messages listens on a loopback TCP port and writes that port into a
// file named after its title in the temp folder (InfoBox.wnd); this class finds and feeds it.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace XQComLibrary.XQProcess
{
    public static class WinMessageUtil
    {
        /// <summary>
        /// The port of the window with this title, or 0 when no such window answers.
        /// </summary>
        public static int FindWindow32(string className, string windowName)
        {
            try
            {
                int port = int.Parse(File.ReadAllText(Path.Combine(Path.GetTempPath(), windowName + ".wnd")));
                using (TcpClient client = new TcpClient())
                    client.Connect(IPAddress.Loopback, port);
                return port;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Hands the string to the window with this title.
        /// </summary>
        public static void SendMessage(string className, string windowName, string message)
        {
            int port = FindWindow32(className, windowName);
            if (port == 0)
                throw new InvalidOperationException("No window named " + windowName);
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, port);
                byte[] data = Encoding.UTF8.GetBytes(message);
                client.GetStream().Write(data, 0, data.Length);
            }
        }
    }
}
