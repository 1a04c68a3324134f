/*
 * Describes one RAPID module as the add-in writes it to a module file or finds it in a task of a
 * virtual controller: its name, whether it is a system module (.sys) or a program module (.mod),
 * whether it is open (not encoded, hidden, read-only or view-only), whether its text comes from the
 * add-in's resources, a comment line, the data declarations and one procedure with its body lines.
 * PpModuleInfoList keeps such descriptions in order; names are compared without regard to case,
 * as RAPID does.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
	public class ppModuleInfo
	{
		/// <summary>
		/// One procedure of the module: no procedure is written while ProcedureName is empty, and
		/// each entry of List is one body line, written without its semicolon.
		/// </summary>
		public class PpProcedureInfo
		{
			public string ProcedureName = string.Empty;
			public List<string> List = new List<string>();
		}

		public string Name;
		public bool IsSystem;
		public bool IsOpen;
		/// <summary>
		/// True when the module text is taken from the add-in's resources instead of being built
		/// from the members here.
		/// </summary>
		public bool IsResourceFile;
		/// <summary>
		/// Written as one comment line after the MODULE line unless empty.
		/// </summary>
		public string Comment = string.Empty;
		/// <summary>
		/// Data declarations, each written without its semicolon.
		/// </summary>
		public PpModuleGenericDataList ModuleGenericDatas = new PpModuleGenericDataList();
		public PpProcedureInfo ProcedureInfo = new PpProcedureInfo();

		public ppModuleInfo(string Name, bool IsSystem, bool IsOpen)
		{
			this.Name = Name;
			this.IsSystem = IsSystem;
			this.IsOpen = IsOpen;
		}

		/// <summary>
		/// The extension of the module file: .sys for a system module, .mod for a program module.
		/// </summary>
		public string FileExtension
		{
			get { return IsSystem ? ".sys" : ".mod"; }
		}
	}

	public class PpModuleInfoList : IEnumerable<ppModuleInfo>
	{
		private List<ppModuleInfo> _List = new List<ppModuleInfo>();

		public ppModuleInfo this[int index]
		{
			get { return _List[index]; }
		}

		public int Count
		{
			get { return _List.Count; }
		}

		/// <summary>
		/// Appends the module even when one of the same name is listed already.
		/// </summary>
		public void Add(ppModuleInfo ModuleInfo)
		{
			_List.Add(ModuleInfo);
		}

		/// <summary>
		/// Appends each module of the other list whose name is not listed yet.
		/// </summary>
		public void AddList(PpModuleInfoList ModuleInfoList)
		{
			foreach (ppModuleInfo info in ModuleInfoList)
			{
				if (!Contains(info.Name))
					_List.Add(info);
			}
		}

		/// <summary>
		/// True when a module of that name is listed.
		/// </summary>
		public bool Contains(string ModuleName)
		{
			foreach (ppModuleInfo info in _List)
			{
				if (string.Equals(info.Name, ModuleName, StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}

		public IEnumerator<ppModuleInfo> GetEnumerator()
		{
			return _List.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _List.GetEnumerator();
		}
	}
}
