/*
 * Enumerates every joint solution a robot mechanism has for a target, scores each against a
 * preferred arm, wrist and tool setting, and keeps the index of the highest scorer. Each
 * SelectConfiguration constructor first resolves the task and mechanism data, then fills the
 * scored solution array, which the properties and MoveMechToIndex read afterwards. Changing
 * ConfigSetting re-scores every stored solution in place and picks a new best one.
 * GetConfigSetting turns a single configuration back into arm, wrist and tool settings using the
 * same rules the scoring uses. ToolBarConfigSetting is separate and only maps such a setting to
 * three toolbar button images.
 */
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RSPP.Machining.ppUserControls;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;

namespace DRAVEVIO.Robotics.RSPP.Machining.RobotConfigurationTools
{
  public class SelectConfiguration
  {
    /// <summary>
    /// Pairs one configuration with its score against the current preference. In the shown code
    /// Rating is only written by SetRating, which runs again whenever the preference changes.
    /// </summary>
    private struct SolutionData
    {
      public ConfigurationData ConfigData;
      public int Rating;
      private LgPpMechData _MechData;
      private RobotConfiguration _ConfigSetting;

      /// <summary>
      /// All fields are assigned before SetRating runs because a struct constructor may not call an
      /// instance method until every field is definitely assigned.
      /// </summary>
      public SolutionData ( ConfigurationData ConfigData, RobotConfiguration ConfigSetting, LgPpMechData MechData )
      {
        this.ConfigData = ConfigData;
        _MechData = MechData;
        this.Rating = 0;
        _ConfigSetting = ConfigSetting;
        SetRating ();
      }
      /// <summary>
      /// Write-only: assigning a new preference immediately re-scores this solution.
      /// </summary>
      public RobotConfiguration ConfigSetting
      {
        set
        {
          _ConfigSetting = value;
          SetRating ();
        }
      }

