using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public class AS_StateMachine : DCS_Object, IXmlPresistStorage
    {
        private List<AS_State> _StateList; 
        private String _Name = "";
        private String _CellID = "";
        private string _Description = "";

        /// <summary>
        /// Constructor
        /// </summary>
        public AS_StateMachine()
        {

        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the State Machine</param>
        public AS_StateMachine(string name)
        {
            _Name = name;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the State Machine</param>
        /// <param name="cellID">DCS Cell id</param>
        /// <param name="description">Details about the Cell</param>
        public AS_StateMachine(string name, string cellID, string description)
        {
            _Name = name;
            _CellID = cellID;
            _Description = description;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of the State Machine</param>
        /// <param name="cellID">DCS Cell id</param>
        /// <param name="description">Details about the Cell</param>
        /// <param name="stateList">List of all statesin this cell</param>
        public AS_StateMachine(string name, string cellID, string description, List<AS_State> stateList)
        {
            _Name = name;
            _CellID = cellID;
            _Description = description;
            _StateList = stateList;
        }

        /// <summary>
        /// Links each transition to the state named by its destinationName.
        /// Returns false when a destinationName names no state in this machine.
        /// </summary>
        public bool UpdateAllElements()
        {
            bool result = true;

            foreach (AS_State state in StateList)
            {
                foreach (AS_Stage stage in state.StageList)
                {
                    if (stage.Type == DCS_StageType.TRANSITION)
                    {
                        foreach (AS_Transition tran in ((AS_TransitionStage)stage).TransitionList)
                        {
                            tran.destinationState = StateList.Find(s => s.Name == tran.destinationName);
                            if (tran.destinationState == null)
                            {
                                result = false;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// Getter/Setter for the State Machine name.
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        /// Getter/Setter for the CellID this State Machine is running in.
        public string CellID
        {
            get { return _CellID; }
            set { _CellID = value; }
        }
        /// Getter/Setter for the details about the cell.
        public string Description
        {
            get { return _Description; }
            set { _Description = value; }
        }
        /// Getter to retrieve the list of states.
        public List<AS_State> StateList
        {
            get { return (_StateList ?? (_StateList = new List<AS_State>())); }
        }
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            XmlNode childNode = null;
            XmlAttribute attribute = null;
            bool foundName = false;
            bool foundID = false;
            bool foundCellID = false;
            string idstr = "";
            string value = "";
            string cellidValue = "";
            AS_State state = null;

            if (node.Name != "StateMachine")
            {
                errdesc = "(AS_StateMachine) Invalid node type : " + node.Name;
                return false;
            }
            // check and process attributes
            if (node.Attributes == null)
            {
                errdesc = "(AS_StateMachine) No attributes defined : " + node.Name;
                return false;
            }
            if (node.Attributes.Count < 1)
            {
                errdesc = "(AS_StateMachine) No attributes defined : " + node.Name;
                return false;
            }
            for (int x = 0; x < node.Attributes.Count; x++)
            {
                // id - Required Attribute
                attribute = node.Attributes[x];
                if (attribute.Name == "Id")
                {
                    idstr = attribute.Value;
                    foundID = true;
                }

                // Name - Required Attribute
                if (attribute.Name == "Name")
                {
                    value = attribute.Value;
                    foundName = true;
                }

                // CellId - Required Attribute
                if (attribute.Name == "CellId")
                {
                    cellidValue = attribute.Value;
                    foundCellID = true;
                }
                if (attribute.Name == "Description")
                {
                    _Description = attribute.Value;
                }
            }
            if (!foundID)
            {
                errdesc = "(AS_StateMachine) Id attribute not found : " + node.Name;
                return false;
            }
            // convert to GUID
            if (!System.Guid.TryParse(idstr, out db_ID))
            {
                errdesc = "(AS_StateMachine) Bad / invalid value for Id : " + node.Name;
                return false;
            }

            if (!foundName)
            {
                errdesc = "(AS_StateMachine) Name attribute not found : " + node.Name;
                return false;
            }

            if (value.Trim() == "")
            {
                errdesc = "(AS_StateMachine) Bad / invalid name for state : " + node.Name;
                return false;
            }

            _Name = value;

            // cellID
            if (!foundCellID)
            {
                errdesc = "(AS_StateMachine) CellId attribute not found : " + node.Name;
                return false;
            }

            if (cellidValue.Trim() == "")
            {
                errdesc = "(AS_StateMachine) Bad / invalid Cell Id for state : " + node.Name;
                return false;
            }

            _CellID = cellidValue;

            // check for child elements
            if (node.ChildNodes == null)
            {
                // might not have any additional elements in the state machine element
                return true;
            }
            if (node.ChildNodes.Count < 1)
            {
                return true;
            }
            childNode = node.ChildNodes[0];
            while (childNode != null)
            {
                // Comments and other non-element nodes hold no state
                if (childNode.NodeType != XmlNodeType.Element)
                {
                    childNode = childNode.NextSibling;
                    continue;
                }

                // State is next
                state = new AS_State();
                if( !state.ImportXML(childNode, ref errdesc))
                {
                    //failed to import
                    return false;
                }
                if (state == null)
                {
                    //failed to import
                    return false;
                }

                if (_StateList == null)
                {
                    _StateList = new List<AS_State>();
                }
                _StateList.Add(state);
                // repeat for all child nodes
                childNode = childNode.NextSibling;
            }
            return true;
        }
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlAttribute attrib = null;
            XmlNode retrnNode = null;
            XmlNode subNode = null;
            retrnNode = doc.CreateElement("StateMachine");

            attrib = doc.CreateAttribute("Id");
            attrib.Value = ImportExportHelper.FormatGuid(db_ID);
            retrnNode.Attributes.Append(attrib);

            attrib = doc.CreateAttribute("Name");
            attrib.Value = Name;
            retrnNode.Attributes.Append(attrib);

            attrib = doc.CreateAttribute("CellId");
            attrib.Value = CellID;
            retrnNode.Attributes.Append(attrib);

            attrib = doc.CreateAttribute("Description");
            attrib.Value = Description;
            retrnNode.Attributes.Append(attrib);
            // create child elements to represent each state
            if (_StateList != null)
            {
                    // Write out the state items
                    for (int x = 0; x < _StateList.Count; x++)
                    {
                        subNode = _StateList[x].ExportXML(doc);
                        retrnNode.AppendChild(subNode);
                    }                    
            }
            return retrnNode;
        }
    }
}
