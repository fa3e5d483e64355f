//--------------------------------------------------------------------------------
//      AS_Event.cs - Common assembly for DCS State Machine Builder
//
//      Created for WCF solution to migrate DCS Supervisor to SOA
//--------------------------------------------------------------------------------
using System;
using System.Xml;
using System.Collections.Generic;


namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// Data object for for DynamicCellSUpervisor State Machine
    /// This object is used as references to data / variables 
    /// used by DCS Supervisor 
    /// </summary>
    public class AS_Event : AS_Data
    {
        /// <summary>
        /// Member variables to hold event data 
        /// </summary>
        private List<AS_Data> _eventDataList = new List<AS_Data>();
        public string DestSrcComponent = "";
        public bool RemoveFromQueue = true;

        /// <summary>
        /// Default object construction
        /// Creates an empty object
        /// </summary>
        public AS_Event() : base()
        {
            // Do nothing -- handled by call to AS_Data
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname
        /// Data list initialized to null
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        public AS_Event(string eventName)
        {
            // Initialize values
            AS_EventInit(eventName, "", true, null);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname
        /// Data list initialized to empty list
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="data">First data item to add to event</param>
        public AS_Event(string eventName, AS_Data data)
        {
            // Initialize values
            AS_EventInit(eventName, "", true, null);

            // Add data information 
            EventDataList.Add(data);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname
        /// Data list initialized to empty list
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="list">Initial data list to add to event</param>
        public AS_Event(string eventName, List<AS_Data> list)
        {
            // Initialize values
            AS_EventInit(eventName, "", true, list);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname
        /// Data list initialized to empty list
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="remove">Static flag to remove event from queue</param>
        public AS_Event(string eventName, bool remove)
        {
            // Initialize values
            AS_EventInit(eventName, "", remove, null);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname
        /// Data list initialized to empty list
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="remove">Static flag to remove event from queue</param>
        /// <param name="data">First data item to add to event</param>
        public AS_Event(string eventName, bool remove, AS_Data data)
        {
            // Initialize values
            AS_EventInit(eventName, "", remove, null);

            // Add data information 
            EventDataList.Add(data);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname
        /// Data list defaulted to empty
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="remove">Static flag to remove event from queue</param>
        /// <param name="list">Initial data list to add to event</param>
        public AS_Event(string eventName, bool remove, List<AS_Data> list)
        {
            // Initialize values
            AS_EventInit(eventName, "", remove, list);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname and Dest / Source
        /// Data list initialized to null
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="Dest">String identifying event destination / source</param>
        public AS_Event(string eventName, string Dest)
        {
            // Initialize values
            AS_EventInit(eventName, Dest, true, null);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname and Dest / Source
        /// Data list initialized to null
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="Dest">String identifying event destination / source</param>
        /// <param name="data">First data item to add to event</param>
        public AS_Event(string eventName, string Dest, AS_Data data)
        {
            // Initialize values
            AS_EventInit(eventName, Dest, true, null);

            // Add data information 
            EventDataList.Add(data);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname and Dest / Source
        /// Data list initialized to empty list
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="Dest">String identifying event destination / source</param>
        /// <param name="list">Initial data list to add to event</param>
        public AS_Event(string eventName, string Dest, List<AS_Data> list)
        {
            // Initialize values
            AS_EventInit(eventName, Dest, true, list);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname and Dest / Source
        /// Data list initialized to empty list
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="Dest">String identifying event destination / source</param>
        /// <param name="remove">Static flag to remove event from queue</param>
        public AS_Event(string eventName, string Dest, bool remove)
        {
            // Initialize values
            AS_EventInit(eventName, Dest, remove, null);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname and Dest / Source
        /// Data list initialized to empty list
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="Dest">String identifying event destination / source</param>
        /// <param name="remove">Static flag to remove event from queue</param>
        /// <param name="data">First data item to add to event</param>
        public AS_Event(string eventName, string Dest, bool remove, AS_Data data)
        {
            // Initialize values
            AS_EventInit(eventName, Dest, remove, null);

            // Add data information 
            EventDataList.Add(data);
        }

        /// <summary>
        /// Construction method
        /// Opulates the standard event object with provided 
        /// event info in eventname and Dest / Source
        /// Data list initialized to empty list
        /// </summary>
        /// <param name="eventName">Event for DCS action</param>
        /// <param name="Dest">String identifying event destination / source</param>
        /// <param name="remove">Static flag to remove event from queue</param>
        /// <param name="list">Initial data list to add to event</param>
        public AS_Event(string eventName, string Dest, bool remove, List<AS_Data> list)
        {
            // Initialize values
            AS_EventInit(eventName, Dest, remove, list);
        }

        /// <summary>
        /// Private method to handle construction process
        /// </summary>
        /// <param name="name">Event name</param>
        /// <param name="dest">Event destination / source</param>
        /// <param name="remove">Flag to remove event from queue</param>
        /// <param name="list">Initial data list, if any</param>
        private void AS_EventInit(string name, string dest, bool remove, List<AS_Data> list)
        {
            // Assign DCS object type to event 
            ObjectType = DCS_DataObjectType.EVENT;

            // Assign data type 
            type = DCS_DataType.STRING;

            // Assign name 
            Name = name;

            // Assign dest data related to event 
            DestSrcComponent = dest;

            // Assign event data list related to event
            if( list != null ) { _eventDataList = list; }

            // Assign event remove from queue value 
            RemoveFromQueue = remove;
        }

        /// <summary>
        /// Public access to member object in event
        /// </summary>
        public List<AS_Data> EventDataList { get { return _eventDataList; } }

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
            // Initialize values - Do not change values
            XmlNode mainNode = null;
            XmlNode listNode = null;
            XmlAttribute attr = null;

            // Create attribute for RemoveFromQueue
            attr = doc.CreateAttribute("RemoveFromQueue");
            node.Attributes.Append(attr);
            attr.Value = ImportExportHelper.FormatBoolean(RemoveFromQueue);

            // Create attribute for Comment
            attr = doc.CreateAttribute("Comments");
            attr.Value = Comments;
            node.Attributes.Append(attr);

            // Create attribute for Disabled
            attr = doc.CreateAttribute("IsDisabled");
            attr.Value = ImportExportHelper.FormatBoolean(IsDisabled);
            node.Attributes.Append(attr);

            // Add additional nodes for event object lists
            if (_eventDataList == null) { return; }
            if (_eventDataList.Count < 1) { return; }
            mainNode = doc.CreateElement("FieldList");
            node.AppendChild(mainNode);
            for (int i = 0; i < _eventDataList.Count; i++)
            {
                listNode = _eventDataList[i].ExportXML(doc);
                if (listNode != null)
                {
                    mainNode.AppendChild(listNode);
                }
            }
        }

        /// <summary>
        /// PROTECTED METHOD - Method to enable extending / modifying the 
        /// ImportXML process for sub-classes 
        /// 
        /// This method will be passed the node to process -- it is expected
        /// that the extended process will process the node creating any 
        /// additional sub-nodes if necessary
        /// 
        /// The extended process should validate the node type first before
        /// processing the node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="errdesc"></param>
        /// <returns></returns>
        protected override bool ImportXmlExtension(XmlNode node, ref string errdesc)
        {
            // Initialize values
            XmlNode fieldNode = null;
            XmlNode dataNode = null;
            AS_Data dataObj = null;

            // Import extended attribute information from Xml node
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                if (node.Attributes[i].Name == "RemoveFromQueue")
                {
                    RemoveFromQueue = ImportExportHelper.ConvertToBool(node.Attributes[i].Value);
                }
                if (node.Attributes[i].Name == "Comments")
                {
                    Comments = node.Attributes[i].Value;
                }
                if (node.Attributes[i].Name == "IsDisabled")
                {
                    IsDisabled = ImportExportHelper.ConvertToBool(node.Attributes[i].Value);
                }
            }

            // Initialize list
            if (_eventDataList == null)
            {
                _eventDataList = new List<AS_Data>();
            }
            _eventDataList.Clear();

            // Import extended Field list from Xml node 
            // Verify we have child nodes defined for node
            if ( (null == node.ChildNodes) ||
                 (node.ChildNodes.Count < 1) ) 
            {
                // Import completed sucessfully
                return true;
            }

            // Preset to process event objects child nodes 
            // Initialize values before looping through child nodes
            fieldNode = node.ChildNodes[0];
            while (fieldNode != null)
            {
                // Extract information from node 
                if (fieldNode.Name == "FieldList")
                {
                    // Verify child nodes are defined
                    if ((fieldNode.ChildNodes == null) || 
                        (fieldNode.ChildNodes.Count < 1)) 
                    { 
                        // No child nodes in list, nothing to do
                        break;
                    }

                    // Preset to process child data object in event list 
                    // Initialize values before looping through child nodes
                    dataNode = fieldNode.ChildNodes[0];
                    while (dataNode!= null)
                    {
                        // Extract configuration information from node 
                        dataObj = ImportExportHelper.CreateDataObject(dataNode, ref errdesc);

                        // Verify a AS_Data object was exctract properly
                        if (dataObj == null) 
                        { 
                            // Pass error to calling object
                            return false; 
                        }
                        else 
                        {
                            // Save data object
                            _eventDataList.Add(dataObj);
                        }

                        // Preapre to look at next node if any
                        dataNode = dataNode.NextSibling;                    
                    }

                    // No need to continue searching after finding field list object
                    break;
                }

                // Preapre to look at next node if any
                fieldNode = fieldNode.NextSibling;
            }

            // Return Success
            return true;
        }
    }
}
