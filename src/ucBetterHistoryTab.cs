using System;
using System.Configuration;
using System.Data.OleDb;
using System.Windows.Forms;
using Act.UI;
using DevExpress.XtraRichEdit;

namespace BetterHistoryTab
{
    /// <summary>
    /// The Better History tab: the current contact's history, newest first, over the details of
    /// the history item picked in it.
    /// </summary>
    public class ucBetterHistoryTab : UserControl
    {
        private readonly DataGridView dgvHistory;
        private readonly RichEditControl richEditDetails;

        public ucBetterHistoryTab()
        {
            dgvHistory = new DataGridView();
            dgvHistory.Dock = DockStyle.Fill;
            dgvHistory.ReadOnly = true;
            dgvHistory.AllowUserToAddRows = false;
            dgvHistory.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvHistory.CurrentCellChanged += new EventHandler(dgvHistory_CurrentCellChanged);
            richEditDetails = new RichEditControl();
            richEditDetails.Dock = DockStyle.Bottom;
            richEditDetails.ReadOnly = true;
            // The grid is added first so that it fills what the details pane leaves.
            Controls.Add(dgvHistory);
            Controls.Add(richEditDetails);
        }

        public void ReloadData()
        {
            ActApplication actApp;
            LookupEngine lookupEngine;
            string connectionString;

            actApp = (ActApplication)FindForm();
            SplashScreenHelper.ShowForm(this);
            try
            {
                // The connection string ships beside the plug-in, in its own BetterHistoryTab.dll.config.
                connectionString = ConfigurationManager.OpenExeConfiguration(GetType().Assembly.Location)
                    .ConnectionStrings.ConnectionStrings["History"].ConnectionString;
                lookupEngine = new LookupEngine(connectionString);
                dgvHistory.DataSource = lookupEngine.GetMainRecordsWithFilter(
                    "SELECT [Date], [Regarding], [Details] FROM [History] WHERE [ContactID] = ? ORDER BY [Date] DESC",
                    new OleDbParameter("ContactID", actApp.ApplicationState.CurrentContact.ID));
            }
            finally
            {
                SplashScreenHelper.CloseForm();
            }
        }

        private void dgvHistory_CurrentCellChanged(object sender, EventArgs e)
        {
            if (dgvHistory.CurrentRow != null)
            {
                richEditDetails.RtfText = dgvHistory.CurrentRow.Cells["Details"].Value as string;
            }
        }
    }
}
