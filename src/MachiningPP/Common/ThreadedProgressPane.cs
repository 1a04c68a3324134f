/*
 * A small window with a running progress bar, shown while a long operation blocks the user
 * interface. StartProgressBar opens it unless it is already open; StopProgressBar closes it. Stop
 * without a Start does nothing, and where no window can be made (no display) the operation just
 * runs without it. The pane lives on the caller's thread: a second user-interface thread with a
 * message loop of its own shares the display connection with the caller's and can take the
 * window events the caller is waiting for, which hangs the caller under Mono.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MachiningPP.Common
{
    public class ThreadedProgressPane : Form
    {
        /// <summary>The open pane; null while none is open.</summary>
        private static ThreadedProgressPane _Pane;

        private ThreadedProgressPane()
        {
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
        }

        /// <summary>
        /// Opens the pane; does nothing while a pane is open.
        /// </summary>
        public static void StartProgressBar()
        {
            if (_Pane != null) return;
            try
            {
                _Pane = new ThreadedProgressPane();
                _Pane.Show();
                _Pane.Update();
            }
            catch (Exception)
            {
                // No window could be shown; the operation goes on without it.
                _Pane = null;
            }
        }

        /// <summary>
        /// Closes the open pane.
        /// </summary>
        public static void StopProgressBar()
        {
            if (_Pane == null) return;
            ThreadedProgressPane pane = _Pane;
            _Pane = null;
            pane.Close();
            pane.Dispose();
        }
    }
}
