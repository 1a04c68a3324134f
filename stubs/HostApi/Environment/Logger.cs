// Stand-in for the host's API: the log that the output window shows.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class Logger
    {
        private static readonly List<LogMessage> messages = new List<LogMessage>();

        /// <summary>Caption shown in the output window for each message category, keyed by category id.</summary>
        public static Dictionary<string, string> CategoryCaptions { get; } = new Dictionary<string, string>();

        /// <summary>Every message added so far, oldest first.</summary>
        public static ReadOnlyCollection<LogMessage> Messages
        {
            get { lock (messages) return new List<LogMessage>(messages).AsReadOnly(); }
        }

        /// <summary>Raised after a message was added; the output window listens to it.</summary>
        internal static event EventHandler<LogMessageEventArgs> MessageAdded;

        public static void AddMessage(LogMessage message)
        {
            if (message == null) throw new ArgumentNullException("message");
            lock (messages) messages.Add(message);
            EventHandler<LogMessageEventArgs> handler = MessageAdded;
            if (handler != null) handler(null, new LogMessageEventArgs(message));
        }

        /// <summary>The caption of a category, or the category id when none was registered.</summary>
        internal static string GetCategoryCaption(string categoryId)
        {
            string caption;
            if (categoryId != null && CategoryCaptions.TryGetValue(categoryId, out caption)) return caption;
            return categoryId ?? string.Empty;
        }
    }

    public partial class LogMessage
    {
        public LogMessage(string text, LogMessageSeverity severity) : this(text, null, severity) { }

        public LogMessage(string text, string categoryId, LogMessageSeverity severity)
        {
            Text = text ?? string.Empty;
            CategoryId = categoryId;
            Severity = severity;
            Time = DateTime.Now;
        }

        public string Text { get; private set; }
        public string CategoryId { get; private set; }
        public LogMessageSeverity Severity { get; private set; }
        public DateTime Time { get; private set; }

        public override string ToString()
        {
            return Severity + ": " + Text;
        }
    }

    internal class LogMessageEventArgs : EventArgs
    {
        public LogMessageEventArgs(LogMessage message) { Message = message; }
        public LogMessage Message { get; private set; }
    }
}
