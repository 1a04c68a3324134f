/*
 * A plain data holder with public, mutable fields. Both constructors copy the given positions and
 * start with ListFilled set to false.
 */
using System;

namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
    class ComboBoxTagInfo
    {
        public string Id = string.Empty;
        public int Index;
        public int LastSelectedIndex;
        public bool ListFilled;

        /// <summary>
        /// Leaves Id as an empty string rather than null.
        /// </summary>
        public ComboBoxTagInfo(int Index, int LastSelectedIndex)
        {
            Id = string.Empty;
            this.Index = Index;
            this.LastSelectedIndex = LastSelectedIndex;
            ListFilled = false;
        }

        /// <summary>
        /// Stores Id as given, so a null argument stays null.
        /// </summary>
        public ComboBoxTagInfo(string Id, int Index, int LastSelectedIndex)
        {
            this.Id = Id;
            this.Index = Index;
            this.LastSelectedIndex = LastSelectedIndex;
            ListFilled = false;
        }

    }
}
