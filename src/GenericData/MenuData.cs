/*
 * Holds one menu record that is exchanged with controller data text as a bracketed list of eleven
 * fields. The string constructor splits and cleans the text through RapidDataHelper and reads each
 * field by position. ToString writes the fields back in that same order, so the two must change
 * together. Stations are a bitmask shown as digit text through the helper, and the description may
 * hold a category before a '#'.
 */
using System.Windows.Forms;
using System;
using System.Text;

namespace DRAVEVIO.Robotics.RSPP.Machining.GenericData
{
    public class MenuData
    {
        /// <summary>
        /// Stored in Type as a plain int, so values outside these two are kept as given.
        /// </summary>
        public enum eMenuType
        {
            GAP_SETUP_TYPE = 1,
            GAP_SERVICE_TYPE = 2
        }

        private string _description = string.Empty;
        /// <summary>
        /// Has no initializer, so a MenuData made by the default constructor holds null here until
        /// it is set. ToString still writes it as an empty quoted string, because concatenating
        /// null gives an empty string.
        /// </summary>
        private string _imageFileName;
        private string _procName = string.Empty;
        /// <summary>
        /// The default constructor starts with every station bit and every position bit set (255),
        /// while the string constructor uses 0 for a missing or bad value.
        /// </summary>
        private byte _validStation = 255;
        private string _taskList = string.Empty;
        private byte _validPosition = 255;
        private bool _allowAfterError = true;
        private int _type = (int)eMenuType.GAP_SETUP_TYPE;
        /// <summary>
        /// 255 both for a new record and for a missing or bad value in parsed text.
        /// </summary>
        private byte _minUserLevel = System.Byte.MaxValue;
        private bool _blockOtherTasks;
        private int _plcCode = 0;

        public MenuData()
        {
        }

        public MenuData(string Expression)
        {
            string[] data;
            RapidDataHelper.GetSubValues(Expression, out data);
            data = RapidDataHelper.TrimArrayQuotes(data);
            data = RapidDataHelper.RemoveBrackets(data);
            // Every field is parsed in its own try, so a record with fewer than eleven fields
            // loads with defaults for the rest instead of failing.
            try
            {
                this._description = data[0];
            }
            catch
            {
                this._description = "";
            }
            try
            {
                this._imageFileName = data[1];
            }
            catch
            {
                this._imageFileName = "";
            }
            try
            {
                this._procName = data[2];
            }
            catch
            {
                this._procName = "";
            }
            try
            {
                this._validStation = byte.Parse(data[3]);
            }
            catch
            {
                this._validStation = 0;
            }
            try
            {
                this._taskList = data[4];
            }
            catch
            {
                this._taskList = "";
            }
            try
            {
                this._validPosition = byte.Parse(data[5]);
            }
            catch
            {
                this._validPosition = 0;
            }
            try
            {
                // bool.Parse ignores case, so the True and False written by ToString read back
                // correctly; anything else gives false.
                _allowAfterError = bool.Parse(data[6]);
            }
            catch
            {
                _allowAfterError = false;
            }
            try
            {
                // A missing field or a non-number falls back to the setup type.
                this._type = Convert.ToInt32(data[7]);
            }
            catch
            {
                _type = (int)eMenuType.GAP_SETUP_TYPE;
            }

            try
            {
                this._minUserLevel = byte.Parse(data[8]);
            }
            catch
            {
                this._minUserLevel = System.Byte.MaxValue;
            }

            try
            {
                this._blockOtherTasks = bool.Parse(data[9]);
            }
            catch
            {
                this._blockOtherTasks = false;
            }

            try
            {
                this._plcCode = Int32.Parse(data[10]);
            }
            catch
            {
                this._plcCode = 0;
            }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        
        public string PathProcName
        {
            get { return _procName; }
            set { _procName = value; }
        }
        
        public string TaskList
        {
            get { return _taskList; }
            set { _taskList = value; }
        }

        /// <summary>
        /// Check if the task list contains a specific task
        /// </summary>
        /// <param name="TaskName">Task name</param>
        /// <returns></returns>
        public bool TaskListContains(string TaskName)
        {
            // A substring test, so a name contained in a longer listed task name also matches.
            return _taskList.Contains(TaskName);
        }
        
        public byte ValidStation
        {
            get { return _validStation; }
            set { _validStation = value; }
        }

        public int PlcCode
        {
            get { return _plcCode; }
            set { _plcCode = value; }
        }

        public byte ValidPosition
        {
            get { return _validPosition; }
            set { _validPosition = value; }
        }

        public string ValidStationAsText
        {
            get
            {
                return RapidDataHelper.ConvertValidStationToText(_validStation);
            }
        }

        public void UpdateValidStation(string TextString)
        {
            _validStation = RapidDataHelper.ConvertValidStationFromText(TextString);
        }

        public bool AllowAfterError
        {
            get { return _allowAfterError; }
            set { _allowAfterError = value; }
        }

        public int Type
        {
            get { return _type; }
            set { _type = value; }
        }

        public byte MinUserLevel
        {
            get { return _minUserLevel; }
            set { _minUserLevel = value; }
        }

        public bool BlockOtherTasks
        {
            get { return _blockOtherTasks; }
            set { _blockOtherTasks = value; }
        }

        public string ImageFileName
        {
            get { return _imageFileName; }
            set { _imageFileName = value; }
        }

        public bool SplitCategoryAndDescription(out string Category, out string Description)
        {
            // For "Service#Clean tool", this gives Category "Service" and Description "Clean
            // tool". Text with no '#', or with more than one, is returned whole with an empty
            // category.
            string[] splitResult = _description.Split(new char[] { '#' });

            if (splitResult.Length == 2)
            {
                Category = splitResult[0];
                Description = splitResult[1];

                return true;
            }

            Category = string.Empty;
            Description = _description;

            return false;
        }

        public override string ToString()
        {
            StringBuilder textString = new StringBuilder();

            textString.Append("[");
            // The field order differs from PartData; the description comes first here.
            textString.Append("\"" + this._description + "\"");     //    "Description",
            textString.Append("," + "\"" + this._imageFileName + "\"");      //    "ImageFileName",
            textString.Append("," + "\"" + this._procName + "\"");      //    "ProcName",
            textString.Append("," + this._validStation);            //    ValidStation,
            textString.Append("," + "\"" + this._taskList + "\"");  //    "TaskList",
            textString.Append("," + this._validPosition);           //    ValidPosition,
            // Booleans are written as True or False and numbers unquoted, for example
            // ["Desc","img","Proc",255,"Tasks",255,True,1,255,False,0].
            textString.Append("," + this._allowAfterError);         //    AllowAfterError,
            textString.Append("," + this._type);                    //    Type
            textString.Append("," + this._minUserLevel);            //    MinUserLevel
            textString.Append("," + this._blockOtherTasks);         //    BlockOtherTasks
            textString.Append("," + this._plcCode);                 //    PlcCode
            textString.Append("]");


            return textString.ToString();
        }

    }
}
