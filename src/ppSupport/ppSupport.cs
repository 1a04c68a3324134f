/*
 * Keeps ordered groups of active mechanical units: the outer list holds groups, and each group
 * holds entries made of a unit name and a flag for whether deactivation is allowed. Both
 * collections wrap an ArrayList, expose typed indexers and Add, and implement ICollection so they
 * can be enumerated and copied to arrays. Name lookups use string equality, which is
 * case-sensitive, and the list-level lookup searches every group. Copy builds new entries, so a
 * copied group can be changed without touching the group it came from.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace DRAVEVIO.Robotics.RSPP.Machining.ppSupport
{
    public class PpActiveMechUnitsList : System.Collections.ICollection
    {
        private ArrayList List = new ArrayList();

        /// <summary>
        /// Casts back to the group type; items only enter through the typed Add, so the cast holds.
        /// An index out of range throws.
        /// </summary>
        public PpActiveMechUnits this[int index]
        {
            get
            {
                return (PpActiveMechUnits)List[index];
            }
        }

        /// <summary>
        /// Drops groups from the end until only the first remains: with 4 groups, iEnd is 3, and
        /// three removals leave index 0. With zero or one group nothing changes.
        /// </summary>
        public void ClearKeepFirst()
        {
            if (List.Count > 1)
            {
                int iEnd = List.Count - 1;
                for (int i = 0; i < iEnd; i++)
                {
                    this.List.RemoveAt(this.List.Count - 1);
                }
            }
        }

        /// <summary>
        /// True if any group holds a unit with exactly this name; the search stops at the first
        /// match.
        /// </summary>
        public bool Contains(string MechUnitName)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (this[i].Contains(MechUnitName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The most recently added group, or null when the list is empty.
        /// </summary>
        public PpActiveMechUnits LastActiveMechUnits
        {
            get
            {
                if (List.Count > 0)
                {
                    return (PpActiveMechUnits)List[List.Count - 1];
                }
                return null;
            }
        }

        public void CopyTo(System.Array a, int index)
        {
            List.CopyTo(a, index);
        }

        public int Count
        {
            get
            {
                return List.Count;
            }
        }

        /// <summary>
        /// The collection itself serves as the lock object and no locking is done inside, so
        /// callers sharing it across threads must lock on it themselves.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        public void Add(PpActiveMechUnits NewList)
        {
            List.Add(NewList);
        }

        public void Clear()
        {
            List.Clear();
        }
    }

    
    public class PpActiveMechUnits : System.Collections.ICollection
    {
        private ArrayList List = new ArrayList();

        public PpActiveMechUnit this[int index]
        {
            get
            {
                return (PpActiveMechUnit)List[index];
            }
        }

        public void CopyTo(System.Array a, int index)
        {
            List.CopyTo(a, index);
        }

        public int Count
        {
            get
            {
                return List.Count;
            }
        }

        public object SyncRoot
        {
            get
            {
                return this;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        /// <summary>
        /// Only the first entry with this name is removed; later duplicates stay, and an unknown
        /// name changes nothing.
        /// </summary>
        public void Remove(string MechUnitName)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (this[i].MechUnitName == MechUnitName)
                {
                    List.RemoveAt(i);
                    break;
                }
            }
        }

        public void Add(PpActiveMechUnit ActiveMechUnit)
        {
            List.Add(ActiveMechUnit);
        }

        public bool Contains(string MechUnitName)
        {
            for (int i = 0; i < List.Count; i++)
            {
                if (this[i].MechUnitName == MechUnitName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The entries are new objects with the same name and flag, so changing a field on the copy
        /// leaves this group unchanged.
        /// </summary>
        public PpActiveMechUnits Copy()
        {
            PpActiveMechUnits NewList = new PpActiveMechUnits();
            for (int i = 0; i < this.List.Count; i++)
            {
                PpActiveMechUnit ActiveMechUnit = new PpActiveMechUnit(this[i].MechUnitName, this[i].DeactivationAllowed);
                NewList.Add(ActiveMechUnit);
            }
            return NewList;
        }

        public void Clear()
        {
            List.Clear();
        }
    }

    public class PpActiveMechUnit
    {
        public string MechUnitName;
        /// <summary>
        /// Copy carries it over unchanged; nothing in these collections reads it.
        /// </summary>
        public bool DeactivationAllowed;

        public PpActiveMechUnit(string MechUnitName, bool DeactivationAllowed)
        {
            this.MechUnitName = MechUnitName;
            this.DeactivationAllowed = DeactivationAllowed;
        }
    }
}
