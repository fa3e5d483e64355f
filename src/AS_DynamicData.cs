//--------------------------------------------------------------------------------
//      AS_DynamicData.cs - Common assembly for DCS State Machine Builder
//
//      Created for WCF solution to migrate DCS Supervisor to SOA
//--------------------------------------------------------------------------------
using System;
using System.Xml;
using System.Globalization;


namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// Data object for for DynamicCellSUpervisor State Machine
    /// This object is used as references to data / variables 
    /// used by DCS Supervisor 
    /// </summary>
    public class AS_DynamicData : AS_Data
    {
        public AS_Data sourceData;
        public DCS_DataAction Action;

        /// <summary>
        /// Default object construction
        /// Creates an empty object
        /// </summary>
        public AS_DynamicData() : base()
        {
            // Set default values
            ObjectType = DCS_DataObjectType.UNKNOWN;
        }

        /// <summary>
        /// Construction method
        /// Opulates the standar data object with provided 
        /// arguments
        /// </summary>
        /// <param name="dest">Destination data object</param>
        /// <param name="src">Value to transpose</param>
        public AS_DynamicData(AS_Data dest, AS_Data src) : base(dest)
        {
            // Initialize values
            sourceData = src;
            Action = DCS_DataAction.ASSIGN;
        }

        /// <summary>
        /// Construction method
        /// Opulates the standar dynamic data object with provided 
        /// arguments
        /// </summary>
        /// <param name="dest">Destination data object</param>
        /// <param name="action">Action to perform</param>
        public AS_DynamicData(AS_Data dest, DCS_DataAction action) : base(dest)
        {
            // Initialize values
            Action = action;
        }

        /// <summary>
        /// Construction method
        /// Opulates the standar dynamic data  object with provided 
        /// arguments
        /// </summary>
        /// <param name="dest">Destination data object</param>
        /// <param name="src">Value to transpose</param>
        /// <param name="action">Action to perform</param>
        public AS_DynamicData(AS_Data dest, AS_Data src, DCS_DataAction action) : base(dest)
        {
            // Initialize values
            sourceData = src;
            Action = action;
        }

        /// <summary>
        /// Method to update destination variable
        /// </summary>
        /// <returns>Sucessful update: true</returns>
        public bool Update()
        {
            // Initialize values
            AS_Data DestVar = this;

            switch (Action)
            {
                case DCS_DataAction.ASSIGN:
                    if (null != sourceData)
                    {
                        DestVar.StrData = sourceData.StrData;
                    }
                    break;
                case DCS_DataAction.MINUS_EQ:
                    if (null != sourceData)
                    {
                        DestVar -= sourceData;
                    }
                    break;
                case DCS_DataAction.PLUS_EQ:
                    if (null != sourceData)
                    {
                        DestVar += sourceData;
                    }
                    break;
                case DCS_DataAction.INCREMENT:
                    DestVar++;
                    break;
                case DCS_DataAction.DECREMENT:
                    DestVar--;
                    break;
            }
            
            // Sucessful update
            return true;
        }

        /// <summary>
        /// Override method for ToString
        /// Used to facilitate debugging for State 
        /// Machine objects
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "AS_DynamicData Item: " + Name;
        }

        /// <summary>
        /// Return information related to 
        /// object type associated with class
        /// Used for debugging purposes 
        /// </summary>
        /// <returns></returns>
        protected override string GetObjectTypeName()
        {
            return "AS_ActionData";
        }

        /// <summary>
        /// Method to export info to XmlNode
        /// (Write to XML file)
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public override XmlNode ExportXML(XmlDocument doc)
        {
            // Initialize values
            XmlNode node = null;
            XmlAttribute attr = null;
            XmlNode srcNode = null;
            XmlNode dataNode = null;

            // Create base node
            node = doc.CreateElement("ActionData");

            // Create attribute for Action
            attr = doc.CreateAttribute("Action");
            attr.Value = Action.ToString();
            node.Attributes.Append(attr);

            // Create attribute for ObjType
            if (ObjectType != DCS_DataObjectType.SYSTEM)
            {
                // Create attribute for ObjType
                attr = doc.CreateAttribute("ObjType");
                switch (ObjectType)
                {
                    case DCS_DataObjectType.CONFIG:
                        attr.Value = "Config";
                        break;
                    case DCS_DataObjectType.PLC:
                        attr.Value = "Plc";
                        break;
                    case DCS_DataObjectType.EVENT:
                        attr.Value = "Event";
                        break;
                    default:
                        attr.Value = "Literal";
                        break;
                }
                node.Attributes.Append(attr);
            }

            // Create attribute for Id
            attr = doc.CreateAttribute("Id");
            attr.Value = ImportExportHelper.FormatGuid(db_ID);
            node.Attributes.Append(attr);

            // Create attribute for Name
            attr = doc.CreateAttribute("Name");
            attr.Value = Name;
            node.Attributes.Append(attr);

            // Create attribute for Type
            attr = doc.CreateAttribute("Type");
            attr.Value = Type.ToString();
            node.Attributes.Append(attr);

            // Create attribute for Editable
            attr = doc.CreateAttribute("IsEditable");
            attr.Value = ImportExportHelper.FormatBoolean(IsEditable);
            node.Attributes.Append(attr);

            // Create attribute for Value
            attr = doc.CreateAttribute("Value");
            switch (Type)
            {
                case DCS_DataType.BOOLEAN:
                    attr.Value = ImportExportHelper.FormatBoolean(ImportExportHelper.ConvertToBool(StrData));
                    break;
                case DCS_DataType.CHAR:
                    attr.Value = "";
                    attr.Value = attr.Value + CharData;
                    break;
                case DCS_DataType.DOUBLE:
                    attr.Value = DoubleData.ToString(CultureInfo.InvariantCulture);
                    break;
                case DCS_DataType.INTEGER:
                    attr.Value = IntData.ToString(CultureInfo.InvariantCulture);
                    break;
                case DCS_DataType.LIST:
                    // No easy translation : no nothing
                    break;
                default:    // assume string
                    attr.Value = StrData;
                    break;
            }
            node.Attributes.Append(attr);

            // Create attribute for Comment
            attr = doc.CreateAttribute("Comments");
            attr.Value = Comments;
            node.Attributes.Append(attr);

            // Create attribute for Disabled
            attr = doc.CreateAttribute("IsDisabled");
            attr.Value = ImportExportHelper.FormatBoolean(IsDisabled);
            node.Attributes.Append(attr);

            // Add additional information if source 
            // data object is defined
            if (sourceData != null)
            {
                // Create node for source data
                srcNode = doc.CreateElement("Source");
                node.AppendChild(srcNode);

                // Extract data object from source data
                dataNode = sourceData.ExportXML(doc);

                // Append data node to source node
                srcNode.AppendChild(dataNode);
            }

            // Return created XML node
            return node;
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
            XmlNode srcNode = null;
            XmlNode dataNode = null;
            bool FoundAction = false;
            bool FoundId = false;
            bool FoundType = false;
            bool FoundName = false;
            bool FoundObjType = false;
            string valueString = "";
            string idString = "";
            string typeString = "";
            string objectString = "";
            string actionString = "";
            errdesc = "";

            // Verify node is valid before processing 
            if (node.Name != "ActionData")
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Invalid node type : " + node.Name;
                return false;
            }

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
                if (attr.Name == "Name")
                {
                    FoundName = true;
                    Name = attr.Value;
                }
                if (attr.Name == "ObjType")
                {
                    FoundObjType = true;
                    objectString = attr.Value;
                }
                if (attr.Name == "Value")
                {
                    valueString = attr.Value;
                }
                if (attr.Name == "Id")
                {
                    FoundId = true;
                    idString = attr.Value;
                }
                if (attr.Name == "Type")
                {
                    FoundType = true;
                    typeString = attr.Value;
                }
                if (attr.Name == "Action")
                {
                    FoundAction = true;
                    actionString = attr.Value;
                }
                if (attr.Name == "Comments")
                {
                    Comments = attr.Value;
                }
                if (attr.Name == "IsDisabled")
                {
                    IsDisabled = ImportExportHelper.ConvertToBool(attr.Value);
                }
                if (attr.Name == "IsEditable")
                {
                    IsEditable = ImportExportHelper.ConvertToBool(attr.Value);
                }
            }

            // Verify attribute - Name - was found
            if (FoundName == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Name attribute not found : " + node.Name;
                return false;
            }
            if (Name == "")
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Invalid value for Name : " + node.Name;
                return false;
            }

            // Verify attribute - ObjType - was found
            if (FoundObjType == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") ObjType attribute not found : " + node.Name;
                return false;
            }
            if (objectString.ToLower() != "plc" && objectString.ToLower() != "config" && objectString.ToLower() != "event" && objectString.ToLower() != "literal")
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Invalid value for ObjType : " + node.Name;
                return false;
            }
            if (objectString.ToLower() == "plc")
            {
                ObjectType = DCS_DataObjectType.PLC;
            }
            if (objectString.ToLower() == "config")
            {
                ObjectType = DCS_DataObjectType.CONFIG;
            }
            if (objectString.ToLower() == "event")
            {
                ObjectType = DCS_DataObjectType.EVENT;
            }
            if (objectString.ToLower() == "literal")
            {
                ObjectType = DCS_DataObjectType.LITERAL;
            }

            // Verify attribute - Action - was found
            if (FoundAction == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Action attribute not found : " + node.Name + " / " + Name;
                return false;
            }

            // Translate action string to enumeratio type 
            if (Enum.TryParse<DCS_DataAction>(actionString, out Action) == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Bad / invalid value for Action : " + node.Name + " / " + Name;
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

            // Verify attribute - Type - was found 
            if (FoundType == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Type attribute not found : " + node.Name + " / " + Name;
                return false;
            }

            // Translake type string to enumeration type 
            if (Enum.TryParse<DCS_DataType>(typeString, out type) == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Bad / invalid value for Type : " + node.Name + " / " + Name;
                return false;
            }

            // Translate value string to data type
            double tempDbl;
            long tempInt;
            switch (Type)
            {
                case DCS_DataType.BOOLEAN:
                    BoolData = ImportExportHelper.ConvertToBool(valueString);
                    break;
                case DCS_DataType.CHAR:
                    if (valueString == "")
                    {
                        // Signal error
                        errdesc = "(" + GetObjectTypeName() + ") Bad / invalid data value for : " + node.Name + " / " + Name;
                        return false;
                    }

                    // Extract 1st character
                    CharData = valueString[0];
                    break;
                case DCS_DataType.DOUBLE:
                    // Init temporary value;
                    tempDbl = 0;

                    // Verify we can convert value
                    if (double.TryParse(valueString, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out tempDbl) == false)
                    {
                        // Signal error
                        errdesc = "(" + GetObjectTypeName() + ") Bad / invalid data value for : " + node.Name + " / " + Name;
                        return false;
                    }

                    // Transfer exctracted value
                    DoubleData = tempDbl;
                    break;
                case DCS_DataType.INTEGER:
                    // Init temporary value;
                    tempInt = 0;

                    // Verify we can convert value
                    if (long.TryParse(valueString, out tempInt) == false)
                    {
                        // Signal error
                        errdesc = "(" + GetObjectTypeName() + ") Bad / invalid data value for : " + node.Name + " / " + Name;
                        return false;
                    }

                    // Transfer exctracted value
                    IntData = tempInt;
                    break;
                case DCS_DataType.LIST:
                    // No easy translation : no nothing
                    break;
                default:    // assume string
                    StrData = valueString;
                    break;
            }

            // Import child nodes from XML
            if ( (null == node.ChildNodes) ||
                 (node.ChildNodes.Count < 1)    )
            {
                // Import completed sucessfully
                return true;
            }

            // Process child nodes 
            // Initialize values before looping 
            // through child nodes
            srcNode = node.ChildNodes[0];
            while (srcNode != null)
            {
                // Extract information from node 
                if (srcNode.Name == "Source")
                {
                    // Verify child nodes are defined
                    if ((srcNode.ChildNodes == null) ||
                        (srcNode.ChildNodes.Count != 1))
                    {
                        break;
                    }
                    dataNode = srcNode.ChildNodes[0];

                    // Extract AS_Data object from node 
                    sourceData = ImportExportHelper.CreateDataObject(dataNode, ref errdesc);
                    if(sourceData == null)
                    {
                        // Pass error to calling object                        
                        return false;
                    }

                    // Verify a AS_Data object was exctract properly
                    break;
                }
                if (srcNode.Name == "SystemData")
                {
                    // Extract AS_Data object from node 
                    sourceData = ImportExportHelper.CreateDataObject(srcNode, ref errdesc);
                    if (sourceData == null)
                    {
                        // Pass error to calling object
                        return false;
                    }

                    // Verify a AS_Data object was exctract properly
                    break;
                }

                // Preapre to look at next node if any
                srcNode = srcNode.NextSibling;
            }

            // Import completed sucessfully
            return true;
        }
    }
}
