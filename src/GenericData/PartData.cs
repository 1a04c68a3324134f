/*
 * Holds one part record that is read from and written back to controller data text as a bracketed
 * list of seven fields. The string constructor splits the text with RapidDataHelper and fills the
 * fields by position. ToString writes them back in the same order, quoting the text fields, so a
 * parsed record round-trips. The station bitmask can be read and set as digit text through the
 * same helper, and the procedure name may carry a prefix before an '@' that SplitPartNameAndUrl
 * separates.
 */
using System;
using System.Text;

namespace DRAVEVIO.Robotics.RSPP.Machining.GenericData
{
    public class PartData
    {
        private int _plcCode = 0;
        private string _pathProcName = String.Empty;
        private string _description = String.Empty;
        private string _taskList = String.Empty;
        /// <summary>
        /// Bitmask of valid stations, with one bit per station 1 to 8; a new record defaults to
        /// station 1 only.
        /// </summary>
        private byte _validStation = 1;
        private string _imageFileName = String.Empty;
        private string _advPart = String.Empty;

        public PartData()
        {
        }

        public PartData(string Expression)
        {
            string[] data;
            RapidDataHelper.GetSubValues(Expression, out data);
            data = RapidDataHelper.TrimArrayQuotes(data);
            data = RapidDataHelper.RemoveBrackets(data);
            // Each field is read in its own try, so a short record or a bad number resets only
            // that field. Indexing past the end or a failed parse falls to the catch, and the
            // later fields are still read.
            try
            {
                this._pathProcName = data[0];
            }
            catch
            {
                this._pathProcName = "";
            }
            try
            {
                this._description = data[1];
            }
            catch
            {
                this._description = "";
            }
            try
            {
                this._taskList = data[2];
            }
            catch
            {
                this._taskList = "";
            }
            try
            {
                this._validStation = byte.Parse(data[3]);
            }
            catch
            {
                // A missing or unparsable station gives 0, meaning no stations, unlike the default
                // of 1 for a new PartData.
                this._validStation = 0;
            }
            try
            {
                this._plcCode = Int32.Parse(data[4]);
            }
            catch
            {
                this._plcCode = 0;
            }
            try
            {
                this._imageFileName = data[5];
            }
            catch
            {
                this._imageFileName = "";
            }
            try
            {  
                this._advPart = data[6];
            }
            catch
            {
                this._advPart = "";
            }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        
        public string PathProcName
        {
            get { return _pathProcName; }
            set { _pathProcName = value; }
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
            // A plain substring test, so a task name that is part of a longer listed name also
            // matches.
            return _taskList.Contains(TaskName);
        }

        public byte ValidStation
        {
            get { return _validStation; }
            set { _validStation = value; }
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
            // Any digits 1 to 8 in the text set the matching bits; for example, "13" gives 5.
            _validStation = RapidDataHelper.ConvertValidStationFromText(TextString);
        }

        public int PlcCode
        {
            get { return _plcCode; }
            set { _plcCode = value; }
        }

        public string ImageFileName
        {
            get { return _imageFileName; }
            set { _imageFileName = value; }
        }

        public string AdvPart
        {
            get { return _advPart; }
            set { _advPart = value; }
        }

        public bool IsDynamic
        {
            get
            {
                // True only when the name holds exactly one '@'; no '@', or two or more, give
                // false.
                string[] splitResult = _pathProcName.Split(new char[] { '@' });

                if (splitResult.Length == 2)
                {
                    return true;
                }

                return false;
            }
        }

        public bool SplitPartNameAndUrl(out string url, out string name)
        {
            // For "cell@Part1", url is "cell" and name is "Part1"; otherwise url is empty and name
            // is the whole procedure name.
            string[] splitResult = _pathProcName.Split(new char[] { '@' });

            if (splitResult.Length == 2)
            {
                url = splitResult[0];
                name = splitResult[1];

                return true;
            }

            url = "";
            name = _pathProcName;
            return false;
        }

        public override string ToString()
        {
            StringBuilder textString = new StringBuilder();

            // Output looks like ["Proc","Desc","Tasks",1,0,"img.png",""], with numbers unquoted,
            // in the order the string constructor reads.
            textString.Append("[");                                     //[
            textString.Append("\"" + this._pathProcName + "\"");        //    "PathProcName",
            textString.Append("," + "\"" + this._description + "\"");   //    "Description",
            textString.Append("," + "\"" + this._taskList + "\"");      //    "TaskList",
            textString.Append("," + this._validStation);                //    ValidStation,
            textString.Append("," + this._plcCode);                     //    PlcCode,
            textString.Append("," + "\"" + this._imageFileName + "\"");                     //    ImageFileName,
            textString.Append("," + "\"" + this._advPart + "\"");                     //    AdvPart
            textString.Append("]");                                     //]


            return textString.ToString();
        }

    }
}
