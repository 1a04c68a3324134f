/*
 * Turns a point picked on a face into a frame whose z axis is the surface normal there and whose x
 * axis stays as close as possible to the owning part's x axis. UpdateNormalVector fills
 * AlignedMatrix, and NormalVector reads its z column back.
 */
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    public class LgPpFace
    {
        private const string cKeyMachiningSurfaceNames = "ppKeyMachiningSurfaceNames";
        
        private Face Face;
        public Matrix4 AlignedMatrix;

        //================================================================================
        public LgPpFace(Face Face)
        {
            this.Face = Face;
            this.AlignedMatrix = new Matrix4(new Vector3(0, 0, 0));
        }

        //================================================================================
        public Vector3 NormalVector
        {
            get
            {
                return new Vector3(AlignedMatrix.z);
            }
        }

        //================================================================================
        public bool UpdateNormalVector(Vector3 PickedPos)
        {
            bool blnOk = false;
            // The frame is reset to the picked position first, so after any failure it holds that
            // position with no aligned orientation and the method returns false.
            AlignedMatrix = new Matrix4(PickedPos);

            try
            {
                // Get vector from face.
                Vector3 start = new Vector3();
                Vector3 end = new Vector3(0, 0, 1);
                // The face query only acts as a gate. Its start and end are overwritten by the
                // query on the owning part, and the face that query reports is not used.
                if (Face.GetNormalToSurface(PickedPos, ref start, ref end))
                {
                    // Get vector from underlying surface.
                    Part part = GetPart(Face);
                    if (part != null)
                    {
                        Face face;
                        part.GetNormalToSurface(PickedPos, ref start, ref end, out face);
                        end.Normalize();

                        // Align the base coordinate system.
                        Vector3 xVec = new Vector3(part.Transform.GlobalMatrix.x);
                        Vector3 yVec = new Vector3(part.Transform.GlobalMatrix.y);
                        // If the normal is parallel to the part's x axis, x cannot be projected,
                        // so the part's y axis is used instead: x = y × normal, then y = normal ×
                        // x. Otherwise the part's x, with its component along the normal removed,
                        // becomes the new x.
                        if (end.AlmostEquals(xVec) || end.AlmostEquals(-xVec))
                        {
                            xVec = yVec.Cross(end);
                            xVec.Normalize();
                            yVec = end.Cross(xVec);
                            yVec.Normalize();
                        }
                        else
                        {
                            yVec = end.Cross(xVec);
                            yVec.Normalize();
                            xVec = yVec.Cross(end);
                            xVec.Normalize();
                        }

                        AlignedMatrix.x = new Vector4(xVec, 0);
                        AlignedMatrix.y = new Vector4(yVec, 0);
                        AlignedMatrix.z = new Vector4(end, 0);
                        blnOk = true;
                    }
                }
                return blnOk;
            }
            catch
            {
                return blnOk;
            }
        }

        //================================================================================
        private Part GetPart(Face selectedFace)
        {
            // Looks up to four levels up the parent chain for a Part and returns null if none is
            // found.
            if (selectedFace.Parent is Part)
            {
                return (Part)selectedFace.Parent;
            }
            else if (selectedFace.Parent.Parent is Part)
            {
                return (Part)selectedFace.Parent.Parent;
            }
            else if (selectedFace.Parent.Parent.Parent is Part)
            {
                return (Part)selectedFace.Parent.Parent.Parent;
            }
            else if (selectedFace.Parent.Parent.Parent.Parent is Part)
            {
                return (Part)selectedFace.Parent.Parent.Parent.Parent;
            }

            return null;
        }
    }
}
