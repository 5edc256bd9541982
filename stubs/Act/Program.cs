// Stand-in for the host program's start: opens a contact detail view with a few tabs and loads
// the plug-in assembly named on the command line.
using System;
using System.Reflection;
using System.Windows.Forms;
using Act.Framework.BusinessObjects;
using Act.UI.Core;
using Act.UI.TabPage;

namespace Act.UI
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            ActApplication actApp = new ActApplication();
            UserControl contactDetailView = new UserControl();
            ActTabControl tabControl = new ActTabControl();

            tabControl.Dock = DockStyle.Fill;
            foreach (string tabName in new[] { "Activities", "Notes", "History", "Documents" })
            {
                tabControl.TabPages.Add(tabName, tabName);
            }
            contactDetailView.Controls.Add(tabControl);
            actApp.ApplicationState.CurrentContact = new Contact { ID = Guid.NewGuid() };

            foreach (Type type in Assembly.LoadFrom(args[0]).GetExportedTypes())
            {
                if (typeof(IPlugin).IsAssignableFrom(type))
                {
                    ((IPlugin)Activator.CreateInstance(type)).OnLoad(actApp);
                }
            }
            actApp.Logon();
            actApp.ShowView("Contact Detail View", contactDetailView);
            Application.Run(actApp);
        }
    }
}