      /// <summary>
      /// The weights make the arm outrank wrist and tool. An arm match adds 100, a wrist match 10,
      /// and the tool at most 5, so wrist plus tool (at most 15) can never beat an arm match.
      /// Example: with arm and wrist matching, Config1 preferred and Cf6 = -1, the score is 100 +
      /// 10 + 3 = 113.
      /// </summary>
      private void SetRating ()
      {
        Rating = 0;
        double[] JointValues = ConfigData.GetJointValues ();

        // When Cfx is available the arm side is read from Cfx, with each working-space pair
        // mapping to one ArmBacking value. A Cfx that matches no case adds nothing.
        if ( _MechData.UsesCfx )
        {
          switch ( ConfigData.Cfx )
          {
            case ( int ) CfWorkingSpace.Front:
            case ( int ) CfWorkingSpace.Front2:
              if ( _ConfigSetting.ArmConfig == ( int ) ArmBacking.FrontNormal )
              {
                Rating += 100;
              }
              break;

            case ( int ) CfWorkingSpace.Back:
            case ( int ) CfWorkingSpace.Back2:
              if ( _ConfigSetting.ArmConfig == ( int ) ArmBacking.BackNormal )
              {
                Rating += 100;
              }
              break;

            case ( int ) CfWorkingSpace.Backside:
            case ( int ) CfWorkingSpace.Backside2:
              if ( _ConfigSetting.ArmConfig == ( int ) ArmBacking.BackArmBackwards )
              {
                Rating += 100;
              }
              break;

            case ( int ) CfWorkingSpace.Frontside:
            case ( int ) CfWorkingSpace.Frontside2:
              if ( _ConfigSetting.ArmConfig == ( int ) ArmBacking.FrontArmBackwards )
              {
                Rating += 100;
              }

              break;
          }
        }
        else
        {
          // Without Cfx the arm side is judged from joints 2 and 3 (indices 1 and 2), and only the
          // two front settings can match. A solution without six joint values gets no arm points.
          if ( JointValues.Length == 6 )
          {
            if ( _MechData.ElbowUpInfront ( JointValues[ 1 ], JointValues[ 2 ] ) )
            {
              if ( _ConfigSetting.ArmConfig == ( int ) ArmBacking.FrontNormal )
              {
                Rating += 100;
              }
            }
            else
            {
              if ( _ConfigSetting.ArmConfig == ( int ) ArmBacking.FrontArmBackwards )
              {
                Rating += 100;
              }
            }
          }
        }

        // Check Wrist Configuration
        if ( JointValues.Length == 6 )
        {
          // The wrist matches by the sign of joint 5 (index 4). Zero counts as positive, so 0 with
          // Positive preferred scores 10.
          if ( JointValues[ 4 ] >= 0 && _ConfigSetting.WristConfig == ( int ) PositiveNegative.Positive )
          {
            Rating += 10;
          }
          else if ( JointValues[ 4 ] < 0 && _ConfigSetting.WristConfig == ( int ) PositiveNegative.Negative )
          {
            Rating += 10;
          }

        }
        else
        {
          // Solutions without six joint values get no wrist points; the log names their Cf values
          // so the solution can be identified.
          MainClass.OutputLog ( LogMessageSeverity.Warning, "SolutionData", "RobotConfiguration missing joint values: ( " + ConfigData.Cf1 + ", " + ConfigData.Cf4 + ", " + ConfigData.Cf6 + ", " + ConfigData.Cfx + " )" );
        }


        // Check ToolConfiguration

        if ( _ConfigSetting.ToolConfig == ( int ) ToolBacking.Config1 )
        {
          // Config1 rewards Cf6 closest to the 0/-1 pair: 3 for 0 or -1, 2 for 1 or -2, 1 for 2 or
          // -3, and nothing further out.
          if ( ConfigData.Cf6 == 0 || ConfigData.Cf6 == -1 )
          {
            Rating += 3;
          }
          else if ( ConfigData.Cf6 == 1 || ConfigData.Cf6 == -2 )
          {
            Rating += 2;
          }
          else if ( ConfigData.Cf6 == 2 || ConfigData.Cf6 == -3 )
          {
            Rating += 1;
          }
        }
        else if ( _ConfigSetting.ToolConfig == ( int ) ToolBacking.Config2 )
        {
          // Config2 rewards more negative Cf6, checked from the most negative band down: -5 or
          // less gives 5, -4 gives 4, -3 gives 3, -2 gives 2, -1 or 0 gives 1, and any positive
          // value gives nothing.
          if ( ConfigData.Cf6 < -4 )
          {
            Rating += 5;
          }
          else if ( ConfigData.Cf6 < -3 )
          {
            Rating += 4;
          }
          else if ( ConfigData.Cf6 < -2 )
          {
            Rating += 3;
          }
          else if ( ConfigData.Cf6 < -1 )
          {
            Rating += 2;
          }
          else if ( ConfigData.Cf6 <= 0 )
          {
            Rating += 1;
          }
        }
        else if ( _ConfigSetting.ToolConfig == ( int ) ToolBacking.Config3 )
        {
          // Config3 mirrors Config2 for positive Cf6: 5 or more gives 5, down to 0 or 1 giving 1,
          // while negative values give nothing.
          if ( ConfigData.Cf6 > 4 )
          {
            Rating += 5;
          }
          else if ( ConfigData.Cf6 > 3 )
          {
            Rating += 4;
          }
          else if ( ConfigData.Cf6 > 2 )
          {
            Rating += 3;
          }
          else if ( ConfigData.Cf6 > 1 )
          {
            Rating += 2;
          }
          else if ( ConfigData.Cf6 >= 0 )
          {
            Rating += 1;
          }
        }
      }
    }
    /// <summary>
    /// Starts empty so the count, status and ConfigData members give sensible answers before any
    /// search runs, or when none does.
    /// </summary>
    private SolutionData[] _AllSolutions = new SolutionData[0];
    private RobotConfiguration _ConfigSetting;
    /// <summary>
    /// Stays 0 when no solutions are found; ConfigData and UpdateConfigurationData bounds-check it
    /// against _AllSolutions.
    /// </summary>
    private int _IndexBestSolution = 0;
    private Mechanism _Mech;
    private RsTask _Task;
    private LgPpMechData _MechData;
    /// <summary>
    /// Parallel to _AllSolutions, holding one "[Cf1,Cf4,Cf6,Cfx]" string per solution. Only
    /// FillSolutionDataArray assigns it, so it stays null when no search runs.
    /// </summary>
    public string[] ConfigurationsAsText;

