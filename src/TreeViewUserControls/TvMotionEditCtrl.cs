/*
 * Defines two small holders for combo box data. One records a box's index, its last selection, an
 * instruction type and whether its list has been filled. The other pairs an instruction name with
 * a motion type and displays itself by that name.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.PpSettingCtrl;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewSolutionWizard;
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.TreeViewUserControls
{
    class ComboBoxTagInfo
    {
        public int Index;
        public int LastSelectedIndex;
        /// <summary>
        /// Always false right after construction.
        /// </summary>
        public bool ListFilled;
        public int InstructionType;

        public ComboBoxTagInfo(int Index, int LastSelectedIndex, int InstructionType)
        {
            this.Index = Index;
            this.LastSelectedIndex = LastSelectedIndex;
            this.ListFilled = false;
            this.InstructionType = InstructionType;
        }
    }

    class PpActiveMotionType
    {
        public string InstructionName;
        public MotionType MotionType;

        public PpActiveMotionType(string InstructionName, MotionType MotionType)
        {
            this.InstructionName = InstructionName;
            this.MotionType = MotionType;
        }

        /// <summary>
        /// Combo boxes display items through ToString, so the list shows the instruction name.
        /// </summary>
        public override string ToString()
        {
            return this.InstructionName;
        }
    }
}
