/*
 * Keeps text definitions in an ArrayList behind the non-generic ICollection interface, so
 * callers can add, count, read by position, enumerate, copy out and clear them. Callers also read
 * and fill the ArrayList itself through List; only strings go in, so the indexer's cast holds.
 */
using System;
using System.Collections;

namespace DRAVEVIO.Robotics.RSPP.Machining.CAPI {
	/// <summary>
	/// This class is used to contain the Rapid data list. The Rapid data list
	/// is used to create Rapid code that defines procedures for setting up
	/// the Rapid data.
	/// </summary>
	public class PpModuleGenericDataList : ICollection
	{
		/// <summary>
		/// Get a string of one data definition from the index of the list
		/// </summary>
		public string this[int index]
		{
			// An index outside 0 to Count - 1 throws ArgumentOutOfRangeException from the inner
			// list.
			get { return (string)List[index]; }
		}

		/// <summary>
		/// Identifier of the GenericDataList object
		/// </summary>
		public ArrayList List = new ArrayList();

		/// <summary>
		/// Copies a PpModuleGenericDataList to a string array
		/// </summary>
		///<param name="a"> The array where the GenericDataList should be copied to.</param>
		///<param name="index"> Start index in the array.</param>
		public void CopyTo(Array a, int index)
		{
			// Throws if the array has fewer than Count slots from index onward.
			List.CopyTo(a, index);
		}

		/// <summary>
		/// Get number of elements in the GenericDataList
		/// </summary>
		public int Count
		{
			get { return List.Count; }
		}

		/// <summary>
		/// Get a syncronized reference on the GenericDataList
		/// </summary>
		public object SyncRoot
		{
			// Callers that lock SyncRoot lock this wrapper, not the inner list.
			get { return this; }
		}

		/// <summary>
		/// Returns true if synchronized
		/// </summary>
		public bool IsSynchronized
		{
			// No member takes a lock, so threads sharing the list must lock SyncRoot themselves.
			get { return false; }
		}

		/// <summary>
		/// Returns an enumerator of the GenericDataList
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			// Adding or clearing during enumeration makes the enumerator throw on its next step.
			return List.GetEnumerator();
		}

		/// <summary>
		/// Adds one item to the GenericDataList
		/// </summary>
		/// <param name="NewGenericData"> string of one data definition</param>
		public void Add(string NewGenericData)
		{
			List.Add(NewGenericData);
		}

		/// <summary>
		/// Clears the list of all items
		/// </summary>
		public void Clear()
		{
			List.Clear();
		}
	}
}
