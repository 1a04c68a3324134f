/*
 * The station controllers the add-in works with, as PpRsControllerInfo entries in List (filled by
 * VC.InitScanner), found by the station controller's position, its system folder or the station
 * controller itself. While the controller events are active, a virtual controller that loses its
 * connection is reported through ControllerDisconnected. Dispose closes every connection.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RSPP.Machining.CAPI;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
	public class PpRsVirtControllers : IDisposable
	{
		public event VC.VCEventHandler ControllerDisconnected;

		public List<PpRsControllerInfo> List = new List<PpRsControllerInfo>();

		/// <summary>
		/// Starts watching the connection of every virtual controller in the list; activating twice
		/// still reports a disconnect once.
		/// </summary>
		public void ActivateVirtControllerEvents()
		{
			DeactivateVirtControllerEvents();
			foreach (PpRsControllerInfo info in List)
			{
				if (info.VirtController != null)
					info.VirtController.ConnectionChanged += new EventHandler(VirtController_ConnectionChanged);
			}
		}

		public void DeactivateVirtControllerEvents()
		{
			foreach (PpRsControllerInfo info in List)
			{
				if (info.VirtController != null)
					info.VirtController.ConnectionChanged -= new EventHandler(VirtController_ConnectionChanged);
			}
		}

		private void VirtController_ConnectionChanged(object sender, EventArgs e)
		{
			Controller controller = sender as Controller;
			if (controller != null && !controller.Connected && ControllerDisconnected != null)
				ControllerDisconnected(sender, EventArgs.Empty);
		}

		/// <summary>
		/// True when a controller of the list has that system folder.
		/// </summary>
		public bool ContainsRsController(string BaseDirectory)
		{
			return FindRsControllerInfo(BaseDirectory) != null;
		}

		/// <summary>
		/// The controller whose system folder is that folder (full path, with or without a closing
		/// separator), or null.
		/// </summary>
		public PpRsControllerInfo FindRsControllerInfo(string BaseDirectory)
		{
			char[] separators = @"/\".ToCharArray();
			return List.Find(info => string.Equals(info.BaseDirectory.TrimEnd(separators), BaseDirectory.TrimEnd(separators), StringComparison.OrdinalIgnoreCase));
		}

		/// <summary>
		/// The controller at that position in the station, or null.
		/// </summary>
		public PpRsControllerInfo FindRsControllerInfo(int ControllerIndex)
		{
			return List.Find(info => info.ControllerIndex == ControllerIndex);
		}

		/// <summary>
		/// The entry of that station controller, or null.
		/// </summary>
		public PpRsControllerInfo FindRsControllerInfo(RsIrc5Controller Controller)
		{
			return List.Find(info => info.RsController == Controller);
		}

		/// <summary>
		/// The virtual controller of the controller at that position in the station, or null.
		/// </summary>
		public Controller GetVirtController(int ControllerIndex)
		{
			PpRsControllerInfo info = FindRsControllerInfo(ControllerIndex);
			return info != null ? info.VirtController : null;
		}

		/// <summary>
		/// The virtual controller running the system in that folder, or null.
		/// </summary>
		public Controller GetVirtController(string BaseDirectory)
		{
			PpRsControllerInfo info = FindRsControllerInfo(BaseDirectory);
			return info != null ? info.VirtController : null;
		}

		/// <summary>
		/// False also when no controller is at that position.
		/// </summary>
		public bool HasProductionManager(int ControllerIndex)
		{
			PpRsControllerInfo info = FindRsControllerInfo(ControllerIndex);
			return info != null && info.HasProductionManager;
		}

		/// <summary>
		/// Stops the events, logs off and closes every connection and empties the list.
		/// </summary>
		public void Dispose()
		{
			DeactivateVirtControllerEvents();
			foreach (PpRsControllerInfo info in List)
			{
				if (info.VirtController != null)
				{
					info.VirtController.Logoff();
					info.VirtController.Dispose();
				}
			}
			List.Clear();
		}
	}
}
