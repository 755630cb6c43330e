// Stand-in for the DevExpress WinForms controls (not available here): only what the add-ons call.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraWizard
{
    public enum Direction { Forward, Backward }

    public class WizardPageChangedEventArgs : EventArgs
    {
        public WizardPageChangedEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
        {
            PrevPage = prevPage;
            Page = page;
            Direction = direction;
        }

        public BaseWizardPage PrevPage { get; }
        public BaseWizardPage Page { get; }
        public Direction Direction { get; }
    }

    public class WizardPageChangingEventArgs : WizardPageChangedEventArgs
    {
        public WizardPageChangingEventArgs(BaseWizardPage prevPage, BaseWizardPage page, Direction direction)
            : base(prevPage, page, direction) { }

        public bool Cancel { get; set; }
    }

    public delegate void WizardPageChangedEventHandler(object sender, WizardPageChangedEventArgs e);
    public delegate void WizardPageChangingEventHandler(object sender, WizardPageChangingEventArgs e);

    public class BaseWizardPage : Panel
    {
        private bool visible = true;
        private bool allowBack = true;
        private bool allowNext = true;
        private bool allowFinish = true;

        public new bool Visible
        {
            get { return visible; }
            set { visible = value; RefreshWizard(); }
        }

        public bool AllowBack
        {
            get { return allowBack; }
            set { allowBack = value; RefreshWizard(); }
        }

        public bool AllowNext
        {
            get { return allowNext; }
            set { allowNext = value; RefreshWizard(); }
        }

        public bool AllowFinish
        {
            get { return allowFinish; }
            set { allowFinish = value; RefreshWizard(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            RefreshWizard();
        }

        private void RefreshWizard()
        {
            (Parent as WizardControl)?.RefreshState();
        }
    }

    public class WizardPage : BaseWizardPage { }

    public class WelcomeWizardPage : BaseWizardPage
    {
        /// <summary>
        /// Only stored and never displayed, whereas the library's welcome page shows this text on
        /// the page.
        /// </summary>
        public string IntroductionText { get; set; }
    }

    public class CompletionWizardPage : BaseWizardPage { }

    public class WizardPageCollection : Collection<BaseWizardPage>
    {
        private readonly WizardControl owner;

        internal WizardPageCollection(WizardControl owner)
        {
            this.owner = owner;
        }

        public void AddRange(BaseWizardPage[] pages)
        {
            foreach (BaseWizardPage page in pages)
                Add(page);
        }

        protected override void InsertItem(int index, BaseWizardPage item)
        {
            base.InsertItem(index, item);
            if (item.Parent != owner)
                owner.Controls.Add(item);
            owner.RefreshState();
        }
    }

    public class WizardControl : Control, ISupportInitialize
    {
        private const int HeaderHeight = 40;
        private const int ButtonRowHeight = 44;
        private readonly Label header = new Label();
        private readonly Button back = new Button();
        private readonly Button next = new Button();
        private readonly Button finish = new Button();
        private readonly Button cancel = new Button();
        private BaseWizardPage selected;

        public WizardControl()
        {
            Pages = new WizardPageCollection(this);
            header.Font = new Font(Font, FontStyle.Bold);
            header.TextAlign = ContentAlignment.MiddleLeft;
            header.Padding = new Padding(8, 0, 0, 0);
            back.Text = "< Back";
            next.Text = "Next >";
            finish.Text = "Finish";
            cancel.Text = "Cancel";
            back.Click += (s, e) => Navigate(Direction.Backward);
            next.Click += (s, e) => Navigate(Direction.Forward);
            // Finish and Cancel here only close the form, whereas the library's WizardControl
            // raises its FinishClick and CancelClick events, which this stub does not have.
            finish.Click += (s, e) => FindForm()?.Close();
            cancel.Click += (s, e) => FindForm()?.Close();
            Controls.AddRange(new Control[] { header, back, next, finish, cancel });
            RefreshState();
        }

        public WizardPageCollection Pages { get; }
        public BaseWizardPage SelectedPage { get { return selected; } }

        public event WizardPageChangingEventHandler SelectedPageChanging;
        public event WizardPageChangedEventHandler SelectedPageChanged;

        public void BeginInit() { }

        public void EndInit()
        {
            RefreshState();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (selected == null)
            {
                selected = Step(-1, 1);
                ShowSelected();
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is BaseWizardPage)
                ((Control)e.Control).Visible = e.Control == selected;
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            int width = ClientSize.Width;
            int bottom = ClientSize.Height - ButtonRowHeight;
            header.SetBounds(0, 0, width, HeaderHeight);
            if (selected != null)
                selected.SetBounds(0, HeaderHeight, width, Math.Max(0, bottom - HeaderHeight));
            int x = width - 8;
            foreach (Button button in new[] { cancel, finish, next, back })
            {
                x -= button.Width;
                button.Location = new Point(x, bottom + (ButtonRowHeight - button.Height) / 2);
                x -= button == finish ? 16 : 6;
            }
        }

        internal void RefreshState()
        {
            if (InvokeRequired && IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)UpdateState);
                return;
            }
            UpdateState();
        }

        private void UpdateState()
        {
            int index = selected == null ? -1 : Pages.IndexOf(selected);
            bool hasPrev = index >= 0 && Step(index, -1) != null;
            bool hasNext = index >= 0 && Step(index, 1) != null;
            header.Text = selected == null ? "" : selected.Text;
            back.Enabled = hasPrev && selected.AllowBack;
            next.Enabled = hasNext && selected.AllowNext;
            finish.Enabled = index >= 0 && !hasNext && selected.AllowFinish;
            cancel.Enabled = true;
        }

        private BaseWizardPage Step(int index, int delta)
        {
            for (int i = index + delta; i >= 0 && i < Pages.Count; i += delta)
            {
                if (Pages[i].Visible)
                    return Pages[i];
            }
            return null;
        }

        private void Navigate(Direction direction)
        {
            int index = selected == null ? -1 : Pages.IndexOf(selected);
            BaseWizardPage target = index < 0 ? null : Step(index, direction == Direction.Forward ? 1 : -1);
            if (target == null)
                return;
            WizardPageChangingEventArgs changing = new WizardPageChangingEventArgs(selected, target, direction);
            SelectedPageChanging?.Invoke(this, changing);
            if (changing.Cancel)
                return;
            BaseWizardPage prev = selected;
            selected = target;
            ShowSelected();
            SelectedPageChanged?.Invoke(this, new WizardPageChangedEventArgs(prev, target, direction));
        }

        private void ShowSelected()
        {
            foreach (Control control in Controls)
            {
                if (control is BaseWizardPage)
                    control.Visible = control == selected;
            }
            UpdateState();
            PerformLayout();
        }
    }
}
