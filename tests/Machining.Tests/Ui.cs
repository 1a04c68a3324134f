using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace Machining.Tests
{
    /// <summary>What a user does with the host's window: the main window, clicks and dialogs.</summary>
    public static class Ui
    {
        private static MainForm mainWindow;

        /// <summary>The host's main window, created once and shown (controls count as visible only then).</summary>
        public static MainForm MainWindow
        {
            get
            {
                if (mainWindow == null)
                {
                    mainWindow = new MainForm();
                    mainWindow.Show();
                }
                return mainWindow;
            }
        }

        /// <summary>Lets queued window messages and timer ticks run.</summary>
        public static void Pump(int milliseconds = 0)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            do { Application.DoEvents(); System.Threading.Thread.Sleep(5); } while (DateTime.Now < end);
        }

        /// <summary>The control with that name inside parent, at any depth.</summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>Clicks the object (a part or face) in the graphics view's list, as a user picks it.</summary>
        public static void Pick(object item)
        {
            GraphicControl view = GraphicControl.ActiveGraphicControl;
            GraphicControl.UpdateAll();
            ListView list = view.Controls.OfType<ListView>().Single();
            ListViewItem row = list.Items.Cast<ListViewItem>().Single(r => r.Tag != null &&
                r.Tag.GetType().GetField("Item").GetValue(r.Tag) == item);
            list.SelectedItems.Clear();
            row.Selected = true;
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
        }
    }

    /// <summary>
    /// Handles the modal dialogs that open while it is in use: message boxes are recorded and
    /// answered with Answer; any other modal form goes to the next handler, which fills and
    /// closes it (or to Close when no handler is left).
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        private readonly Queue<Action<Form>> handlers;
        private readonly HashSet<Form> seen = new HashSet<Form>();
        private readonly Timer timer = new Timer { Interval = 50 };

        public Dialogs(params Action<Form>[] handlers)
        {
            this.handlers = new Queue<Action<Form>>(handlers);
            timer.Tick += delegate { Handle(); };
            timer.Start();
        }

        private void Handle()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !seen.Contains(f)).ToList())
            {
                seen.Add(form);
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(form));
                    form.DialogResult = Answer;
                    form.Close();
                }
                else if (handlers.Count > 0)
                {
                    handlers.Dequeue()(form);
                }
                else
                {
                    form.Close();
                }
            }
        }

        public void Dispose()
        {
            timer.Stop();
            timer.Dispose();
        }
    }
}
