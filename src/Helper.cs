/*
 * Finds the names of RAPID data declared with a given type in a task, either through a RobotStudio
 * station task or through a controller task, and replaces NaN joint values with zero. Both lookups
 * swallow their failures and return an empty array instead.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.RSPP.Machining
{
    public class Helper
    {
        #region GetDataNamesByDataType
        #region RobotStudio api, RapidTask variable
        public static string[] GetDataNamesByDataType(DRAVEVIO.Robotics.RobotStudio.Stations.RsTask tk, string DataTypeName)
        {
            string[] ret = new string[0];
            try
            {
                // Any exception from the internal helper is swallowed, leaving the empty array
                // created above as the result.
                ret = global::RobotStudio.API.Internal.ControllerHelper.GetDataNamesByDataType(tk, null, null, DataTypeName, false);
            }
            catch (System.Exception)
            {
            }
            return ret;
        }
        #endregion
        #region Robotstudio Controller api, Rapid task variable
        public static string[] GetDataNamesByDataType(DRAVEVIO.Robotics.Controllers.RapidDomain.Task tk, string DataTypeName)
        {
            // The search covers RAPID data symbols only, whether in use or not, recursively
            // through the task's scope.
            DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties searchP = DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbolSearchProperties.CreateDefault();
            searchP.Types = DRAVEVIO.Robotics.Controllers.RapidDomain.SymbolTypes.RapidData;
            searchP.InUse = false;
            searchP.Recursive = true;
            searchP.SearchMethod = DRAVEVIO.Robotics.Controllers.RapidDomain.SymbolSearchMethod.Scope;
            System.Collections.Generic.List<string> nameList = new System.Collections.Generic.List<string>();
            try
            {
                // Only GenericControllerException is caught; any other exception type reaches the
                // caller.
                DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbol[] sList = tk.SearchRapidSymbol(searchP, DataTypeName, string.Empty);
                foreach (DRAVEVIO.Robotics.Controllers.RapidDomain.RapidSymbol s in sList)
                {
                    nameList.Add(s.Name);
                }
            }
            catch (DRAVEVIO.Robotics.Controllers.GenericControllerException)
            {
            }
            return nameList.ToArray();
        }
        #endregion
        #endregion
        /// <summary>
        /// Returns a new array and leaves the input unchanged, so {10, NaN, -5} becomes {10, 0,
        /// -5}. Infinities are copied as they are, and a null array throws.
        /// </summary>
        public static double[] CleanJointValues(double[] jointValues)
        {
            double[] ret = new double[jointValues.Length];
            for (int i = 0; i < jointValues.Length; i++)
            {
                if (double.IsNaN(jointValues[i]))
                {
                    ret[i] = 0;
                }
                else
                {
                    ret[i] = jointValues[i];
                }
            }
            return ret;
        }
    }
}
