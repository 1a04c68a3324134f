// Stand-in for the host's API: physical quantities and the units they are shown in.
// Values are kept in SI units; lengths are shown in millimetres and angles in degrees.

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class Quantity
    {
        public Quantity(MeasuringUnit activeMeasuringUnit)
        {
            ActiveMeasuringUnit = activeMeasuringUnit;
        }

        /// <summary>Lengths: metres in SI, shown in millimetres.</summary>
        public static Quantity Length { get; } = new Quantity(new MeasuringUnit("mm", 1000.0));

        /// <summary>Angles: radians in SI, shown in degrees.</summary>
        public static Quantity Angle { get; } = new Quantity(new MeasuringUnit("deg", 180.0 / System.Math.PI));

        /// <summary>Forces: newtons in SI, shown in newtons.</summary>
        public static Quantity Force { get; } = new Quantity(new MeasuringUnit("N", 1.0));

        /// <summary>The unit values of this quantity are shown in.</summary>
        public MeasuringUnit ActiveMeasuringUnit { get; private set; }
    }

    public partial class MeasuringUnit
    {
        private readonly double factor;

        /// <param name="displayName">Name shown to the user, for example "mm".</param>
        /// <param name="unitsPerSIUnit">How many of this unit make one SI unit, for example 1000 for millimetres.</param>
        public MeasuringUnit(string displayName, double unitsPerSIUnit)
        {
            DisplayName = displayName;
            factor = unitsPerSIUnit;
        }

        public string DisplayName { get; private set; }

        /// <summary>An SI value in this unit, for example 0.05 m as 50 mm.</summary>
        public double ConvertFromSI(double value) { return value * factor; }

        /// <summary>A value in this unit in SI, for example 50 mm as 0.05 m.</summary>
        public double ConvertToSI(double value) { return value / factor; }

        public override string ToString() { return DisplayName; }
    }
}
