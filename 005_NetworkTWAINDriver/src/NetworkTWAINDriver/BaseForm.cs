/*
 * Common base of the driver's own forms.
 */
using System.Windows.Forms;

namespace NetworkTWAINDriver
{
    public class BaseForm : Form
    {
    }
}
