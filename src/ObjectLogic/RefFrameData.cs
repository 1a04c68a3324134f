/*
 * Holds one target's working state for the path math: its global frame, its panel position, its
 * instruction and motion types, and the travel directions into it (PathVect_1) and out of it
 * (PathVect_2). Both directions start as the frame's x axis.
 */
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{
    public class RefFrameData
    {
        public Matrix4 RefMatrix;
        public int PathItemIndex;
        public int InstructionType;
        public int MotionType;
        public bool IsCircTarget;
        public Vector3 PathVect_1;
        public Vector3 PathVect_2;
        public double VectLength;
        public bool Modified;

        //================================================================================
        public RefFrameData(Matrix4 RefMatrix, int PathItemIndex,
            int InstructionType, int MotionType, bool IsCircTarget)
        {
            this.RefMatrix = RefMatrix;
            this.PathItemIndex = PathItemIndex;
            this.InstructionType = InstructionType;
            this.MotionType = MotionType;
            this.IsCircTarget = IsCircTarget;
            this.PathVect_1 = new Vector3(this.RefMatrix.x);
            this.PathVect_2 = this.PathVect_1;
            this.VectLength = 0;
            this.Modified = false;
        }
    }
}
