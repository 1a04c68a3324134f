// Stand-in for the host's API: project objects (name, parent, attributes, change events), the
// project itself, the undo steps and the selection.

using System;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public partial class ProjectObject
    {
        private string _name = string.Empty;
        private ProjectObjectAttributeCollection _attributes;

        /// <summary>Raised for every created, renamed, changed, moved or removed object.</summary>
        public static event ProjectObjectChangedEventHandler ProjectObjectChanged;

        public virtual string Name
        {
            get { return _name; }
            set { SetValue(_name, value ?? string.Empty, v => _name = v, ProjectObjectChangeType.Renamed); }
        }

        /// <summary>The object (task, procedure, instruction, ...) that holds this one; null when free.</summary>
        public ProjectObject Parent { get; internal set; }

        /// <summary>The add-in's strings and numbers kept with the object.</summary>
        public ProjectObjectAttributeCollection Attributes
        {
            get { return _attributes ?? (_attributes = new ProjectObjectAttributeCollection(this)); }
        }

        /// <summary>The project at the top of the parent chain.</summary>
        public Project ContainingProject
        {
            get
            {
                ProjectObject o = this;
                while (o != null && !(o is Project)) o = o.Parent;
                return (Project)o;
            }
        }

        public override string ToString() { return Name; }

        /// <summary>A free copy of the object with a copy of its attributes.</summary>
        internal ProjectObject CloneWithoutParent()
        {
            ProjectObject copy = (ProjectObject)MemberwiseClone();
            copy.Parent = null;
            copy._attributes = null;
            if (_attributes != null)
                foreach (string key in _attributes.GetAttributeKeys()) copy.Attributes.Add(key, _attributes[key]);
            return copy;
        }

        /// <summary>True for objects inside a project; only their changes are events and undo steps.</summary>
        internal bool InProject { get { return ContainingProject != null; } }

        internal static void RaiseChanged(ProjectObject obj, ProjectObjectChangeType changeType)
        {
            if (!obj.InProject) return;
            ProjectObjectChangedEventHandler handler = ProjectObjectChanged;
            if (handler != null) handler(obj, new ProjectObjectChangedEventArgs(obj, changeType));
        }

        /// <summary>
        /// Stores a new property value as one undoable change and raises the change event; an
        /// unchanged value does nothing.
        /// </summary>
        internal void SetValue<T>(T oldValue, T newValue, Action<T> store, ProjectObjectChangeType changeType)
        {
            if (Equals(oldValue, newValue)) return;
            store(newValue);
            if (!InProject) return;
            Project.UndoContext.Record(
                () => { store(oldValue); RaiseChanged(this, changeType); },
                () => { store(newValue); RaiseChanged(this, changeType); });
            RaiseChanged(this, changeType);
        }
    }

    /// <summary>Key/value store of one project object; Add sets or replaces a value.</summary>
    public class ProjectObjectAttributeCollection : IEnumerable
    {
        private readonly ProjectObject _owner;
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly List<string> _keys = new List<string>();

        internal ProjectObjectAttributeCollection(ProjectObject owner) { _owner = owner; }

        public object this[string key]
        {
            get { object v; return _values.TryGetValue(key, out v) ? v : null; }
        }

        public bool ContainsAttributeKey(string key) { return _values.ContainsKey(key); }

        public string[] GetAttributeKeys() { return _keys.ToArray(); }

        public void Add(string key, object value)
        {
            bool had = _values.ContainsKey(key);
            object old = had ? _values[key] : null;
            if (had && Equals(old, value)) return;
            Store(key, value);
            if (_owner.InProject) Project.UndoContext.Record(() => { if (had) Store(key, old); else Erase(key); }, () => Store(key, value));
        }

        public bool Remove(string key)
        {
            if (!_values.ContainsKey(key)) return false;
            object old = _values[key];
            Erase(key);
            if (_owner.InProject) Project.UndoContext.Record(() => Store(key, old), () => Erase(key));
            return true;
        }

        private void Store(string key, object value)
        {
            if (!_values.ContainsKey(key)) _keys.Add(key);
            _values[key] = value;
            ProjectObject.RaiseChanged(_owner, ProjectObjectChangeType.Attribute);
        }

        private void Erase(string key)
        {
            _values.Remove(key);
            _keys.Remove(key);
            ProjectObject.RaiseChanged(_owner, ProjectObjectChangeType.Attribute);
        }

        public IEnumerator GetEnumerator() { return _keys.GetEnumerator(); }
    }

    public partial class ProjectObjectChangedEventArgs
    {
        public ProjectObjectChangedEventArgs(ProjectObject changedObject, ProjectObjectChangeType changeType)
        {
            ChangedObject = changedObject;
            ChangeType = changeType;
        }

        public ProjectObject ChangedObject { get; private set; }
        public ProjectObjectChangeType ChangeType { get; private set; }
    }

    public partial class Project
    {
        private static readonly UndoContext _undoContext = new UndoContext();
        private static Project _activeProject;
        private readonly Selection _selection = new Selection();

        /// <summary>The open project (the station); the host sets it when it opens one.</summary>
        public static Project ActiveProject
        {
            get { return _activeProject; }
            set { _activeProject = value; _undoContext.Clear(); }
        }

        public static UndoContext UndoContext { get { return _undoContext; } }

        /// <summary>The objects the user has selected in this project.</summary>
        public Selection Selection { get { return _selection; } }

        public event EventHandler Saved;

        /// <summary>Called by the host after it saved the project.</summary>
        public void OnSaved() { if (Saved != null) Saved(this, EventArgs.Empty); }
    }

    /// <summary>
    /// Undo steps: while a step is open every change to the station model is recorded with the
    /// way to take it back. Begin and Append open (nest) a step, End closes one level, Cancel
    /// with Rollback takes the open step's changes back and drops it.
    /// </summary>
    public partial class UndoContext
    {
        private class UndoStep
        {
            public string Name;
            public readonly List<Action> Undo = new List<Action>();
            public readonly List<Action> Redo = new List<Action>();
        }

        private readonly List<UndoStep> _done = new List<UndoStep>();
        private readonly List<UndoStep> _undone = new List<UndoStep>();
        private UndoStep _open;
        private int _depth;
        private bool _replaying;

        public event EventHandler Undone;
        public event EventHandler Redone;

        public bool IsInUndoStep { get { return _depth > 0; } }
        public string CurrentUndoStepName { get { return _open != null ? _open.Name : (_done.Count > 0 ? _done[_done.Count - 1].Name : string.Empty); } }
        public int NumUndoSteps { get { return _done.Count; } }
        public bool CanUndo { get { return !IsInUndoStep && _done.Count > 0; } }
        public bool CanRedo { get { return !IsInUndoStep && _undone.Count > 0; } }

        public bool BeginUndoStep(string name)
        {
            if (_depth++ > 0) return false;
            _open = new UndoStep { Name = name };
            return true;
        }

        /// <summary>Reopens the last step (or nests in the open one) so that new changes join it.</summary>
        public void AppendToUndoStep()
        {
            if (_depth++ > 0) return;
            if (_done.Count > 0)
            {
                _open = _done[_done.Count - 1];
                _done.RemoveAt(_done.Count - 1);
            }
            else
            {
                _open = new UndoStep { Name = string.Empty };
            }
        }

        public void EndUndoStep()
        {
            if (_depth == 0) return;
            if (--_depth > 0) return;
            if (_open.Undo.Count > 0 || _open.Name.Length > 0)
            {
                _done.Add(_open);
                _undone.Clear();
            }
            _open = null;
        }

        public void CancelUndoStep(CancelUndoStepType cancelType)
        {
            if (_open == null) return;
            UndoStep step = _open;
            _open = null;
            _depth = 0;
            Replay(step.Undo, true);
        }

        public void Clear()
        {
            _done.Clear();
            _undone.Clear();
            _open = null;
            _depth = 0;
        }

        public void Undo()
        {
            if (!CanUndo) return;
            UndoStep step = _done[_done.Count - 1];
            _done.RemoveAt(_done.Count - 1);
            Replay(step.Undo, true);
            _undone.Add(step);
            if (Undone != null) Undone(this, EventArgs.Empty);
        }

        public void Redo()
        {
            if (!CanRedo) return;
            UndoStep step = _undone[_undone.Count - 1];
            _undone.RemoveAt(_undone.Count - 1);
            Replay(step.Redo, false);
            _done.Add(step);
            if (Redone != null) Redone(this, EventArgs.Empty);
        }

        /// <summary>Keeps one change of the open step; changes outside a step are not kept.</summary>
        internal void Record(Action undo, Action redo)
        {
            if (_open == null || _replaying) return;
            _open.Undo.Add(undo);
            _open.Redo.Add(redo);
        }

        private void Replay(List<Action> actions, bool backwards)
        {
            _replaying = true;
            try
            {
                if (backwards) for (int i = actions.Count - 1; i >= 0; i--) actions[i]();
                else foreach (Action a in actions) a();
            }
            finally { _replaying = false; }
        }
    }

    /// <summary>The station's selected objects (project objects, faces, ...), in selection order.</summary>
    public partial class Selection : IEnumerable
    {
        private readonly List<object> _items = new List<object>();

        public event SelectionEventHandler ObjectAdded;

        /// <summary>The active station's selection.</summary>
        public static Selection SelectedObjects
        {
            get { Station station = Project.ActiveProject as Station; return station != null ? station.Selection : new Selection(); }
        }

        public int Count { get { return _items.Count; } }
        public object SingleSelectedObject { get { return _items.Count == 1 ? _items[0] : null; } }

        public void Add(object item)
        {
            if (item == null || _items.Contains(item)) return;
            _items.Add(item);
            if (ObjectAdded != null) ObjectAdded(this, new SelectionEventArgs(item));
        }

        public void Remove(object item) { _items.Remove(item); }

        public void Clear() { _items.Clear(); }

        public IEnumerator GetEnumerator() { return _items.ToArray().GetEnumerator(); }
    }

    public partial class SelectionEventArgs
    {
        public SelectionEventArgs(object selectedObject) { SelectedObject = selectedObject; }
        public object SelectedObject { get; private set; }
    }
}