    /// <summary>
    /// Resolves the task from the active station by controller and task index, then searches and
    /// scores every solution for Target with that task's mechanism.
    /// </summary>
    public SelectConfiguration ( RsTarget Target, int ControllerIndex, int TaskIndex )
    {
      Station Station = ( Station ) Project.ActiveProject;

      _Task = Station.Irc5Controllers[ ControllerIndex ].Tasks[ TaskIndex ];
      _Mech = _Task.Mechanism;
      LgMech LgMech = new LgMech ( _Mech );
      _MechData = LgMech.MechData;
      FillSolutionDataArray ( Target );

    }

    /// <summary>
    /// Writes the best solution into the target and switches its configuration status On. It does
    /// nothing when there are no solutions, since index 0 is then out of range.
    /// </summary>
    public void UpdateConfigurationData ( RsTarget target)
    {
      if ( _IndexBestSolution >= 0 && _IndexBestSolution < _AllSolutions.Length )
      {
        target.RobTarget.ConfigurationData = _AllSolutions[ _IndexBestSolution ].ConfigData;
        target.RobTarget.ConfigurationStatus = ConfigurationStatus.On;
      }      
    }

    /// <summary>
    /// With SearchSolutions, a reachable item is searched and, if UpdateItem is set, given the best
    /// solution with Calculated status; an unreachable item gets an empty configuration with the -1
    /// status. Without SearchSolutions no search runs and _AllSolutions stays empty; the
    /// mechanism's current configuration and its derived setting are written with status On
    /// instead.
    /// </summary>
    public SelectConfiguration ( PathItem Item, bool SearchSolutions, bool UpdateItem )
    {
      _Task = ( RsTask ) Item.PathProcedure.Parent;
      _Mech = _Task.Mechanism;
      LgMech LgMech = new LgMech ( _Mech );
      _MechData = LgMech.MechData;
      if ( SearchSolutions )
      {
        if ( Item.CanReach () )
        {
          FillSolutionDataArray ( Item.LgTarget.Target );
          if ( UpdateItem )
          {
            // ConfigData and ConfigStatus read the state FillSolutionDataArray has just built, so
            // this call must follow the search.
            Item.LgTarget.SetConfiguration ( ConfigData, ConfigStatus );
          }
        }
        else
        {
          if ( UpdateItem )
          {
            Item.LgTarget.SetConfiguration ( new ConfigurationData (), ( ConfigurationStatus ) ( -1 ) );
          }
        }
      }
      else
      {
        // Use Mechanism to get configuration data, should be identical to the data in the item.
        ConfigurationData ConfigData = LgMech.Mechanism.GetConfiguration ();
        RobotConfiguration ConfigSetting = GetConfigSetting ( LgMech.Mechanism , ConfigData, _MechData );
        if ( UpdateItem )
        {
          Item.LgTarget.SetConfiguration ( ConfigData, ConfigSetting, ConfigurationStatus.On );
        }
      }
    }

