// Stand-in for the ZalmeNix app on the iPhone: an HTTP server on this machine that answers GET /export
// with the bytes of its data file and stores the "userfile" part of a multipart POST /import as its new
// data file, announced as service "iPhone" of type "_zalmenix._tcp." while it runs.
// Usage: ZalmeNixPhone.exe <port> <data file>; Ctrl+C stops it.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using ZeroconfService;

namespace ZalmeNixPhone
{
    public class Phone
    {
        private HttpListener listener = new HttpListener();
        private NetService service;
        private string dataFile;

        public Phone(int port, string dataFile)
        {
            this.dataFile = dataFile;
            listener.Prefixes.Add("http://localhost:" + port + "/");
            service = new NetService("", "_zalmenix._tcp.", "iPhone", port);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
            service.Publish();
        }

        public void Stop()
        {
            service.Stop();
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                HttpListenerRequest request = context.Request;
                HttpListenerResponse response = context.Response;
                if (request.HttpMethod == "GET" && request.Url.AbsolutePath == "/export")
                {
                    byte[] data = File.ReadAllBytes(dataFile);
                    response.ContentLength64 = data.Length;
                    response.OutputStream.Write(data, 0, data.Length);
                }
                else if (request.HttpMethod == "POST" && request.Url.AbsolutePath == "/import")
                {
                    MemoryStream body = new MemoryStream();
                    request.InputStream.CopyTo(body);
                    byte[] data = Part(body.ToArray(), request.ContentType, "userfile");
                    if (data == null)
                    {
                        response.StatusCode = 400;
                    }
                    else
                    {
                        File.WriteAllBytes(dataFile, data);
                    }
                }
                else
                {
                    response.StatusCode = 404;
                }
                response.Close();
            }
        }

        // The content of the multipart/form-data part named field, or null.
        private static byte[] Part(byte[] body, string contentType, string field)
        {
            Encoding bytesAsText = Encoding.GetEncoding("iso-8859-1");
            string boundary = contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
            string text = "\r\n" + bytesAsText.GetString(body);
            foreach (string part in text.Split(new string[] { "\r\n--" + boundary }, StringSplitOptions.None))
            {
                int headerEnd = part.IndexOf("\r\n\r\n");
                if (headerEnd >= 0 && part.Substring(0, headerEnd).Contains("name=\"" + field + "\""))
                {
                    return bytesAsText.GetBytes(part.Substring(headerEnd + 4));
                }
            }
            return null;
        }

        static void Main(string[] args)
        {
            Phone phone = new Phone(int.Parse(args[0]), args[1]);
            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                stop.Set();
            };
            phone.Start();
            Console.WriteLine("ZalmeNix phone stand-in on port {0}, data file {1}. Ctrl+C stops it.", args[0], args[1]);
            stop.WaitOne();
            phone.Stop();
        }
    }
}
