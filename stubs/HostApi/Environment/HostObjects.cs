// Stand-in for the host's API: how the UI stand-in reaches the active station and names its objects.
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    internal static class HostObjects
    {
        /// <summary>The active project when it is a station, else null.</summary>
        internal static Station ActiveStation()
        {
            object project = Project.ActiveProject;
            return project as Station;
        }

        /// <summary>The object's name when it is a project object, else its text.</summary>
        internal static string NameOf(object item)
        {
            ProjectObject projectObject = item as ProjectObject;
            if (projectObject != null) return projectObject.Name;
            return item == null ? string.Empty : item.ToString();
        }
    }
}
