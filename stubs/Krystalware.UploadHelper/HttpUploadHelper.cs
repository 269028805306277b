// Replacement for the HttpUploadHelper of the Krystalware upload helper library: posts files and form
// fields as multipart/form-data and raises progressUpdate as the bytes are sent.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;

namespace Krystalware.UploadHelper
{
    public class HttpUploadHelper
    {
        public delegate void ProgressDelegate(long sentBytes, long totalBytes);

        public event ProgressDelegate progressUpdate;

        private long sent;
        private long total;

        public void Upload(string url, UploadFile[] files, NameValueCollection form)
        {
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            StringBuilder fields = new StringBuilder();
            foreach (string key in form.AllKeys)
            {
                fields.AppendFormat("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", boundary, key, form[key]);
            }
            byte[][] headers = new byte[files.Length][];
            byte[] lineEnd = Encoding.UTF8.GetBytes("\r\n");
            byte[] end = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
            byte[] start = Encoding.UTF8.GetBytes(fields.ToString());

            sent = 0;
            total = start.Length + end.Length;
            for (int i = 0; i < files.Length; i++)
            {
                headers[i] = Encoding.UTF8.GetBytes(String.Format("--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\n\r\n",
                    boundary, files[i].FieldName, Path.GetFileName(files[i].FileName), files[i].ContentType));
                total += headers[i].Length + new FileInfo(files[i].FileName).Length + lineEnd.Length;
            }

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.ContentLength = total;
            request.AllowWriteStreamBuffering = false;

            using (Stream body = request.GetRequestStream())
            {
                Send(body, start, start.Length);
                byte[] buffer = new byte[8192];
                for (int i = 0; i < files.Length; i++)
                {
                    Send(body, headers[i], headers[i].Length);
                    using (FileStream input = File.OpenRead(files[i].FileName))
                    {
                        int read;
                        while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            Send(body, buffer, read);
                        }
                    }
                    Send(body, lineEnd, lineEnd.Length);
                }
                Send(body, end, end.Length);
            }
            request.GetResponse().Close();
        }

        private void Send(Stream body, byte[] bytes, int count)
        {
            body.Write(bytes, 0, count);
            sent += count;
            if (progressUpdate != null)
            {
                progressUpdate(sent, total);
            }
        }
    }
}