    /// <summary>
    /// Wraps a known configuration as the only solution at index 0, scored against the setting
    /// derived from that same configuration. Unlike the other constructors, with SetItemToExecuted
    /// it updates the item itself rather than its LgTarget.
    /// </summary>
    public SelectConfiguration ( PathItem Item, ConfigurationData ConfigData, bool SetItemToExecuted  )
    {
      _Task = ( RsTask ) Item.PathProcedure.Parent;
      _Mech = _Task.Mechanism;
      LgMech LgMech = new LgMech ( _Mech );
      _MechData = LgMech.MechData;
      RobotConfiguration ConfigSetting = GetConfigSetting ( LgMech.Mechanism, ConfigData, _MechData );
      _AllSolutions = new SolutionData[ 1 ];
      _AllSolutions[ 0 ] = new SolutionData ( ConfigData, ConfigSetting, _MechData );
      _IndexBestSolution = 0;

      if ( SetItemToExecuted )
      {
        Item.SetConfiguration ( ConfigData, ConfigSetting, ConfigurationStatus.On );
      }
    }


    /// <summary>
    /// Setting a new preference re-scores every stored solution and reselects the best, so later
    /// ConfigData reads follow the new preference.
    /// </summary>
    public RobotConfiguration ConfigSetting
    {
      get
      {
        return _ConfigSetting;
      }
      set
      {
        _ConfigSetting = value;
        if ( _AllSolutions.Length > 0 )
        {
          for ( int i = 0; i < _AllSolutions.Length; i++ )
          {
            // Assigning through the array element changes the stored struct itself; copying the
            // element to a local first would re-score only the copy.
            _AllSolutions[ i ].ConfigSetting = _ConfigSetting;
          }
          _IndexBestSolution = FindBestSolution ();
        }
      }
    }

    /// <summary>
    /// An index at or past the end yields a new ConfigurationData rather than throwing.
    /// </summary>
    public ConfigurationData GetRobotConfiguration ( int Index )
    {
      if ( Index < _AllSolutions.Length )
      {
        return _AllSolutions[ Index ].ConfigData;
      }
      else
      {
        return new ConfigurationData ();
      }
    }
    public bool HasSolutions
    {
      get
      {
        if ( _AllSolutions.Length > 0 ) { return true; }
        else { return false; }
      }
    }
    public int SolutionCount
    {
      get
      {
        return _AllSolutions.Length;
      }
    }

    public ConfigurationStatus ConfigStatus
    {
      get
      {
        // Calculated when a search found anything; otherwise the same -1 status the unreachable
        // path writes.
        if ( _AllSolutions.Length > 0 ) { return ConfigurationStatus.Calculated; }
        else { return ( ConfigurationStatus ) ( -1 ); }
      }
    }

    public int IndexBestSolution
    {
      get
      {
        return _IndexBestSolution;
      }
      // Choosing a solution by hand rewrites the preference from that solution's own
      // configuration, but the stored ratings stay as they were.
      set
      {
        _IndexBestSolution = value;
        _ConfigSetting = GetConfigSetting ( _Mech, _AllSolutions[_IndexBestSolution].ConfigData, _MechData );
      }
    }

    /// <summary>
    /// Returns the setting read back from the mechanism after the move, or a new RobotConfiguration
    /// when the move does not happen.
    /// </summary>
    public RobotConfiguration MoveMechToIndex ( int SolutionIndex )
    {
      return MoveMechByIndex ( SolutionIndex );
    }

    public ConfigurationData ConfigData
    {
      get
      {
        if ( ( _AllSolutions.Length > 0 ) && ( _IndexBestSolution < _AllSolutions.Length ) && ( _IndexBestSolution >= 0 ) )
        {
          return _AllSolutions[ _IndexBestSolution ].ConfigData;
        }
        else
        {
          return new ConfigurationData ();
        }
      }
    }


