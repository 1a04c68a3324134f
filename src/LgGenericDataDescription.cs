/*
 * Holds the generic RAPID data descriptions used as defaults. A list type wraps an ArrayList, and
 * a lookup class over it compares types and names without regard to case. The description itself
 * can be built from an existing declaration, copied, sorted by name and printed.
 * FindFirstGenericDataByDataType hands out copies, so callers can change the result without
 * touching the stored defaults, and it never returns null.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
  public class PpGenericDataDescriptions
  {
    public PpGenericDataDescriptionList List = new PpGenericDataDescriptionList();

    public PpGenericDataDescriptions() { ;}

    public PpGenericDataDescriptions(PpGenericDataDescriptionList List)
    {
      this.List = List;
    }

    public bool Contains(PpGenericDataDescription GenericData)
    {
      for (int i = 0; i < List.Count; i++)
      {
        PpGenericDataDescription eachData = List[i];
        // Matches on type and name together, both case-insensitively.
        if ((eachData.DataType.ToLower() == GenericData.DataType.ToLower()) && (eachData.DataName.ToLower() == GenericData.DataName.ToLower()))
        {
          return true;
        }
      }
      return false;
    }

    public bool ContainsDataType(string DataType)
    {
      for (int i = 0; i < List.Count; i++)
      {
        PpGenericDataDescription eachData = List[i];
        if (eachData.DataType.ToLower() == DataType.ToLower())
        {
          return true;
        }
      }
      return false;
    }

    public ArrayList GetSortedListOfKnownDataTypes()
    {
      ArrayList returnArraylist = new ArrayList();
      for (int i = 0; i < List.Count; i++)
      {
        PpGenericDataDescription dataInfo = List[i];
        // The duplicate check here is case-sensitive, unlike the lookups above, so "num" and "Num"
        // would both appear.
        if (!returnArraylist.Contains(dataInfo.DataType))
        {
          returnArraylist.Add(dataInfo.DataType);
        }
      }
      returnArraylist.Sort();
      return returnArraylist;
    }

    public PpGenericDataDescription FindFirstGenericDataByDataType(string DataType)
    {
      for (int i = 0; i < List.Count; i++)
      {
        PpGenericDataDescription dataInfo = List[i];
        if (dataInfo.DataType.ToLower() == DataType.ToLower())
        {
          // Returns a copy, so callers such as the declaration wrapper can overwrite DataName
          // without changing the stored default.
          return dataInfo.Copy();
        }
      }
      // Unknown types get a fallback that keeps the requested type, is named "UnknownData", has no
      // expression and has process-data sync on. Callers therefore never receive null from here.
      return new PpGenericDataDescription(false, true, 3, DataType, "UnknownData", string.Empty, 0);
    }
  }
  
  public class PpGenericDataDescriptionList : ICollection
  {

    private ArrayList _List = new ArrayList();

    public PpGenericDataDescription this[int index]
    {
      get
      {
        return (PpGenericDataDescription) _List[index];
      }
    }

    public void CopyTo(Array a, int index)
    {
      _List.CopyTo(a, index);
    }

    public int Count
    {
      get
      {
        return _List.Count;
      }
    }

    public object SyncRoot
    {
      get
      {
        // The list itself is the lock object, and IsSynchronized reports false, so nothing here
        // locks.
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
      return _List.GetEnumerator();
    }

    public void Add(PpGenericDataDescription newPpGenericData)
    {
      _List.Add(newPpGenericData);
    }

    public void Clear()
    {
      this._List.Clear();
    }

    public void Sort()
    {
      // Sorts through each element's CompareTo, which orders by DataName.
      _List.Sort();
    }


  }

  public class PpGenericDataDescription : IComparable
  {
    public bool SyncToProgramModule;
    /// <summary>
    /// A parameterless instance starts with process-data sync on and in "Module1".
    /// </summary>
    public bool SyncToProcDataModule = true;
    public string ModuleName = "Module1";
    public int RapidStorageType;
    public string DataType;
    public string DataName;
    public int ArrayLength;
    public string Expression;

    public PpGenericDataDescription() { ;}

    public PpGenericDataDescription(bool SyncToProgramModule, bool SyncToProcDataModule, int RapidStorageType, string DataType, string DataName, string Expression, int ArrayLength)
    {
      this.SyncToProgramModule = SyncToProgramModule;
      this.SyncToProcDataModule = SyncToProcDataModule;
      this.RapidStorageType = RapidStorageType;
      this.DataType = DataType;
      this.DataName = DataName;
      this.Expression = Expression;
      this.ArrayLength = ArrayLength;
      // ModuleName is always reset to "Module1" here, and Copy sets the original module name
      // afterwards.
      this.ModuleName = "Module1";
    }

    public PpGenericDataDescription(RsGenericDataDeclaration GenericDataDeclaration)
    {
      // Reads the sync flags through the declaration wrapper so that both stored attributes and
      // settings defaults apply.
      ObjectLogic.LgGenericDataDeclaration lgData = new ObjectLogic.LgGenericDataDeclaration(GenericDataDeclaration);
      this.SyncToProgramModule = lgData.SyncToProgramModule;
      this.SyncToProcDataModule = lgData.SyncToProcDataModule;
      this.RapidStorageType = (int)GenericDataDeclaration.StorageType;
      this.DataType = GenericDataDeclaration.DataType;
      this.DataName = GenericDataDeclaration.Name;
      this.Expression = GenericDataDeclaration.InitialExpression;
      // Array length is not read from the declaration and is always 0 here.
      this.ArrayLength = 0;
      this.ModuleName = GenericDataDeclaration.ModuleName;
    }

    public override string ToString()
    {
      string moduleName = this.ModuleName;

      // Sync flags replace the shown module. With program-module sync set, a declaration in
      // "Module1" prints as "<ProgramData>  ...", and with process-data sync it prints as
      // "<ProcessData>".
      if (SyncToProgramModule)
      {
        moduleName = "ProgramData";
      }
      else if (SyncToProcDataModule)
      {
        moduleName = "ProcessData";
      }

      RapidStorageType storageType = (RapidStorageType)this.RapidStorageType;

      return "<" + moduleName + ">  " + storageType.ToString() + "  " + this.DataName + " := " + this.Expression;
    }

    public bool IsProgramManagerData
    {
      get
      {
        switch (this.DataType.ToLower())
        {
          case "menudata":
            return true;
          case "partdata":
            return true;
          case "partadv":
            return true;		// checking partadv is vital. If not it is replaced with partdata rapid data type without adv attributes.
          default:
            return false;
        }
      }
    }

    public PpGenericDataDescription Copy()
    {
      PpGenericDataDescription copy = new PpGenericDataDescription(SyncToProgramModule, SyncToProcDataModule, RapidStorageType, DataType, DataName, Expression, ArrayLength);
      copy.ModuleName = ModuleName;
      return copy;
    }

    public int CompareTo(object obj)
    {
      if (obj is PpGenericDataDescription)
      {
        PpGenericDataDescription other = (PpGenericDataDescription)obj;
        // string.CompareTo is culture-sensitive, so the order follows the current culture rather
        // than ordinal codes.
        return this.DataName.CompareTo(other.DataName);
      }
      throw new ArgumentException("Object is not a ppModuleInfo");
    }
  }
}
