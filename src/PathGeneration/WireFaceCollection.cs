/*
 * Holds a pass's WireFace entries as an ordered list on an untyped ArrayList and exposes it
 * through ICollection. Entries go in by Add or Insert and come out by index, by reference (Remove,
 * Contains) or by wire (GetWireFaceByWire). GetWires and ToArray return new arrays in list order,
 * so callers such as Pass can change the collection while they walk a snapshot. The collection is
 * not synchronized, and SyncRoot is the collection itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining.PathGeneration
{
    /// <summary>
    /// This class is used to indicate WireFaceCollection, it will be used to Pass's member.
    /// </summary>
    public class WireFaceCollection : ICollection
    {
        /// <summary>
        /// Untyped storage; the public methods accept only WireFace, and the indexer casts back
        /// with as.
        /// </summary>
        private ArrayList _wireFaces = new ArrayList();   //all wire faces in current collection.

        #region Constructor
        /// <summary>
        /// Constructor of WireFaceCollection.
        /// </summary>
        public WireFaceCollection()
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or Sets the member wireface through the index.
        /// </summary>
        public WireFace this[int index]
        {
            // Out-of-range indexes throw from ArrayList; an element that is not a WireFace reads
            // as null.
            get { return _wireFaces[index] as WireFace; }
            set { _wireFaces[index] = value; }
        }

        #region ICollection Members

        /// <summary>
        /// Gets The member wirefaces' count.
        /// </summary>
        public int Count
        {
            get { return _wireFaces.Count; }
        }

        /// <summary>
        /// Gets wether it is synchronized.
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the object sync root.
        /// </summary>
        public object SyncRoot
        {
            // IsSynchronized is false and SyncRoot is the collection itself, so callers that share
            // it across threads must lock on it themselves.
            get { return this; }
        }
        #endregion
        #endregion

        #region Public Functions

        /// <summary>
        /// Add a wireFace to this collection.
        /// </summary>
        /// <param name="wireFace">input, wire face to be added.</param>
        public void Add(WireFace wireFace)
        {
            _wireFaces.Add(wireFace);
        }

        /// <summary>
        /// Clean all members.
        /// </summary>
        public void Clean()
        {
            // Empties the list; Pass.ReverseDirection calls this after taking a snapshot with
            // ToArray.
            _wireFaces.Clear();
        }

        /// <summary>
        /// Check if it contains a wireface.
        /// </summary>
        /// <param name="wireFace">input, wire face to be check.</param>
        public bool Contains(WireFace wireFace)
        {
            // Matches by Equals through ArrayList.Contains.
            return _wireFaces.Contains(wireFace);
        }

        /// <summary>
        /// Copy all member to an array.
        /// </summary>
        /// <param name="array">output, The array which all members will to copy to.</param>
        /// <param name="index">input, The start index of the array</param>
        public void CopyTo(Array array, int index)
        {
            // The target array must have room from index onwards, or ArrayList.CopyTo throws.
            _wireFaces.CopyTo(array, index);
        }

        /// <summary>
        /// Implement IEnumerable interface
        /// </summary>
        /// <returns></returns>
        public IEnumerator GetEnumerator()
        {
            // ArrayList enumerators throw InvalidOperationException if the list changes during
            // enumeration, which is why Pass iterates over arrays when it inserts.
            return _wireFaces.GetEnumerator();
        }

        /// <summary>
        /// Get all member's wire.
        /// </summary>
        /// <returns>Wire list.</returns>
        public Wire[] GetWires()
        {
            // Wires come back in the collection's current order, which lets
            // Pass.ArrangedWiresSequence map them back one to one.
            List<Wire> wires = new List<Wire>();
            foreach (object entry in _wireFaces)
            {
                WireFace wf = entry as WireFace;
                wires.Add(wf.Wire);
            }

            return wires.ToArray();
        }

        /// <summary>
        /// Get the current collection's member according to the given  wire obj.
        /// </summary>
        /// <param name="wire">Given wire.</param>
        /// <returns></returns>
        public WireFace GetWireFaceByWire(Wire wire)
        {
            // Linear search by Equals on the wire; the first match wins, and null is returned when
            // no entry holds the wire.
            foreach (object entry in _wireFaces)
            {
                WireFace wf = entry as WireFace;
                if (wf.Wire.Equals(wire))
                    return wf;
            }
            return null;
        }

        /// <summary>
        /// Insert a wireface to a specified position.
        /// </summary>
        /// <param name="index">input, index</param>
        /// <param name="wireFace">input, WireFace to be inserted.</param>
        public void Insert(int index, WireFace wireFace)
        {
            // Later entries shift up by one; an index equal to Count appends.
            _wireFaces.Insert(index, wireFace);
        }

        /// <summary>
        /// Remove a wireface.
        /// </summary>
        /// <param name="wireFace">input, wire face to be removed.</param>
        public void Remove(WireFace wireFace)
        {
            // Removes only the first equal entry and does nothing if none is found.
            _wireFaces.Remove(wireFace);
        }

        /// <summary>
        /// Remove the wireface at a specified index.
        /// </summary>
        /// <param name="index">Input, The index of the wireface to be removed</param>
        public void RemoveAt(int index)
        {
            _wireFaces.RemoveAt(index);
        }

        /// <summary>
        /// Copy all members to an wireface type array.
        /// </summary>
        /// <returns></returns>
        public WireFace[] ToArray()
        {
            // Returns a new array, so changes to it do not affect the collection.
            List<WireFace> list = new List<WireFace>();
            foreach (WireFace wf in _wireFaces)
            {
                list.Add(wf);
            }
            return list.ToArray();
        }
        #endregion
    }
}
