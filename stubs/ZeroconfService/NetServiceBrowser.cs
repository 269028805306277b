// Stand-in for the NetServiceBrowser of the ZeroconfService Bonjour binding: it looks every half second
// in the folder where NetService.Publish announces the services of this machine, and raises DidFindService
// and DidRemoveService on the InvokeableObject's thread when a service of its type appears or goes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;

namespace ZeroconfService
{
    public class NetServiceBrowser
    {
        public delegate void ServiceFound(NetServiceBrowser browser, NetService service, bool moreComing);
        public delegate void ServiceRemoved(NetServiceBrowser browser, NetService service, bool moreComing);

        public event ServiceFound DidFindService;
        public event ServiceRemoved DidRemoveService;

        public ISynchronizeInvoke InvokeableObject { get; set; }

        private Dictionary<string, NetService> found = new Dictionary<string, NetService>();
        private Timer timer;
        private string type;

        public void SearchForService(string type, string domain)
        {
            // The domain argument is ignored in this stub, while the real browser searches the
            // given domain; only announcements in NetService.Folder are seen.
            this.type = type;
            timer = new Timer(Look, null, 0, 500);
        }

        public void Stop()
        {
            lock (found)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
                found.Clear();
            }
        }

        private void Look(object state)
        {
            lock (found)
            {
                if (timer == null)
                {
                    return;
                }
                string suffix = NetService.Suffix(type);
                List<string> names = new List<string>();
                if (Directory.Exists(NetService.Folder))
                {
                    foreach (string file in Directory.GetFiles(NetService.Folder, "*" + suffix))
                    {
                        string name = Path.GetFileName(file);
                        name = name.Substring(0, name.Length - suffix.Length);
                        names.Add(name);
                        try
                        {
                            if (!found.ContainsKey(name))
                            {
                                NetService service = new NetService(type, name, File.ReadAllLines(file));
                                if (Raise(DidFindService, service))
                                {
                                    found.Add(name, service);
                                }
                            }
                        }
                        catch (IOException)
                        {
                            // The service went while it was being read: the next look tells.
                        }
                    }
                }
                foreach (string name in new List<string>(found.Keys))
                {
                    if (!names.Contains(name) && Raise(DidRemoveService, found[name]))
                    {
                        found.Remove(name);
                    }
                }
            }
        }

        private bool Raise(Delegate handler, NetService service)
        {
            // moreComing is always false in this stub, whereas Bonjour sets it when more results
            // are already queued.
            object[] args = { this, service, false };
            if (handler == null)
            {
                return true;
            }
            if (InvokeableObject == null)
            {
                handler.DynamicInvoke(args);
                return true;
            }
            try
            {
                InvokeableObject.BeginInvoke(handler, args);
                return true;
            }
            catch (InvalidOperationException)
            {
                // The window has no handle yet: tell it at the next look.
                return false;
            }
        }
    }
}