    private RobotConfiguration MoveMechByIndex ( int Index )
    {
      RobotConfiguration ConfigSetting = new RobotConfiguration ();
      // An out-of-range index, a solution without six joint values, or a refused move all skip the
      // move and return the blank setting created above.
      if ( ( Index >= 0 ) && ( Index < _AllSolutions.Length ) && ( _AllSolutions.Length > 0 ) )
      {
        double[] jointValues = _AllSolutions[ Index ].ConfigData.GetJointValues ();
        if ( jointValues.Length == 6 )
        {
          if ( _Mech.SetJointValues ( jointValues, true ) )
          {
            // Check Robot's Axis Configuration
            LgMech LgMech = new LgMech ( _Mech );
            // Reading the configuration back from the mechanism after the move reports the pose it
            // actually reached, not the stored solution.
            ConfigSetting = LgMech.GetConfigSetting ( _Mech.GetConfiguration () );
          }
          else
          {
            MainClass.OutputLog ( LogMessageSeverity.Warning, "SelectConfiguration", "Failed to move Mechanism" );
          }
        }
      }
      return ConfigSetting;
    }

    /// <summary>
    /// Takes the target's current setting as the preference and asks the mechanism for every
    /// configuration that reaches Target with the task's active tool. It then scores each one and
    /// records its text form before choosing the best.
    /// </summary>
    private void FillSolutionDataArray ( RsTarget Target )
    {
      try
      {
        LgTarget LgTarget = new LgTarget ( Target );
        _ConfigSetting = LgTarget.ConfigSetting;
        ConfigurationData LastConfig = Target.RobTarget.ConfigurationData;
        ConfigurationData[] AllConfigs = _Mech.GetAllConfigurations ( Target, _Task.ActiveTool);
        

        if ( AllConfigs.Length > 0 )
        {
          _AllSolutions = new SolutionData[ AllConfigs.Length ];
          ConfigurationsAsText = new string[ AllConfigs.Length ];
          
          for ( int i = 0; i < AllConfigs.Length ; i++ )
          {
            AllConfigs[ i ].GetJointValues ();
            _AllSolutions[ i ] = new SolutionData ( AllConfigs[ i ], _ConfigSetting, _MechData );
            ConfigurationsAsText[ i ] = GetConfigurationAsText ( _AllSolutions[ i ] );
          }
          _IndexBestSolution = FindBestSolution ();
        }
        else
        {
          _AllSolutions = new SolutionData[ 0 ];
          ConfigurationsAsText = new string[ 0 ];
        }
      }
      catch ( Exception ex )
      {
        // Any failure during the search leaves both arrays empty, so the object reports no
        // solutions; the message is only logged.
        _AllSolutions = new SolutionData[ 0 ];
        ConfigurationsAsText = new string[ 0 ];

        MainClass.OutputLogDebug ( "GetAllSoulutions", ex.Message );
      }

    }

    /// <summary>
    /// Only a strictly higher rating replaces the candidate, so ties keep the earliest solution,
    /// and index 0 is returned when every rating is 0. Example: ratings 110, 113, 113 give index 1.
    /// </summary>
    private int FindBestSolution ()
    {
      if ( _AllSolutions.Length > 0 )
      {
        int HighestRating = 0;
        int IndexToBestSolution = 0;

        for ( int i = 0; i < _AllSolutions.Length; i++ )
        {
          if ( _AllSolutions[ i ].Rating > HighestRating )
          {
            HighestRating = _AllSolutions[ i ].Rating;
            IndexToBestSolution = i;
          }
        }

        return IndexToBestSolution;
      }
      else
      {
        return 0;
      }
    }

    private string GetConfigurationAsText(SolutionData SolutionData)
    {
      // Example: Cf1 0, Cf4 -1, Cf6 2, Cfx 0 gives "[0,-1,2,0]".
      string ConfigText = "[" + SolutionData.ConfigData.Cf1.ToString () + "," + SolutionData.ConfigData.Cf4.ToString () + "," + SolutionData.ConfigData.Cf6.ToString () + "," + SolutionData.ConfigData.Cfx.ToString () + "]";
      return ConfigText;
    }

