// Stand-in for the DevExpress RibbonControl, built on the WinForms controls. It holds only the
// members this project calls.
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonControl : TabControl
    {
    }
}
