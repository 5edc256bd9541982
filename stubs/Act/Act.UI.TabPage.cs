// Stand-in for the host SDK's tab control, which holds a view's tabs.
using System.Windows.Forms;

namespace Act.UI.TabPage
{
    public class ActTabControl : TabControl
    {
    }
}