    /// <summary>
    /// Reverses the scoring rules for one configuration. The arm comes from Cfx or the elbow test,
    /// the wrist from the sign of joint 5, and the tool from Cf6.
    /// </summary>
    private RobotConfiguration GetConfigSetting ( Mechanism Mech, ConfigurationData Config, LgPpMechData MechData )
    {
      RobotConfiguration ConfigSetting = new RobotConfiguration ();
      double[] JointValues = Config.GetJointValues ();
      // A Cfx outside the listed cases leaves ArmConfig as a new RobotConfiguration holds it.
      if ( MechData.UsesCfx )
      {
        switch ( Config.Cfx )
        {
          case ( int ) CfWorkingSpace.Front:  // 0
          case ( int ) CfWorkingSpace.Front2: // 1
            ConfigSetting.ArmConfig = ( int ) ArmBacking.FrontNormal;
            break;

          case ( int ) CfWorkingSpace.Back:  // 2
          case ( int ) CfWorkingSpace.Back2: // 3
            ConfigSetting.ArmConfig = ( int ) ArmBacking.BackNormal;
            break;

          case ( int ) CfWorkingSpace.Backside:
          case ( int ) CfWorkingSpace.Backside2:
            ConfigSetting.ArmConfig = ( int ) ArmBacking.BackArmBackwards;
            break;

          case ( int ) CfWorkingSpace.Frontside:
          case ( int ) CfWorkingSpace.Frontside2:
            ConfigSetting.ArmConfig = ( int ) ArmBacking.FrontArmBackwards;
            break;
        }
      }
      else
      {
        if ( JointValues.Length == 6 )
        {
          if ( _MechData.ElbowUpInfront ( JointValues[ 1 ], JointValues[ 2 ] ) )
          {
            ConfigSetting.ArmConfig = ( int ) ArmBacking.FrontNormal;
          }
          else
          {
            ConfigSetting.ArmConfig = ( int ) ArmBacking.FrontArmBackwards;
          }
        }
        else
        {
          // Without six joint values the arm defaults to FrontNormal and, below, the wrist
          // defaults to Positive.
          ConfigSetting.ArmConfig = ( int ) ArmBacking.FrontNormal;
        }
      }

      if ( JointValues.Length == 6 )
      {
        if ( JointValues[ 4 ] >= 0 )
        {
          ConfigSetting.WristConfig = ( int ) PositiveNegative.Positive;
        }
        else
        {
          ConfigSetting.WristConfig = ( int ) PositiveNegative.Negative;
        }
      }
      else
      {
        ConfigSetting.WristConfig = ( int ) PositiveNegative.Positive;
        MainClass.OutputLog ( LogMessageSeverity.Warning, "SolutionData", "RobotConfiguration missing joint values" );
      }

      // A Cf6 of 0 or -1 is Config1, anything below -1 is Config2, and anything above 0 is
      // Config3. For example, -3 gives Config2 and 2 gives Config3.
      if ( Config.Cf6 == 0 | Config.Cf6 == -1 )
      {
        ConfigSetting.ToolConfig = ( int ) ToolBacking.Config1;
      }
      else if ( Config.Cf6 < -1 )
      {
        ConfigSetting.ToolConfig = ( int ) ToolBacking.Config2;
      }
      else
      {
        ConfigSetting.ToolConfig = ( int ) ToolBacking.Config3;
      }

      return ConfigSetting;
    }
  }
  /// <summary>
  /// Shows selected robot configuration as images<br/> Have been using the image list from MoveToTarget Tool
  /// </summary>
  public class ToolBarConfigSetting
  {
    /// <summary>
    /// Shows images straight away. Only ArmConfig is set before the first SelectImage, and values
    /// that match no case fall back to default images.
    /// </summary>
    public ToolBarConfigSetting ( System.Windows.Forms.ImageList ImageList, CommandBarButton Arm, CommandBarButton Wrist, CommandBarButton Tool )
    {
      m_ImageList = ImageList;
      m_Arm = Arm;
      m_Wrist = Wrist;
      m_Tool = Tool;
      _ConfigSetting = new RobotConfiguration ();
      _ConfigSetting.ArmConfig = 21;
      SelectImage ();
    }

