/*
 * Assigns short letter labels to synchronisation identifiers, with one case-insensitive table per
 * controller index. Labels follow the order of first appearance, taken from the table's current
 * size. A label is added either when LabelText meets a new name or when InitLabelList loads a
 * task's syncident data names. ClearLabelList empties one controller's table so that numbering
 * starts again from "A". Indexes at or beyond the count given to the constructor are ignored, and
 * LabelText returns "?" for them.
 */
using System;
using System.Collections;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    public class PpSyncIdentLabelList
    {
        private readonly ArrayList _LabelLists;
        public PpSyncIdentLabelList(int ControllerCount)
        {
            _LabelLists = new ArrayList();

            // Make room for controller
            for (int x = 0; x < ControllerCount; x++)
            {
                Hashtable list = new Hashtable();
                _LabelLists.Add(list);
            }
        }

        /// <summary>
        /// Names are lowered, so "Sync1" and "SYNC1" share a label. A new name gets the next label
        /// in sequence. A negative ControllerIndex passes the bound check, and the ArrayList
        /// indexer then throws.
        /// </summary>
        public string LabelText(int ControllerIndex, string SyncIdentName)
        {
            if (ControllerIndex < _LabelLists.Count)
            {
                Hashtable list = (Hashtable)_LabelLists[ControllerIndex];

                if (list.ContainsKey(SyncIdentName.ToLower()))
                    return (string)list[SyncIdentName.ToLower()];
                else
                {
                    list.Add(SyncIdentName.ToLower(), GetSyncLabel(list.Count));
                    return (string)list[SyncIdentName.ToLower()];
                }
            }
            else
                return "?";
        }

        public void ClearLabelList(int ControllerIndex)
        {
            if (ControllerIndex < _LabelLists.Count)
            {
                Hashtable list = (Hashtable)_LabelLists[ControllerIndex];
                list.Clear();
            }
        }

        public void InitLabelList(int ControllerIndex, int TaskIndex)
        {
            if (ControllerIndex < _LabelLists.Count)
            {
                Station theStation = (Station)Project.ActiveProject;
                RsTask task = theStation.Irc5Controllers[ControllerIndex].Tasks[TaskIndex];
                Hashtable list = (Hashtable)_LabelLists[ControllerIndex];
                AddToLabelList(task, list);
            }
        }

        private void AddToLabelList(RsTask Task, Hashtable LabelList)
        {
            ObjectLogic.LgTask task = new ObjectLogic.LgTask(Task);
            Hashtable sync_table = task.GetDataNamesByTypeName("syncident", true, true);
            // Hashtable enumeration order is unspecified, so new names get letters in that order,
            // not in declaration order. Names already in the table keep their label.
            IDictionaryEnumerator it = sync_table.GetEnumerator();

            while (it.MoveNext())
            {
                if (!LabelList.ContainsKey(it.Key))
                    LabelList.Add(it.Key, GetSyncLabel(LabelList.Count));
            }
        }

        /// <summary>
        /// Indexes 0 to 25 give "A" to "Z". From 26 on, the first letter is index/26 - 1 past "A"
        /// and the second is index%26 past "A". Examples: 26 gives "AA", 27 gives "AB", 52 gives
        /// "BA".
        /// </summary>
        private string GetSyncLabel(int LabelIndex)
        {
            if (LabelIndex > 25)
            {
                // Tilldela bokstäver som kombinationer
                int letter1 = LabelIndex / 26;
                int letter2 = LabelIndex - (26 * letter1);
                byte[] letter_code = { (byte)(letter1 - 1 + 65), (byte)(letter2 + 65) };
                ASCIIEncoding ascii = new ASCIIEncoding();

                return ascii.GetString(letter_code);
            }
            else
            {
                byte[] letter_code = { (byte)(LabelIndex + 65) };
                ASCIIEncoding ascii = new ASCIIEncoding();

                return ascii.GetString(letter_code);
            }
        }
    }
}
