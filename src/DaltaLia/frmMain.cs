/*
 * Runs the main window of a desktop tool that backs up a device over HTTP and restores it. It
 * finds the device by service discovery or from an address the user types in. Backup downloads the
 * device's export into a file in the user's application-data folder and records it in a local
 * SQLite table, which the grid lists. Restore uploads a chosen file back to the device. Deleting a
 * backup or editing its label writes straight to that table. Every transfer disables the buttons
 * first, and setWorking(false) works out their state again from the connection and the grid
 * selection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Krystalware.UploadHelper;
using ZeroconfService;
using System.Net;
using System.Collections.Specialized;
using System.Data.SQLite;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Globalization;

namespace DaltaLia
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Strings are looked up for the current UI culture, so button text and messages follow the
        /// system language.
        /// </summary>
        ResourceManager m_ResourceManager   = new ResourceManager("DaltaLia.LocalizedStrings", Assembly.GetExecutingAssembly());
        CultureInfo m_EnglishCulture        = new CultureInfo("en-US");
        CultureInfo m_ItalianCulture        = new CultureInfo("it-IT");
        
        /// <summary>
        /// This is the service type passed to SearchForService when browsing starts in the
        /// constructor.
        /// </summary>
        private const String kBonjourType = "_zalmenix._tcp.";
        NetServiceBrowser nsBrowser = new NetServiceBrowser();
        /// <summary>
        /// When this is non-null, a discovered device is in use; when it is null, the manually
        /// entered server and port fields are used instead.
        /// </summary>
        NetService nsService;
        /// <summary>
        /// Holds the path of the download in progress, so the completion handler can find the file;
        /// only one backup runs at a time because setWorking disables the buttons.
        /// </summary>
        string lastFileName = "";
        private SQLiteDataAdapter myDataAdapter;
        private DataSet dataSet;
        private bool isConnected = false;
        private string server;
        private int port;

        /// <summary>
        /// InitializeComponent must run first, because updateUI and setConnected touch controls it
        /// creates; setConnected(false) then shows the not-connected state and disables Backup
        /// until a device appears.
        /// </summary>
        public frmMain()
        {
            InitializeComponent();

            updateUI();
            nsBrowser.InvokeableObject = this;
            nsBrowser.DidFindService += new ZeroconfService.NetServiceBrowser.ServiceFound(nsBrowser_DidFindService);
            nsBrowser.DidRemoveService += new ZeroconfService.NetServiceBrowser.ServiceRemoved(nsBrowser_DidRemoveService);
            nsBrowser.SearchForService(kBonjourType, "");
            setConnected(false);
        }

        private void updateUI()
        {
            btnBackup.Text = m_ResourceManager.GetString("backupButton");
            btnDelete.Text = m_ResourceManager.GetString("deleteButton");
            btnRestore.Text = m_ResourceManager.GetString("restoreButton");
        }

        void nsBrowser_DidRemoveService(NetServiceBrowser browser, NetService service, bool moreComing)
        {
            // A removal clears the connection only if it matches the service currently in use;
            // other services going away are ignored.
            if (nsService != null && service.Name == nsService.Name)
            {
                Console.WriteLine("Service with Name:{0} no more available", nsService.Name);
                nsService = null;
                setConnected(false);
            }
        }

        void nsBrowser_DidFindService(NetServiceBrowser browser, NetService service, bool moreComing)
        {
            Console.WriteLine("Service found with Name:{0}", service.Name);

            // Only a service named exactly "iPhone" is taken; any other name is just logged.
            if (service.Name == "iPhone")
            {
                nsService = service;
                setConnected(true);
                // The service is marked connected before it is resolved; its HostName and Port are
                // read later, when a transfer starts.
                nsService.ResolveWithTimeout(30);
            }

        }

        private void setConnected(bool state)
        {
            if (state)
            {
                lblConnectionState.Text = m_ResourceManager.GetString("connected");
                // Index 1 is the green bullet and index 0 the red one, matching the key order set
                // on imgList.
                lblConnectionState.Image = imgList.Images[1];
            }
            else
            {
                lblConnectionState.Text = m_ResourceManager.GetString("notConnected");
                lblConnectionState.Image = imgList.Images[0];
            }

            isConnected = state;
            btnBackup.Enabled = state;

            // Restore needs both a connection and a selected row, while Delete is left for
            // setWorking to decide.
            btnRestore.Enabled = (state && (gridBackup.SelectedRows.Count > 0));
        }

        private void setWorking(bool working)
        {
            if (working)
            {
                btnBackup.Enabled = false;
                btnRestore.Enabled = false;
                btnDelete.Enabled = false;
            }
            else
            {
                btnBackup.Enabled = isConnected;
                btnRestore.Enabled = ((gridBackup.SelectedRows.Count > 0) && isConnected);
                // Delete depends only on a selection, because it touches just the local database
                // and not the device.
                btnDelete.Enabled = (gridBackup.SelectedRows.Count > 0);
            }
        }

        private void myClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    // The download error is rethrown so it reaches the same message box as
                    // database failures.
                    throw e.Error;
                }

                FileInfo f = new FileInfo(lastFileName);
                long fileSz = f.Length;
                // An empty download is reported and no row is inserted; the empty file is not
                // removed here.
                if (fileSz == 0)
                {
                    MessageBox.Show(m_ResourceManager.GetString("backupSizeError"), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    string query = "INSERT INTO BACKUP (date, label, fileSize, fileName, deviceid) VALUES (datetime('now', 'localtime'), @label, @fileSize, @fileName, '')";
                    SQLiteConnection cnn = getCnn();

                    cnn.Open();
                    SQLiteCommand cmd = new SQLiteCommand(query, cnn);
                    cmd.Parameters.AddWithValue("@label", "ZalmeNix Backup");
                    cmd.Parameters.AddWithValue("@fileSize", fileSz.ToString());
                    // Only the name after the last backslash is stored, for example "3f2a…" from
                    // "…\ZalmeNix Synch\3f2a…", and restore prepends the folder again.
                    cmd.Parameters.AddWithValue("@fileName", lastFileName.Substring(lastFileName.LastIndexOf('\\') + 1));
                    cmd.ExecuteNonQuery();
                    cnn.Close();

                    loadBackups();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(m_ResourceManager.GetString("saveError") + "\n" + ex.Message);
            }
            // Runs on success and on failure, so the progress bar is hidden and the buttons come
            // back either way.
            pbTransfer.Visible = false;
            setWorking(false);
        }

        void client_UploadFileCompleted(object sender, UploadFileCompletedEventArgs e)
        {
            pbTransfer.Visible = false;
            setWorking(false);
        }

        private void myClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // The multiplication is done in long before dividing, so 512 of 2048 bytes gives 51200
            // / 2048 = 25 instead of truncating to 0.
            pbTransfer.Value = (int)(e.BytesReceived * 100 / e.TotalBytesToReceive);
        }

        private void myClient_UploadProgressChanged(object sender, UploadProgressChangedEventArgs e)
        {
            pbTransfer.Value = (int)(e.BytesReceived * 100 / e.TotalBytesToReceive);
        }

        /// <summary>
        /// Makes a fresh GUID-named file with no extension directly inside the user folder; the
        /// folder path already ends in a backslash.
        /// </summary>
        private string genNewFileName()
        {
            string docsDir = getApplicationUserPath();
            string fileName = Guid.NewGuid().ToString();

            return docsDir + fileName;
        }

        private void backup()
        {
            try
            {
                // These locals hide the fields of the same name, and getIPhoneServerAndPort fills
                // them from the discovered service or from the manual fields.
                int port = 0;
                string server = "";

                getIPhoneServerAndPort(ref server, ref port);

                String remoteFile = "http://" + server + ":" + port + "/export";
                WebClient myClient = new WebClient();

                String fileName = genNewFileName();

                lastFileName = fileName;

                myClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(myClient_DownloadProgressChanged);
                myClient.DownloadFileCompleted += new AsyncCompletedEventHandler(myClient_DownloadFileCompleted);

                pbTransfer.Visible = true;
                pbTransfer.Maximum = 100;

                // The download runs in the background, so cleanup happens in
                // myClient_DownloadFileCompleted and not in this method.
                myClient.DownloadFileAsync(new Uri(remoteFile), fileName);
            }
            catch (Exception ex)
            {
                // Handles failures that happen before the download starts, such as a bad URI, and
                // resets the UI here because the completion handler does not take care of them.
                Console.WriteLine(ex.Message);
                MessageBox.Show(m_ResourceManager.GetString("saveError") + "\n" + ex.Message);
                pbTransfer.Visible = false;
                setWorking(false);
            }
        }

        private void restore(String fileName)
        {
            try
            {
                int port = 0;
                String server = "";

                getIPhoneServerAndPort(ref server, ref port);

                String url = "http://" + server + ":" + port + "/import";
                // The file is sent as a multipart form field named "userfile" to the device's
                // /import path.
                UploadFile file = new UploadFile(fileName, "userfile", "application/octet-stream");
                UploadFile[] files = { file };

                NameValueCollection collection = new NameValueCollection();

                HttpUploadHelper uploadHelper = new HttpUploadHelper();
                uploadHelper.progressUpdate += new HttpUploadHelper.ProgressDelegate(onProgressUpdate);
                // This call is made from the UI thread, and the progress callback keeps the window
                // responsive while it runs.
                uploadHelper.Upload(url, files, collection);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                MessageBox.Show(m_ResourceManager.GetString("error") + ":\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // The bar is hidden whether or not the upload succeeded.
            pbTransfer.Visible = false;
        }

        private void onProgressUpdate(long sentBytes, long totalBytes)
        {
            int progressPercentage = (int)(sentBytes * 100 / totalBytes);
            pbTransfer.Value = progressPercentage;
            // DoEvents pumps pending messages, so the progress bar repaints while the upload holds
            // the UI thread.
            Application.DoEvents();
        }

        private void btnBackup_Click(object sender, EventArgs e)
        {
            // The buttons are disabled before the transfer starts; the download completion handler
            // or the catch in backup turns them back on.
            setWorking(true);
            backup();
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            setWorking(true);
            pbTransfer.Value = 0;
            pbTransfer.Maximum = 100;
            pbTransfer.Visible = true;
            // Uses the grid's current row; the stored file name is joined to the user folder to
            // rebuild the full path written at backup time.
            DataRow r = ((DataRowView)gridBackup.CurrentRow.DataBoundItem).Row;
            string fileNameToRestore = getApplicationUserPath() + r["filename"].ToString();
            restore(fileNameToRestore);
            // restore has finished by this point, so the buttons can be restored straight away.
            setWorking(false);
        }

        private string getApplicationUserPath()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // The folder is created on demand, and its path ends with a backslash, so callers
            // append file names directly.
            folder += @"\Babisoft\ZalmeNix Synch\";

            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            return folder;
        }

        private void loadBackups()
        {
            SQLiteConnection cnn = getCnn();
            string sql = "SELECT date, label, fileSize, backupid, fileName, deviceid FROM Backup ORDER BY date DESC";
            SQLiteCommand cmd = cnn.CreateCommand();

            cmd.CommandText = sql;

            // A new adapter and DataSet are built on each call, so the grid is rebound to fresh
            // data after every insert or delete.
            myDataAdapter = new SQLiteDataAdapter();
            myDataAdapter.SelectCommand = cmd;

            SQLiteCommandBuilder cb = new SQLiteCommandBuilder(myDataAdapter);
            myDataAdapter.UpdateCommand = cb.GetUpdateCommand();
            myDataAdapter.InsertCommand = cb.GetInsertCommand();
            myDataAdapter.DeleteCommand = cb.GetDeleteCommand();

            dataSet = new DataSet();

            cnn.Open();

            myDataAdapter.Fill(dataSet);
            myDataAdapter.FillSchema(dataSet, SchemaType.Mapped);
            
            gridBackup.DataSource = dataSet.Tables[0];
            // Column positions follow the SELECT list: 0 is date, 1 is label and 2 is fileSize.
            // Date and size are read-only, so only the label can be edited.
            gridBackup.Columns[0].HeaderText = m_ResourceManager.GetString("headerDate");
            gridBackup.Columns[0].ReadOnly = true;
            gridBackup.Columns[0].ValueType = typeof(DateTime);

            gridBackup.Columns[1].HeaderText = m_ResourceManager.GetString("headerDescription");
            gridBackup.Columns[1].Width = 200;

            gridBackup.Columns[2].HeaderText = m_ResourceManager.GetString("headerSize");
            gridBackup.Columns[2].ReadOnly = true;

            // The backupid, fileName and deviceid columns are hidden but stay in the bound rows,
            // where delete, edit and restore read them.
            for (int idx=3;idx < gridBackup.Columns.Count;idx++)
            {
                gridBackup.Columns[idx].Visible = false;
            }
        }

        private SQLiteConnection getCnn()
        {
            string fileName = "ZalmeNix Synch Data.sqllite";
            
            // On first use, the template database next to the executable is copied into the user
            // folder; the copy does not overwrite, and later calls skip it.
            if (!File.Exists(getApplicationUserPath() + fileName))
            {
                File.Copy(Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf('\\') + 1) + fileName, getApplicationUserPath() + fileName, false);
            }

            string cnnString = String.Format("Data Source={0}{1};", getApplicationUserPath(), fileName);
            // Returns an unopened connection; each caller opens it.
            SQLiteConnection cnn = new SQLiteConnection(cnnString);

            return cnn;
        }

        private void bgWork_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument must be the full path of the file to upload.
            String fileName = (String)e.Argument;
            restore(fileName);
        }

        private void bgWork_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            pbTransfer.Value = e.ProgressPercentage;
        }

        private void bgWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            pbTransfer.Visible = false;
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            // The grid is filled before setWorking, so the button state reflects the first row the
            // grid selects.
            loadBackups();
            setWorking(false);
        }

        private void gridBackup_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show(m_ResourceManager.GetString("deleteMessage"), "ZalmeNix Synch", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                try
                {
                    // The row is located through its hidden backupid column, and only the database
                    // row is deleted; the backup file is left in the folder.
                    DataRow r = ((DataRowView)gridBackup.CurrentRow.DataBoundItem).Row;
                    string backupid = r["backupid"].ToString();
                    string commandText = "DELETE FROM Backup WHERE Backupid=@backupid";
                    SQLiteConnection cnn = getCnn();
                    SQLiteCommand cmd = new SQLiteCommand(commandText, cnn);
                    cmd.Parameters.AddWithValue("@backupid", backupid);

                    cnn.Open();

                    cmd.ExecuteNonQuery();

                    cnn.Close();

                    // The grid is reloaded and the buttons set again, because the selection may
                    // now be empty.
                    loadBackups();
                    setWorking(false);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(m_ResourceManager.GetString("error") + ":\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Saves the current row's label whatever cell was edited; because date and size are
        /// read-only and the other columns are hidden, the label is the only editable value.
        /// </summary>
        private void gridBackup_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataRow r = ((DataRowView)gridBackup.CurrentRow.DataBoundItem).Row;
                string backupid = r["backupid"].ToString();
                string label = r["label"].ToString();
                string commandText = "UPDATE Backup SET label=@label WHERE Backupid=@backupid";
                SQLiteConnection cnn = getCnn();
                SQLiteCommand cmd = new SQLiteCommand(commandText, cnn);
                cmd.Parameters.AddWithValue("@label", label);
                cmd.Parameters.AddWithValue("@backupid", backupid);

                cnn.Open();

                cmd.ExecuteNonQuery();

                cnn.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(m_ResourceManager.GetString("error") + ":\n" + ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void lblConnectionState_Click(object sender, EventArgs e)
        {
            // Browsing stops and the discovered service is dropped, so getIPhoneServerAndPort
            // falls back to the address entered in this dialog.
            nsBrowser.Stop();

            nsService = null;
            frmSetIPAddress frmSetIP = new frmSetIPAddress(m_ResourceManager);
            
            // The dialog opens with the current manual values, which are 0 and null until the user
            // first confirms an address.
            frmSetIP.Port = this.port;
            frmSetIP.IPAddress = this.server;
            frmSetIP.ShowDialog();

            if (frmSetIP.DialogResult == DialogResult.OK)
            {
                this.port = frmSetIP.Port;
                this.server = frmSetIP.IPAddress;
                setConnected(true);
            }
        }

        private void getIPhoneServerAndPort(ref string server, ref int port)
        {
            try
            {
                // A discovered service takes priority; the manual server and port are used only
                // when no service is held.
                if (nsService == null)
                {
                    server = this.server;
                    port = this.port;
                }
                else
                {
                    server = nsService.HostName;
                    port = nsService.Port;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
