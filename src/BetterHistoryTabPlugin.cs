/*
 * Replaces the host application's History tab with a custom tab once a view loads after logon.
 * OnLoad keeps the application and hooks logon and logoff, and each logon rearms a handler for
 * view loads. That handler finds the first tab control under the application or the current view,
 * drops any page titled "history" in any case, and inserts a ucBetterHistoryTab page at index 1.
 * Selecting that page asks its control to reload. The _tabControlLoaded flag, shared by the logon
 * and view-load handlers, always lets the first view load after logon through.
 */
using Act.UI.Core;
using Act.UI.TabPage;
using Act.Framework.BusinessObjects;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Act.UI;
using DevExpress.XtraRichEdit;

namespace BetterHistoryTab
{
    public class BetterHistoryTabPlugin : IPlugin
    {
        private ActApplication _actApp;
        /// <summary>
        /// Reset to false on every logon. It becomes true on the first view load, so only later
        /// loads can hit the early exit.
        /// </summary>
        private bool _tabControlLoaded = false;

        public BetterHistoryTabPlugin() : base()
        {
        }

        public void OnLoad(ActApplication passedApp)
        {
            _actApp = passedApp;
            _actApp.AfterLogon += new EventHandler(AfterLogon);
            _actApp.BeforeLogoff += new EventHandler(BeforeLogoff);
        }
        private void AfterLogon(object Sender, EventArgs e)
        {
            _tabControlLoaded = false;
            // Removing before adding keeps exactly one subscription, however many times the user
            // logs on.
            _actApp.CurrentViewLoaded -= new EventHandler(_actApp_CurrentViewLoaded);
            _actApp.CurrentViewLoaded += new EventHandler(_actApp_CurrentViewLoaded);
        }
        private void _actApp_CurrentViewLoaded(object sender, EventArgs e)
        {
            TabControl tabControl = null;
            TabPage historyTabPage = null, betterHistoryTabPage;
            ucBetterHistoryTab details;

            // The name is lowercased first, so the match ignores case. On the first load after
            // logon the flag is still false, so the tab is built even for such a view.
            if (_actApp.CurrentViewName.ToLower().Contains("view_name") && _tabControlLoaded)
            {
                _actApp.CurrentViewLoaded -= new EventHandler(_actApp_CurrentViewLoaded);
                return;
            }
            _tabControlLoaded = true;

            tabControl = FindTabControl(_actApp);

            if (tabControl == null)
            {
                // This is the fallback when the search from the application object itself finds
                // nothing.
                tabControl = FindTabControl((Control)_actApp.CurrentView);
            }

            if (tabControl == null)
            {
                // With no tab control there is nothing to replace, so the handler stops listening
                // until the next logon.
                _actApp.CurrentViewLoaded -= new EventHandler(_actApp_CurrentViewLoaded);
                return;
            }

            // Hide Existing "History" Tab
            foreach (TabPage item in tabControl.TabPages)
            {
                // If several pages match, the last one found is the one removed.
                if (item.Text.ToLower().Equals("history"))
                {
                    historyTabPage = item;
                }
            }

            if (historyTabPage != null)
            {
                tabControl.TabPages.Remove(historyTabPage);
            }

            // Create and Add Better History Tab
            betterHistoryTabPage = new TabPage();
            betterHistoryTabPage.Name = "better_history_tab";
            betterHistoryTabPage.Text = "Better History";
            betterHistoryTabPage.ForeColor = Color.Red;
            details = new ucBetterHistoryTab();
            details.Dock = DockStyle.Fill;
            betterHistoryTabPage.Controls.Add(details);

            // Add event Listener, removed first so that repeated view loads attach it only once
            tabControl.SelectedIndexChanged -= new EventHandler(Tabs_SelectedIndexChanged);
            tabControl.SelectedIndexChanged += new EventHandler(Tabs_SelectedIndexChanged);

            tabControl.TabPages.Insert(1, betterHistoryTabPage);
        }

        private void Tabs_SelectedIndexChanged(object sender, EventArgs e)
        {
            TabControl tabControl;

            tabControl = (TabControl)sender;
            // This name must match the one set on line 81.
            if (tabControl.SelectedTab != null && tabControl.SelectedTab.Name == "better_history_tab")
            {
                // Reloads only when the page itself lacks focus. Controls[0] is the
                // ucBetterHistoryTab added on line 86.
                if (!tabControl.SelectedTab.Focused)
                {
                    (tabControl.SelectedTab.Controls[0] as ucBetterHistoryTab).ReloadData();
                }
            }
        }

        /// <summary>
        /// Searches depth-first through each child that has children of its own, until one holds
        /// a tab control.
        /// </summary>
        private ActTabControl FindTabControl(Control c)
        {
            if (c == null)
            {
                return null;
            }

            if (c is TabControl)
            {
                // A TabControl that is not an ActTabControl gives null here without searching its
                // children, so the caller moves on to the next sibling.
                return c as ActTabControl;
            }
            else if (!c.HasChildren)
            {
                return null;
            }

            foreach (Control child in c.Controls)
            {
                if (!child.HasChildren)
                {
                    // Leaf children are skipped because they can be neither tab controls with
                    // pages nor containers of them.
                    continue;
                }
                ActTabControl tabControl = FindTabControl(child);

                if (tabControl != null)
                {
                    return tabControl;
                }
            }

            return null;
        }

        private void BeforeLogoff(object Sender, EventArgs e)
        {
        }

        public void OnUnLoad()
        {
        }

        private bool MenuItemExists(string urn)
        {
            return _actApp.Explorer.CommandBarCollection["CommandBar2"].ControlCollection[urn] != null;
        }
        private string GetParentControlURN(string urn)
        {
            // For "a.b.c" this gives "a.b". A urn with no dot gives LastIndexOf -1, and Substring
            // then throws ArgumentOutOfRangeException.
            return urn.Substring(0, urn.LastIndexOf("."));
        }
        private void RemoveMenuItem(string urn)
        {
            CommandBarControl menuItem;

            // The command is revoked first, and the item is then looked up and detached from the
            // parent entry named by the urn minus its last segment.
            _actApp.RevokeCommand(urn);
            menuItem = (CommandBarControl)_actApp.Explorer.CommandBarCollection["CommandBar2"].ControlCollection[urn];
            _actApp.Explorer.CommandBarCollection["CommandBar2"].ControlCollection[GetParentControlURN(urn)].RemoveSubItem(menuItem);
        }
    }
}
