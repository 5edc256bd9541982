// Stand-in for DevExpress's overlay splash screen, on WinForms: a semi-transparent window over a
// control, with a moving line, until it is closed.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraSplashScreen
{
    public enum WaitAnimationType
    {
        Line
    }

    public interface IOverlaySplashScreenHandle
    {
    }

    public class OverlayWindowOptions
    {
        // Of the arguments, the stand-in uses only the opacity: its one animation is the line.
        public OverlayWindowOptions(bool flag1, bool flag2, object value3, object value4, double opacity,
            object value6, object value7, object value8, object value9, object value10, object value11,
            WaitAnimationType animationType, object value13, bool flag14, bool flag15, bool flag16)
        {
            Opacity = opacity;
        }

        public double Opacity { get; }
    }

    public static class SplashScreenManager
    {
        public static IOverlaySplashScreenHandle ShowOverlayForm(Control owner, OverlayWindowOptions options)
        {
            OverlayForm overlayForm = new OverlayForm(owner.RectangleToScreen(owner.ClientRectangle), options.Opacity);

            overlayForm.Show(owner.FindForm());
            overlayForm.Refresh();
            return overlayForm;
        }

        public static void CloseOverlayForm(IOverlaySplashScreenHandle handle)
        {
            ((OverlayForm)handle).Close();
        }

        private sealed class OverlayForm : Form, IOverlaySplashScreenHandle
        {
            private readonly Timer timer = new Timer();

            internal OverlayForm(Rectangle bounds, double opacity)
            {
                Panel line = new Panel();

                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.Manual;
                Bounds = bounds;
                Opacity = opacity;
                line.BackColor = Color.RoyalBlue;
                line.SetBounds(0, bounds.Height / 2, bounds.Width / 5, 4);
                Controls.Add(line);
                timer.Interval = 30;
                timer.Tick += (sender, e) => line.Left = (line.Left + 8) % Math.Max(bounds.Width, 1);
                timer.Start();
                FormClosed += (sender, e) => timer.Dispose();
            }
        }
    }
}
