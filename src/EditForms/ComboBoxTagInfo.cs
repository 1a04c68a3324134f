/*
 * Mutable record of three public fields, set by one constructor, with no logic of its own; callers
 * read and change the fields directly.
 */
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RSPP.Machining.EditForms
{
    // Custom data class for ComboBox tag.
    class ComboBoxTagInfo
    {
        public int Index;
        public int LastSelectedIndex;
        public bool ListFilled;

        public ComboBoxTagInfo(int Index, int LastSelectedIndex)
        {
            this.Index = Index;
            this.LastSelectedIndex = LastSelectedIndex;
            // Every new instance starts with this false; the shown code never sets it true.
            this.ListFilled = false;
        }
    }
}
