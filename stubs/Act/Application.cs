// Stand-in for the Act! SDK (the host program is not available here): the application object that a
// host creates on a database, its current records, commands and the "Connected Menus" command bar.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Act.Framework;
using Act.Framework.Contacts;
using Act.Framework.Opportunities;

namespace Act.Shared.ComponentModel
{
    /// <summary>Marks a control that a layout can host.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CustomControlAttribute : Attribute
    {
        public CustomControlAttribute(bool isCustomControl) { }
    }
}

namespace Act.UI
{
    using Act.UI.Core;

    public delegate void CommandHandler(string urn);

    public enum RegisterType { ContextMenu }

    public interface IPlugin
    {
        void OnLoad(ActApplication actApp);
        void OnUnLoad();
    }

    public class ApplicationState
    {
        public Contact CurrentContact { get; set; }
        public Opportunity CurrentOpportunity { get; set; }
        public OpportunityList CurrentOpportunities { get; set; }
    }

    public class Explorer
    {
        internal Explorer()
        {
            CommandBar menus = new CommandBar();
            menus.ControlCollection.Add(new CommandBarControl("&Tools", "act-ui://com.act/application/menus/tools"));
            CommandBarCollection = new Dictionary<string, CommandBar> { { "Connected Menus", menus } };
        }

        public Dictionary<string, CommandBar> CommandBarCollection { get; private set; }
    }

    /// <summary>The running application: created by the host on a database file.</summary>
    public class ActApplication
    {
        private readonly Dictionary<string, CommandHandler> _commands = new Dictionary<string, CommandHandler>();

        public ActApplication(string databasePath)
        {
            ActFramework = new ActFramework(databasePath);
            ApplicationState = new ApplicationState();
            Explorer = new Explorer();
            Instance = this;
        }

        public static ActApplication Instance { get; private set; }

        public ActFramework ActFramework { get; private set; }
        public ApplicationState ApplicationState { get; private set; }
        public Explorer Explorer { get; private set; }
        public string CurrentViewName { get; set; }

        public event EventHandler AfterLogon;
        public event EventHandler BeforeLogoff;
        /// <summary>Raised by RefreshView: the host reads its lists again.</summary>
        public event EventHandler ViewRefreshed;

        public void OnAfterLogon()
        {
            if (AfterLogon != null) AfterLogon(this, EventArgs.Empty);
        }

        public void OnBeforeLogoff()
        {
            if (BeforeLogoff != null) BeforeLogoff(this, EventArgs.Empty);
        }

        public void RefreshView(string viewName)
        {
            if (ViewRefreshed != null) ViewRefreshed(this, EventArgs.Empty);
        }

        public void RegisterCommand(string urn, CommandHandler handler, RegisterType type)
        {
            _commands[urn] = handler;
        }

        public void RevokeCommand(string urn)
        {
            _commands.Remove(urn);
        }

        internal void RunCommand(string urn)
        {
            CommandHandler handler;
            if (_commands.TryGetValue(urn, out handler))
                handler(urn);
        }
    }
}

namespace Act.UI.Core
{
    using Act.UI;

    public class CommandBar
    {
        internal CommandBar()
        {
            ControlCollection = new CommandBarControlCollection();
        }

        public CommandBarControlCollection ControlCollection { get; private set; }
    }

    public class CommandBarControlCollection : List<CommandBarControl>
    {
        /// <summary>The control with that URN at any depth, or null.</summary>
        public CommandBarControl this[string urn]
        {
            get { return Find(this, urn); }
        }

        private static CommandBarControl Find(IEnumerable<CommandBarControl> controls, string urn)
        {
            foreach (CommandBarControl control in controls)
            {
                CommandBarControl found = control.Urn == urn ? control : Find(control.SubItems, urn);
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    /// <summary>A menu entry; MenuItem is the host's real menu item, and clicking it runs the command
    /// registered under the URN.</summary>
    public class CommandBarControl
    {
        public enum ItemDisplayStyle { DisplayTextForMenu }

        internal readonly List<CommandBarControl> SubItems = new List<CommandBarControl>();

        internal CommandBarControl(string caption, string urn)
        {
            Urn = urn;
            MenuItem = new ToolStripMenuItem(caption);
            MenuItem.Click += (sender, e) => { if (SubItems.Count == 0) ActApplication.Instance.RunCommand(Urn); };
        }

        public string Urn { get; private set; }
        public ToolStripMenuItem MenuItem { get; private set; }
        public ItemDisplayStyle DisplayStyle { get; set; }
        public bool HasSeparator { get; set; }

        public Icon Icon
        {
            set { MenuItem.Image = value.ToBitmap(); }
        }

        public void AddSubItem(CommandBarControl item)
        {
            SubItems.Add(item);
            MenuItem.DropDownItems.Add(item.MenuItem);
        }

        public void RemoveSubItem(CommandBarControl item)
        {
            SubItems.Remove(item);
            MenuItem.DropDownItems.Remove(item.MenuItem);
        }
    }

    public class CommandBarButton : CommandBarControl
    {
        public CommandBarButton(string caption, string toolTip, Image image, string urn, string shortcut, object tag)
            : base(caption, urn)
        {
            MenuItem.ToolTipText = toolTip;
        }
    }
}
