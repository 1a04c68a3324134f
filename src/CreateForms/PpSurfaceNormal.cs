/*
 * Holds one measured surface normal: an original point and normal, plus the hit point and the
 * normal measured there. The five-argument constructor derives Angle, the angle between the
 * original and measured normals, and DistAnce, the distance from the original point to the hit
 * point. Weight folds Angle and Index into one integer, and CompareTo orders items by that
 * integer.
 */
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
    /// <summary>
    /// Summary description for PpSurfaceNormal.
    /// </summary>
    public class PpSurfaceNormal : System.IComparable
    {
        public Vector3 OrgPoint;
        public Vector3 OrgNormal;
        public Vector3 Normal;
		public Vector3 HitPoint;
		public double Angle;  // Hellper for sorting..
		public double DistAnce;
		public int Index;
		

        /// <summary>
        /// Angle and Index keep their default of zero here, so Weight is 0 until they are set.
        /// </summary>
        public PpSurfaceNormal()
        {
			OrgNormal = new Vector3();
			Normal = new Vector3();
		}
        public PpSurfaceNormal(int Index, Vector3 OrgPoint, Vector3 OrgNormal, Vector3 HitPoint, Vector3 Normal)
        {
            this.Index = Index;
            this.OrgPoint = OrgPoint;
            this.OrgNormal = OrgNormal;
            this.Normal = Normal;
            this.HitPoint = HitPoint;
            Angle = OrgNormal.Angle(Normal);
            DistAnce = HitPoint.Subtract(OrgPoint).Length();
        }

        /// <summary>
        /// (int) truncates Angle*10, and Index is then added, so the index can outrank the angle.
        /// For example, Angle 0.35 with Index 2 gives 3+2=5, while Angle 0.1 with Index 7 gives
        /// 1+7=8.
        /// </summary>
        public int Weight
        {
            get
            {
                int wi = (int)(Angle * 10);
                wi += Index;
                return wi;
            }
        }
        /// <summary>
        /// Any argument that is not a PpSurfaceNormal throws ArgumentException, null included,
        /// since null fails the is test.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is PpSurfaceNormal)
            {
                PpSurfaceNormal other = (PpSurfaceNormal)obj;
                return Weight.CompareTo(other.Weight);
            }
            else
                throw new System.ArgumentException("object is not a PpSurfaceNormal");
        }
    }
}
