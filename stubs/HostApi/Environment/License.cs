// Stand-in for the host's API: the licence server. It holds no licences: every request is refused.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class LicenseValidator
    {
        /// <summary>Asks the licence server for a licence of the feature. The stand-in has none to give: always false.</summary>
        public static bool AcquireLicense(string feature, LicenseHoldType holdType)
        {
            return false;
        }

        /// <summary>Fills in what is known about the feature's licence: nothing, as none is held.</summary>
        public static void GetLicenseInformation(string feature, ref LicenseInformation information)
        {
            information = new LicenseInformation();
        }

        /// <summary>Gives a held licence back; as none is ever held, there is nothing to release.</summary>
        public static void ReleaseLicense(string feature)
        {
        }
    }

    public partial class LicenseInformation
    {
        /// <summary>DateTime.MinValue: no licence, no expiry date.</summary>
        public DateTime ExpirationDate { get { return DateTime.MinValue; } }
    }
}
