// Stand-in for DevExpress's rich-text editor, on WinForms' RichTextBox.
using System.Windows.Forms;

namespace DevExpress.XtraRichEdit
{
    public class RichEditControl : RichTextBox
    {
        public string RtfText
        {
            get => Rtf;
            set => Rtf = value;
        }
    }
}
