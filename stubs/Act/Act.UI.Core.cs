// Stand-in for the host SDK's plug-in interface and menu bars: only what the plug-in calls.
using System.Collections.Generic;
using System.Linq;

namespace Act.UI.Core
{
    public interface IPlugin
    {
        void OnLoad(ActApplication passedApp);
        void OnUnLoad();
    }

    public class Explorer
    {
        public CommandBarControlCollection CommandBarCollection { get; } =
            new CommandBarControlCollection { new CommandBarControl("CommandBar2") };
    }

    public class CommandBarControl
    {
        public CommandBarControl(string urn)
        {
            Urn = urn;
        }

        public string Urn { get; }
        public CommandBarControlCollection ControlCollection { get; } = new CommandBarControlCollection();

        public void RemoveSubItem(CommandBarControl item)
        {
            ControlCollection.Remove(item);
        }
    }

    public class CommandBarControlCollection : List<CommandBarControl>
    {
        /// <summary>
        /// The control with this URN at any depth, or null where there is none.
        /// </summary>
        public CommandBarControl this[string urn] =>
            this.Select(c => c.Urn == urn ? c : c.ControlCollection[urn]).FirstOrDefault(c => c != null);
    }
}
