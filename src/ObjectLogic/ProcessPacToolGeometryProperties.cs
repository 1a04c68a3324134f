/*
 * Holds one welding tool's geometry: nominal stick-out, the search hit point and the gas-cup
 * bottom as vectors, two search clearances and the wire diameter. The read-only properties derive
 * clearance limits from the x, y or z parts of those vectors, each corrected by half the wire
 * diameter. Validate rewrites the stored fields in place, making them non-negative and capping the
 * two clearances. Fields are public and the constructors never call Validate, so values stay
 * exactly as assigned until Validate runs.
 */
using System;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic
{

    public class ProcessPacToolGeometryProperties
    {
        public string Name;
        public Double NominalStickOut;       // Nominal StickOut
        public Vector3 SearchHitPoint;     // OffsetStickOut : für Search-Modelle
        public Double WireClearanceGasCupSearch; 
        public Vector3 BottomOfGasCup;     // By Teach ermittelt
        public Double GasCupClearanceWireSearch;
        /// <summary>
        /// Half of this value serves as the wire radius in all three derived clearances; Validate
        /// makes it non-negative.
        /// </summary>
        public Double WireDiameter;

        /// <summary>
        /// Leaves every field at its default; callers fill the public fields directly and then call
        /// Validate.
        /// </summary>
        public ProcessPacToolGeometryProperties()
        {
        }

        public ProcessPacToolGeometryProperties (string Name, Double NominalStickOut, Vector3 SearchHitPoint, Double WireClearanceGasCupSearch, Vector3 BottomOfGasCup, Double GasCupClearanceWireSearch,Double WireDiameter)
        {
            this.Name = Name;
            this.NominalStickOut = NominalStickOut;
            this.SearchHitPoint = SearchHitPoint;
            this.WireClearanceGasCupSearch = WireClearanceGasCupSearch;
            this.BottomOfGasCup = BottomOfGasCup;
            this.GasCupClearanceWireSearch = GasCupClearanceWireSearch;
            this.WireDiameter = WireDiameter;
        }

        #region Get-Properties nur-lesend
        /// <summary>
        /// Height of the gas-cup bottom plus the wire radius, e.g. z = 10 and diameter 1.2 give
        /// 10.6.
        /// </summary>
        public Double MaxGasCupClearance { get { return (BottomOfGasCup.z + WireDiameter / 2); } }
        /// <summary>
        /// Distance of the search hit point from the z axis in the xy plane, minus the wire radius,
        /// e.g. x = 3, y = 4, diameter 1 give 5 - 0.5 = 4.5.
        /// </summary>
        public Double MaxWireClearance { get { return( System.Math.Sqrt(SearchHitPoint.x * SearchHitPoint.x + SearchHitPoint.y * SearchHitPoint.y) - WireDiameter / 2 ); } }
        /// <summary>
        /// Negated xy distance of the gas-cup bottom minus the wire radius, so the result is at
        /// most zero for sensible input, e.g. x = 6, y = 8, diameter 2 give -(10 - 1) = -9.
        /// </summary>
        public Double MinWireClearance { get { return (-( System.Math.Sqrt(BottomOfGasCup.x * BottomOfGasCup.x + BottomOfGasCup.y * BottomOfGasCup.y) - WireDiameter / 2 ) ); } }
        #endregion Get-Properties

        /// <summary>
        /// WireClearanceGasCupSearch becomes its absolute value capped at the hit point's xy
        /// distance, e.g. -7 with hit point (3, 4) becomes 7 and then 5; GasCupClearanceWireSearch
        /// becomes its absolute value capped at BottomOfGasCup.z, e.g. 12 with z = 10 becomes 10.
        /// </summary>
        public void Validate()
        {           //Wertebereiche prüfen, ggf. an das nächstgültige redzuzieren
            WireDiameter = System.Math.Abs(WireDiameter);      //nicht negativ!
            SearchHitPoint.z = System.Math.Abs(SearchHitPoint.z);
            Double xyMax = System.Math.Sqrt(SearchHitPoint.x * SearchHitPoint.x + SearchHitPoint.y * SearchHitPoint.y);
            WireClearanceGasCupSearch = System.Math.Abs(WireClearanceGasCupSearch);
            if (WireClearanceGasCupSearch > xyMax)            //Max
            {
                WireClearanceGasCupSearch = xyMax;
            }
            BottomOfGasCup.z = System.Math.Abs(BottomOfGasCup.z);
            GasCupClearanceWireSearch = System.Math.Abs(GasCupClearanceWireSearch);
            if (GasCupClearanceWireSearch > BottomOfGasCup.z)
            {
                GasCupClearanceWireSearch = BottomOfGasCup.z;
            }

        }


    }

}
