// Stand-in for the host's API: the base class of an add-in that the host loads, activates and deactivates.

namespace DRAVEVIO.Robotics.RobotStudio
{
    public abstract partial class HostedAddInBase
    {
        /// <summary>Called once after the host has loaded the add-in.</summary>
        public virtual void OnLoad() { }

        /// <summary>Asked before OnActivate; a false answer gives the reason in <paramref name="reason"/>.</summary>
        public virtual bool CanActivate(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        public virtual bool OnActivate() { return true; }

        /// <summary>Asked before OnDeactivate; a false answer gives the reason in <paramref name="reason"/>.</summary>
        public virtual bool CanDeactivate(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        public virtual bool OnDeactivate() { return true; }

        /// <summary>
        /// The add-in asks the host to deactivate it: the host asks CanDeactivate and, when allowed,
        /// calls OnDeactivate. A refusal is logged with its reason.
        /// </summary>
        public void Deactivate()
        {
            string reason;
            if (CanDeactivate(out reason))
            {
                OnDeactivate();
            }
            else
            {
                Logger.AddMessage(new LogMessage("The add-in cannot be deactivated: " + reason, LogMessageSeverity.Warning));
            }
        }
    }
}
