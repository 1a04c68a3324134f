// Stand-in for the host's API: the ordered, name-keyed collections of the station model
// (tasks, data, targets, procedures, instructions, descriptions, templates, ...).

using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// Keeps the objects in order and finds them by position or by name, whatever its case as in
    /// RAPID (a missing name gives null). Adding sets the object's parent and raises Added,
    /// removing raises Removed; both are undo steps.
    /// </summary>
    public class ProjectObjectCollection<T> : IEnumerable<T> where T : ProjectObject
    {
        private readonly List<T> _items = new List<T>();
        private ProjectObject _owner;

        public ProjectObjectCollection() { }

        internal ProjectObjectCollection(ProjectObject owner) { _owner = owner; }

        internal ProjectObject Owner { get { return _owner; } set { _owner = value; } }

        public int Count { get { return _items.Count; } }

        public T this[int index] { get { return _items[index]; } }

        public T this[string name]
        {
            get
            {
                foreach (T item in _items) if (string.Equals(item.Name, name, System.StringComparison.OrdinalIgnoreCase)) return item;
                return null;
            }
        }

        public bool Contains(string name) { return this[name] != null; }

        public bool Contains(T item) { return _items.Contains(item); }

        public void Add(T item) { Insert(_items.Count, item); }

        /// <summary>Inserts after <paramref name="after"/>, at the front when it is null.</summary>
        public void Add(T item, T after) { Insert(after == null ? 0 : _items.IndexOf(after) + 1, item); }

        private void Insert(int index, T item)
        {
            if (item.Parent != null && item.Parent != _owner) throw new System.InvalidOperationException(item.Name + " already belongs to " + item.Parent.Name);
            if (_items.Contains(item)) throw new System.InvalidOperationException(item.Name + " is already in the collection");
            Attach(index, item);
            if (item.InProject) Project.UndoContext.Record(() => Detach(item), () => Attach(index, item));
        }

        public bool Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0) return false;
            bool inProject = item.InProject;
            Detach(item);
            if (inProject) Project.UndoContext.Record(() => Attach(index, item), () => Detach(item));
            return true;
        }

        public void Remove(string name)
        {
            T item = this[name];
            if (item != null) Remove(item);
        }

        public T[] ToArray() { return _items.ToArray(); }

        public virtual IEnumerator<T> GetEnumerator() { return ((IEnumerable<T>)_items.ToArray()).GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        private void Attach(int index, T item)
        {
            _items.Insert(System.Math.Min(index, _items.Count), item);
            item.Parent = _owner;
            ProjectObject.RaiseChanged(item, ProjectObjectChangeType.Added);
        }

        private void Detach(T item)
        {
            _items.Remove(item);
            ProjectObject.RaiseChanged(item, ProjectObjectChangeType.Removed);
            item.Parent = null;
        }
    }
}
