/*
 * A small window with a running progress bar, shown while a long operation blocks the user
 * interface thread. It runs on a thread of its own with its own message loop, so it keeps moving
 * while the caller's thread is busy. StartProgressBar opens it unless it is already open;
 * StopProgressBar asks it to close and waits briefly for its thread. Stop without a Start does
 * nothing, and where no window can be made (no display) the operation just runs without it.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace MachiningPP.Common
{
    public class ThreadedProgressPane : Form
    {
        private static readonly object _Lock = new object();
        /// <summary>
        /// Thread of the open pane and the signal that tells it to close; both null while no pane
        /// is open.
        /// </summary>
        private static Thread _Thread;
        private static ManualResetEvent _Stop;

        private readonly ManualResetEvent _StopThis;
        private readonly System.Windows.Forms.Timer _StopTimer;

        private ThreadedProgressPane(ManualResetEvent Stop)
        {
            _StopThis = Stop;

            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(260, 40);

            ProgressBar bar = new ProgressBar();
            bar.Style = ProgressBarStyle.Marquee;
            bar.MarqueeAnimationSpeed = 30;
            bar.Location = new Point(10, 10);
            bar.Size = new Size(240, 20);
            Controls.Add(bar);

            // The pane polls its stop signal on its own thread, so no other thread touches it.
            _StopTimer = new System.Windows.Forms.Timer();
            _StopTimer.Interval = 100;
            _StopTimer.Tick += new EventHandler(StopTimer_Tick);
            _StopTimer.Start();
        }

        private void StopTimer_Tick(object sender, EventArgs e)
        {
            if (_StopThis.WaitOne(0))
            {
                _StopTimer.Stop();
                Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _StopTimer.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Opens the pane on a new thread; does nothing while a pane is open.
        /// </summary>
        public static void StartProgressBar()
        {
            lock (_Lock)
            {
                if (_Thread != null) return;
                ManualResetEvent stop = new ManualResetEvent(false);
                Thread thread = new Thread(delegate() { Run(stop); });
                thread.IsBackground = true;
                thread.SetApartmentState(ApartmentState.STA);
                _Stop = stop;
                _Thread = thread;
                thread.Start();
            }
        }

        /// <summary>
        /// Closes the open pane and waits up to two seconds for its thread to end.
        /// </summary>
        public static void StopProgressBar()
        {
            Thread thread;
            lock (_Lock)
            {
                if (_Thread == null) return;
                thread = _Thread;
                _Stop.Set();
                _Thread = null;
                _Stop = null;
            }
            thread.Join(2000);
        }

        private static void Run(ManualResetEvent Stop)
        {
            try
            {
                // A stop that came before the window exists is seen by the first timer tick.
                using (ThreadedProgressPane pane = new ThreadedProgressPane(Stop))
                {
                    Application.Run(pane);
                }
            }
            catch (Exception)
            {
                // No window could be shown; the operation goes on without it.
            }
        }
    }
}
