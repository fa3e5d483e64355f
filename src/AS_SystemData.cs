//--------------------------------------------------------------------------------
//      AS_SystemData.cs - Common assembly for DCS State Machine Builder
//
//      Created for WCF solution to migrate DCS Supervisor to SOA
//--------------------------------------------------------------------------------
using System;
using System.Xml;


namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// Data object for for DynamicCellSUpervisor State Machine
    /// This object is used as references to data / variables 
    /// used by DCS Supervisor 
    /// </summary>
    public class AS_SystemData : AS_Data
    {
        private string _format = "yyMMddHHmmss"; // Default format

        /// <summary>
        /// Default object construction
        /// Creates an empty object
        /// Assumes AS_SystemDataType.DATETIME
        /// </summary>
        public AS_SystemData() 
            : base("", DCS_DataObjectType.SYSTEM)
        {
            // Intialize values
            SystemType = AS_SystemDataType.DATETIME;
        }

        /// <summary>
        /// Construction method
        /// Creates an empty object
        /// </summary>
        /// <param name="type">System data object type</param>
        public AS_SystemData(AS_SystemDataType type)
            : base("", DCS_DataObjectType.SYSTEM)
        {
            // Intialize values
            SystemType = type;
        }

        /// <summary>
        /// Construction method
        /// Creates an empty object
        /// </summary>
        /// <param name="type">System data object type</param>
        /// <param name="format">Format string for the generated value</param>
        public AS_SystemData(AS_SystemDataType type, string format)
            : base("", DCS_DataObjectType.SYSTEM)
        {
            // Intialize values
            SystemType = type;
            _format = format;
        }

        /// <summary>
        /// Format string to use with DATE, TIME, or DATETIME option
        /// Where:
        ///     d	    1- or 2-digit date
        ///     dd	    2-digit date
        ///     ddd	    Abbreviated weekday ("Mon", "Tue")
        ///     dddd	Full weekday ("Monday", "Tuesday")
        ///     h	    1- or 2-digit hour, 12-hour cycle
        ///     hh	    2-digit hour, 12-hour cycle
        ///     H	    1- or 2-digit hour, 24-hour cycle
        ///     HH	    2-digit hour, 24-hour cycle
        ///     m	    1- or 2-digit minute
        ///     mm	    2-digit minute
        ///     M	    1- or 2-digit month
        ///     MM	    2-digit month
        ///     MMM	    Abbreviated month ("Jan", "Feb")
        ///     MMMM	Full month ("January", "February")
        ///     s	    1- or 2-digit second
        ///     ss	    2-digit second
        ///     t	    1-letter A.M./P.M. designator ("A", "P")
        ///     tt	    2-letter A.M./P.M. designator ("AM", "PM")
        ///     y	    Last digit of the year (1996 is "6")
        ///     yy	    Last two digits of the year (1996 is "96")
        ///     yyyy	Full year (1996 is "1996")
        ///     zz	    Timezone offset, including "+" or "-" sign ("+08")
        ///     zzz	    Hour and minute offset, including "+" or "-" sign ("-08:00")
        /// </summary>
        public string Format
        {
            get
            {
                // Return member value
                return _format;
            }
            set
            {
                // Set member value
                _format = value;

                // VaLidate value 
                if (_format == null) { _format = ""; }
            }
        }

        /// <summary>
        /// Data Object for System type data
        /// </summary>
        public AS_SystemDataType SystemType { get; set; }

        /// <summary>
        /// Override method for StrData
        /// </summary>
        public override string StrData
        {
            get
            {
                // Initialize values 
                string returnData = "";

                // Build value 
                switch (SystemType)
                {
                    case AS_SystemDataType.DATE:
                        returnData = DateTime.Today.ToString(_format);
                        break;
                    case AS_SystemDataType.DATETIME:
                        returnData = DateTime.Now.ToString(_format);
                        break;
                    case AS_SystemDataType.GUID:
                        returnData = Guid.NewGuid().ToString();
                        break;
                    case AS_SystemDataType.TIME:
                        returnData = DateTime.Now.ToString(_format);
                        break;
                }

                // Return build data string
                return returnData;
            }
        }

        /// <summary>
        /// PROTECTED METHOD - Returns object name for debugging purposes
        /// </summary>
        /// <returns></returns>
        protected override string GetObjectTypeName()
        {
            // Return string name of current object
            return "AS_SystemData";
        }

        /// <summary>
        /// PROTECTED METHOD - Method to enable extending / modifying the 
        /// ExportXML procss for sub-classes 
        /// 
        /// This method will be passed the node that has been prepopulated
        /// with all available data -- the extention process should append
        /// additional nodes or attributes as necessary
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="node"></param>
        protected override void ExportXmlExtension(XmlDocument doc, XmlNode node)
        {
            // Initialize values 
            XmlAttribute attr = null;

            // Create attribute for SystemType
            attr = doc.CreateAttribute("SystemType");
            attr.Value = SystemType.ToString();
            node.Attributes.Append(attr);

            // Create attribute for Format
            attr = doc.CreateAttribute("Format");
            attr.Value = _format;
            node.Attributes.Append(attr);
        }

        /// <summary>
        /// Method to import information from Xml node
        /// Updates values in state machine object
        /// </summary>
        /// <param name="node"></param>
        /// <param name="errdesc"></param>
        /// <returns></returns>
        public override bool ImportXML(XmlNode node, ref string errdesc)
        {
            // Initialize values
            XmlAttribute attr = null;
            bool FoundId = false;
            bool FoundType = false;
            string idString = "";
            string typeString = "";
            AS_SystemDataType tempType = AS_SystemDataType.DATETIME;
            errdesc = "";

            // Verify node is valid before processing 
            if (node.Name != "SystemData")
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Invalid node type : " + node.Name;
                return false;
            }

            // Set tye of data object
            ObjectType = DCS_DataObjectType.SYSTEM;

            // Import attribute information from Xml node
            // Verify we have attributes defined for node
            if (node.Attributes == null)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") No attributes defined : " + node.Name;
                return false;
            }
            if (node.Attributes.Count < 1)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") No attributes defined : " + node.Name;
                return false;
            }

            // Loop through attributes and update associated 
            // data in state machine object
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                // Assign tempoary reference 
                attr = node.Attributes[i];

                // Update associated data
                if (attr.Name == "Id")
                {
                    FoundId = true;
                    idString = attr.Value;
                }
                if (attr.Name == "SystemType")
                {
                    FoundType = true;
                    typeString = attr.Value;
                }
                if (attr.Name == "Format")
                {
                    _format = attr.Value;
                }
            }

            // Verify attribute - Type - was found 
            if (FoundType == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") SystemType attribute not found : " + node.Name + " / " + Name;
                return false;
            }

            // Verify attribute - Id - was found
            if (FoundId == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Id attribute not found : " + node.Name + " / " + Name;
                return false;
            }

            // Translate Id string to GUID type
            if (Guid.TryParse(idString, out db_ID) == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Bad / invalid value for Id : " + node.Name + " / " + Name;
                return false;
            }

            // Translake type string to enumeration type 
            if (Enum.TryParse<AS_SystemDataType>(typeString, out tempType) == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Bad / invalid value for SystemType : " + node.Name + " / " + Name;
                return false;
            }
            else
            {
                // Update stored information 
                SystemType = tempType;
            }

            // Done with Import
            return true;
        }
    }
}
