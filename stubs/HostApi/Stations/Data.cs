// Stand-in for the host's API: the task's RAPID data declarations (robtargets, jointtargets,
// work objects, tools, loads and data of any other type).

using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>One RAPID data declaration of a task, written to ModuleName when synchronized.</summary>
    public partial class RsDataDeclaration
    {
        private string _moduleName = string.Empty;
        private RapidStorageType _storageType = RapidStorageType.Persistent;

        public string ModuleName
        {
            get { return _moduleName; }
            set { SetValue(_moduleName, value ?? string.Empty, v => _moduleName = v, ProjectObjectChangeType.CreateChange); }
        }

        public RapidStorageType StorageType
        {
            get { return _storageType; }
            set { SetValue(_storageType, value, v => _storageType = v, ProjectObjectChangeType.CreateChange); }
        }

        /// <summary>Whether synchronizing writes this declaration to the controller.</summary>
        public bool Synchronize { get; set; }

        /// <summary>The RAPID data type name.</summary>
        public virtual string TypeDisplayName { get { return string.Empty; } }

        /// <summary>
        /// RAPID unit (degrees or millimetres) per SI unit (radians or metres) of each external
        /// axis a to f, from the task's external mechanical units; 180/pi where none is known.
        /// </summary>
        internal double[] ExternalAxisRapidFactors()
        {
            double[] factors = new double[6];
            for (int i = 0; i < 6; i++) factors[i] = 180.0 / System.Math.PI;
            RsTask task = Parent as RsTask;
            if (task == null) return factors;
            foreach (RsMechanicalUnit unit in RsIrc5Controller.FindMechanicalUnitsByTask(task))
            {
                int[] axes = unit.GetLogicalAxis();
                int[] joints = unit.GetMechanismJointIndex();
                JointType[] types = unit.Mechanism.GetJointTypes();
                for (int i = 0; i < axes.Length; i++)
                    if (axes[i] >= 7 && axes[i] <= 12 && joints[i] < types.Length && types[joints[i]] != JointType.Revolute)
                        factors[axes[i] - 7] = 1000.0;
            }
            return factors;
        }

        /// <summary>Values of 9E9 and more mean an unused axis and are never scaled.</summary>
        internal static double[] Scale(double[] values, double[] factors, bool divide)
        {
            double[] result = new double[values.Length];
            for (int i = 0; i < values.Length; i++)
                result[i] = values[i] >= 9e8 ? values[i] : (divide ? values[i] / factors[i] : values[i] * factors[i]);
            return result;
        }

        /// <summary>Stored external axes (radians and metres) in the unit the caller asks for.</summary>
        internal ExternalAxisValues ReadExternalAxes(double[] stored, bool convertRapidDataToSI)
        {
            double[] v = convertRapidDataToSI ? stored : Scale(stored, ExternalAxisRapidFactors(), false);
            return new ExternalAxisValues { Eax_a = v[0], Eax_b = v[1], Eax_c = v[2], Eax_d = v[3], Eax_e = v[4], Eax_f = v[5] };
        }

        /// <summary>The given external axes in radians and metres, for storing.</summary>
        internal double[] ExternalAxesInSI(ExternalAxisValues values, bool convertSIToRapidData)
        {
            double[] v = values.GetAxisValues();
            return convertSIToRapidData ? v : Scale(v, ExternalAxisRapidFactors(), true);
        }

        internal static readonly double[] UnusedExternalAxes = { 9e9, 9e9, 9e9, 9e9, 9e9, 9e9 };
    }

    public partial class RsDataDeclarationCollection
    {
        internal RsDataDeclarationCollection(ProjectObject owner) : base(owner) { }

        public bool TryGetDataDeclaration(string name, out RsDataDeclaration dataDeclaration)
        {
            dataDeclaration = this[name];
            return dataDeclaration != null;
        }
    }

    /// <summary>A robot position (pose in its work object, configuration, external axes).</summary>
    public partial class RsRobTarget
    {
        private double[] _externalAxes = (double[])UnusedExternalAxes.Clone();

        public RsRobTarget()
        {
            Frame = new Transform(this, null);
            ConfigurationData = new ConfigurationData();
            ConfigurationStatus = ConfigurationStatus.NotValidConfig;
        }

        public override string TypeDisplayName { get { return "robtarget"; } }

        /// <summary>The pose relative to the work object it is programmed in (metres).</summary>
        public Transform Frame { get; private set; }

        public ConfigurationData ConfigurationData { get; set; }
        public ConfigurationStatus ConfigurationStatus { get; set; }

        /// <param name="convertRapidDataToSI">true: radians and metres; false: RAPID units (degrees, millimetres).</param>
        public ExternalAxisValues GetExternalAxes(bool convertRapidDataToSI)
        {
            return ReadExternalAxes(_externalAxes, convertRapidDataToSI);
        }

        /// <param name="convertSIToRapidData">true: the values are in radians and metres; false: in RAPID units.</param>
        public void SetExternalAxes(ExternalAxisValues values, bool convertSIToRapidData)
        {
            SetValue(_externalAxes, ExternalAxesInSI(values, convertSIToRapidData), a => _externalAxes = a, ProjectObjectChangeType.CreateChange);
        }
    }

    /// <summary>A robot position given by axis values.</summary>
    public partial class RsJointTarget
    {
        private double[] _robotAxes = new double[6];
        private double[] _externalAxes = (double[])UnusedExternalAxes.Clone();

        public override string TypeDisplayName { get { return "jointtarget"; } }

        public bool Visible { get; set; }

        /// <param name="convertRapidDataToSI">true: radians; false: degrees.</param>
        public RobotAxisValues GetRobotAxes(bool convertRapidDataToSI)
        {
            double[] v = convertRapidDataToSI ? _robotAxes : Scale(_robotAxes, RobotFactors, false);
            return new RobotAxisValues { Rax_1 = v[0], Rax_2 = v[1], Rax_3 = v[2], Rax_4 = v[3], Rax_5 = v[4], Rax_6 = v[5] };
        }

        public void SetRobotAxes(RobotAxisValues values, bool convertSIToRapidData)
        {
            double[] v = values.GetAxisValues();
            double[] si = convertSIToRapidData ? v : Scale(v, RobotFactors, true);
            SetValue(_robotAxes, si, a => _robotAxes = a, ProjectObjectChangeType.CreateChange);
        }

        public ExternalAxisValues GetExternalAxes(bool convertRapidDataToSI)
        {
            return ReadExternalAxes(_externalAxes, convertRapidDataToSI);
        }

        public void SetExternalAxes(ExternalAxisValues values, bool convertSIToRapidData)
        {
            SetValue(_externalAxes, ExternalAxesInSI(values, convertSIToRapidData), a => _externalAxes = a, ProjectObjectChangeType.CreateChange);
        }

        /// <summary>Sets the task's robot to the robot axes.</summary>
        public bool JumpTo()
        {
            RsTask task = Parent as RsTask;
            if (task == null || task.Mechanism == null) return false;
            return task.Mechanism.SetJointValues((double[])_robotAxes.Clone(), true);
        }

        private static readonly double[] RobotFactors = { 180 / System.Math.PI, 180 / System.Math.PI, 180 / System.Math.PI, 180 / System.Math.PI, 180 / System.Math.PI, 180 / System.Math.PI };
    }

    /// <summary>
    /// A work object: the user frame (in the world, or in the flange when the robot holds it) and
    /// the object frame in the user frame.
    /// </summary>
    public partial class RsWorkObject
    {
        private string _userFrameMechanicalUnit = string.Empty;

        public RsWorkObject()
        {
            UserFrame = new Transform(this, () => RobotHold ? FlangeGlobalMatrix(Parent as RsTask) : Matrix4.Identity);
            ObjectFrame = new Transform(this, () => UserFrame.GlobalMatrix);
            UserFrameProgrammed = true;
        }

        public override string TypeDisplayName { get { return "wobjdata"; } }

        public Transform UserFrame { get; private set; }
        public Transform ObjectFrame { get; private set; }

        public bool RobotHold { get; set; }
        public bool UserFrameProgrammed { get; set; }

        /// <summary>Name of the mechanical unit that moves the user frame; empty when none.</summary>
        public string UserFrameMechanicalUnit
        {
            get { return _userFrameMechanicalUnit; }
            set { _userFrameMechanicalUnit = value ?? string.Empty; }
        }

        /// <summary>World frame of the flange of the task's robot.</summary>
        internal static Matrix4 FlangeGlobalMatrix(RsTask task)
        {
            if (task == null || task.Mechanism == null) return Matrix4.Identity;
            Flange[] flanges = task.Mechanism.GetFlanges();
            return flanges.Length > 0 ? flanges[0].GlobalMatrix : Matrix4.Identity;
        }
    }

    /// <summary>A tool: its tool frame (in the flange when the robot holds it, else in the world) and load.</summary>
    public partial class RsToolData
    {
        public RsToolData()
        {
            Frame = new Transform(this, () => RobotHold ? RsWorkObject.FlangeGlobalMatrix(Parent as RsTask) : Matrix4.Identity);
            LoadData = new RsLoadData();
            RobotHold = true;
        }

        public override string TypeDisplayName { get { return "tooldata"; } }

        public Transform Frame { get; private set; }
        public bool RobotHold { get; set; }
        public RsLoadData LoadData { get; set; }
    }

    /// <summary>Mass (kg), centre of gravity (m), axes of moment and inertia of a load.</summary>
    public partial class RsLoadData
    {
        public RsLoadData()
        {
            Aom = new Quaternion(1, 0, 0, 0);
        }

        public override string TypeDisplayName { get { return "loaddata"; } }

        public double Mass { get; set; }
        public Vector3 Cog { get; set; }
        public Quaternion Aom { get; set; }
        public Vector3 Inertia { get; set; }
    }

    /// <summary>Data of any other RAPID type, kept as its initial-value expression.</summary>
    public partial class RsGenericDataDeclaration
    {
        private string _initialExpression = string.Empty;

        public RsGenericDataDeclaration(string name, string dataType) : this(name, dataType, new int[0]) { }

        public RsGenericDataDeclaration(string name, string dataType, int[] dimensions)
        {
            Name = name;
            DataType = dataType;
            Dimensions = (int[])dimensions.Clone();
        }

        public override string TypeDisplayName { get { return DataType; } }

        public string DataType { get; private set; }

        /// <summary>Array lengths; empty for a single value.</summary>
        public int[] Dimensions { get; private set; }

        public string InitialExpression
        {
            get { return _initialExpression; }
            set { SetValue(_initialExpression, value ?? string.Empty, v => _initialExpression = v, ProjectObjectChangeType.CreateChange); }
        }
    }
}
