using System.Windows.Forms;

namespace EsyTouchWin
{
    /// <summary>
    /// Base of the windows that live beside the handset.
    /// </summary>
    public class UsbAwareForm : Form
    {
    }
}
