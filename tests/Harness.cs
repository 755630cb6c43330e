// Test helpers: the example host on a fresh copy of the demo database, the saved file read back, and
// a driver that answers the modal windows a job opens, as a user would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Act.Framework.Contacts;
using Act.Framework.Opportunities;
using Act.UI;
using ExampleHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal sealed class Host : IDisposable
    {
        internal readonly string DatabasePath = Path.GetTempFileName();
        internal readonly HostForm Form;

        /// <summary>Opens the host on a fresh copy of the demo database, changed first by edit.</summary>
        internal Host(Action<XDocument> edit = null)
        {
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "demo-database.xml"), DatabasePath, true);
            if (edit != null)
            {
                XDocument database = XDocument.Load(DatabasePath);
                edit(database);
                database.Save(DatabasePath);
            }
            Ui.Messages.Clear();
            Form = HostForm.Open(DatabasePath);
            Form.Show();
        }

        internal ActApplication App { get { return ActApplication.Instance; } }

        internal T Find<T>(string text = null) where T : Control
        {
            return Ui.All<T>(Form).First(c => text == null || c.Text == text);
        }

        internal Contact Contact(string name)
        {
            return App.ApplicationState.CurrentContact = App.ActFramework.Contacts.GetContacts().First(c => c.ToString() == name);
        }

        internal OpportunityList Opportunities(params string[] names)
        {
            OpportunityList list = new OpportunityList(App.ActFramework.Opportunities.GetOpportunities().Where(o => names.Contains(o.ToString())));
            App.ApplicationState.CurrentOpportunities = list;
            App.ApplicationState.CurrentOpportunity = list.FirstOrDefault();
            return list;
        }

        /// <summary>The saved records of a table: field values by name, plus "id", "contact" and
        /// "company" (the linked IDs, comma-separated).</summary>
        internal List<Dictionary<string, string>> Saved(string table)
        {
            return XDocument.Load(DatabasePath).Root.Elements("table").Single(t => (string)t.Attribute("name") == table)
                .Elements("record").Select(r =>
                {
                    Dictionary<string, string> values = r.Elements("value").ToDictionary(v => (string)v.Attribute("field"), v => v.Value);
                    values["id"] = (string)r.Attribute("id");
                    values["contact"] = string.Join(",", r.Elements("contact").Select(l => (string)l.Attribute("id")));
                    values["company"] = string.Join(",", r.Elements("company").Select(l => (string)l.Attribute("id")));
                    return values;
                }).ToList();
        }

        public void Dispose()
        {
            if (!Form.IsDisposed)
                Form.Close();
            File.Delete(DatabasePath);
        }
    }

    internal static class Ui
    {
        /// <summary>The texts of the message boxes answered since the host opened.</summary>
        internal static readonly List<string> Messages = new List<string>();

        /// <summary>Runs start, which may open a modal window, and takes the steps in turn on a
        /// timer; a step that returns false is tried again on the next tick.</summary>
        internal static void Run(Action start, params Func<bool>[] steps)
        {
            int next = 0;
            DateTime deadline = DateTime.Now.AddSeconds(20);
            using (Timer timer = new Timer { Interval = 30 })
            {
                timer.Tick += (s, e) =>
                {
                    if (next < steps.Length && !steps[next++]())
                        next--;
                    if (DateTime.Now > deadline)
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                            form.Close();
                };
                timer.Start();
                start();
                while (next < steps.Length && DateTime.Now < deadline)
                    Application.DoEvents();
            }
            Assert.True(next == steps.Length, "Step " + next + " was not taken; messages: " + string.Join(" | ", Messages));
        }

        /// <summary>A step: answers the open message box.</summary>
        internal static Func<bool> Answer(DialogResult result = DialogResult.OK)
        {
            return () =>
            {
                Form box = OpenMessageBox();
                if (box == null)
                    return false;
                Messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                box.DialogResult = result;
                return true;
            };
        }

        /// <summary>The message box now open, or null.</summary>
        internal static Form OpenMessageBox()
        {
            return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible);
        }

        /// <summary>A step: acts on the open form of that type. The action is posted, so that a
        /// window it opens leaves the timer free to take the next steps.</summary>
        internal static Func<bool> On<T>(Action<T> action) where T : Form
        {
            return () =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return false;
                form.BeginInvoke((MethodInvoker)(() => action(form)));
                return true;
            };
        }

        internal static IEnumerable<T> All<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                    yield return (T)child;
                foreach (T found in All<T>(child))
                    yield return found;
            }
        }

        internal static T Named<T>(Control parent, string name) where T : Control
        {
            return All<T>(parent).Single(c => c.Name == name);
        }

        internal static void Click(Control parent, string text)
        {
            All<Button>(parent).Single(b => b.Text == text).PerformClick();
        }
    }
}
