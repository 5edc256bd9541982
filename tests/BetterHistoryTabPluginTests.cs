using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Act.UI;
using Act.UI.TabPage;
using BetterHistoryTab;
using DevExpress.XtraRichEdit;
using Xunit;

public class BetterHistoryTabPluginTests
{
    /// <summary>
    /// Each call gives a fresh application with the plug-in's OnLoad already run, so no state
    /// carries over between tests.
    /// </summary>
    private static ActApplication LoadPlugin()
    {
        ActApplication actApp = new ActApplication();

        new BetterHistoryTabPlugin().OnLoad(actApp);
        return actApp;
    }

    private static UserControl View(params Control[] contents)
    {
        UserControl view = new UserControl();

        view.Controls.AddRange(contents);
        return view;
    }

    /// <summary>
    /// TabPages.Add(text) sets only the page text, and pages keep the order of the arguments.
    /// </summary>
    private static ActTabControl Tabs(params string[] texts)
    {
        ActTabControl tabControl = new ActTabControl();

        foreach (string text in texts)
        {
            tabControl.TabPages.Add(text);
        }
        return tabControl;
    }

    /// <summary>
    /// The texts come back in tab order, so each Assert.Equal checks both which pages exist and
    /// where they sit.
    /// </summary>
    private static string[] Texts(TabControl tabControl) =>
        tabControl.TabPages.Cast<TabPage>().Select(page => page.Text).ToArray();

    [Fact]
    public void ViewLoadPutsRedBetterHistorySecondInPlaceOfHistory()
    {
        ActApplication actApp = LoadPlugin();
        ActTabControl tabControl = Tabs("Activities", "Notes", "History", "Documents");

        actApp.Logon();
        actApp.ShowView("Contact Detail View", View(tabControl));

        // Worked case: History at index 2 is gone and Better History goes in at index 1, so
        // [Activities, Notes, History, Documents] becomes [Activities, Better History, Notes,
        // Documents].
        Assert.Equal(new[] { "Activities", "Better History", "Notes", "Documents" }, Texts(tabControl));
        Assert.Equal(Color.Red, tabControl.TabPages[1].ForeColor);
        // The new page's first control must be the history tab, docked to fill the page.
        Assert.Equal(DockStyle.Fill, Assert.IsType<ucBetterHistoryTab>(tabControl.TabPages[1].Controls[0]).Dock);
    }

    [Fact]
    public void RepeatedLogonsAndViewLoadsAddOneTab()
    {
        ActApplication actApp = LoadPlugin();
        ActTabControl tabControl = Tabs("Activities", "History");
        UserControl view = View(tabControl);

        // Two logons and two loads of the same view must still leave exactly one Better History
        // tab.
        actApp.Logon();
        actApp.Logon();
        actApp.ShowView("VIEW_NAME", view);
        actApp.ShowView("VIEW_NAME", view);

        Assert.Equal(new[] { "Activities", "Better History" }, Texts(tabControl));
    }

    [Fact]
    public void HistoryIsMatchedInAnyCase()
    {
        ActApplication actApp = LoadPlugin();
        // HISTORY in capitals must still be replaced.
        ActTabControl tabControl = Tabs("Activities", "HISTORY", "Notes");

        actApp.Logon();
        actApp.ShowView("Contact Detail View", View(tabControl));

        Assert.Equal(new[] { "Activities", "Better History", "Notes" }, Texts(tabControl));
    }

    [Fact]
    public void TabControlIsFoundPastChildrenThatHoldNone()
    {
        ActApplication actApp = LoadPlugin();
        ActApplication laterChildActApp = LoadPlugin();
        ActTabControl tabControl = Tabs("Activities", "History");
        ActTabControl laterChildTabControl = Tabs("Activities", "History");

        // ShowView adds the view after this label-only view, so the search must go past a child
        // that has no tab control.
        actApp.Controls.Add(View(new Label()));
        actApp.Logon();
        actApp.ShowView("Contact Detail View", View(tabControl));
        laterChildActApp.Logon();
        // Here the tab control comes after a nested view that holds only a label.
        laterChildActApp.ShowView("Contact Detail View", View(View(new Label()), laterChildTabControl));

        Assert.Equal(new[] { "Activities", "Better History" }, Texts(tabControl));
        Assert.Equal(new[] { "Activities", "Better History" }, Texts(laterChildTabControl));
    }

    [Fact]
    public void ViewWithoutTabControlDetachesHandlerUntilNextLogon()
    {
        ActApplication actApp = LoadPlugin();
        ActTabControl laterTabControl = Tabs("Activities", "History");
        ActTabControl nextLogonTabControl = Tabs("Activities", "History");

        actApp.Logon();
        // The Dashboard view has no tab control, so the contact view loaded after it keeps History
        // until the next Logon.
        actApp.ShowView("Dashboard", View(new Label()));
        actApp.ShowView("Contact Detail View", View(laterTabControl));
        actApp.Logon();
        actApp.ShowView("Contact Detail View", View(nextLogonTabControl));

        Assert.Equal(new[] { "Activities", "History" }, Texts(laterTabControl));
        Assert.Equal(new[] { "Activities", "Better History" }, Texts(nextLogonTabControl));
    }

    [Fact]
    public void PickingSecondHistoryRowShowsItsDetails()
    {
        // The form is shown before the table is bound. Setting the current cell after binding
        // raises CurrentCellChanged, which copies that row's Details RTF into the editor.
        Form form = new Form();
        ucBetterHistoryTab details = new ucBetterHistoryTab();
        DataTable history = new DataTable();
        // Single fails the test unless the control holds exactly one grid and one editor.
        DataGridView dgvHistory = details.Controls.OfType<DataGridView>().Single();
        RichEditControl richEditDetails = details.Controls.OfType<RichEditControl>().Single();

        history.Columns.Add("Date");
        history.Columns.Add("Regarding");
        history.Columns.Add("Details");
        history.Rows.Add("2026-12-02", "Call", @"{\rtf1 Called back}");
        history.Rows.Add("2026-12-01", "Meeting", @"{\rtf1 Met at the office}");
        form.Controls.Add(details);
        form.Show();
        dgvHistory.DataSource = history;
        dgvHistory.CurrentCell = dgvHistory.Rows[1].Cells[0];

        // Row 1 is the second row added, so its RTF text is expected, and Trim drops any
        // whitespace around it.
        Assert.Equal("Met at the office", richEditDetails.Text.Trim());
        form.Close();
    }
}