    private System.Windows.Forms.ImageList m_ImageList;
    private CommandBarButton m_Arm;
    private CommandBarButton m_Wrist;
    private CommandBarButton m_Tool;
    private RobotConfiguration _ConfigSetting;

    public RobotConfiguration ConfigSetting
    {
      get { return _ConfigSetting; }
      set { _ConfigSetting = value; SelectImage (); }
    }

    /// <summary>
    /// Call when ItemListView has been updated<br/>Will update the toolbar icons for the robot configuration when needed
    /// </summary>
    /// <param name="View"></param>
    public void UpdateControl ( ItemListView View )
    {
      // A null view changes nothing; otherwise the view must have an active item. Move items
      // enable the three buttons and show their target's setting, while any other item type
      // disables them.
      if ( View != null )
      {
        PathItem ActivePathItem = View.ActivePathItem;
        if ( ActivePathItem.ItemType == PathItemType.Move )
        {
          m_Arm.Enabled = true;
          m_Wrist.Enabled = true;
          m_Tool.Enabled = true;

          // Assigning the field and then calling SelectImage has the same effect as going through
          // the ConfigSetting setter.
          _ConfigSetting = View.ActivePathItem.LgTarget.ConfigSetting;

          SelectImage ();
        }
        else
        {
          DisableControl ();
        }
      }
    }
    /// <summary>
    /// Call when something other than a valid robtarget is activated in the listview<br/>Will disable the toolbar controls
    /// </summary>
    public void DisableControl ()
    {
      m_Arm.Enabled = false;
      m_Wrist.Enabled = false;
      m_Tool.Enabled = false;
    }

    private void SelectImage ()
    {

      int ImageIndex;
      System.Drawing.Bitmap Bitmap;

      // Each setting maps to one index in the shared image list. Unknown arm values reuse the
      // FrontNormal image, wrist Zero and unknown values reuse the Positive image, and unknown
      // tool values reuse the Config3 image. The list must hold at least 30 images, since indices
      // up to 29 are read and an out-of-range index throws.
      switch ( _ConfigSetting.ArmConfig )
      {
        case ( int ) ArmBacking.FrontNormal:
          ImageIndex = 24;
          break;

        case ( int ) ArmBacking.BackArmBackwards:
          ImageIndex = 23;
          break;

        case ( int ) ArmBacking.BackNormal:
          ImageIndex = 22;
          break;

        case ( int ) ArmBacking.FrontArmBackwards:
          ImageIndex = 21;
          break;

        default:
          ImageIndex = 24;
          break;
      }
      // The cast assumes the list's images are Bitmaps.
      Bitmap = ( System.Drawing.Bitmap ) m_ImageList.Images[ ImageIndex ];
      m_Arm.Image = Bitmap;

      switch ( _ConfigSetting.WristConfig )
      {
        case ( int ) PositiveNegative.Positive:
          ImageIndex = 29;
          break;

        case ( int ) PositiveNegative.Negative:
          ImageIndex = 28;
          break;

        case ( int ) PositiveNegative.Zero:
          ImageIndex = 29;
          break;

        default:
          ImageIndex = 29;
          break;
      }
      Bitmap = ( System.Drawing.Bitmap ) m_ImageList.Images[ ImageIndex ];
      m_Wrist.Image = Bitmap;

      switch ( _ConfigSetting.ToolConfig )
      {
        case ( int ) ToolBacking.Config3:
          ImageIndex = 27;
          break;

        case ( int ) ToolBacking.Config1:
          ImageIndex = 26;
          break;

        case ( int ) ToolBacking.Config2:
          ImageIndex = 25;
          break;

        default:
          ImageIndex = 27;
          break;
      }
      Bitmap = ( System.Drawing.Bitmap ) m_ImageList.Images[ ImageIndex ];
      m_Tool.Image = Bitmap;

    }

  }
}
