// Stand-in for InfoBox.exe, the product's main program (not in this repository). A window titled
// "InfoBox" that lists each URL it gets: its command-line arguments, and each string handed to it
// through WinMessageUtil.SendMessage, whose endpoint it opens: a loopback TCP port written into
// InfoBox.wnd in the temp folder. It prints each URL on its own line to standard output too.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace InfoBox
{
    static class Program
    {
        static ListBox urls = new ListBox { Dock = DockStyle.Fill };

        static void Add(string url)
        {
            urls.Items.Add(url);
            Console.WriteLine(url);
        }

        [STAThread]
        static void Main(string[] args)
        {
            Form form = new Form { Text = "InfoBox" };
            form.Controls.Add(urls);
            foreach (string url in args)
                Add(url);
            form.Load += delegate
            {
                TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                File.WriteAllText(Path.Combine(Path.GetTempPath(), "InfoBox.wnd"),
                    ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
                new Thread(delegate ()
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        using (StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8))
                        {
                            string url = reader.ReadToEnd();
                            if (url != "")
                                form.BeginInvoke((Action)delegate { Add(url); });
                        }
                    }
                }) { IsBackground = true }.Start();
            };
            Application.Run(form);
        }
    }
}
