// Stand-in for the DevExpress WinForms controls (not available here): only what the add-ons call.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo }

    public class EditorButton
    {
        /// <summary>
        /// The kind is dropped, whereas the library's EditorButton keeps it in Kind.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Controls;

    public class RepositoryItemButtonEdit : ISupportInitialize
    {
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemButtonEdit CalendarTimeProperties { get; } = new RepositoryItemButtonEdit();
    }

    public class RepositoryItemCheckEdit : ISupportInitialize
    {
        private readonly CheckEdit owner;

        internal RepositoryItemCheckEdit(CheckEdit owner)
        {
            this.owner = owner;
        }

        public string Caption
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.XtraEditors
{
    using DevExpress.XtraEditors.Repository;

    public class DateEdit : TextBox
    {
        public RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();
        public object MenuManager { get; set; }

        public DateTime DateTime
        {
            get
            {
                DateTime value;
                return DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.AllowWhiteSpaces, out value) ? value : DateTime.MinValue;
            }
            // Writes only the short date, so a time of day is lost; the library's DateEdit keeps
            // the full value.
            set { Text = value == DateTime.MinValue ? "" : value.ToString("d", CultureInfo.CurrentCulture); }
        }

        public object EditValue
        {
            get { return DateTime == DateTime.MinValue ? null : (object)DateTime; }
            set { DateTime = value == null ? DateTime.MinValue : Convert.ToDateTime(value, CultureInfo.CurrentCulture); }
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties = new RepositoryItemCheckEdit(this);
        }

        public RepositoryItemCheckEdit Properties { get; }
        public object MenuManager { get; set; }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
