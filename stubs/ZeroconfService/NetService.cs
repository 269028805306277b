// Stand-in for the NetService of the ZeroconfService Bonjour binding. Multicast DNS can't be used here,
// so a published service is announced as a file in a folder that every program on this machine shares:
// the setting ZEROCONF_SERVICES (an environment variable), by default "zeroconf-services" in the temp folder.
using System;
using System.IO;

namespace ZeroconfService
{
    public class NetService
    {
        private string type;
        private string host;
        private int port;

        public NetService(string domain, string type, string name, int port)
        {
            this.type = type;
            Name = name;
            this.port = port;
        }

        internal NetService(string type, string name, string[] announcement)
        {
            this.type = type;
            Name = name;
            host = announcement[0];
            port = int.Parse(announcement[1]);
        }

        public string Name { get; private set; }
        public string HostName { get; private set; }
        public int Port { get; private set; }

        internal static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("ZEROCONF_SERVICES");
                return String.IsNullOrEmpty(folder) ? Path.Combine(Path.GetTempPath(), "zeroconf-services") : folder;
            }
        }

        internal static string Suffix(string type)
        {
            return "." + type.Trim('.');
        }

        private string AnnouncementFile
        {
            get { return Path.Combine(Folder, Name + Suffix(type)); }
        }

        // Announces the service on this machine until Stop is called.
        public void Publish()
        {
            Directory.CreateDirectory(Folder);
            string temporary = AnnouncementFile + ".new";
            File.WriteAllLines(temporary, new string[] { "localhost", port.ToString() });
            File.Delete(AnnouncementFile);
            File.Move(temporary, AnnouncementFile);
        }

        public void Stop()
        {
            File.Delete(AnnouncementFile);
        }

        /// <summary>
        /// The seconds are ignored and host and port come at once from the announcement, while the
        /// Bonjour binding resolves over the network.
        /// </summary>
        public void ResolveWithTimeout(int seconds)
        {
            HostName = host;
            Port = port;
        }
    }
}
