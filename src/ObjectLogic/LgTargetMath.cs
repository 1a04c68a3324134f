/*
 * The pose of one target as a reference frame plus a local placement. RefMatrix is the reference
 * frame on the surface (x along the path, z along the tool into the surface, as built by
 * GeneratePathOnFace.CaculateTargetRCSGlobalFrame); TargetMatrix is the target itself. The target
 * seen from its reference frame is Trans(Offset) * Rx(work) * Ry(travel) * Rz(spin): the offset is
 * given along the reference axes, then the tool is tilted by the work angle about the reference x,
 * by the travel angle about the new y and turned by the spin about its own z. AngleXYS holds the
 * three angles (x work, y travel, z spin); they are the EulerXYZ angles of that local frame, so
 * setting offset and angles and reading them back gives the same values (angles modulo 2 pi, the
 * travel angle within -pi/2 to pi/2). Every method changes only the two matrices held here;
 * UpdateTarget writes them into a station target.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    public class LgTargetMath
    {
        public Matrix4 RefMatrix;
        public Matrix4 TargetMatrix;

        #region CONSTRUCTORS
        /// <summary>
        /// Reference and target both at the world origin.
        /// </summary>
        public LgTargetMath()
        {
            RefMatrix = Matrix4.Identity;
            TargetMatrix = Matrix4.Identity;
        }

        /// <summary>
        /// The target starts on its reference frame: zero offset and zero angles.
        /// </summary>
        public LgTargetMath(Matrix4 RefMatrix)
        {
            this.RefMatrix = RefMatrix;
            this.TargetMatrix = RefMatrix;
        }

        public LgTargetMath(Matrix4 RefMatrix, Matrix4 TargetMatrix)
        {
            this.RefMatrix = RefMatrix;
            this.TargetMatrix = TargetMatrix;
        }

        /// <summary>
        /// Takes the target's reference frame and its own frame, both global.
        /// </summary>
        public LgTargetMath(RsTarget Target)
        {
            RefMatrix = Target.ReferenceFrame.GlobalMatrix;
            TargetMatrix = Target.Transform.GlobalMatrix;
        }
        #endregion CONSTRUCTORS

        #region PROPERTIES
        /// <summary>
        /// Target position in reference coordinates.
        /// </summary>
        public Vector3 Offset
        {
            get { return Local.Translation; }
        }

        /// <summary>
        /// Work (x), travel (y) and spin (z) angles in radians.
        /// </summary>
        public Vector3 AngleXYS
        {
            get { return Local.EulerXYZ; }
        }

        /// <summary>
        /// The target expressed in its reference frame.
        /// </summary>
        private Matrix4 Local
        {
            get { return RefMatrix.Inverse().Multiply(TargetMatrix); }
            set { TargetMatrix = RefMatrix.Multiply(value); }
        }
        #endregion PROPERTIES

        /// <summary>
        /// A frame at Translation turned by the angles in the order of AngleXYS, e.g. (0, 0, 0.01)
        /// with angles (0, 0, 0) is a pure shift of 0.01 along z.
        /// </summary>
        public static Matrix4 Matrix_from_Trans_XYS(Vector3 Translation, Vector3 AngleXYS)
        {
            return new Matrix4(Translation, AngleXYS);
        }

        public LgTargetMath Copy()
        {
            return new LgTargetMath(RefMatrix, TargetMatrix);
        }

        /// <summary>
        /// Writes the reference frame first and the target frame after it, both global.
        /// </summary>
        public void UpdateTarget(ref RsTarget Target)
        {
            UpdateTarget(ref Target, true);
        }

        /// <summary>
        /// Without UpdateReferenceFrame only the target frame is written.
        /// </summary>
        public void UpdateTarget(ref RsTarget Target, bool UpdateReferenceFrame)
        {
            if (UpdateReferenceFrame)
                Target.ReferenceFrame.GlobalMatrix = RefMatrix;
            Target.Transform.GlobalMatrix = TargetMatrix;
        }

        #region Target placement
        /// <summary>
        /// Places the target on the reference frame by offset and angles.
        /// </summary>
        public void SetTargetMatrix(Vector3 Offset, double AngleX, double AngleY, double Spin)
        {
            Local = Matrix_from_Trans_XYS(Offset, new Vector3(AngleX, AngleY, Spin));
        }

        /// <summary>
        /// Moves the target to a global position; orientation and reference stay.
        /// </summary>
        public void SetTargetMatrixTranslation(Vector3 Position)
        {
            TargetMatrix.Translation = Position;
        }

        /// <summary>
        /// Replaces the offset, or adds to it with AddRelative; the angles stay.
        /// </summary>
        public void SetOffset(Vector3 NewOffset, bool AddRelative)
        {
            Matrix4 local = Local;
            local.Translation = AddRelative ? local.Translation + NewOffset : NewOffset;
            Local = local;
        }

        /// <summary>
        /// Replaces only the offset components whose Mask entry is true.
        /// </summary>
        public void SetOffset(Vector3 NewOffset, bool[] Mask)
        {
            Vector3 offset = Offset;
            for (int i = 0; i < 3; i++)
            {
                if (Mask[i])
                    offset[i] = NewOffset[i];
            }
            SetOffset(offset, false);
        }

        /// <summary>
        /// Replaces the three angles; the offset stays.
        /// </summary>
        public void SetAngleXYS(Vector3 NewAngleXYS)
        {
            Local = Matrix_from_Trans_XYS(Offset, NewAngleXYS);
        }

        /// <summary>
        /// Replaces only the angles whose Mask entry is true, e.g. Mask {false, false, true}
        /// changes the spin alone.
        /// </summary>
        public void SetAngleXYS(Vector3 NewAngleXYS, bool[] Mask)
        {
            Vector3 angles = AngleXYS;
            for (int i = 0; i < 3; i++)
            {
                if (Mask[i])
                    angles[i] = NewAngleXYS[i];
            }
            SetAngleXYS(angles);
        }

        /// <summary>
        /// Gives the target the orientation of Reference turned by Angle about the z axis of
        /// Reference; the target keeps its position.
        /// </summary>
        public void TargetMatrix_SetZ_Of_EulerXYZ(Matrix4 Reference, double Angle)
        {
            Matrix4 turned = Reference.Multiply(Matrix_from_Trans_XYS(new Vector3(), new Vector3(0, 0, Angle)));
            turned.Translation = TargetMatrix.Translation;
            TargetMatrix = turned;
        }

        /// <summary>
        /// Turns the target about its own z axis until its x axis points along the part of Vector
        /// that is square to z. Returns false, changing nothing, when that part has no length.
        /// </summary>
        public bool RotateTargetMatrix_Around_Z_To_Vector(Vector3 Vector)
        {
            Vector3 z = new Vector3(TargetMatrix.z);
            Vector3 x = new Vector3(TargetMatrix.x);
            Vector3 v = Vector - z * z.Dot(Vector);
            if (v.Length() < Globals.Tolerance)
                return false;
            double angle = System.Math.Atan2(x.Cross(v).Dot(z), x.Dot(v));
            TargetMatrix.Rotate(TargetMatrix.Translation, z, angle);
            return true;
        }

        /// <summary>
        /// Places a search target: the orientation stays and the target moves along the reference
        /// z axis until the tool point FirstPos (given in the tool frame, e.g. the gas-cup bottom)
        /// lies ClearDistance in front of the surface, counted from the wire's surface when UseWire
        /// is set. The surface is the reference xy plane; its front is the side of negative z.
        /// </summary>
        public void SetAsNormalSearchPoint(Vector3 FirstPos, double ClearDistance, double WireDiameter, bool UseWire)
        {
            double height = ClearDistance + (UseWire ? WireDiameter / 2 : 0);
            Matrix4 local = Local;
            Vector3 point = local.MultiplyPoint(FirstPos);
            local.Translation = local.Translation + new Vector3(0, 0, -height - point.z);
            Local = local;
        }
        #endregion Target placement

        #region Stick-out
        /// <summary>
        /// The reference origin seen from the tool frame, with the nominal stick-out added to z:
        /// x and y are the tool's lateral offsets from the path point, z is the actual stick-out.
        /// A target on its reference frame gives (0, 0, NominalStickOut).
        /// </summary>
        public Vector3 GetStickOut(double NominalStickOut)
        {
            Vector3 p = TargetMatrix.Inverse().MultiplyPoint(RefMatrix.Translation);
            return new Vector3(p.x, p.y, p.z + NominalStickOut);
        }

        /// <summary>
        /// Moves the target, keeping its orientation, so that GetStickOut(NominalStickOut) returns
        /// OffsetStickOut.
        /// </summary>
        public void SetOffsetFromStickOut(Vector3 OffsetStickOut, double NominalStickOut)
        {
            Vector3 p = new Vector3(OffsetStickOut.x, OffsetStickOut.y, OffsetStickOut.z - NominalStickOut);
            TargetMatrix.Translation = RefMatrix.Translation - TargetMatrix.MultiplyVector(p);
        }

        /// <summary>
        /// Angle of the tool axis projected into the reference yz plane, measured from the
        /// reference z axis about x; equals the work angle while the travel angle stays within
        /// -pi/2 to pi/2.
        /// </summary>
        public double GetToolAngleInYZ_Plane()
        {
            Vector3 z = new Vector3(Local.z);
            return System.Math.Atan2(-z.y, z.z);
        }
        #endregion Stick-out

        #region Reference frame
        /// <summary>
        /// With ModifyTargetMatrix the target moves along, keeping offset and angles; otherwise it
        /// stays where it is and its offset and angles change.
        /// </summary>
        public void SetRefMatrix(Matrix4 NewRefMatrix, bool ModifyTargetMatrix)
        {
            Matrix4 local = Local;
            RefMatrix = NewRefMatrix;
            if (ModifyTargetMatrix)
                Local = local;
        }

        /// <summary>
        /// The reference frame becomes the target frame itself, so offset and angles become zero;
        /// used for air targets, which have no surface of their own.
        /// </summary>
        public void SetRefMatrixInvertOfTarget()
        {
            RefMatrix = TargetMatrix;
        }

        /// <summary>
        /// Turns the reference frame about its own axes by Rotation, in the order of AngleXYS.
        /// </summary>
        public void RotateRefMatrixXYZ_Local(Vector3 Rotation, bool ModifyTargetMatrix)
        {
            SetRefMatrix(RefMatrix.Multiply(Matrix_from_Trans_XYS(new Vector3(), Rotation)), ModifyTargetMatrix);
        }

        /// <summary>
        /// Turns the reference frame about its own x axis (the path direction) until its z axis
        /// points along the part of Vector that is square to x. Returns false, changing nothing,
        /// when that part has no length.
        /// </summary>
        public bool RotateRefMatrix_Around_X_To_Vector(Vector3 Vector, bool ModifyTargetMatrix)
        {
            Vector3 x = new Vector3(RefMatrix.x);
            Vector3 z = new Vector3(RefMatrix.z);
            Vector3 v = Vector - x * x.Dot(Vector);
            if (v.Length() < Globals.Tolerance)
                return false;
            double angle = System.Math.Atan2(z.Cross(v).Dot(x), z.Dot(v));
            Matrix4 newRef = RefMatrix;
            newRef.Rotate(newRef.Translation, x, angle);
            SetRefMatrix(newRef, ModifyTargetMatrix);
            return true;
        }

        public bool SetRefMatrixX_Vector(Vector3 Vector, bool ModifyTargetMatrix)
        {
            return TurnRefAxisTo(Axis.X, Axis.Z, Vector, ModifyTargetMatrix);
        }

        public bool SetRefMatrixY_Vector(Vector3 Vector, bool ModifyTargetMatrix)
        {
            return TurnRefAxisTo(Axis.Y, Axis.Z, Vector, ModifyTargetMatrix);
        }

        public bool SetRefMatrixZ_Vector(Vector3 Vector, bool ModifyTargetMatrix)
        {
            return TurnRefAxisTo(Axis.Z, Axis.X, Vector, ModifyTargetMatrix);
        }

        /// <summary>
        /// Moves the reference origin by NewPos given along the reference's own axes, only in the
        /// components whose Mask entry is true.
        /// </summary>
        public void SetRcsLocalPosition(Vector3 NewPos, bool[] Mask, bool ModifyTargetMatrix)
        {
            Vector3 move = new Vector3();
            for (int i = 0; i < 3; i++)
            {
                if (Mask[i])
                    move[i] = NewPos[i];
            }
            Matrix4 newRef = RefMatrix;
            newRef.Translation = RefMatrix.MultiplyPoint(move);
            SetRefMatrix(newRef, ModifyTargetMatrix);
        }

        /// <summary>
        /// Sets the reference origin to NewPos given in the frame Reference, only in the components
        /// whose Mask entry is true; with ModRelative NewPos is added to the present position.
        /// </summary>
        public void SetRcsPosition(Matrix4 Reference, Vector3 NewPos, bool[] Mask, bool ModRelative, bool ModifyTargetMatrix)
        {
            Vector3 pos = Reference.Inverse().MultiplyPoint(RefMatrix.Translation);
            for (int i = 0; i < 3; i++)
            {
                if (Mask[i])
                    pos[i] = ModRelative ? pos[i] + NewPos[i] : NewPos[i];
            }
            Matrix4 newRef = RefMatrix;
            newRef.Translation = Reference.MultiplyPoint(pos);
            SetRefMatrix(newRef, ModifyTargetMatrix);
        }

        /// <summary>
        /// Turns the reference frame by the smallest rotation that brings its axis AxisToTurn onto
        /// Vector; a reversal turns it half round the axis Pivot. Returns false, changing nothing,
        /// for a zero vector.
        /// </summary>
        private bool TurnRefAxisTo(Axis AxisToTurn, Axis Pivot, Vector3 Vector, bool ModifyTargetMatrix)
        {
            if (Vector.Length() < Globals.Tolerance)
                return false;
            Vector3 axis = RefMatrix.GetAxisVector(AxisToTurn);
            double angle = axis.Angle(Vector);
            Vector3 turnAxis = axis.Cross(Vector);
            if (turnAxis.Length() < Globals.Tolerance)
                turnAxis = RefMatrix.GetAxisVector(Pivot);
            Matrix4 newRef = RefMatrix;
            if (angle > Globals.Tolerance)
                newRef.Rotate(newRef.Translation, turnAxis, angle);
            SetRefMatrix(newRef, ModifyTargetMatrix);
            return true;
        }
        #endregion Reference frame

        #region Approach and depart points
        /// <summary>
        /// An approach or depart target carries the offset and angles of the target it belongs to,
        /// on a reference frame of its own: that target's reference frame shifted along its own
        /// axes (as GeneratePathOnFace builds them). This overload keeps the present shift and
        /// takes over the reference target's offset and angles.
        /// </summary>
        public void ModifyAsAppDepPoint(RsTarget ReferenceTarget)
        {
            LgTargetMath reference = new LgTargetMath(ReferenceTarget);
            Matrix4 shift = reference.RefMatrix.Inverse().Multiply(RefMatrix);
            PlaceAsAppDepPoint(reference, shift);
        }

        /// <summary>
        /// Puts the point zvOffset in front of the reference target's surface (against the
        /// reference z axis), keeping the present sideways shift.
        /// </summary>
        public void ModifyAsAppDepPoint(RsTarget ReferenceTarget, double zvOffset)
        {
            LgTargetMath reference = new LgTargetMath(ReferenceTarget);
            Vector3 shift = reference.RefMatrix.Inverse().MultiplyPoint(RefMatrix.Translation);
            PlaceAsAppDepPoint(reference, new Matrix4(new Vector3(shift.x, shift.y, -zvOffset)));
        }

        /// <summary>
        /// Puts the point xvOffset along the reference target's path direction and zvOffset in
        /// front of its surface.
        /// </summary>
        public void ModifyAsAppDepPoint(RsTarget ReferenceTarget, double xvOffset, double zvOffset)
        {
            LgTargetMath reference = new LgTargetMath(ReferenceTarget);
            PlaceAsAppDepPoint(reference, new Matrix4(new Vector3(xvOffset, 0, -zvOffset)));
        }

        /// <summary>
        /// Keeps the target where it is, takes over the reference target's offset and angles and
        /// rebuilds the reference frame to fit them.
        /// </summary>
        public void ModifyRefMatrixAsAppDepPoint(RsTarget ReferenceTarget)
        {
            LgTargetMath reference = new LgTargetMath(ReferenceTarget);
            RefMatrix = TargetMatrix.Multiply(reference.Local.Inverse());
        }

        private void PlaceAsAppDepPoint(LgTargetMath Reference, Matrix4 Shift)
        {
            RefMatrix = Reference.RefMatrix.Multiply(Shift);
            Local = Reference.Local;
        }
        #endregion Approach and depart points
    }
}
