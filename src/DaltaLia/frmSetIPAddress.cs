/*
 * Dialog for entering an address and port by hand: the constructor localizes its captions (OK
 * keeps its fixed text), and both properties read and write the controls directly.
 */
using System.Windows.Forms;
using System.Resources;

namespace DaltaLia
{
    public partial class frmSetIPAddress : Form
    {
        public frmSetIPAddress(ResourceManager resourceManager)
        {
            InitializeComponent();

            this.Text = resourceManager.GetString("IPSetting");
            lblIPAddress.Text = resourceManager.GetString("ipAddress");
            lblPort.Text = resourceManager.GetString("port");
            btnCancel.Text = resourceManager.GetString("cancel");
        }

        public string IPAddress
        {
            get { return txtIPAddress.Text; }
            set { txtIPAddress.Text = value; }
        }

        public int Port
        {
            get { return (int)numPort.Value; }
            // Outside 0 to 65535 this setter throws ArgumentOutOfRangeException.
            set { numPort.Value = value; }
        }
    }
}
