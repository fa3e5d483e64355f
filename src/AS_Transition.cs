using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public class AS_Transition : DCS_Object, IXmlPresistStorage
    {
        public AS_State destinationState;

        /// <summary>
        /// Triggers that must exist before the transition can take place
        /// </summary>
        private List<AS_Trigger> _triggerList = new List<AS_Trigger>();
        public List<AS_Trigger> triggerList
        {
            get { return _triggerList; }
        }

        /// <summary>
        /// Actions that take place when the transition takes place
        /// </summary>
        private List<AS_Data> _actionList = new List<AS_Data>();
        public List<AS_Data> actionList
        {
            get { return _actionList; }
        }

        /// <summary>
        /// Notes specific to individual transition
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Flag indicating if the transition is disabled
        /// </summary>
        public bool IsDisabled { get; set; }



        /// <summary>
        /// Name of the Destination State. Used when the State is not  yet defined.
        /// </summary>
        public string destinationName = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public AS_Transition()
        {
            Comments = string.Empty;
            IsDisabled = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AS_Transition(AS_State destination, List<AS_Trigger> triggers)
        {
            destinationState = destination;
            _triggerList = triggers;
            destinationName = destination.Name;
            Comments = string.Empty;
            IsDisabled = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AS_Transition(AS_State destination, List<AS_Trigger> triggers, List<AS_Data> actions)
        {
            destinationState = destination;
            _triggerList = triggers;
            _actionList = actions;
            destinationName = destination.Name;
            Comments = string.Empty;
            IsDisabled = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AS_Transition(String destination, List<AS_Trigger> triggers)
        {
            destinationName = destination;
            _triggerList = triggers;
            Comments = string.Empty;
            IsDisabled = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AS_Transition(String destination, List<AS_Trigger> triggers, List<AS_Data> actions)
        {
            destinationName = destination;
            _triggerList = triggers;
            _actionList = actions;
            Comments = string.Empty;
            IsDisabled = false;
        }

        /// <summary>
        /// Evaluates the attributes of each trigger to see if this transition is complete.
        /// </summary>
        /// <returns></returns>
        public bool IsComplete()
        {
            bool res = true;
            int countTriggers = triggerList.Count;
            AS_Trigger trig;
            for (int i = 0; i < countTriggers; i++)
            {
                trig = triggerList[i];
                res = trig.Evaluate();
                if (!res)
                    break;
            }

            return res;
        }

        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            XmlNode childNode = null;
            XmlAttribute attribute = null;
            XmlNode subNode = null;
            bool foundID = false;
            string idstr = "";
            string value = "";
            AS_Trigger tgr = null;
            AS_Data dta = null;
            string disableFlag = "";

            errdesc = "";

            if (triggerList != null)
            {
                // clear the event trigger list
                triggerList.Clear();
            }
            if (actionList != null)
            {
                // clear the action list
                actionList.Clear();
            }
            if (node.Name != "Transition")
            {
                errdesc = "(AS_Transition) Invalid node type : " + node.Name;
                return false;
            }

            // check and process attributes
            if (node.Attributes == null)
            {
                errdesc = "(AS_Transition) No attributes defined : " + node.Name;
                return false;
            }
            if (node.Attributes.Count < 1)
            {
                errdesc = "(AS_Transition) No attributes defined : " + node.Name;
                return false;
            }
            for (int x = 0; x < node.Attributes.Count; x++)
            {
                // id - Required Attribute
                attribute = node.Attributes[x];
                if (attribute.Name == "Id")
                {
                    foundID = true;
                    idstr = attribute.Value;
                }
                // DestinationName - Optional Attribute
                if (attribute.Name == "DestinationName")
                {
                    value = attribute.Value;
                }

                //Comments - Optional Attribute
                if (attribute.Name == "Comments")
                {
                    Comments = attribute.Value;
                }
                //IsDisabled - Optional Attribute
                if (attribute.Name == "IsDisabled")
                {
                    disableFlag = attribute.Value;
                }
            }
            if (!foundID)
            {
                errdesc = "(AS_Transition) Id attribute not found : " + node.Name;
                return false;
            }
            // convert to GUID
            if (!System.Guid.TryParse(idstr, out db_ID))
            {
                errdesc = "(AS_Transition) Bad / invalid value for Id : " + node.Name;
                return false;
            }




            destinationName = value;

            if (!string.IsNullOrEmpty(disableFlag))
            {
                IsDisabled = ImportExportHelper.ConvertToBool(disableFlag);
            }
            else
                IsDisabled = false;

            // check for child elements
            if (node.ChildNodes == null)
            {
                // not an error. e.g. might not have any child elements
                return true;
            }
            if (node.ChildNodes.Count < 1)
            {
                return true;
            }

            // there should only be a TriggerList and ActionList nodes here
            childNode = node.ChildNodes[0];
            while (childNode != null)
            {
                if (childNode.Name == "TriggerList")
                {
                    // check for trigger elements
                    if (childNode.ChildNodes == null)
                    {
                        // not an error. e.g. might not have any child elements
                        childNode = childNode.NextSibling;
                        continue;
                    }
                    if (childNode.ChildNodes.Count < 1)
                    {
                        childNode = childNode.NextSibling;
                        continue;
                    }
                    // there should only be Event nodes here
                    subNode = childNode.ChildNodes[0];
                    while (subNode != null)
                    {
                        tgr = ImportExportHelper.CreateTriggerObject(subNode, ref errdesc);
                        if (tgr == null)
                        {
                            // failed to load. Desc will already be set
                            return false;
                        }
                        if (_triggerList == null)
                        {
                            _triggerList = new List<AS_Trigger>();
                        }
                        _triggerList.Add(tgr);
                        subNode = subNode.NextSibling;
                    }
                }
                if (childNode.Name == "ActionList")
                {
                    // check for action elements
                    if (childNode.ChildNodes == null)
                    {
                        // not an error. e.g. might not have any child elements
                        childNode = childNode.NextSibling;
                        continue;
                    }
                    if (childNode.ChildNodes.Count < 1)
                    {
                        childNode = childNode.NextSibling;
                        continue;
                    }
                    // there should only be Action nodes here
                    subNode = childNode.ChildNodes[0];
                    while (subNode != null)
                    {
                        dta = ImportExportHelper.CreateDataObject(subNode, ref errdesc);
                        if (dta == null)
                        {
                            // failed to load. Desc will already be set
                            return false;
                        }
                        if (_actionList == null)
                        {
                            _actionList = new List<AS_Data>();
                        }
                        _actionList.Add(dta);
                        subNode = subNode.NextSibling;
                    }
                }

                // repeat for all child nodes
                childNode = childNode.NextSibling;
            }

            // completed successfully
            return true;
        }

        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlNode outNode = null;
            XmlAttribute attribute = null;
            XmlNode childNode = null;
            XmlNode subNode = null;

            outNode = doc.CreateElement("Transition");

            attribute = doc.CreateAttribute("Id");
            attribute.Value = ImportExportHelper.FormatGuid(db_ID);
            outNode.Attributes.Append(attribute);

            attribute = doc.CreateAttribute("DestinationName");
            attribute.Value = destinationName;
            outNode.Attributes.Append(attribute);

            attribute = doc.CreateAttribute("Comments");
            attribute.Value = Comments;
            outNode.Attributes.Append(attribute);

            attribute = doc.CreateAttribute("IsDisabled");
            attribute.Value = ImportExportHelper.FormatBoolean(IsDisabled);
            outNode.Attributes.Append(attribute);

            if (triggerList != null)
            {
                if (triggerList.Count > 0)
                {
                    // this transition has attached events - create a branch for them
                    childNode = doc.CreateElement("TriggerList");
                    outNode.AppendChild(childNode);

                    // append each event
                    for (int x = 0; x < triggerList.Count; x++)
                    {
                        subNode = triggerList[x].ExportXML(doc);
                        if (subNode != null)
                        {
                            childNode.AppendChild(subNode);
                        }
                    }
                }
            }

            if (actionList != null)
            {
                if (actionList.Count > 0)
                {
                    // this transition has attached actions - create a branch for them
                    childNode = doc.CreateElement("ActionList");
                    outNode.AppendChild(childNode);

                    // append each action
                    for (int x = 0; x < actionList.Count; x++)
                    {
                        subNode = actionList[x].ExportXML(doc);
                        if (subNode != null)
                        {
                            childNode.AppendChild(subNode);
                        }
                    }
                }
            }

            return outNode;
        }
    }
}
