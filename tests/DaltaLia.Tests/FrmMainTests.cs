using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalmeNixPhone;
using ZeroconfService;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DaltaLia.Tests
{
    // Each test runs the program's main window in a user folder and a service folder of its own,
    // against the phone stand-in on this machine.
    public class FrmMainTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own Guid-named folder,
        /// which Dispose deletes with all it holds.
        /// </summary>
        private string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private string phoneData;
        private Phone phone;
        private int port;
        private frmMain form;
        private System.Windows.Forms.Timer dialogWatch;
        private string dialogText;

        public FrmMainTests()
        {
            // On Mono, ApplicationData follows XDG_CONFIG_HOME, which puts UserFolder inside home.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(home, "config"));
            Environment.SetEnvironmentVariable("ZEROCONF_SERVICES", Path.Combine(home, "services"));
            // Query copies the database by a relative file name, which must resolve next to the
            // test binaries.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(home);
            phoneData = Path.Combine(home, "phone.data");
        }

        public void Dispose()
        {
            if (dialogWatch != null)
            {
                dialogWatch.Dispose();
            }
            if (form != null)
            {
                form.Dispose();
            }
            // Stopping the phone deletes its announcement file, which must happen before the
            // folder goes, since File.Delete throws DirectoryNotFoundException when the folder
            // itself is missing; tests that stop the phone set the field to null so it is not
            // stopped twice.
            if (phone != null)
            {
                phone.Stop();
            }
            Directory.Delete(home, true);
        }

        private string UserFolder
        {
            // File names are appended to this path without a separator, so it has to end with one.
            get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Babisoft\ZalmeNix Synch\"; }
        }

        // Runs sql on the user's database, which is first copied from the program's folder as the program does.
        private DataTable Query(string sql)
        {
            string database = UserFolder + "ZalmeNix Synch Data.sqllite";
            Directory.CreateDirectory(UserFolder);
            // Copied only on the first call, so later queries and the window work on the same
            // seeded file.
            if (!File.Exists(database))
            {
                File.Copy("ZalmeNix Synch Data.sqllite", database);
            }
            DataTable table = new DataTable();
            using (SQLiteConnection cnn = new SQLiteConnection("Data Source=" + database))
            {
                // Fill also runs statements that return no rows, such as the INSERT from Save,
                // leaving the table empty.
                new SQLiteDataAdapter(sql, cnn).Fill(table);
            }
            return table;
        }

        private void Save(string label, string date, string fileName, int fileSize)
        {
            // Text values go in quoted and fileSize as a number; deviceid is left empty.
            Query(String.Format("INSERT INTO Backup (date, label, fileSize, fileName, deviceid) VALUES ('{0}', '{1}', {2}, '{3}', '')", date, label, fileSize, fileName));
        }

        private void StartPhone(byte[] data)
        {
            // The data file is written first, so the very first export already returns these
            // bytes.
            File.WriteAllBytes(phoneData, data);
            // Port 0 makes the system pick a free port; the listener is stopped at once so Phone
            // can bind it, and the number stays in port for SetAddress.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            phone = new Phone(port, phoneData);
            phone.Start();
        }

        private void Open()
        {
            form = new frmMain();
            form.Show();
            // Lets the window handle the messages queued by Show before the test reads its
            // controls.
            Application.DoEvents();
        }

        private T Get<T>(string name)
        {
            // A field name that does not exist makes GetField return null and GetValue throw
            // NullReferenceException; a wrong T throws InvalidCastException.
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private DataGridView Grid
        {
            get { return Get<DataGridView>("gridBackup"); }
        }

        private string[] Labels
        {
            // Column 1 holds the description and column 2 the size, as BackupAndCheck also reads
            // them.
            get { return Grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray(); }
        }

        private string Status
        {
            get { return Get<ToolStripStatusLabel>("lblConnectionState").Text; }
        }

        private bool Enabled(string button)
        {
            return Get<Button>(button).Enabled;
        }

        private void Click(string button)
        {
            // PerformClick runs the handler on this thread and returns only when it ends, so a
            // modal dialog it opens must already be answered through Answer.
            Get<Button>(button).PerformClick();
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Gives up after 15 seconds; each 20 ms pause follows a DoEvents, so browser events
            // and timers keep running while the test waits.
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // Answers the next modal dialog as a user would, keeping the message that it shows.
        private void Answer(Action<Form> answer)
        {
            // Reset so that a test can wait for dialogText to become non-null after its click.
            dialogText = null;
            // A WinForms timer ticks on the UI thread, and a modal dialog keeps pumping messages
            // there, so this fires while the click that opened the dialog is still blocked.
            dialogWatch = new System.Windows.Forms.Timer { Interval = 100 };
            dialogWatch.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dialog != null)
                {
                    // Stopped before answering, so one Answer handles exactly one dialog.
                    dialogWatch.Stop();
                    FieldInfo message = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Where the dialog has a private msgbox_text field its message is read from
                    // it; otherwise the window title is kept.
                    dialogText = message == null ? dialog.Text : (string)message.GetValue(dialog);
                    // Setting DialogResult on a modal form closes it, which lets the blocked click
                    // return.
                    answer(dialog);
                }
            };
            dialogWatch.Start();
        }

        // Sets the phone's address and port by hand, as a user does through the connection state.
        private void SetAddress(string address)
        {
            // Armed before the click below opens the dialog; the cast assumes that dialog is
            // frmSetIPAddress, and port comes from the last StartPhone, even when that phone has
            // since been stopped.
            Answer(dialog =>
            {
                ((frmSetIPAddress)dialog).IPAddress = address;
                ((frmSetIPAddress)dialog).Port = port;
                ((Button)dialog.AcceptButton).PerformClick();
            });
            Get<ToolStripStatusLabel>("lblConnectionState").PerformClick();
        }

        private static void Pause()
        {
            // 1.5 s covers three looks of the browser's 500 ms timer, time enough to see an
            // announcement appear or go.
            DateTime end = DateTime.Now.AddSeconds(1.5);
            WaitFor(() => DateTime.Now > end);
        }

        [Fact]
        public void StartShowsTheSavedBackupsNewestFirst()
        {
            // checkBonjour is private and static on Program, so it is called by reflection, with
            // an OK answer armed for a dialog it may open; it must return true.
            Answer(dialog => dialog.DialogResult = DialogResult.OK);
            Assert.True((bool)typeof(frmMain).Assembly.GetType("DaltaLia.Program").GetMethod("checkBonjour", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
            Save("older", "2026-01-02 10:00:00", "a", 1);
            Save("newer", "2026-03-04 10:00:00", "b", 2);

            Open();

            // The row with the later date comes first.
            Assert.Equal(new[] { "newer", "older" }, Labels);
            Assert.Equal(new[] { "Date", "Description", "Size" }, Grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Select(c => c.HeaderText));
            Assert.Equal(new[] { "Backup", "Delete", "Restore" }, new[] { "btnBackup", "btnDelete", "btnRestore" }.Select(b => Get<Button>(b).Text));
            // Nothing is announced in this test's fresh services folder, so no phone is connected
            // and backup stays off.
            Assert.Equal("Not connected", Status);
            Assert.False(Enabled("btnBackup"));
        }

        [Fact]
        public void DeleteRemovesTheSelectedBackupOnlyAfterYes()
        {
            Save("older", "2026-01-02 10:00:00", "a", 1);
            Save("newer", "2026-03-04 10:00:00", "b", 2);
            Open();
            // Rows run newest first, so row 1 is the older backup.
            Grid.CurrentCell = Grid.Rows[1].Cells[0];

            // No must leave both rows in place.
            Answer(dialog => dialog.DialogResult = DialogResult.No);
            Click("btnDelete");
            Assert.Equal("Are you sure you want to delete the selected backup?", dialogText);
            Assert.Equal(new[] { "newer", "older" }, Labels);

            Answer(dialog => dialog.DialogResult = DialogResult.Yes);
            Click("btnDelete");
            Assert.Equal(new[] { "newer" }, Labels);
            // The row must be gone from the database too, not only from the grid.
            Assert.Equal(new object[] { "newer" }, Query("SELECT label FROM Backup").Rows.Cast<DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void RenamedDescriptionIsStillThereAfterARestart()
        {
            Save("ZalmeNix Backup", "2026-01-02 10:00:00", "a", 1);
            Open();
            Grid.CurrentCell = Grid.Rows[0].Cells[1];
            // BeginEdit, the typed text and EndEdit commit the new description as a user edit
            // would.
            Grid.BeginEdit(true);
            Grid.EditingControl.Text = "Before the holidays";
            Grid.EndEdit();
            form.Dispose();

            // A new window reads the backups again, so the new label shows only if the edit was
            // stored.
            Open();

            Assert.Equal(new[] { "Before the holidays" }, Labels);
        }

        [Fact]
        public void ThePhoneIsFoundWhenItStartsAndLostWhenItStops()
        {
            Open();

            // Started after the window is open, so the browser has to find the announcement on a
            // later look.
            StartPhone(new byte[] { 1 });
            WaitFor(() => Status == "Connected to iPhone");
            Assert.True(Enabled("btnBackup"));

            // Another service of the same type comes and goes: the phone stays the one in use.
            NetService other = new NetService("", "_zalmenix._tcp.", "iPad", 1);
            // Nothing listens on port 1, so a backup that still succeeds shows that the window did
            // not switch to this service.
            other.Publish();
            Pause();
            // An OK answer is armed for any modal dialog the backup may open.
            Answer(dialog => dialog.DialogResult = DialogResult.OK);
            BackupAndCheck(new byte[] { 1 });
            other.Stop();
            Pause();
            Assert.Equal("Connected to iPhone", Status);

            phone.Stop();
            phone = null;
            // The browser's next look finds the announcement file gone and the status changes
            // back.
            WaitFor(() => Status == "Not connected");
            Assert.False(Enabled("btnBackup"));
        }

        private void BackupAndCheck(byte[] data)
        {
            Click("btnBackup");
            // Waits for exactly one row, so the grid must be empty before the backup.
            WaitFor(() => Grid.Rows.Count == 1);
            DataGridViewRow row = Grid.Rows[0];
            Assert.Equal("ZalmeNix Backup", row.Cells[1].Value);
            Assert.Equal(data.Length, Convert.ToInt32(row.Cells[2].Value));
            // The hidden fileName column names the stored file under UserFolder, which must hold
            // the phone's exact bytes.
            Assert.Equal(data, File.ReadAllBytes(UserFolder + row.Cells["fileName"].Value));
        }

        [Fact]
        public void TheAddressSetByHandIsUsedAfterOkAndNotAfterCancel()
        {
            byte[] data = new byte[70000];
            // A fixed seed gives the same 70000 bytes on every run.
            new Random(1).NextBytes(data);
            Open();

            // Cancel must leave the window not connected.
            Answer(dialog => ((Button)dialog.CancelButton).PerformClick());
            Get<ToolStripStatusLabel>("lblConnectionState").PerformClick();
            Assert.Equal("Not connected", Status);
            Assert.False(Enabled("btnBackup"));

            StartPhone(data);
            SetAddress("localhost");
            // Checked right after the dialog closes, without waiting.
            Assert.Equal("Connected to iPhone", Status);
            BackupAndCheck(data);
        }

        [Fact]
        public void BackupSavesThePhoneDataAsANewBackup()
        {
            byte[] data = new byte[100000];
            new Random(2).NextBytes(data);
            StartPhone(data);
            Open();
            // Waits until the window has found the announced phone and enabled backup.
            WaitFor(() => Enabled("btnBackup"));

            BackupAndCheck(data);
        }

        [Fact]
        public void AnEmptyBackupShowsTheSizeErrorAndIsNotListed()
        {
            // The phone exports zero bytes, which must give the size error and store nothing.
            StartPhone(new byte[0]);
            Open();
            WaitFor(() => Enabled("btnBackup"));

            Answer(dialog => dialog.DialogResult = DialogResult.OK);
            Click("btnBackup");
            WaitFor(() => dialogText != null);

            Assert.Equal("The file was created with 0 size. Please try again.", dialogText);
            Assert.Empty(Labels);
            Assert.Equal(0, Query("SELECT * FROM Backup").Rows.Count);

            // A phone that can't be reached, then an address that is no address: the save error, and the buttons come back.
            phone.Stop();
            phone = null;
            // The stopped phone's port stays in port, so the local host name reaches nothing and
            // an empty address is no address at all; each must end in the save error with the
            // buttons back and the progress bar hidden.
            foreach (string address in new[] { "localhost", "" })
            {
                SetAddress(address);
                // SetAddress's answer is used up by the address dialog, so a new one is armed for
                // the error.
                Answer(dialog => dialog.DialogResult = DialogResult.OK);
                Click("btnBackup");
                WaitFor(() => dialogText != null);

                Assert.StartsWith("Error saving file.", dialogText);
                WaitFor(() => Enabled("btnBackup"));
                Assert.False(Get<ToolStripProgressBar>("pbTransfer").Visible);
                Assert.Empty(Labels);
            }
        }

        [Fact]
        public void RestoreSendsTheSelectedBackupToThePhone()
        {
            byte[] data = new byte[50000];
            new Random(3).NextBytes(data);
            // A backup row and its file are set up by hand; the phone starts with other bytes so
            // the check below can tell them apart.
            Save("ZalmeNix Backup", "2026-01-02 10:00:00", "saved", data.Length);
            File.WriteAllBytes(UserFolder + "saved", data);
            StartPhone(new byte[] { 1, 2, 3 });
            Open();
            WaitFor(() => Enabled("btnRestore"));

            Click("btnRestore");

            // Checked right after Click returns, with no waiting: the phone's data file must now
            // hold the backup's bytes.
            Assert.Equal(data, File.ReadAllBytes(phoneData));
            Assert.True(Enabled("btnBackup") && Enabled("btnRestore") && Enabled("btnDelete"));

            // The phone can't be reached: the error is shown and the progress bar goes.
            phone.Stop();
            phone = null;
            // The last port now reaches nothing.
            SetAddress("localhost");
            Answer(dialog => dialog.DialogResult = DialogResult.OK);
            Click("btnRestore");
            // The dialog was answered before Click returned, so its text is already set.
            Assert.StartsWith("Error:", dialogText);
            Assert.False(Get<ToolStripProgressBar>("pbTransfer").Visible);
            Assert.True(Enabled("btnRestore"));
        }
    }
}
