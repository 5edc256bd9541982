/*
 * Shows a DevExpress overlay with a line wait animation over a given control and keeps the
 * returned handle in a shared static field, so that a later CloseForm call can close that overlay;
 * both calls swallow every exception.
 */
using System.Windows.Forms;
using DevExpress.XtraSplashScreen;

namespace BetterHistoryTab
{
    internal static class SplashScreenHelper
    {
        /// <summary>
        /// Only one handle is kept, so a second ShowForm replaces it and CloseForm then acts on the
        /// newest overlay.
        /// </summary>
        private static IOverlaySplashScreenHandle _overlayHandle;

        public static void ShowForm(Control parentForm)
        {
            try
            {
                _overlayHandle = SplashScreenManager.ShowOverlayForm(
                    parentForm,
                    new OverlayWindowOptions(
                        true,
                        false,
                        null,
                        null,
                        0.7,
                        null,
                        null,
                        null,
                        null,
                        null,
                        null,
                        WaitAnimationType.Line,
                        null,
                        true,
                        true,
                        true
                    )
                );

            }
            catch
            {
                // Silently fail
            }
        }
        /// <summary>
        /// Call this after ShowForm; any failure here is ignored.
        /// </summary>
        public static void CloseForm()
        {
            try
            {
                SplashScreenManager.CloseOverlayForm(_overlayHandle);
            }
            catch
            {
                // Silently fail
            }
        }
    }
}
