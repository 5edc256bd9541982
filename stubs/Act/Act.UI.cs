// Stand-in for the host program's main window and application object: a plain WinForms window
// with the members that the plug-in calls, not the host itself.
using System;
using System.Windows.Forms;
using Act.Framework.BusinessObjects;
using Act.UI.Core;

namespace Act.UI
{
    public class ActApplication : Form
    {
        public event EventHandler AfterLogon;
        public event EventHandler BeforeLogoff;
        public event EventHandler CurrentViewLoaded;

        public ApplicationState ApplicationState { get; } = new ApplicationState();
        public Explorer Explorer { get; } = new Explorer();
        public Control CurrentView { get; private set; }
        public string CurrentViewName { get; private set; }

        public void Logon()
        {
            AfterLogon?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Puts the view in the window in place of the current one and tells the plug-ins.
        /// </summary>
        public void ShowView(string name, Control view)
        {
            Controls.Remove(CurrentView);
            view.Dock = DockStyle.Fill;
            Controls.Add(view);
            CurrentView = view;
            CurrentViewName = name;
            CurrentViewLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void RevokeCommand(string urn)
        {
            // The stand-in binds no commands to its menu items, so there is nothing to revoke.
        }
    }

    public class ApplicationState
    {
        public Contact CurrentContact { get; set; }
    }
}
