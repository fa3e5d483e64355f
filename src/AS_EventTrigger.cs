using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public class AS_EventTrigger : AS_Trigger
    {
        public AS_Event Event;

        private List<AS_DataTrigger> _dataList;
        public bool Complete { get; set; }

        public AS_EventTrigger() : base()
        {
            TriggerType = DCS_TriggerType.EVENT;
        }

        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name)
        {
            AS_EventTriggerInit(name, "", true, null);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name, AS_DataTrigger data)
        {
            AS_EventTriggerInit(name, "", true, null);
            DataList.Add(data);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                               List<AS_DataTrigger> list)
        {
            AS_EventTriggerInit(name, "", true, list);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                                       bool remove)
        {
            AS_EventTriggerInit(name, "", remove, null);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                               bool remove,
                               AS_DataTrigger data)
        {
            AS_EventTriggerInit(name, "", remove, null);
            DataList.Add(data);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                               bool remove,
                               List<AS_DataTrigger> list)
        {
            AS_EventTriggerInit(name, "", remove, list);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                               string Src)
        {
            AS_EventTriggerInit(name, Src, true, null);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                                string Src,
                                AS_DataTrigger data)
        {
            AS_EventTriggerInit(name, Src, true, null);
            DataList.Add(data);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                               string Src,
                               List<AS_DataTrigger> list)
        {
            AS_EventTriggerInit(name, Src, true, list);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                                       string Src,
                                       bool remove)
        {
            AS_EventTriggerInit(name, Src, remove, null);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                               string Src,
                               bool remove,
                               AS_DataTrigger data)
        {
            AS_EventTriggerInit(name, Src, remove, null);
            DataList.Add(data);
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_EventTrigger(string name,
                               string Src,
                               bool remove,
                               List<AS_DataTrigger> list)
        {
            AS_EventTriggerInit(name, Src, remove, list);
        }


        private void AS_EventTriggerInit(string name,
                                         string Src,
                                         bool remove,
                                         List<AS_DataTrigger> list)
        {
            Event = new AS_Event(name, Src, remove);

            TriggerType = DCS_TriggerType.EVENT;
            Event.Name = name;
            Event.RemoveFromQueue = remove;
            Event.DestSrcComponent = Src;
            _dataList = list;
            Complete = false;
        }

        public string SourceComponent
        {
            get
            {
                return Event.DestSrcComponent;
            }
        }

        public bool RemoveFromQueue
        {
            get
            {
                return Event.RemoveFromQueue;
            }
            set
            {
                Event.RemoveFromQueue = value;
            }
        }

        public string EventName
        {
            get
            {
                return Event.Name;
            }
        }

        public List<AS_DataTrigger> DataList
        {
            get
            {
                if (_dataList != null)
                {
                    return _dataList;
                }

                _dataList = new List<AS_DataTrigger>();
                return _dataList;
            }
            set
            {
                _dataList = value;
            }
        }



        public override bool Evaluate()
        {
            bool result = Complete;

            if (Complete)
            {
                if (_dataList != null && _dataList.Count > 0)
                {
                    for (int i = 0; i < _dataList.Count; i++)
                    {
                        result = _dataList[i].Evaluate();

                        if (!result)
                        {
                            Complete = result;
                            break;
                        }
                    }
                }
            }

            return Complete = result;
        }


        protected override string GetObjectTypeName()
        {
            return "AS_EventTrigger";
        }


        /// <summary>
        /// Child data types can override this method to perform additional
        /// import functionality, if needed.
        /// </summary>
        /// <param name="node">XML node containing data to import</param>
        /// <param name="errdesc">Error details</param>
        /// <returns>True if import is sucessful. False otherwise</returns>
        protected override bool ImportXmlExtension(XmlNode node,
                                                     ref string errdesc)
        {
            XmlNode mainNode = null;
            XmlNode valueNode = null;
            bool attEvtImported = false;
            AS_Event tmpEvent = null;
            AS_DataTrigger tmpData = null;

            // Get the Event node
            // Validate node
            if (node.ChildNodes == null)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "Event information is required for this trigger : " +
                          node.Name;
                return false;
            }

            if (node.ChildNodes.Count < 1)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "Event information is required for this trigger : " +
                          node.Name;
                return false;
            }

            // Iterate through child nodes for Event node
            mainNode = node.ChildNodes[0];

            while (mainNode != null)
            {
                if (mainNode.Name == "Event")
                {
                    // Validate node
                    if (mainNode.ChildNodes == null)
                    {
                        errdesc = "(" + GetObjectTypeName() + ") " +
                                  "Event information is required for this trigger : " +
                                  node.Name;
                        return false;
                    }

                    if (mainNode.ChildNodes.Count < 1)
                    {
                        errdesc = "(" + GetObjectTypeName() + ") " +
                                  "Event information is required for this trigger : " +
                                  node.Name;
                        return false;
                    }

                    // Iterate through child nodes
                    valueNode = mainNode.ChildNodes[0];

                    tmpEvent = new AS_Event();

                    if (!tmpEvent.ImportXML(valueNode, ref errdesc))
                    {
                        return false;
                    }

                    Event = tmpEvent;
                    attEvtImported = true;
                }

                if (mainNode.Name == "EventData")
                {
                    // Validate node
                    if (mainNode.ChildNodes == null)
                    {
                        mainNode = mainNode.NextSibling;
                        continue;
                    }

                    if (mainNode.ChildNodes.Count < 1)
                    {
                        mainNode = mainNode.NextSibling;
                        continue;
                    }

                    // Iterate through child nodes
                    valueNode = mainNode.ChildNodes[0];
                    
                    DataList.Clear();

                    while (valueNode != null)
                    {
                        tmpData = new AS_DataTrigger();
                        if (!tmpData.ImportXML(valueNode, ref errdesc))
                        {
                            return false;
                        }

                        DataList.Add(tmpData);
                        valueNode = valueNode.NextSibling;
                    }
                }

                mainNode = mainNode.NextSibling;
            }

            if (!attEvtImported)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "No event information was defined for this trigger : " +
                          node.Name;
                return false;
            }

            // Success
            return true;
        }


        /// <summary>
        /// Child data types can override this method to perform additional
        /// export functionality, if needed.
        /// </summary>
        /// <param name="doc">XML document to export to</param>
        /// <param name="node">XML node to export to</param>
        protected override void ExportXmlExtension(XmlDocument doc,
                                                     XmlNode node)
        {
            XmlNode mainNode = null;
            XmlNode childNode = null;
            XmlAttribute attrib = null;

            // Create Complete attribute
            attrib = doc.CreateAttribute("Complete");
            attrib.Value = ImportExportHelper.FormatBoolean(Complete);
            node.Attributes.Append(attrib);

            // Create Event node
            if (Event != null)
            {
                mainNode = doc.CreateElement("Event");
                node.AppendChild(mainNode);
                childNode = Event.ExportXML(doc);
                if (childNode != null)
                {
                    mainNode.AppendChild(childNode);
                }
            }

            // Create data node
            if (DataList != null)
            {
                if (DataList.Count > 0)
                {
                    mainNode = doc.CreateElement("EventData");
                    node.AppendChild(mainNode);

                    for (int i = 0; i < DataList.Count; i++)
                    {
                        childNode = DataList[i].ExportXML(doc);
                        if (childNode != null)
                        {
                            mainNode.AppendChild(childNode);
                        }
                    }
                }
            }
        }
    }
}
