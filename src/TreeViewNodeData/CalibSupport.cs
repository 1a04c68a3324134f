/*
 * Helpers for calibrating work objects. One finds the Part a work object is attached to in the
 * active station. The other two build a correction transform from three points measured in the
 * workspace and the same three points on a calibration jig. Both transform methods build a frame
 * from each point triple with Matrix4.FromThreePoint, invert the workspace frame and multiply the
 * jig frame by it.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData
{
    class CalibSupport
    {
        /// <summary>
        /// Scans every attachment of the active station and returns the parent of the first
        /// attachment whose child is this work object and whose parent is a Part. It returns null
        /// when no attachment matches.
        /// </summary>
        public static Part FindAttachedPartForWobj(RsWorkObject rw)
        {
            Station activeStation = Project.ActiveProject as Station;

            AttachmentCollection col = activeStation.Attachments;

            foreach (Attachment att in col)
            {
                ProjectObject par = att.AttachmentParent;
                if ((att.AttachmentParent != null) && (att.AttachmentChild != null))
                {
                    if (att.AttachmentChild.Equals(rw) && par is Part)
                    {
                        return par as Part;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Method to calculate the correction matrix
        /// </summary>
        /// <param name="x1">p1 in the workspace</param>
        /// <param name="x2">p2 in the workspace</param>
        /// <param name="y1">p3 in the workspace</param>
        /// <param name="cx1">p1 in the calibration jig</param>
        /// <param name="cx2">p2 in the calibration jig</param>
        /// <param name="cy1">p3 in the calibration jig</param>
        /// <returns>The difference matrix</returns>
        public static Matrix4 CorrectionFrame(Vector3 x1, Vector3 x2, Vector3 y1, Vector3 cx1, Vector3 cx2, Vector3 cy1)
        {
            Matrix4 f = Matrix4.FromThreePoint(x1, x2, y1);
            Matrix4 cf = Matrix4.FromThreePoint(cx1, cx2, cy1);
            // Invert works on f in place, so after this line f holds the inverse of the workspace
            // frame.
            f.Invert();

            // Combining the jig frame with the inverse workspace frame gives the transform between
            // the two frames. Identical point sets on both sides give the identity matrix.
            Matrix4 diff = cf.Multiply(f);    // Difference matrix

            return (diff);
        }

        /// <summary>
        /// Retrieves the difference matrix between the two frames
        /// </summary>
        /// <param name="pts">points from actual workobject</param>
        /// <param name="c_pts">points from calibration template frame</param>
        /// <returns>The difference matrix</returns>
        public static Matrix4 GetDiffFrameMatrix(Vector3[] pts, Vector3[] c_pts)
        {
            // Only the first three points of each array are used, so both arrays need at least
            // three entries.
            Matrix4 f = Matrix4.FromThreePoint(pts[0], pts[1], pts[2]);
            Matrix4 cf = Matrix4.FromThreePoint(c_pts[0], c_pts[1], c_pts[2]);

            // f is inverted in place with InvertRigid rather than the general Invert used by
            // CorrectionFrame; the rest of the computation is the same.
            f.InvertRigid();

            Matrix4 diff = cf.Multiply(f);    // Difference matrix

            return diff;
        }
    }

}
