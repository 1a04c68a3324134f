/*
 * Runs the machining add-in inside the host. OnActivate holds a session license and calls
 * OpenProcessPac, which sets up the VC object, builds the ribbon tab and tool windows, and hooks
 * undo, ribbon, save, close and project-change events. OnDeactivate and any activation failure
 * call CloseProcessPac to remove them again. Every ribbon button shares two handlers:
 * cmd_UpdateCommandUI enables buttons from the browser's selected tree node, and
 * cmd_ExecuteCommand dispatches on the button id. Project changes are queued in
 * _ObjectChangedDatas, and a restartable timer makes the browser refresh once the changes stop.
 * All state is static, and _PP_Loading and _PP_UnLoading block commands during setup and teardown.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Collections;
using System.Diagnostics;
using MachiningPP.Common;
using System.Collections.Generic;

using ppForm.PA;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

using DRAVEVIO.Robotics.RSPP.Machining.CAPI;
using DRAVEVIO.Robotics.RSPP.Machining.OtherForms;
using DRAVEVIO.Robotics.RSPP.Machining.ppSupport;
using DRAVEVIO.Robotics.RSPP.Machining.ToolWindows;
using DRAVEVIO.Robotics.RSPP.Machining.TreeViewNodeData;
using DRAVEVIO.Robotics.RSPP.Machining.ObjectLogic;
using DRAVEVIO.Robotics.RSPP.Machining.InstTemplates;


namespace DRAVEVIO.Robotics.RSPP.Machining
{
    /// <summary>
    /// Add-in class of the Machining PowerPac for RobotStudio
    /// </summary>
    public class MainClass : HostedAddInBase
    {
        #region Data members

        /// <summary>
        /// Version text passed with the feature name to pvLicenseValid, which puts it only into the
        /// warning logged when no license is found.
        /// </summary>
        private const string cLicenseVersionNumber = "5.11";
            
        /// <summary>
        /// The tab built by AddProcessRibbonTab. OpenProcessPac keys every SetTabVisibility call on
        /// its Id, so the tab must exist before the window-visibility loop runs.
        /// </summary>
        public static RibbonTab _ribbonTab = null;
        /// <summary>
        /// Tool window that hosts the PpBrowser. Many handlers cast Control.Controls[0] of it to
        /// PpBrowser, so the browser must remain the first child of the window's control.
        /// </summary>
        public static ToolWindow BrowserToolWindow = null;
        /// <summary>
        /// Created only by AddPathView and cleared by RemovePathView. OpenProcessPac never creates
        /// it, so every use in this class checks it for null first.
        /// </summary>
        public static ToolWindow PathViewToolWindow = null;
        /// <summary>
        /// Created by AddPathTargetView and cleared by RemovePathTargetView. Like the path view, it
        /// is optional, and each use checks it for null.
        /// </summary>
        public static ToolWindow PathTargetViewToolWindow = null;
        /// <summary>
        /// Created during activation, after the browser, because it may be docked relative to the
        /// browser window. While it is hidden, its VisibleChanged handler ends diagnosis mode.
        /// </summary>
        public static PropertiesToolWindow PropertiesToolWindow = null;
        /// <summary>
        /// Replaced with a new instance on every OpenProcessPac, so no state in it survives a
        /// deactivate and activate cycle.
        /// </summary>
        public static InterfaceHelper InterfaceHelper = null;
      
        /// <summary>
        /// Recreated and loaded in OpenProcessPac. Both OutputLogDebug overloads read its DebugMode
        /// flag, so debug logging depends on activation having reached this point.
        /// </summary>
        public static AppSettings AppSettings = null;

        /// <summary>
        /// Set just before a ribbon-tab switch changes the browser's visibility, so
        /// BrowserToolWindow_VisibleChanged can tell a tab switch from a user action. The handler
        /// clears it after every event.
        /// </summary>
        public static bool browserToolWindowVisibleChangeByTabChange = false;
        /// <summary>
        /// Becomes true when the user leaves for another tab while the browser is shown. It is
        /// applied and reset to false when the machining tab is selected again.
        /// </summary>
        public static bool browserToolWindowVisibleStatusBefore = false;

        /// <summary>
        /// Same role as the browser flag but for the path view.
        /// PathTargetViewToolWindow_VisibleChanged also reads it, so target views are left alone
        /// while a tab switch hides the path view.
        /// </summary>
        public static bool pathViewVisibleChangeByTabChange = false;

        /// <summary>
        /// Becomes true when the properties window was shown at the moment the user switched to a
        /// tab other than Modify. It is restored and cleared on return.
        /// </summary>
        public static bool propertiesToolWindowVisibleStatusBefore = false;
        /// <summary>
        /// Same memory for the path view. It is only ever set to true when leaving and reset to
        /// false when the visibility is restored.
        /// </summary>
        public static bool pathviewToolWindowVisibleStatusBefore = false;

        /// <summary>
        /// Together with changeFromMachiningTab, skips the restore step for a Machining, Modify,
        /// Machining round trip. Switching to Modify hides nothing, so restoring remembered
        /// visibility then would be wrong.
        /// </summary>
        public static bool changeFromModifyTab = false;
        /// <summary>
        /// Set each time the machining tab becomes active. Switching to Modify turns it into
        /// changeFromModifyTab, and switching to any other tab clears it.
        /// </summary>
        public static bool changeFromMachiningTab = false;

        /// <summary>
        /// Holds the license expiry as a short date string, or a fixed "No License found" text
        /// after a failed check. string.Empty marks that nothing has been stored, and that makes
        /// the About command run a license check.
        /// </summary>
        private static string _ExpirationDate = string.Empty;
        /// <summary>
        /// Host window Ids that stay visible on the machining tab. OpenProcessPac hides every other
        /// window that has an Id on that tab.
        /// </summary>
        private static string[] _visibleWindows = { "Output", "FindResults", "ToolControlWindow", "StartPage" };

        /// <summary>
        /// True only while OpenProcessPac sets up the VC object. While it or _PP_UnLoading is set,
        /// commands are ignored, buttons are limited to help, and controller checks report not
        /// ready.
        /// </summary>
        private static bool _PP_Loading;
        /// <summary>
        /// Created by whichever of OpenProcessPac or AllControllersStarted runs first, with
        /// ControllerDisconnected hooked once at creation. OnActivate sets it to null after a
        /// failure, so the next attempt builds a new one.
        /// </summary>
        public static VC myVc;
        /// <summary>
        /// True while CloseProcessPac runs. Its finally block clears the flag even when teardown
        /// throws.
        /// </summary>
        private static bool _PP_UnLoading = false;
        /// <summary>
        /// Backing field of IsWizardShowing. While it is true, cmd_UpdateCommandUI disables every
        /// add-in button, including help.
        /// </summary>
        private static bool _wizardShowing = false;
        /// <summary>
        /// Backing field of IsDiagnosisShowing. It has the same effect on the buttons and is
        /// cleared whenever the properties window is hidden.
        /// </summary>
        private static bool _diagnosisShowing = false;

        /// <summary>
        /// Armed with a one-second interval by myVc_ControllerDisconnected. Its tick handler stops
        /// it before calling Deactivate, so it fires only once per disconnect.
        /// </summary>
        private static System.Windows.Forms.Timer _TimerClosePP;    // with System.Windows.Forms, to close the running application from it own thread (e.g. via the event ControllerDisconnected)

        /// <summary>
        /// Guards the ProjectObjectChanged subscription, so ActDataChangeSupervision adds the
        /// handler at most once and DeactDataChangeSupervision removes it only when it was added.
        /// </summary>
        private static bool _DataSupervisionActive = false;
        /// <summary>
        /// One-shot debounce timer. ActivateRefresh restarts it on each queued change, and its tick
        /// makes the browser refresh.
        /// </summary>
        private static  System.Windows.Forms.Timer _TimerDoRefreshOperations;

        /// <summary>
        /// Change list shared with the browser and created anew in OpenProcessPac. Project-change
        /// handlers append entries, and the undo handlers set its UnReDone and RefreshProgTree
        /// flags.
        /// </summary>
        public static PpObjectChangedDatas _ObjectChangedDatas;

        #endregion

        #region HostedAddInBase overrides

        public override void OnLoad()
        {
            // Registers the app name as a logger category caption only once. CategoryCaptions is
            // used like a dictionary, and adding an existing key there would throw, so a repeated
            // OnLoad would fail without this check.
            if (!Logger.CategoryCaptions.ContainsKey(ResManager.GetString("PP_APPNAME")))
            {
                Logger.CategoryCaptions.Add(ResManager.GetString("PP_APPNAME"), ResManager.GetString("PP_APPNAME"));
            }
        }
              

        /// <summary>
        /// OnActivate - activates add-in
        /// </summary>
        /// <returns>bool to indicate success</returns>
        public override bool OnActivate()
        {
            bool rc = true;
            // License first, then setup. Any exception, including the two thrown on a false
            // result, goes to the catch, which releases the license and tears down whatever
            // OpenProcessPac built, so activation either completes or leaves nothing behind.
            try
            {
                // The progress pane is stopped in the finally block, so it closes on both success
                // and failure.
                MachiningPP.Common.ThreadedProgressPane.StartProgressBar();
                if (!pvLicenseValid("Machining_PowerPac", cLicenseVersionNumber, true))
                {
                    throw new System.Exception("License check failed.");    // OutputLog gets done in pvLicenseValid
                }
                if (!OpenProcessPac())
                {
                    throw new System.Exception("Open powerpac failed.");
                }
            }
            catch (Exception e)    
            {
                // Release and teardown run even when the license was never acquired or setup
                // stopped early. CloseProcessPac checks each window for null and catches its own
                // errors.
                LicenseRelease("Machining_PowerPac");
                CloseProcessPac(true);
                // Dropping the VC reference means the next activation or CanActivate check creates
                // a fresh object and hooks its disconnect event again.
                myVc = null;
                MainClass.OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC"), ": Failed to activate. " + e.Message);
                rc = false;
            }
            finally
            {
                UndoStepCLear();    // Task.BeginUndoStep command dirty the Task while no change was done by MPP.
                MachiningPP.Common.ThreadedProgressPane.StopProgressBar();
            }
            
            // The success message is logged only when no exception reached the catch. On failure,
            // the error has already been logged there.
            if(rc)  OutputLog(LogMessageSeverity.Information, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC"), ResManager.GetString("PP_LOADED"));
            return rc;
        }

        /// <summary>
        /// OnDeactivate - deactivates addin
        /// </summary>
        /// <returns>bool to indicate success</returns>
        public override bool OnDeactivate()
        {
            // Mirrors the failure path of OnActivate. LicenseRelease and CloseProcessPac catch
            // their own errors, so this catch is reached mainly through UndoStepCLear or the
            // logging call.
            try
            {
                LicenseRelease("Machining_PowerPac");
                CloseProcessPac(true);
                UndoStepCLear();    // Task.BeginUndoStep command dirty the Task while no change was done by MPP.
                OutputLog(LogMessageSeverity.Information, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", "Deactivated sucessfully.");
                return true;
            }
            catch 
            {
                OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", "Failed to deactivate.");
                return false;
            }
        }

        /// <summary>
        /// CanActivate - check if addin can be activated
        /// </summary>
        /// <returns>bool to indicate success</returns>
        public override bool CanActivate(out string reason)
        {
            // Activation needs an open Station, and AllControllersStarted must report true. Any
            // exception becomes the reason text instead of propagating to the host.
            try
            {
                if (Project.ActiveProject is Station)
                {
                    // AllControllersStarted also returns false while a load or unload is in
                    // progress, so a second activation during setup gets the "not ready" reason.
                    if (AllControllersStarted())
                    {
                        reason = string.Empty;
                        return true;
                    }
                    else
                    {
                        reason = "Controller is not ready!";
                        return false;
                    }
                }
                else
                {
                    reason = "Requires a station";
                    return false;
                }
            }
            catch (Exception ex)
            {
                reason = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// CanDeactivate - check if addin can be deactivated
        /// </summary>
        /// <returns>bool to indicate success</returns>
        public override bool CanDeactivate(out string reason)
        {
            // Deactivation is always allowed, with an empty reason.
            reason = string.Empty;
            return true;
        }
        

        #endregion


        #region Methods

        private static void AddProcessRibbonTab()
        {
            // Builds the tab from scratch each time. It is inserted at index 0, which makes it the
            // first ribbon tab, and every button except Check and Heal starts disabled until
            // cmd_UpdateCommandUI runs for it.
            _ribbonTab = null;
            _ribbonTab = new RibbonTab("MACHINING_RIBBON_TAB_NAME", ResManager.GetString("MACHINING_RIBBON_TAB_NAME"));

            UIEnvironment.RibbonTabs.Insert(0, _ribbonTab);

            // Each layout array gives the control's size in three layout states. The array is
            // reassigned per group: Large for Create, Export, Diagnostics and General, Small for
            // Modify.
            RibbonControlLayout[] layouts = null;
            CommandBarButton button = null;




            // ------- Group 'Create' ----------------
            RibbonGroup createRibbonGroup = new RibbonGroup("RIBBON_GROUP_CREATE", ResManager.GetString("RIBBON_GROUP_CREATE"));
            createRibbonGroup.Image = Properties.RibbonImages.Rbn32_CreateGroup;
            _ribbonTab.Groups.Add(createRibbonGroup);

            layouts = new RibbonControlLayout[3] { RibbonControlLayout.Large, RibbonControlLayout.Large, RibbonControlLayout.Large };
            // SolutionWizard
            button = new CommandBarButton("RIBBON_CREATE_SOLUTIONWIZARD", ResManager.GetString("RIBBON_CREATE_SOLUTIONWIZARD"));
            button.Image = Properties.RibbonImages.Rbn16_Wizard;
            button.LargeImage = Properties.RibbonImages.Rbn32_Wizard;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_CREATE_SOLUTIONWIZARD_HELP");
            createRibbonGroup.Controls.Add(button);
            createRibbonGroup.SetControlLayout(button, layouts);
            // Every button shares these two handlers, which switch on the button id, so each id
            // string here must match a case label in cmd_ExecuteCommand and cmd_UpdateCommandUI or
            // the button does nothing and stays disabled.
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);


            // MachiningSurface
            button = new CommandBarButton("RIBBON_CREATE_SURFACE", ResManager.GetString("RIBBON_CREATE_SURFACE"));
            button.Image = Properties.RibbonImages.Rbn16_Surface;
            button.LargeImage = Properties.RibbonImages.Rbn32_Surface;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_CREATE_SURFACE_HELP");
            createRibbonGroup.Controls.Add(button);
            createRibbonGroup.SetControlLayout(button, layouts);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);


            // MachiningCalibration
            button = new CommandBarButton("RIBBON_CREATE_CALIBRATION", ResManager.GetString("RIBBON_CREATE_CALIBRATION"));
            button.Image = Properties.RibbonImages.Rbn16_Calibration;
            button.LargeImage = Properties.RibbonImages.Rbn32_Calibration;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_CREATE_CALIBRATION_HELP");
            createRibbonGroup.Controls.Add(button);
            createRibbonGroup.SetControlLayout(button, layouts);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);



            // ------- Group 'Modify' ----------------
            RibbonGroup modifyRibbonGroup = new RibbonGroup("RIBBON_GROUP_MODIFY", ResManager.GetString("RIBBON_GROUP_MODIFY"));
            modifyRibbonGroup.Image = Properties.RibbonImages.Rbn32_ModifyGroup;
            _ribbonTab.Groups.Add(modifyRibbonGroup);

            // Modify commands are laid out small. Their enablement in cmd_UpdateCommandUI also
            // requires that the selected path is not open in the path view.
            layouts = new RibbonControlLayout[3] { RibbonControlLayout.Small, RibbonControlLayout.Small, RibbonControlLayout.Small };

            // Process Template
            button = new CommandBarButton("RIBBON_MODIFY_PROCESS_TEMPLATE", ResManager.GetString("RIBBON_MODIFY_PROCESS_TEMPLATE"));
            button.Image = Properties.RibbonImages.Rbn16_ModifyTemplate;
            button.LargeImage = Properties.RibbonImages.Rbn32_ModifyTemplate;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_MODIFY_PROCESS_TEMPLATE_HELP");
            modifyRibbonGroup.Controls.Add(button);
            modifyRibbonGroup.SetControlLayout(button, layouts);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);


            // Approaching Departing Template
            button = new CommandBarButton("RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE", ResManager.GetString("RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE"));
            button.Image = Properties.RibbonImages.Rbn16_ModifyApproachDepart;
            button.LargeImage = Properties.RibbonImages.Rbn32_ModifyApproachDepart;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE_HELP");
            modifyRibbonGroup.Controls.Add(button);
            modifyRibbonGroup.SetControlLayout(button, layouts);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);


            // Machining Speed
            button = new CommandBarButton("RIBBON_MODIFY_MACHINING_SPEED", ResManager.GetString("RIBBON_MODIFY_MACHINING_SPEED"));
            button.Image = Properties.RibbonImages.Rbn16_ModifySpeed;
            button.LargeImage = Properties.RibbonImages.Rbn32_ModifySpeed;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_MODIFY_MACHINING_SPEED_HELP");
            modifyRibbonGroup.Controls.Add(button);
            modifyRibbonGroup.SetControlLayout(button, layouts);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);


            // Machining Force
            button = new CommandBarButton("RIBBON_MODIFY_MACHINING_FORCE", ResManager.GetString("RIBBON_MODIFY_MACHINING_FORCE"));
            button.Image = Properties.RibbonImages.Rbn16_ModifyForce;
            button.LargeImage = Properties.RibbonImages.Rbn32_ModifyForce;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_MODIFY_MACHINING_FORCE_HELP");
            modifyRibbonGroup.Controls.Add(button);
            modifyRibbonGroup.SetControlLayout(button, layouts);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);


            // Tool Compensation
            button = new CommandBarButton("RIBBON_MODIFY_TOOL_COMPENSATION", ResManager.GetString("RIBBON_MODIFY_TOOL_COMPENSATION"));
            button.Image = Properties.RibbonImages.Rbn16_ModifyToolCompensation;
            button.LargeImage = Properties.RibbonImages.Rbn32_ModifyToolCompensation;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_MODIFY_TOOL_COMPENSATION_HELP");
            modifyRibbonGroup.Controls.Add(button);
            modifyRibbonGroup.SetControlLayout(button, layouts);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);


            // Tool WorkRange
            button = new CommandBarButton("RIBBON_MODIFY_TOOL_WORKRANGE", ResManager.GetString("RIBBON_MODIFY_TOOL_WORKRANGE"));
            button.Image = Properties.RibbonImages.Rbn16_ModifyToolWorkRange;
            button.LargeImage = Properties.RibbonImages.Rbn32_ModifyToolWorkRange;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_MODIFY_TOOL_WORKRANGE_HELP");
            modifyRibbonGroup.Controls.Add(button);
            modifyRibbonGroup.SetControlLayout(button, layouts);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);



            // ------- Group 'Export' ----------------
            RibbonGroup exportRibbonGroup = new RibbonGroup("RIBBON_GROUP_EXPORT", ResManager.GetString("RIBBON_GROUP_EXPORT"));
            exportRibbonGroup.Image = Properties.RibbonImages.Rbn32_ExportGroup;
            _ribbonTab.Groups.Add(exportRibbonGroup);

            layouts = new RibbonControlLayout[3] { RibbonControlLayout.Large, RibbonControlLayout.Large, RibbonControlLayout.Large };
            // Export RWM Program
            button = new CommandBarButton("RIBBON_EXPORT_RWM", ResManager.GetString("RIBBON_EXPORT_RWM"));
            button.Image = Properties.RibbonImages.Rbn16_ExportRWM;
            button.LargeImage = Properties.RibbonImages.Rbn32_ExportRWM;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_EXPORT_RWM_HELP");
            exportRibbonGroup.Controls.Add(button);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);

            // Export RAPID Program
            button = new CommandBarButton("RIBBON_EXPORT_RAPID", ResManager.GetString("RIBBON_EXPORT_RAPID"));
            button.Image = Properties.RibbonImages.Rbn16_ExportRAPID;
            button.LargeImage = Properties.RibbonImages.Rbn32_ExportRAPID;
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_EXPORT_RAPID_HELP");
            exportRibbonGroup.Controls.Add(button);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);


            // ------- Group 'Diagnostics' ----------------
            RibbonGroup diagnosticsRibbonGroup = new RibbonGroup("RIBBON_GROUP_DIAGNOSTICS", ResManager.GetString("RIBBON_GROUP_DIAGNOSTICS"));
            diagnosticsRibbonGroup.Image = Properties.RibbonImages.Rbn32_ExportGroup;
            _ribbonTab.Groups.Add(diagnosticsRibbonGroup);

            layouts = new RibbonControlLayout[3] { RibbonControlLayout.Large, RibbonControlLayout.Large, RibbonControlLayout.Large };
            // Check and Heal
            button = new CommandBarButton("RIBBON_DIAGNOSTICS_HEAL", ResManager.GetString("RIBBON_DIAGNOSTICS_HEAL"));
            button.Image = Properties.RibbonImages.Rbn16_DiagnosticsCheckHeal;
            button.LargeImage = Properties.RibbonImages.Rbn32_DiagnosticsCheckHeal;
            // Check and Heal starts enabled. cmd_UpdateCommandUI keeps it enabled whenever a
            // project is open and neither the wizard nor diagnosis mode is showing.
            button.Enabled = true;
            button.HelpText = ResManager.GetString("RIBBON_DIAGNOSTICS_HEAL_HELP");
            diagnosticsRibbonGroup.Controls.Add(button);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);



            // ------- Group 'General' ----------------
            RibbonGroup generalRibbonGroup = new RibbonGroup("RIBBON_GROUP_GENERAL", ResManager.GetString("RIBBON_GROUP_GENERAL"));
            generalRibbonGroup.Image = Properties.RibbonImages.Rbn32_GeneralGroup;
            _ribbonTab.Groups.Add(generalRibbonGroup);

            layouts = new RibbonControlLayout[3] { RibbonControlLayout.Large, RibbonControlLayout.Large, RibbonControlLayout.Large };
            // Help
            CommandBarPopup popup = new CommandBarPopup("RIBBON_GROUP_HELP", ResManager.GetString("RIBBON_GROUP_HELP"));
            popup.Image = Properties.RibbonImages.Rbn16_GeneralHelp;
            popup.LargeImage = Properties.RibbonImages.Rbn32_GeneralHelp;
            generalRibbonGroup.Controls.Add(popup);
            generalRibbonGroup.SetControlLayout(popup, layouts);

            button = new CommandBarButton("RIBBON_GENERAL_HELP_CONTENTS", ResManager.GetString("RIBBON_GENERAL_HELP_CONTENTS"));
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_GENERAL_HELP_CONTENTS_HELP");
            popup.Controls.Add(button);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);

            button = new CommandBarButton("RIBBON_GENERAL_HELP_ABOUT", ResManager.GetString("RIBBON_GENERAL_HELP_ABOUT"));
            button.Enabled = false;
            button.HelpText = ResManager.GetString("RIBBON_GENERAL_HELP_ABOUT_HELP");
            popup.Controls.Add(button);
            button.UpdateCommandUI += new UpdateCommandUIEventHandler(cmd_UpdateCommandUI);
            button.ExecuteCommand += new ExecuteCommandEventHandler(cmd_ExecuteCommand);
        }// AddProcessRibbonTab

        private static void AddBrowserView()
        {
            // Removing any earlier browser first makes repeated calls replace the window instead
            // of adding a second one with the same handlers.
            RemoveBrowserView();

            // The placeholder control is emptied and later receives the PpBrowser as its only
            // child, the Controls[0] that all command handlers read.
            BrowserToolWindow = new ToolWindow("TW_TITLE_BROWSER", new EmptyControl(), ResManager.GetString("PP_APPNAME"));
            BrowserToolWindow.Control.Controls.Clear();
            BrowserToolWindow.Control.BackColor = UIEnvironment.VisualStyle.BackColorLight;

            // Subscribed before the window is shown, so the first Visible = true below already
            // runs BrowserToolWindow_VisibleChanged. With the tab-switch flag false, that handler
            // does nothing else.
            BrowserToolWindow.VisibleChanged += new EventHandler(BrowserToolWindow_VisibleChanged);

            // Tries to tab the browser next to the host's ElementBrowser, then the ObjectBrowser,
            // and docks it on the left only when both attempts return false.
            if (!AddToTabbedToolWindow("ElementBrowser", BrowserToolWindow) && !AddToTabbedToolWindow("ObjectBrowser", BrowserToolWindow))
            {
                UIEnvironment.Windows.AddDocked(BrowserToolWindow, DockStyle.Left);
            }
            BrowserToolWindow.Visible = true;


            // The browser is named after the app-name resource key and docked to fill its host
            // control.
            PpBrowser br = new PpBrowser();
            br.Name = "PP_APPNAME";
            BrowserToolWindow.Control.Controls.Add(br);
            br.Dock = DockStyle.Fill;

            // Shows the window only on the machining tab, and DefaultTabVisibility keeps it hidden
            // on other tabs.
            BrowserToolWindow.SetTabVisibility("MACHINING_RIBBON_TAB_NAME", true);
            BrowserToolWindow.DefaultTabVisibility = false; // "Default tab" is the active tab if the stanion is opened
        }


        public static void AddPathView()
        {
            // Any earlier path view is closed and removed first, so only one path view window
            // exists at a time.
            RemovePathView();

            PathViewToolWindow = new ToolWindow("TW_TITLE_PATH_VIEW", new EmptyControl(), ResManager.GetString("TW_TITLE_PATH_VIEW"));
            PathViewToolWindow.Control.Controls.Clear();
            PathViewToolWindow.Visible = true;
            PathViewToolWindow.Control.BackColor = UIEnvironment.VisualStyle.BackColorLight;

            PathViewToolWindow.VisibleChanged += new EventHandler(PathViewToolWindow_VisibleChanged);

            // Tabs the window next to the host's Output window, or docks it at the bottom when
            // Output is missing or the tabbed add fails.
            if (!AddToTabbedToolWindow("Output", PathViewToolWindow))
            {
                UIEnvironment.Windows.AddDocked(PathViewToolWindow, DockStyle.Bottom);
            }

            PathViewToolWindow.SetTabVisibility("MACHINING_RIBBON_TAB_NAME", true);
            PathViewToolWindow.DefaultTabVisibility = false; // "Default tab" is the active tab if the stanion is opened
            // VisibleLocked is set after the tab visibility, as for the target and properties
            // windows.
            PathViewToolWindow.VisibleLocked = true;
        }


        public static void AddPathViewVisiableChangedEvent()
        {
            // AddPathView already subscribes this handler once. Calling this method again without
            // DeletePathViewVisiableChangedEvent makes the handler run twice per change.
            PathViewToolWindow.VisibleChanged += new EventHandler(PathViewToolWindow_VisibleChanged);
        }

        public static void DeletePathViewVisiableChangedEvent()
        {
            // Removing with a new delegate works because delegates to the same static method
            // compare equal, so this undoes one earlier subscription.
            PathViewToolWindow.VisibleChanged -= new EventHandler(PathViewToolWindow_VisibleChanged);
        }


        public static void AddPathTargetView()
        {
            RemovePathTargetView();

            // The window is titled with the properties-view resource string, while its Id stays
            // TW_TITLE_PATH_TARGET_VIEW.
            PathTargetViewToolWindow = new ToolWindow("TW_TITLE_PATH_TARGET_VIEW", new EmptyControl(), ResManager.GetString("TW_TITLE_PROPERTIES_VIEW"));
            PathTargetViewToolWindow.Control.BackColor = UIEnvironment.VisualStyle.BackColorLight;
            PathTargetViewToolWindow.Control.Dock = DockStyle.Fill;


            
            // Subscribed before Visible is set to true, so the handler can run for this first
            // show. It does work there only while a path-view tab switch is in progress.
            PathTargetViewToolWindow.VisibleChanged += new System.EventHandler(PathTargetViewToolWindow_VisibleChanged);
            PathTargetViewToolWindow.Visible = true;

            // Tabs next to a host window with Id "PathTargetview" when one exists, and otherwise
            // docks on the right.
            if (!AddToTabbedToolWindow("PathTargetview", PathTargetViewToolWindow))
            {
                UIEnvironment.Windows.AddDocked(PathTargetViewToolWindow, DockStyle.Right);
            }

            PathTargetViewToolWindow.SetTabVisibility("MACHINING_RIBBON_TAB_NAME", true);
            PathTargetViewToolWindow.DefaultTabVisibility = false; // "Default tab" is the active tab if the stanion is opened
            PathTargetViewToolWindow.VisibleLocked = true;
        }



        public static void AddPropertiesToolWindow()
        {
            RemovePropertiesToolWindow();

            // Depends on BrowserToolWindow for the fallback docking below, so AddBrowserView must
            // have run first, as OpenProcessPac ensures.
            PropertiesToolWindow = new PropertiesToolWindow("TW_TITLE_PROPERTIES_VIEW", new EmptyControl(), ResManager.GetString("MACHINING_PROPERTIES_VIEW"));
            PropertiesToolWindow.Control.BackColor = UIEnvironment.VisualStyle.BackColorLight;
            PropertiesToolWindow.Control.Dock = DockStyle.Fill;

            PropertiesToolWindow.VisibleChanged += new System.EventHandler(PropertiesToolWindow_VisibleChanged);

            if (!AddToTabbedToolWindow("Propertiesview", PropertiesToolWindow))
            {
                // Docked at the top relative to the browser window when no host properties window
                // exists to tab into.
                UIEnvironment.Windows.AddDocked(PropertiesToolWindow, DockStyle.Top, BrowserToolWindow);
            }

            // Starts hidden. PropertiesToolWindow_VisibleChanged asks the browser to fill it each
            // time it is shown again.
            PropertiesToolWindow.Visible = false;
            PropertiesToolWindow.SetTabVisibility("MACHINING_RIBBON_TAB_NAME", true);
            PropertiesToolWindow.DefaultTabVisibility = false; // "Default tab" is the active tab if the stanion is opened
            PropertiesToolWindow.VisibleLocked = true;
        }


        private static void RemoveProcessRibbonTab()
        {
            // The tab is removed and nulled only when the host still lists it, so repeated calls
            // or calls after a failed setup have no effect.
            if (_ribbonTab != null && UIEnvironment.RibbonTabs.Contains(_ribbonTab))
            {
                UIEnvironment.RibbonTabs.Remove(_ribbonTab);
                _ribbonTab = null;
            }
        }

        private static void RemoveBrowserView()
        {
            // The window is removed from the host before it is disposed, and the static reference
            // is cleared so handlers and Add methods treat the browser as gone.
            if (BrowserToolWindow != null)
            {
                PpBrowser br = BrowserToolWindow.Control.Controls.Count > 0 ? BrowserToolWindow.Control.Controls[0] as PpBrowser : null;
                if (br != null)
                {
                    br.ResetControl();
                }
                UIEnvironment.Windows.Remove(BrowserToolWindow);
                BrowserToolWindow.Dispose();
                BrowserToolWindow = null;
            }
        }

        private static void RemovePathView()
        {
            if (PathViewToolWindow != null)
            {
                // An active path view first closes all its views and is marked inactive, then its
                // control is reset before the window is removed.
                PathView pathView = PathViewToolWindow.Control as PathView;
                if (pathView != null)
                {
                    if (pathView.IsActive)
                    {
                        pathView.CloseAllViews(false);
                        pathView.IsActive = false;
                    }
                    pathView.ResetControl();
                }
                UIEnvironment.Windows.Remove(PathViewToolWindow);
                PathViewToolWindow.Dispose();
                PathViewToolWindow = null;
            }
        }
        public static void RemovePathTargetView()
        {
            // The hosted control is disposed before the window itself is removed and disposed.
            if (PathTargetViewToolWindow != null)
            {
                UserControl userCtrl = PathTargetViewToolWindow.Control as UserControl;
                if (userCtrl != null)
                {
                    userCtrl.Dispose();
                }
                // Unsubscribing before hiding keeps the Visible = false below from running
                // PathTargetViewToolWindow_VisibleChanged, which would otherwise clear shown flags
                // and close target views during teardown.
                PathTargetViewToolWindow.VisibleChanged -= new System.EventHandler(PathTargetViewToolWindow_VisibleChanged);
                PathTargetViewToolWindow.Visible = false;
                UIEnvironment.Windows.Remove(PathTargetViewToolWindow);
                PathTargetViewToolWindow.Dispose();
                PathTargetViewToolWindow = null;
            }
        }


        public static void RemovePropertiesToolWindow()
        {
            if (PropertiesToolWindow != null)
            {
                UserControl userCtrl = PropertiesToolWindow.Control as UserControl;
                if (userCtrl != null)
                {
                    userCtrl.Dispose();
                }
                // Unsubscribing first keeps the hide below from clearing diagnosis mode or closing
                // the setting editor through PropertiesToolWindow_VisibleChanged.
                PropertiesToolWindow.VisibleChanged -= new System.EventHandler(PropertiesToolWindow_VisibleChanged);
                PropertiesToolWindow.Visible = false;
                UIEnvironment.Windows.Remove(PropertiesToolWindow);
                PropertiesToolWindow.Dispose();
                PropertiesToolWindow = null;
            }
        }




        private static bool AddToTabbedToolWindow(string ToObjectId, ToolWindow WindowToAdd)
        {
            // Returns true only when the host window with that Id exists and AddTabbed succeeds. A
            // missing window returns false, and a window that is not a ToolWindow throws on the
            // cast and also ends in false.
            bool rc = true;
            try
            {
                ToolWindow toWindow = (ToolWindow)UIEnvironment.Windows[ToObjectId];
                if (toWindow != null)
                {
                    UIEnvironment.Windows.AddTabbed(WindowToAdd, toWindow);
                }
                else
                {
                    rc = false;
                }
            }
            catch
            {
                // After a failed add, removes the half-added window. An error from that removal is
                // ignored, because the caller docks the window anyway when false is returned.
                try
                {
                    UIEnvironment.Windows.Remove(WindowToAdd);
                }
                catch (Exception)
                {
                }
                rc = false;
            }
            return rc;
        }


        private static void BrowserToolWindow_VisibleChanged(object sender, EventArgs e)
        {
            // Forces the browser's inner control visible only when a tab switch shows the window.
            // The flag is cleared after every event, so a later user action is not mistaken for a
            // tab switch.
            if (BrowserToolWindow != null)
            {
                if (BrowserToolWindow.Visible && browserToolWindowVisibleChangeByTabChange)
                {
                    BrowserToolWindow.Control.Visible = true;   // make everything visible in BrowserCtrl (passive Windows become visible)
                }
                browserToolWindowVisibleChangeByTabChange = false;
            }
        }
        private static void PathViewToolWindow_VisibleChanged(object sender, EventArgs e)
        {
            if (PathViewToolWindow != null)
            {
                // Leaves early unless the hosted control is named "PathView", which is also what
                // keeps the cast on the next line from throwing.
                if (PathViewToolWindow.Control.Name != "PathView") return;
                PathView pathView = (PathView)PathViewToolWindow.Control;
                if (!PathViewToolWindow.Visible)    // PathView wants to Hide (close) itself
                {
                    if (PathViewToolWindow != null && PathViewToolWindow.Visible)    // PathView-ToolWindow not Hide (close) itself
                    {
                        PathViewToolWindow.Visible = false; // Move PathView to non-active tab (auto-hide)
                    }
                    // Closes the path of the browser's selected node only while the machining tab
                    // is active. The tab-change handler hides the window after another tab became
                    // active, so hides caused by switching away keep the path open.
                    if (UIEnvironment.ActiveRibbonTab.Id == "MACHINING_RIBBON_TAB_NAME")
                    {
                        PpBrowser br = BrowserToolWindow.Control.Controls[0] as PpBrowser;
                        pathView.ClosePath(br.ActiveTabView.SelectedNode);
                    }
                }
                else if (pathView != null && pathView.IsActive)     // PathView changed visibility without changing ToolWindow visibility, e.g. by opening/closing a invisible Path
                {
                    PathViewToolWindow.ActiveTab = true;    // ActiveTab is not RO. The ToolWindow will be activaded.

                    // The path view control itself is made visible as well, after the tool window
                    // has been activated.
                    pathView.Visible = true;     

                    if (pathViewVisibleChangeByTabChange)
                    {
                        // Only a tab switch re-applies the path view's shown and hidden windows. A
                        // show caused by opening a path leaves them as they are.
                        pathView.pvShowOrHideShownWindows();    // PathView show or hide shown windows
                    }
                }
                // Cleared after every event, as for the browser, so the next visibility change
                // counts as a user action unless the tab handler sets it again.
                pathViewVisibleChangeByTabChange = false;
            }
        }


        private static void PathTargetViewToolWindow_VisibleChanged(object sender, EventArgs e)      // TargetsView gets closed
        {
            // Does nothing when no path view window exists, because every action here goes through
            // the path view control.
            if (PathViewToolWindow != null)
            {
                PathView pathView = PathViewToolWindow.Control as PathView;
                if (!PathTargetViewToolWindow.Visible)    // TargetsView wants to hide (close) itself
                {
                    if (pathViewVisibleChangeByTabChange)   // Comming from PathViewToolWindow_VisibleChanged within change ribbon
                    {
                        return;     // leave the target view visible, the visibility will be changed in PathViewToolWindow_VisibleChanged.
                    }
                    else   
                    {
                        // Outside a tab switch, hiding counts as closing: the shown flags are
                        // cleared first, then every target view is closed.
                        pathView.DisableAllShownFlag();      // Windows ShoowFlag-Attributes auf false setzen
                        pathView.CloseAllTargetViews();      // Show everithing is hide == close, reset all Window Attributes
                    }
                }
                else    // Open
                {
                    if (pathViewVisibleChangeByTabChange)
                    {
                        // On a show driven by a tab switch, the inner control is made visible too,
                        // matching what the browser handler does.
                        PathTargetViewToolWindow.Control.Visible = true;
                    }
                }
            }
        }

        private static void PropertiesToolWindow_VisibleChanged(object sender, EventArgs e)
        {
            if (PropertiesToolWindow != null)
            {
                if (!PropertiesToolWindow.Visible)
                {
                    // Any hide ends diagnosis mode, and the IsDiagnosisShowing setter re-enables
                    // the browser and path windows, so BrowserToolWindow must exist at this point.
                    IsDiagnosisShowing = false;
                    if (UIEnvironment.ActiveRibbonTab.Id == "MACHINING_RIBBON_TAB_NAME")            // Modify-tab changes in useless PropertiesToolWindow_VisibleChanged calls 
                    {
                        // The setting editor is closed only while the machining tab is active,
                        // because switches to Modify raise extra visibility events that should not
                        // close it.
                        PropertiesToolWindow.CloseSettingEditor();
                    }
                }
                else
                {
                    // On show, the browser pushes its current selection into the properties
                    // window. This relies on the PpBrowser being Controls[0] of the browser
                    // window.
                    PpBrowser br = BrowserToolWindow.Control.Controls[0] as PpBrowser;
                    br.UpdatePropertiesToolWindow(); 
                }
            }
        }
        #endregion

        #region Event handlers

        private static void DisableUIEnvironmentUpdate()
        {
            // Removes the two host UI hooks that OpenProcessPac adds. Delegates to the same static
            // method compare equal, so -= with a new delegate removes the earlier subscription.
            UIEnvironment.UpdateCommandUI -= new UpdateCommandUIEventHandler(UIEnvironment_UpdateCommandUI);
            UIEnvironment.TrackCommandBarControl -= new TrackCommandBarControlEventHandler(UIEnvironment_TrackCommandBarControl);
        }

        
        private static void UIEnvironment_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
            // Runs for host commands while the add-in is active and greys out three host commands
            // that the add-in offers in its own form. All other ids keep whatever state the host
            // gave them.
            if (e.Id == "ControllerSyncToVC")
            {
                e.Enabled = false;      // is there a dedicated PP function
            }

            else if (e.Id == "ProgramSaveProgramAs")
            {
                 e.Enabled = false;     // is there a dedicated PP function
            }
            else if (e.Id == "ProgramDeleteProgram")
            {
                 e.Enabled = false;     // in Mode PP we just dont delete. Use VC->Clean comand of the Solution node in the browser after deactivating the PP.
            }
            
        }

        private static void UIEnvironment_TrackCommandBarControl(object sender, TrackCommandBarControlEventArgs e)
        {
            // A reason is set only when the command is actually disabled. Each text names the
            // add-in command to use instead of the host command.
            if (e.Id == "ControllerSyncToVC" && !e.Enabled)
            {
                e.DisabledReason = "When Machining PowerPac is active, this command is disabled. Please use the corresponding command - Synchronize to VC - in Machining PowerPac";
            }

            else if (e.Id == "ProgramSaveProgramAs" && !e.Enabled)
            {
                 e.DisabledReason = "When Machining PowerPac is active, this command is disabled. Please use the corresponding command - Export RAPID - in Machining PowerPac";
            }
            else if (e.Id == "ProgramDeleteProgram" && !e.Enabled)
            {
                 e.DisabledReason = "When Machining PowerPac is active, this command is disabled. Please use the corresponding command - Clean VC - in Machining PowerPac";
            }

        }



        private static void cmd_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            try
            {
                // Commands are ignored while activation or teardown runs. Any exception from a
                // command is swallowed by the outer catch, so a failing command gives no feedback
                // unless the called code logs it.
                if (_PP_Loading || _PP_UnLoading) return;
                switch (e.Id)
                {
                case "RIBBON_GENERAL_HELP_CONTENTS":
                    try
                    {
                        // Starts the help file from the add-in directory with the shell's default
                        // handler. If that fails, the error is logged instead of thrown.
                        Process.Start(ppSupport.AppSettings.cPowerPacDirectory + "\\Machining_OM_3HAC030420-en.chm");
                    }
                    catch
                    {
                        OutputErrorLog("Open manual failed!", "Please check user manual under machining powerpac folder!");
                    }
                    break;
                case "RIBBON_GENERAL_HELP_ABOUT":
                    // Check License validity
                    if (_ExpirationDate == string.Empty && !pvLicenseValid("Machining_PowerPac", cLicenseVersionNumber, false))
                    {
                        // The license is checked only while no expiry text is stored. A failed
                        // check stores the fixed text, so the next About skips the check, and a
                        // successful first check has already stored the date inside
                        // pvLicenseValid.
                        _ExpirationDate = "No License found";
                    }
                    AboutPP aboutForm = new AboutPP();
                    // Shown modally over the host main window, so the ribbon stays blocked until
                    // it closes.
                    aboutForm.ShowDialog(UIEnvironment.MainWindow);
                    break;

                case "RIBBON_CREATE_SOLUTIONWIZARD":
                    // Each browser command quits without a message when the browser window is
                    // gone. Otherwise it hands the selected node of the selected tab's tree to the
                    // browser.
                    if (BrowserToolWindow == null) break;
                    PpBrowser br = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    // The first control of the selected tab page is taken to be its TreeView. Any
                    // other control makes the cast throw, and the outer catch swallows that.
                    TreeView selectedTabViewCreate = (TreeView)br.TabCtrl.SelectedTab.Controls[0];
                    br.ShowWizardForm(selectedTabViewCreate.SelectedNode);
                    break;
                case "RIBBON_CREATE_SURFACE":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br4 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    // Surface and calibration creation need no selected node, so unlike the wizard
                    // they read no tree.
                    br4.ShowSettingCtrl_CreateMachiningSurface();
                    break;
                case "RIBBON_CREATE_CALIBRATION":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br2 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    br2.ShowSettingCtrl_CreateCalibration();
                    break;
                case "RIBBON_MODIFY_PROCESS_TEMPLATE":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br1 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    TreeView selectedTabView1 = (TreeView)br1.TabCtrl.SelectedTab.Controls[0];
                    if (selectedTabView1.SelectedNode == null || selectedTabView1.SelectedNode.Tag == null) break;     // we should never come here
                    // Runs only for a selected node with a Tag, which cmd_UpdateCommandUI narrows
                    // further to surface solutions and path procedures whose path is not open.
                    br1.pathsolutionModifyProcessTemplate(selectedTabView1.SelectedNode);
                    break;
                case "RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br6 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    TreeView selectedTabView6 = (TreeView)br6.TabCtrl.SelectedTab.Controls[0];
                    if (selectedTabView6.SelectedNode == null || selectedTabView6.SelectedNode.Tag == null) break;     // we should never come here
                    br6.pathsolutionModifyApplyNewAppDepTemp(selectedTabView6.SelectedNode);
                    break;
                case "RIBBON_MODIFY_MACHINING_SPEED":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br7 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    TreeView selectedTabView7 = (TreeView)br7.TabCtrl.SelectedTab.Controls[0];
                    if (selectedTabView7.SelectedNode == null || selectedTabView7.SelectedNode.Tag == null) break;     // we should never come here
                    br7.pathsolutionModifyMachiningSpeed(selectedTabView7.SelectedNode);
                    break;
                case "RIBBON_MODIFY_MACHINING_FORCE":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br8 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    TreeView selectedTabView8 = (TreeView)br8.TabCtrl.SelectedTab.Controls[0];
                    if (selectedTabView8.SelectedNode == null || selectedTabView8.SelectedNode.Tag == null) break;     // we should never come here
                    br8.pathsolutionModifyMachiningForce(selectedTabView8.SelectedNode);
                    break;
                case "RIBBON_MODIFY_TOOL_COMPENSATION":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br9 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    TreeView selectedTabView9 = (TreeView)br9.TabCtrl.SelectedTab.Controls[0];
                    if (selectedTabView9.SelectedNode == null || selectedTabView9.SelectedNode.Tag == null) break;     // we should never come here
                    br9.pathsolutionModifyToolCompensation(selectedTabView9.SelectedNode);
                    break;
                case "RIBBON_MODIFY_TOOL_WORKRANGE":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br10 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    TreeView selectedTabView10 = (TreeView)br10.TabCtrl.SelectedTab.Controls[0];
                    if (selectedTabView10.SelectedNode == null || selectedTabView10.SelectedNode.Tag == null) break;     // we should never come here
                    br10.pathsolutionModifyToolWorkRange(selectedTabView10.SelectedNode);
                    break;


                case "RIBBON_EXPORT_RWM":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br11 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    // The export commands read the selected tab's tree, as their enabling does.
                    TreeView selectedTabView11 = (TreeView)br11.TabCtrl.SelectedTab.Controls[0];
                    if (selectedTabView11.SelectedNode == null || selectedTabView11.SelectedNode.Tag == null) break;     // we should never come here

                    // The Tag is cast to NodeTask. The RWM button is enabled only for a NodeTask
                    // selection, and any other Tag makes the cast throw into the outer catch.
                    NodeTask taskN = (NodeTask)selectedTabView11.SelectedNode.Tag;
                    LgTask lgtask = new LgTask(taskN.RsData);
                    bool rc = false;
                    if (lgtask.MachiningDataStructure == null)     // not synced in current session
                    {
                        // A task without machining data in this session has nothing to export, so
                        // only the error is logged and no dialog opens.
                        OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC"), ResManager.GetString("MSG_DLG_EXPORT_RWM_ERROR"));
                        break;
                    }
                    else
                    {
                        // The user must confirm a warning. Only Yes leads on to the modal
                        // force-control export form, and No ends the command.
                        DialogResult result = MessageBox.Show(ResManager.GetString("MSG_DLG_EXPORT_RWM_WARNING"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (result == DialogResult.Yes) rc = true;
                    }
                    if (!rc) break;

                    ForceControlExportForm frm = new ForceControlExportForm(lgtask, selectedTabView11.SelectedNode);
                    frm.ShowDialog();
                    break;
                case "RIBBON_EXPORT_RAPID":
                    if (BrowserToolWindow == null) break;
                    PpBrowser br12 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                    TreeView selectedTabView12 = (TreeView)br12.TabCtrl.SelectedTab.Controls[0];
                    if (selectedTabView12.SelectedNode == null || selectedTabView12.SelectedNode.Tag == null) break;     // we should never come here

                    // The Tag is read as NodeBase here. The button is enabled only for a NodeTask
                    // whose LgTask reports Synchronized.
                    NodeBase nodeSol = (NodeBase)selectedTabView12.SelectedNode.Tag;
                    LgTask lgTask2 = new LgTask(nodeSol.RsData);
                    bool rc2 = false;
                    // As with RWM, only Yes on the warning opens the modal RAPID export form.
                    DialogResult result2 = MessageBox.Show(ResManager.GetString("MSG_DLG_EXPORT_RAPID_WARNING"), ResManager.GetString("PP_APPNAME"), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result2 == DialogResult.Yes) rc2 = true;

                    if (!rc2) break;

                    RAPIDExportForm frm2 = new RAPIDExportForm(lgTask2);
                    frm2.ShowDialog();
                    break;

                case "RIBBON_DIAGNOSTICS_HEAL":
                    // Check and Heal needs only the browser window, with no node selection.
                    if (BrowserToolWindow != null)
                    {
                        PpBrowser br13 = (PpBrowser)BrowserToolWindow.Control.Controls[0];
                        br13.ShowSettingCtrl_CheckAndHeal();
                    }
                    break;
                }
            }
            catch (Exception) { }
        }

        private static void cmd_UpdateCommandUI(object sender, UpdateCommandUIEventArgs e)
        {
            try
            {
                // The wizard or diagnosis mode disables every add-in button, help included, before
                // any other rule is checked.
                if(_wizardShowing)
                {
                    e.Enabled = false;
                    return;
                }
                if (_diagnosisShowing)
                {
                    e.Enabled = false;
                    return;
                }

                // With no open project, or during load or unload, only the two help entries stay
                // enabled and every other button is disabled.
                if (Project.ActiveProject == null || _PP_Loading || _PP_UnLoading)
                {
                    switch (e.Id)
                    {
                        case "RIBBON_GENERAL_HELP_CONTENTS":
                            e.Enabled = true;
                            break;
                        case "RIBBON_GENERAL_HELP_ABOUT":
                            e.Enabled = true;
                            break;
                        default:
                            e.Enabled = false;
                            break;
                    }
                }
                else
                {
                    switch (e.Id)
                    {
                        case "RIBBON_GENERAL_HELP_CONTENTS":
                            e.Enabled = true;
                            break;
                        case "RIBBON_GENERAL_HELP_ABOUT":
                            e.Enabled = true;
                            break;
                    case "RIBBON_CREATE_SOLUTIONWIZARD":
                    case "RIBBON_CREATE_SURFACE":
                    case "RIBBON_CREATE_CALIBRATION":
                        // Starts disabled, and each break below leaves the button disabled. For
                        // example, with the browser visible and any node that carries a Tag
                        // selected in the selected tab's tree, all three Create buttons become
                        // enabled, whatever the node's type.
                        e.Enabled = false;
                        if (BrowserToolWindow == null) break;
                        if (BrowserToolWindow.Control.Controls.Count == 0) break;   // BrowserCtrl-"Control" has no ctrl, should not happen
                        PpBrowser br = BrowserToolWindow.Control.Controls[0] as PpBrowser;
                        if (!br.Visible) break;
                        TreeView selectedTabView = (TreeView)br.TabCtrl.SelectedTab.Controls[0];
                        if (selectedTabView.SelectedNode == null || selectedTabView.SelectedNode.Tag == null) break;
                        e.Enabled = true;
                        break;
                    case "RIBBON_MODIFY_PROCESS_TEMPLATE":
                    case "RIBBON_MODIFY_APPROACH_DEPARTING_TEMPLATE":
                    case "RIBBON_MODIFY_MACHINING_SPEED":
                    case "RIBBON_MODIFY_TOOL_COMPENSATION":
                    case "RIBBON_MODIFY_TOOL_WORKRANGE":
                        // Also requires a surface-solution or path-procedure node whose path is
                        // not open in the path view. For example, a NodePathProcedure whose path
                        // is open stays disabled until the path is closed.
                        e.Enabled = false;
                        if (BrowserToolWindow == null) break;
                        if (BrowserToolWindow.Control.Controls.Count == 0) break;   // BrowserCtrl -Control has no ctrl, should not happen
                        PpBrowser br1 = BrowserToolWindow.Control.Controls[0] as PpBrowser;
                        if (!br1.Visible) break;
                        TreeView selectedTabView1 = (TreeView)br1.TabCtrl.SelectedTab.Controls[0];
                        if (selectedTabView1.SelectedNode == null || selectedTabView1.SelectedNode.Tag == null) break;
                        NodeBase nodeBase1 = (NodeBase)selectedTabView1.SelectedNode.Tag;
                        if (!(nodeBase1 is NodeMachiningSurfaceSolution) && !(nodeBase1 is NodePathProcedure)) break;
                        if (br1.IsPathOpen(selectedTabView1.SelectedNode)) break;
                        e.Enabled = true;
                        break;
                        
                    // Needs a surface solution or path procedure that is not open and has an
                    // application property. Machining enables the button, Machining_SpdChg enables
                    // it only for a path that is not a learning path, and any other process type
                    // leaves it disabled.
                    case "RIBBON_MODIFY_MACHINING_FORCE":
                        e.Enabled = false;
                        if (BrowserToolWindow == null) break;                   // BrowserCtrl - ToolWindow is not created
                        if (BrowserToolWindow.Control.Controls.Count == 0) break;   // BrowserCtrl - ToolWindow Control has no ctrl, should not happen
                        PpBrowser br2 = BrowserToolWindow.Control.Controls[0] as PpBrowser;
                        if (!br2.Visible) break;
                        TreeView selectedTabView2 = (TreeView)br2.TabCtrl.SelectedTab.Controls[0];
                        if (selectedTabView2.SelectedNode == null || selectedTabView2.SelectedNode.Tag == null) break;
                        NodeBase nodeBase2 = (NodeBase)selectedTabView2.SelectedNode.Tag;
                        // The LgTask gives access to the Task, which GetApplicationProperty needs
                        // to look up the path's application property by name.
                        LgTask lg2 = new LgTask(nodeBase2.RsData);
                        if (nodeBase2 is NodeMachiningSurfaceSolution)
                        {
                            if (br2.IsPathOpen(selectedTabView2.SelectedNode)) break;
                            NodeMachiningSurfaceSolution nodeL = (NodeMachiningSurfaceSolution)selectedTabView2.SelectedNode.Tag;

                            ApplicationProperty appT2 = ApplicationProperty.GetApplicationProperty(lg2.Task, nodeL.LgSurfaceSolutionProc.ApplicationPropertyName);
                            if (appT2 == null) break;
                            if (appT2.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
                            {
                                LgPath lgPath = nodeL.LgSurfaceSolutionProc;
                                if (lgPath.IsLearningPath) break;
                                e.Enabled = true;
                            }
                            else if (appT2.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
                            {
                                e.Enabled = true;
                            }
                        }
                        else if (nodeBase2 is NodePathProcedure)
                        {
                            if (br2.IsPathOpen(selectedTabView2.SelectedNode)) break;
                            NodePathProcedure nodeL = (NodePathProcedure)selectedTabView2.SelectedNode.Tag;
                            ApplicationProperty appT2 = ApplicationProperty.GetApplicationProperty(lg2.Task, nodeL.LgPath.ApplicationPropertyName);
                            if (appT2 == null) break;
                            if (appT2.RobotProcessType == PpRobotProcess.RobotProcessType.Machining_SpdChg)
                            {
                                if (nodeL.LgPath.IsLearningPath) break;
                                e.Enabled = true;
                            }
                            else if (appT2.RobotProcessType == PpRobotProcess.RobotProcessType.Machining)
                            {
                                e.Enabled = true;
                            }
                        }
                        break;

                    case "RIBBON_EXPORT_RWM":
                        // RWM export is offered only when a NodeTask is selected in the selected
                        // tab's tree. Any other node type leaves it disabled.
                        e.Enabled = false;
                        if (BrowserToolWindow == null) break;
                        if (BrowserToolWindow.Control.Controls.Count == 0) break;   // BrowserCtrl-"Control" has no ctrl, should not happen
                        PpBrowser br11 = BrowserToolWindow.Control.Controls[0] as PpBrowser;
                        if (!br11.Visible) break;
                        TreeView selectedTabView11 = (TreeView)br11.TabCtrl.SelectedTab.Controls[0];
                        if (selectedTabView11.SelectedNode == null || selectedTabView11.SelectedNode.Tag == null) break;
                        NodeBase nodeTask11 = (NodeBase)selectedTabView11.SelectedNode.Tag;
                        if (nodeTask11 is NodeTask)
                        {
                            e.Enabled = true;
                        }
                        break;

                    case "RIBBON_EXPORT_RAPID":
                        e.Enabled = false;
                        if (BrowserToolWindow == null) break;
                        if (BrowserToolWindow.Control.Controls.Count == 0) break;   // BrowserCtrl-"Control" has no ctrl, should not happen
                        PpBrowser br12 = BrowserToolWindow.Control.Controls[0] as PpBrowser;
                        if (!br12.Visible) break;
                        TreeView selectedTabView12 = (TreeView)br12.TabCtrl.SelectedTab.Controls[0];
                        if (selectedTabView12.SelectedNode == null || selectedTabView12.SelectedNode.Tag == null) break;
                        // RAPID export needs both a NodeTask selection and a task whose LgTask
                        // reports Synchronized. For example, a task node in a task that has not
                        // been synced stays greyed out.
                        NodeBase nodeBase12 = (NodeBase)selectedTabView12.SelectedNode.Tag;
                        LgTask lg = new LgTask(nodeBase12.RsData);
                        if (nodeBase12 is NodeTask && lg.Synchronized)  e.Enabled = true;        // only when Task is Synced
                        break;


                    case "RIBBON_DIAGNOSTICS_HEAL":
                        // Check and Heal is enabled whenever a project is open and no wizard,
                        // diagnosis, load or unload is active.
                        e.Enabled = true;
                        break;
                }
                }
            }
            catch (Exception) { }
        }

        private static void UIEnvironment_ActiveRibbonTabChanged(object sender, EventArgs e)
        {
            // Entering the machining tab restores the remembered visibility of the three windows
            // and resets that memory, unless the user came straight back from Modify, which hid
            // nothing.
            if (UIEnvironment.ActiveRibbonTab.Id == "MACHINING_RIBBON_TAB_NAME")
            {
                if (changeFromModifyTab)
                {
                    changeFromModifyTab = false;                    
                }
                else
                {
                    if (BrowserToolWindow != null)
                    {
                        // The tab-switch flag is set before Visible changes, so the VisibleChanged
                        // handler that the assignment raises sees it.
                        browserToolWindowVisibleChangeByTabChange = true;
                        BrowserToolWindow.Visible = browserToolWindowVisibleStatusBefore;
                        browserToolWindowVisibleStatusBefore = false;
                    }
                    if (PathViewToolWindow != null)
                    {
                        pathViewVisibleChangeByTabChange = true;
                        PathViewToolWindow.Visible = pathviewToolWindowVisibleStatusBefore; 
                        pathviewToolWindowVisibleStatusBefore = false;
                    }
                    
                    if (PropertiesToolWindow != null)
                    {
                        PropertiesToolWindow.Visible = propertiesToolWindowVisibleStatusBefore;
                        propertiesToolWindowVisibleStatusBefore = false;
                    }
                }

                changeFromMachiningTab = true;   // to ignore the change from other tab to modify and then to machining tab
            }
            else if (UIEnvironment.ActiveRibbonTab.Id == "Modify")
            {
                // Modify reached directly from the machining tab hides nothing. Marking it lets
                // the next return to machining skip the restore.
                if (changeFromMachiningTab)
                {
                    changeFromModifyTab = true;   // to ignore the change from other tab to modify and then to machining tab
                    changeFromMachiningTab = false;
                }
            }
            else
            {
                // Any other tab hides the windows and records which were shown. For example, if
                // the browser is shown and the properties window hidden when leaving, only the
                // browser is shown again on return.
                if (BrowserToolWindow != null)
                {
                    browserToolWindowVisibleChangeByTabChange = true;
                    if (BrowserToolWindow.Visible)
                        browserToolWindowVisibleStatusBefore = true;
                    BrowserToolWindow.Visible = false;
                }
                if (PathViewToolWindow != null)
                {
                    pathViewVisibleChangeByTabChange = true;
                    if (PathViewToolWindow.Visible)
                        pathviewToolWindowVisibleStatusBefore = true;
                    PathViewToolWindow.Visible = false;
                }
                
                if (PropertiesToolWindow != null)
                {
                    if (PropertiesToolWindow.Visible)
                        propertiesToolWindowVisibleStatusBefore = true;
                    PropertiesToolWindow.Visible = false;
                }

                // Both round-trip flags are cleared here, so a later trip through Modify that
                // started from another tab does not suppress the restore.
                if (changeFromModifyTab)
                {
                    changeFromModifyTab = false;
                }
                if (changeFromMachiningTab)
                {
                    changeFromMachiningTab = false;
                }
            }
        }

        private static void prj_Saved(object sender, EventArgs e)
        {
            // On each station save, sets program names for all tasks and saves the programs in all
            // motion tasks inside an undo step that appends to the latest step when any exist.
            // UndoStepStart also pauses change supervision until UndoStepEnd.
            if (BrowserToolWindow != null && myVc != null)
            {
                UndoStepStart(ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + " Save program to VC", true);

                // Set program names for all known tasks
                if (myVc.SetProgramNameAllTasks())
                {
                    myVc.SaveProgramInAllMotionTasks();
                }
                else
                {
                    // When setting the program names fails, nothing is saved to the VC, and a
                    // warning with an empty header is logged.
                    OutputLog(LogMessageSeverity.Warning, "", ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ": Failed to save program in VC.");
                }

                // Ends the step even when the program-name step failed, which also restarts change
                // supervision.
                UndoStepEnd();
            }
        }
        #endregion
        #region Station Event Handlers

        private void stn_Closed(object sender, EventArgs e)
        {
            try
            {
                // Closing the station unloads the add-in. Errors from Deactivate are ignored,
                // because the station is already closing.
                Deactivate();
            }
            catch { }
        }

        #endregion

        #region VC Event Handlers

        private static void myVc_ControllerDisconnected(object r, EventArgs e)
        {
            // Only arms the close timer, so Deactivate runs one second later from closeMPP_Tick on
            // the UI thread, not inside the disconnect event.
            _TimerClosePP.Interval = 1000;
            _TimerClosePP.Enabled = true;
            _TimerClosePP.Start();
        }


        private void closeMPP_Tick(object sender, System.EventArgs e)
        {
            // The timer is stopped before deactivating, so it fires only once even if Deactivate
            // takes longer than the interval.
            _TimerClosePP.Enabled = false;
            _TimerClosePP.Stop();
            try
            {
                Deactivate();
            }
            catch { }
        }
        #endregion

        #region Undo Event Handlers

        private static void UndoContext_Undone(object sender, EventArgs e)     // for all commands
        {
            // Ignores notifications while an undo step is open. A completed undo marks the change
            // list as undone, requests a program-tree refresh and restarts the 500 ms refresh
            // delay.
            if (!Project.UndoContext.IsInUndoStep) 
            {
                _ObjectChangedDatas.UnReDone = true;
                _ObjectChangedDatas.RefreshProgTree = true;
                ActivateRefresh(500);
            }
        }

        private static void UndoContext_Redone(object sender, EventArgs e)     // for all commands
        {
            // Same handling as for undo. Both handlers set the same two flags, so the browser
            // cannot tell a redo from an undo through them.
            if (!Project.UndoContext.IsInUndoStep) 
            {
                _ObjectChangedDatas.UnReDone = true;
                _ObjectChangedDatas.RefreshProgTree = true;
                ActivateRefresh(500);
            }
        }

        #endregion





        #region Public Methods

        public static bool IsWizardShowing
        {
            get
            {
                return _wizardShowing;
            }
            set
            {
                // Enables or disables every add-in window along with the flag. BrowserToolWindow
                // is used without a null check, so it must exist whenever this is set, while the
                // other windows are optional.
                _wizardShowing = value;

                if (_wizardShowing)
                {
                    BrowserToolWindow.Control.Enabled = false;
                    if (PathViewToolWindow != null) PathViewToolWindow.Control.Enabled = false;
                    if (PropertiesToolWindow != null) PropertiesToolWindow.Control.Enabled = false;
                    if (PathTargetViewToolWindow != null) PathTargetViewToolWindow.Control.Enabled = false;
                }
                else
                {
                    BrowserToolWindow.Control.Enabled = true;
                    if (PathViewToolWindow != null) PathViewToolWindow.Control.Enabled = true;
                    if (PropertiesToolWindow != null) PropertiesToolWindow.Control.Enabled = true;
                    if (PathTargetViewToolWindow != null) PathTargetViewToolWindow.Control.Enabled = true;
                }
            }
        }


        public static bool IsDiagnosisShowing
        {
            get
            {
                return _diagnosisShowing;
            }
            set
            {
                // Same pattern as the wizard, except the properties window stays enabled. Hiding
                // the properties window sets this back to false through its VisibleChanged
                // handler.
                _diagnosisShowing = value;

                if (_diagnosisShowing)
                {
                    BrowserToolWindow.Control.Enabled = false;
                    if (PathViewToolWindow != null) PathViewToolWindow.Control.Enabled = false;
                    if (PathTargetViewToolWindow != null) PathTargetViewToolWindow.Control.Enabled = false;
                }
                else
                {
                    BrowserToolWindow.Control.Enabled = true;
                    if (PathViewToolWindow != null) PathViewToolWindow.Control.Enabled = true;
                    if (PathTargetViewToolWindow != null) PathTargetViewToolWindow.Control.Enabled = true;
                }
            }
        }

        public static string GetLicenseValidDate()
        {
            // Checks the license on each call and replaces the text with a fixed message on
            // failure. The date itself is read only by the first pvLicenseValid call of the
            // session.
            if (!pvLicenseValid("Machining_PowerPac", cLicenseVersionNumber, false))
            {
                _ExpirationDate = "No License found";
            }
            return _ExpirationDate;
        }

        /// <summary>
        /// After the first license check, no later check reads the date or logs the missing-license
        /// warning again.
        /// </summary>
        private static bool _LicenseInfoDisplayed = false;       // avoid continuous displaysing the same info in output window
        // Keep license for the current session if paramter equals true
        private static bool pvLicenseValid(string Feature, string Version, bool Keep)
        {
            // Acquires the feature license with a session hold. On the first call only, a success
            // stores the expiry date and a failure logs a warning with the feature and version.
            // Any exception is logged as information and returns false.
            bool output_LicenseOk = false;
            LicenseInformation licenseInfo = new LicenseInformation();
            
            try
            {
                output_LicenseOk = LicenseValidator.AcquireLicense(Feature, LicenseHoldType.SessionHold);

                if (output_LicenseOk && !_LicenseInfoDisplayed)
                {
                    LicenseValidator.GetLicenseInformation(Feature, ref licenseInfo);
                    _ExpirationDate = licenseInfo.ExpirationDate.ToShortDateString();
                }
                else if (!_LicenseInfoDisplayed)
                {
                    OutputLog(LogMessageSeverity.Warning, "Machining PowerPac License Check.", "Did NOT find license: " + Feature + " " + Version);
                }
                _LicenseInfoDisplayed = true;
                return output_LicenseOk;

            }
            catch (Exception e)
            {
                OutputLog(LogMessageSeverity.Information, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ": Failed to Check License.", e.Message);
                return false;
            }
        }

 
        // Releases a license previously acquired bye AcquireLicense
        private static void LicenseRelease(string Feature)
        {
            try
            {
                // The stored expiry text is cleared only when the release succeeds. A failed
                // release keeps it and logs the message as information.
                LicenseValidator.ReleaseLicense(Feature);
                _ExpirationDate = string.Empty;
            }
            catch (Exception e)
            {
                OutputLog(LogMessageSeverity.Information, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", e.Message);
            }
        }



        // called in OnActivate
        private bool OpenProcessPac()
        {
            try
            {
                // Guards only the VC setup below. The flag is cleared in both the success and
                // catch paths before any UI is built, so a false return here means no window, tab
                // or handler was created yet.
                _PP_Loading = true;

                // Settings and the interface helper are rebuilt on each activation, and the
                // settings are loaded before the VC is touched.
                AppSettings = new AppSettings();
                InterfaceHelper = new InterfaceHelper();
                AppSettings.LoadAppSettings();

                // Reuses a VC left by an earlier AllControllersStarted call. The disconnect
                // handler is attached only when the object is created, so it is never attached
                // twice.
                if (myVc == null)
                {
                    myVc = new VC();
                    myVc.ControllerDisconnected += new VC.VCEventHandler(myVc_ControllerDisconnected);
                }
                // The scanner is started only when the VC lists no controllers yet.
                // AllControllersStarted rescans when the count differs.
                if (myVc.RsVirtControllers.List.Count == 0)
                {
                    myVc.InitScanner();
                }
                // Default modules are loaded only after controller information was read. Otherwise
                // the exception lands in the catch and activation fails before any UI exists.
                if (myVc.UpdateControllerInfo())
                {
                    myVc.LoadDefaultModulesInVc();
                }
                else
                {
                    throw new Exception("Get information from VC failed.");
                }

                _PP_Loading = false;
            }
            catch
            {
                _PP_Loading = false;
                return false;
            }

            // The close timer gets its interval only when a disconnect arms it.
            _TimerClosePP = new System.Windows.Forms.Timer();
            _TimerClosePP.Enabled = false;
            _TimerClosePP.Tick += new EventHandler(closeMPP_Tick);

            // The one-second interval is a starting value only, because ActivateRefresh sets the
            // interval again before each start.
            _TimerDoRefreshOperations = new System.Windows.Forms.Timer();
            _TimerDoRefreshOperations.Interval = 1000;
            _TimerDoRefreshOperations.Enabled = false;
            _TimerDoRefreshOperations.Tick += new EventHandler(TimerDoRefreshOperations_Tick);

            _ObjectChangedDatas = new PpObjectChangedDatas();

            // Order matters: the properties window docks relative to the browser, so the browser
            // comes first, and the visibility loop below reads _ribbonTab.Id, so the tab comes
            // before both.
            AddProcessRibbonTab();
            AddBrowserView();
            AddPropertiesToolWindow();

            // Copies the Ids of the windows to keep into a list used for the Contains checks in
            // the loop.
            ArrayList list = new ArrayList();
            foreach (string item in _visibleWindows)
            {
                list.Add(item);
            }

            foreach (Window window in UIEnvironment.Windows)
            {
                // A listed Id, or a window whose Id is null, falls to the else branch and stays
                // visible on the machining tab. Every other window is hidden there.
                if (window != null && window.Id != null && !list.Contains(window.Id))
                {
                    window.SetTabVisibility(_ribbonTab.Id, false); // hide all other windows on the machining tab
                }
                else
                {
                    window.SetTabVisibility(_ribbonTab.Id, true); // keep the listed windows visible on the machining tab
                }
            }
            // The add-in's own windows are among UIEnvironment.Windows and not in the keep list,
            // so the loop hid them. These calls show them on the tab again.
            if (BrowserToolWindow != null)
            {
                BrowserToolWindow.SetTabVisibility(_ribbonTab.Id, true);
            }
            if (PathViewToolWindow != null)
            {
                PathViewToolWindow.SetTabVisibility(_ribbonTab.Id, true);
            }
            if (PathTargetViewToolWindow != null)
            {
                PathTargetViewToolWindow.SetTabVisibility(_ribbonTab.Id, true);
            }
            if (PropertiesToolWindow != null)
            {
                PropertiesToolWindow.SetTabVisibility(_ribbonTab.Id, true);
            }
            // The tab is selected before the ActiveRibbonTabChanged handler is attached below, so
            // this first switch restores no remembered visibility.
            ActiveivateWindow(BrowserToolWindow);
            UIEnvironment.ActiveRibbonTab = _ribbonTab;

            // Undo and redo hooks let the views refresh after any undo or redo in the host, not
            // only after the add-in's own steps.
            Project.UndoContext.Redone += new EventHandler(UndoContext_Redone);
            Project.UndoContext.Undone += new EventHandler(UndoContext_Undone);

            UIEnvironment.ActiveRibbonTabChanged += new EventHandler(UIEnvironment_ActiveRibbonTabChanged);
            UIEnvironment.UpdateCommandUI += new UpdateCommandUIEventHandler(UIEnvironment_UpdateCommandUI);
            UIEnvironment.TrackCommandBarControl += new TrackCommandBarControlEventHandler(UIEnvironment_TrackCommandBarControl);

            // Save and close hooks are attached only for a Station. CloseProcessPac removes them
            // from whatever project is active when it runs.
            if (Project.ActiveProject != null)
            {
                Project pt = Project.ActiveProject;

                if (pt is Station)
                {
                    Station stn = (Station)pt;
                    pt.Saved += new EventHandler(prj_Saved);
                    stn.Closed += new EventHandler(stn_Closed);
                }
            }

            // Change supervision starts last, once the change list and refresh timer it feeds
            // exist.
            ActDataChangeSupervision(200);

            return true;
        }


        private void CloseProcessPac(bool RemoveSimulationModules)
        {
            try
            {
                // Supervision stops first, so no refresh is queued while the views that the
                // refresh reaches are being removed. The path windows go before the properties
                // window, then the browser, and the tab goes last.
                _PP_UnLoading = true;
                DeactDataChangeSupervision();

                RemovePathView();
                RemovePathTargetView();
                RemovePropertiesToolWindow();
                RemoveBrowserView();
                RemoveProcessRibbonTab();

                // Temporary simulation modules are removed only when the caller asks for it and a
                // VC exists. Both callers in this class pass true.
                if (RemoveSimulationModules && myVc != null)
                {
                    myVc.RemoveAllTempSimulationModules();
                }

                // Removing a handler that was never added has no effect, so this teardown also
                // works after a setup that stopped early.
                Project.UndoContext.Redone -= new EventHandler(UndoContext_Redone);
                Project.UndoContext.Undone -= new EventHandler(UndoContext_Undone);
                UIEnvironment.ActiveRibbonTabChanged -= new EventHandler(UIEnvironment_ActiveRibbonTabChanged);
                UIEnvironment.UpdateCommandUI -= new UpdateCommandUIEventHandler(UIEnvironment_UpdateCommandUI);
                UIEnvironment.TrackCommandBarControl -= new TrackCommandBarControlEventHandler(UIEnvironment_TrackCommandBarControl);

                if (Project.ActiveProject != null)
                {
                    Project pt = Project.ActiveProject;
                    // Saved is removed for any project, and Closed only for a Station, matching
                    // how OpenProcessPac added them.
                    pt.Saved -= new EventHandler(prj_Saved);
                    if (pt is Station)
                    {
                        Station stn = (Station)pt;
                        stn.Closed -= new EventHandler(stn_Closed);
                    }
                }

                _PP_UnLoading = false;
            }
           
            catch (Exception e)
            {
                OutputLog(LogMessageSeverity.Information, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ": Failed to Close PowerPac.", e.Message);
            }
            finally
            {
                // Clears the flag even when teardown threw, so commands and controller checks work
                // again afterwards.
                _PP_UnLoading = false;
            }
            
        }

        // Called in CanActivate
        // If the controller is not started yet
        // we return a reasob so an exception is not generated.
        // We also check if the VC (mep) exists, and create it if necessary
        private static bool AllControllersStarted()
        {
            bool rc = false;
            // Requires that no controller is starting and no load or unload is running, then
            // creates the VC if missing. For example, with 2 station controllers and 2 listed in
            // the VC the result is true without a scan, while 3 against 2 returns InitScanner's
            // result.
            if (AllRsControllersStarted() && !_PP_Loading && !_PP_UnLoading)
            {
                try
                {
                    Station stn = (Station)Project.ActiveProject;
                    if (myVc == null)
                    {
                        myVc = new VC();
                        myVc.ControllerDisconnected += new VC.VCEventHandler(myVc_ControllerDisconnected);
                    }

                    if (stn.Irc5Controllers.Count != myVc.RsVirtControllers.List.Count)
                    {
                        rc = myVc.InitScanner();
                    }
                    else
                    {
                        rc = true;
                    }
                }
                catch (Exception e)
                {
                    // A failure here is logged as a start-up problem and makes CanActivate report
                    // the controller as not ready.
                    OutputLog(LogMessageSeverity.Error, ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC") + ":", "Start-Up problem: " + e.Message);
                    rc = false;
                }
            }
            return rc;
        }

        // Called from AllControllersStarted
        private static bool AllRsControllersStarted()
        {
            bool rc = false;
            // Returns false at once while loading or unloading, before the station is inspected.
            bool inProcess_PP_Load_PP_UnLoad = _PP_Loading | _PP_UnLoading;
            if (inProcess_PP_Load_PP_UnLoad) return rc;
            Project prj = Project.ActiveProject;
            if (prj is Station)
            {
                Station stn = (Station)Project.ActiveProject;
                // A station with no controllers returns false, so the add-in cannot activate
                // without one. A single controller in the Starting state is enough to return
                // false.
                if (stn.Irc5Controllers.Count > 0)
                {
                    rc = true;
                    int countCntrls = stn.Irc5Controllers.Count;

                    for (int i = 0; i < countCntrls; i++)
                    {
                        if (stn.Irc5Controllers[i].SystemState == SystemState.Starting)
                        {
                            rc = false;
                            break;
                        }
                    }
                }
            }
            return rc;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// ActiveivateWindow - activates UIEnvironment window
        /// </summary>
        private static void ActiveivateWindow(Window w)
        {
            try
            {
                // A failure to activate the window only reaches the debug log, which prints
                // nothing unless DebugMode is set.
                Window.ActiveWindow = w;
            }
            catch (Exception e)
            {
                OutputLogDebug("ActiveivateWindow", e.Message);
            }
        }


        public static void OutputLogDebug(string Text)
        {
            // Logs only in debug mode. If the message with the app category throws, it retries
            // once without a category.
            if (AppSettings.DebugMode)
            {
                try
                {
                    Logger.AddMessage(new LogMessage(Text, ResManager.GetString("PP_APPNAME"), LogMessageSeverity.Information));
                }
                catch
                {
                    Logger.AddMessage(new LogMessage(Text, LogMessageSeverity.Information));
                }
            }
        }


        public static void OutputLogDebug(string Header, string Text)
        {
            if (AppSettings.DebugMode)
            {
                try
                {
                    // Header and text are joined with a single space, as in OutputLog.
                    Logger.AddMessage(new LogMessage(Header + " " + Text, ResManager.GetString("PP_APPNAME"), LogMessageSeverity.Information));
                }
                catch
                {
                    Logger.AddMessage(new LogMessage(Header + " " + Text, LogMessageSeverity.Information));
                }
            }
        }


        public static void OutputLog(LogMessageSeverity Severity, string Header, string Text)
        {
            try
            {
                // Header and text are joined with a space, so an empty header gives a message that
                // starts with a space. If the category call throws, the message is logged again
                // without a category and the exception text is not used.
                Logger.AddMessage(new LogMessage(Header + " " + Text, ResManager.GetString("PP_APPNAME"), Severity));
            }
            catch (Exception e1)
            {
                string e = e1.Message;
                Logger.AddMessage(new LogMessage(Header + " " + Text, Severity));
            }
        }


        public static void OutputErrorLog(string Header, string Message)
        {
            try
            {
                // Any exception that escapes OutputLog is answered with a plain uncategorized
                // error message.
                OutputLog(LogMessageSeverity.Error, Header, Message);
            }
            catch
            {
                Logger.AddMessage(new LogMessage(Header + " " + Message, LogMessageSeverity.Error));
            }
        }


        public static void CreateSyncToVcLogMessage(string Header, List<SyncLogMessage> MessageList, bool LogErrorsOnly)
        {
            // Appends each string argument after a space. For example, Header "T1", Id "E42" and
            // arguments "p1", "p2" give " T1 synchronize to VC: E42 p1 p2". LogErrorsOnly drops
            // information and warning entries but never errors.
            for (int i = 0; i < MessageList.Count; i++)
            {
                SyncLogMessage o = MessageList[i];
                string TextStr = string.Empty;
                for (int t = 0; t < o.StringArguments.Count; t++)
                {
                    TextStr = TextStr + " " + o.StringArguments[t];
                }
                if (o.Severity == SyncLogMessageSeverity.Information && !LogErrorsOnly)
                {
                    OutputLog(LogMessageSeverity.Information, "", Header + " synchronize to VC: " + o.Id + TextStr);
                }
                else if (o.Severity == SyncLogMessageSeverity.Warning && !LogErrorsOnly)
                {
                    OutputLog(LogMessageSeverity.Warning, "", Header + " synchronize to VC: " + o.Id + TextStr);
                }
                else if (o.Severity == SyncLogMessageSeverity.Error)
                {
                    OutputLog(LogMessageSeverity.Error, "", Header + " synchronize to VC: " + o.Id + TextStr);
                }
            }
        }

        public static void CreateSyncToVcLogMessage2(string Header, ArrayList MessageList, bool LogErrorsOnly)
        {
            // Same as the list version, but each ArrayList element is cast to SyncLogMessage, so
            // any other element type throws out of the loop.
            for (int i = 0; i < MessageList.Count; i++)
            {
                SyncLogMessage o = (SyncLogMessage)MessageList[i];
                string TextStr = string.Empty;
                for (int t = 0; t < o.StringArguments.Count; t++)
                {
                    TextStr = TextStr + " " + o.StringArguments[t];
                }
                if (o.Severity == SyncLogMessageSeverity.Information && !LogErrorsOnly)
                {
                    OutputLog(LogMessageSeverity.Information, "", Header + " synchronize to VC: " + o.Id + TextStr);
                }
                else if (o.Severity == SyncLogMessageSeverity.Warning && !LogErrorsOnly)
                {
                    OutputLog(LogMessageSeverity.Warning, "", Header + " synchronize to VC: " + o.Id + TextStr);
                }
                else if (o.Severity == SyncLogMessageSeverity.Error)
                {
                    OutputLog(LogMessageSeverity.Error, "", Header + " synchronize to VC: " + o.Id + TextStr);
                }
            }
        }



        public static bool UndoStepIsInUndoStep()
        {
            return Project.UndoContext.IsInUndoStep;
        }

        public static string UndoStepCurrentName()
        {
            return Project.UndoContext.CurrentUndoStepName;
        }


        public static void UndoStepStart(string undoStepName, bool appendIfPossible)
        {
            // Shows the wait cursor and pauses change supervision until UndoStepEnd. An open step
            // is appended to, and with appendIfPossible any existing step is appended to as well.
            // For example, with 3 steps on the stack the changes join step 3, and only an empty
            // stack or appendIfPossible false begins a named step.
            Cursor.Current = Cursors.WaitCursor;
            DeactDataChangeSupervision();

            if (Project.UndoContext.IsInUndoStep)
            {
                Project.UndoContext.AppendToUndoStep();
            }
            else
            {
                if (appendIfPossible && Project.UndoContext.NumUndoSteps > 0)
                {
                    Project.UndoContext.AppendToUndoStep();
                }
                else
                {
                    // The value returned by BeginUndoStep is discarded.
                    _ = Project.UndoContext.BeginUndoStep(undoStepName);
                }
            }
       }

        public static void UndoStepEnd()
        {
            // Must follow UndoStepStart: it closes the step, restarts change supervision and
            // restores the default cursor. Skipping it leaves supervision off, so views stop
            // refreshing on project changes.
            Project.UndoContext.EndUndoStep();
            ActDataChangeSupervision(200);    // reset Supervision
            Cursor.Current = Cursors.Default;
        }

        // Deletes the undo stack
        public static void UndoStepCLear()
        {
            Project.UndoContext.Clear();
        }

        // The current (selected) Undo-Step will be removed. The predecessor Undo Step become current
        public static void UndoStepRollback()
        {
            Project.UndoContext.CancelUndoStep(CancelUndoStepType.Rollback);
        }


        public static void ActDataChangeSupervision(int SupervisionStartDelayTime)
        {
            // The flag makes repeated calls subscribe the handler only once. The delay argument
            // does not change when supervision starts.
            if (!_DataSupervisionActive)
            {
                _DataSupervisionActive = true;
                ProjectObject.ProjectObjectChanged += new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);
            }
        }

        public static void DeactDataChangeSupervision()
        {
            // Turning supervision off twice is harmless, because only the first call removes the
            // handler.
            if (_DataSupervisionActive)
            {
                _DataSupervisionActive = false;
                ProjectObject.ProjectObjectChanged -= new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);
            }
        }


        private static void ProjectObject_ProjectObjectChanged(object sender, ProjectObjectChangedEventArgs e)
        {
            try
            {
                // Objects whose ToString returns "Dummy" are skipped before any type test.
                if (e.ChangedObject.ToString() == "Dummy")
                {
                    return;
                }

                #region ProcessPP
                // An added station is ignored, and the method returns before any later branch is
                // tested.
                if (e.ChangedObject is Station && e.ChangeType == ProjectObjectChangeType.Added)
                {
                    return;
                }

                // if a new task was added
                else if (e.ChangedObject is RsTask && e.ChangeType == ProjectObjectChangeType.Added)
                {
                    RsTask rsTask = (RsTask)e.ChangedObject;
                    // Only tasks whose parent is an RsIrc5Controller are queued. Tasks added
                    // elsewhere are ignored.
                    if (rsTask.Parent is RsIrc5Controller)
                    {
                        AddToObjectChangedDataList(rsTask, e.ChangeType);
                    }
                }

                // if a target gets renamed
                else if (e.ChangedObject is RsTarget && e.ChangeType == ProjectObjectChangeType.Renamed)
                {
                    AddToObjectChangedDataList((RsTarget)e.ChangedObject, e.ChangeType);
                }

                // if a target gets removed
                else if (e.ChangedObject is RsTarget && e.ChangeType == ProjectObjectChangeType.Removed)
                {
                    AddToObjectChangedDataList((RsTarget)e.ChangedObject, e.ChangeType);
                }

                // if a target gets added
                else if (e.ChangedObject is RsTarget && e.ChangeType == ProjectObjectChangeType.Added)
                {
                    RsTarget target = (RsTarget)e.ChangedObject;
                    AddToObjectChangedDataList(target, e.ChangeType);
                }

                // any other change of a target
                else if (e.ChangedObject is RsTarget)
                {
                    AddToObjectChangedDataList((RsTarget)e.ChangedObject, e.ChangeType);
                }

                // if a JointTarget gets removed
                else if (e.ChangedObject is RsJointTarget && e.ChangeType == ProjectObjectChangeType.Removed)
                {
                    // Joint target removals go to the overload that queues them only while the
                    // path view has open views. Other joint target changes are ignored.
                    AddToObjectChangedDataList((RsJointTarget)e.ChangedObject, e.ChangeType);
                }

                // other JointTarget changes are not handled
                else if (e.ChangedObject is RsJointTarget)
                {
                }

                // if a WorkObject gets renamed
                else if (e.ChangedObject is RsWorkObject && e.ChangeType == ProjectObjectChangeType.Renamed)
                {
                    AddToObjectChangedDataList((RsWorkObject)e.ChangedObject, e.ChangeType);
                }

                // if a WorkObject is removed
                else if (e.ChangedObject is RsWorkObject && e.ChangeType == ProjectObjectChangeType.Removed)
                {
                    AddToObjectChangedDataList((RsWorkObject)e.ChangedObject, e.ChangeType);
                }

                // if a WorkObject gets moved
                else if (e.ChangedObject is RsWorkObject && e.ChangeType == ProjectObjectChangeType.Moved)
                {
                    // Work objects are queued for renames, removals and moves. Other work object
                    // changes fall into the empty branch below.
                    AddToObjectChangedDataList((RsWorkObject)e.ChangedObject, e.ChangeType);
                }

                // other WorkObject changes are not handled
                else if (e.ChangedObject is RsWorkObject)
                {
                }

                // if a ToolData gets renamed
                else if (e.ChangedObject is RsToolData && e.ChangeType == ProjectObjectChangeType.Renamed)
                {
                    // Tool data is queued only for renames and removals.
                    AddToObjectChangedDataList((RsToolData)e.ChangedObject, e.ChangeType);

                }

                // if a ToolData gets removed
                else if (e.ChangedObject is RsToolData && e.ChangeType == ProjectObjectChangeType.Removed)
                {
                    AddToObjectChangedDataList((RsToolData)e.ChangedObject, e.ChangeType);
                }

                // other ToolData changes are not handled
                else if (e.ChangedObject is RsToolData)
                {
                }

                // if a Path gets renamed
                else if (e.ChangedObject is RsPathProcedure && e.ChangeType == ProjectObjectChangeType.Renamed)
                {
                    AddToObjectChangedDataList((RsPathProcedure)e.ChangedObject, e.ChangeType);
                }

                // if a Path gets removed
                else if (e.ChangedObject is RsPathProcedure && e.ChangeType == ProjectObjectChangeType.Removed)
                {
                    // Path procedures are queued for renames, removals and additions, and other
                    // path procedure changes fall through to the branches below.
                    AddToObjectChangedDataList((RsPathProcedure)e.ChangedObject, e.ChangeType);
                }

                // if a Path gets added
                else if (e.ChangedObject is RsPathProcedure && e.ChangeType == ProjectObjectChangeType.Added)
                {
                    AddToObjectChangedDataList((RsPathProcedure)e.ChangedObject, e.ChangeType);
                }

                // if an Instruction Moved Up, Down inside Path
                else if (!(e.ChangedObject is RsPathProcedure) && e.ChangeType == ProjectObjectChangeType.Moved
                    && PathViewToolWindow != null
                    && e.ChangedObject.Parent != null && e.ChangedObject.Parent is RsInstruction
                    && e.ChangedObject.Parent.Parent != null && e.ChangedObject.Parent.Parent is RsPathProcedure)
                {
                    // A move of an object whose parent is an instruction inside a path procedure
                    // is queued as a Moved change of that path procedure, and only while the path
                    // view window exists.
                    RsPathProcedure rsPathInOut = (RsPathProcedure)e.ChangedObject.Parent.Parent;
                    AddToObjectChangedDataList(rsPathInOut, e.ChangeType);
                }
                return;
#endregion
            }
            catch (Exception ex)
            {
                // Handler errors go only to the debug log, so a failing change notification is
                // silent unless DebugMode is set.
                OutputLogDebug(ResManager.GetString("MSG_TEXT_MACHININT_POWERPAC"), "ProjectObject_ProjectObjectChanged: " + ex.Message);
            }
        }

        private static void AddToObjectChangedDataList(Station stn, ProjectObjectChangeType ChangeType)
        {
            // Each overload queues one entry and restarts the 500 ms delay, so a burst of changes
            // leads to a single refresh.
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(stn, ChangeType));
            ActivateRefresh(500);
        }

        private static void AddToObjectChangedDataList(RsTask Task, ProjectObjectChangeType ChangeType)
        {
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(Task, ChangeType));
            ActivateRefresh(500);
        }

        private static void AddToObjectChangedDataList(Mechanism Mech, ProjectObjectChangeType ChangeType)
        {
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(Mech, ChangeType));
            ActivateRefresh(500);
        }

        private static void AddToObjectChangedDataList(RsPathProcedure PathProcedure, ProjectObjectChangeType ChangeType)
        {
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(PathProcedure, ChangeType));
            ActivateRefresh(500);
        }

        private static void AddToObjectChangedDataList(RsTarget Target, ProjectObjectChangeType ChangeType)
        {
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(Target, ChangeType));
            ActivateRefresh(500);
        }

        private static void AddToObjectChangedDataList(RsJointTarget JointTarget, ProjectObjectChangeType ChangeType)
        {
            // Joint targets are queued only while the path view has open item lists. Otherwise the
            // change is dropped and no refresh is requested.
            if (PathViewToolWindow != null)
            {
                PathView pathView = PathViewToolWindow.Control as PathView;
                if (pathView != null && pathView.ItemLists.HasOpenViews)
                {
                    _ObjectChangedDatas.List.Add(new PpObjectChangedData(JointTarget, ChangeType));
                    ActivateRefresh(500);
                }
            }
        }

        private static void AddToObjectChangedDataList(RsToolData ToolData, ProjectObjectChangeType ChangeType)
        {
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(ToolData, ChangeType));
            ActivateRefresh(500);
        }

        private static void AddToObjectChangedDataList(RsWorkObject WorkObject, ProjectObjectChangeType ChangeType)
        {
            _ObjectChangedDatas.List.Add(new PpObjectChangedData(WorkObject, ChangeType));
            ActivateRefresh(500);
        }

        private static void ActivateRefresh(int DelayTime)
        {
            // Stop and then Start restarts the countdown. For example, changes at 0, 200 and 400
            // ms lead to a single tick at 900 ms.
            _TimerDoRefreshOperations.Stop();
            _TimerDoRefreshOperations.Interval = DelayTime;
            _TimerDoRefreshOperations.Start();
        }

        private static void TimerDoRefreshOperations_Tick(object sender, EventArgs e)
        {
            // The timer stops itself, so each burst produces one tick. The browser decides from
            // the queued data what to refresh, and its exceptions are swallowed.
            _TimerDoRefreshOperations.Stop();
            if (BrowserToolWindow != null)
            {
                try
                {
                    PpBrowser browser = BrowserToolWindow.Control.Controls[0] as PpBrowser;
                    browser.RefreshViewsIfNeeded();
                }
                catch { }
            }
        }

        // This method looks if a Stndard GraphicControl is present for screenshoots
        // This could be the start or the graohic View of a docked station
        public static GraphicControl GetGraphicControl()
        {
            // Returns the control of the first DocumentWindow that hosts a GraphicControl, or null
            // when no such window exists.
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window.Control is GraphicControl && window is DocumentWindow)
                {
                    var graphicControl = (GraphicControl)window.Control;
                    return graphicControl;
                }

            }
            return null;
        }



        public static void ActivateWindow(ToolWindow w)
        {
            try
            {
                // Same as ActiveivateWindow but public and limited to tool windows. Failures go
                // only to the debug log under the same header text.
                Window.ActiveWindow = w;
            }
            catch (Exception e)
            {
                OutputLogDebug("ActiveivateWindow", e.Message);
            }
        }


        // Get the message from all inner exceptions as string
        public static string GetAllExMessage(Exception ex)
        {
            // Joins the message of the exception and of each inner exception with CR LF. For
            // example, outer "A" with inner "B" gives "A\r\nB", and a null exception gives an
            // empty string.
            string msg = "";
            if (ex != null)
            {
                msg = ex.Message;
                for (Exception ie = ex.InnerException; ie != null; ie = ie.InnerException)
                {
                    msg += "\r\n" + ie.Message;
                }
            }
            return msg;
        }
        #endregion


    }
}
