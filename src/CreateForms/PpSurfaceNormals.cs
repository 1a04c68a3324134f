/*
 * Typed wrapper over an ArrayList that holds PpSurfaceNormal items. Items go in through Add and
 * come out through the indexer or enumerator. Sort ranks them by each item's own CompareTo, which
 * means ascending Weight.
 */
using System;
using System.Collections;

namespace DRAVEVIO.Robotics.RSPP.Machining.CreateForms
{
    /// <summary>
    /// Summary description for PpSurfaceNormals.
    /// </summary>
    public class PpSurfaceNormals : ICollection
    {
		/// <summary>
		/// Add is the only way in, so every element is a PpSurfaceNormal and the indexer's cast
		/// holds.
		/// </summary>
		private ArrayList List = new ArrayList();

        public PpSurfaceNormal this[int index]  
		{
			get  
			{
				return (PpSurfaceNormal) List[index];
			}
		}

        public void CopyTo(Array a, int index)  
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
        /// Returns the collection itself; IsSynchronized is false, so callers that share it across
        /// threads must lock on this.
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

        public IEnumerator GetEnumerator()  
        {
            return List.GetEnumerator();
        }

        public void Add(PpSurfaceNormal SurfaceNormal)  
        {
            List.Add(SurfaceNormal);
        }

		/// <summary>
		/// ArrayList.Sort is not stable, so two normals with equal Weight may end up in either
		/// order.
		/// </summary>
		public void Sort()
        {
			List.Sort();
        }
    }
}
