%%%
  VERSION:1
  LANGUAGE:ENGLISH
%%%

MODULE CalibData
    ! Work object calibration. The calibration procedures the add-in writes into this module
    ! call CalibWOBJ once per work object, with the nominal points and their measured twins.

    PROC CalibWOBJ(PERS wobjdata WObj, robtarget Point1, robtarget Point2, robtarget Point3, robtarget Point4, robtarget Point5, robtarget CalPoint1, robtarget CalPoint2, robtarget CalPoint3, robtarget CalPoint4, robtarget CalPoint5)
        ! Moves the object frame by the displacement that takes the first three nominal points
        ! to their measured twins.
        WObj.oframe := PoseMult(DefDFrame(Point1, Point2, Point3, CalPoint1, CalPoint2, CalPoint3), WObj.oframe);
    ENDPROC
ENDMODULE
