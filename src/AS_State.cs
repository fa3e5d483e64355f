using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// Represents a state with the FSM. Contains stages, and transition to other states.
    /// </summary>
    public class AS_State : DCS_Object, IXmlPresistStorage
    {
        /// <summary>
        /// A list of stages in this state.
        /// </summary>
        private List<AS_Stage> _Stages;

        /// <summary>
        /// The name of this state
        /// </summary>
        public String Name = "";

        /// <summary>
        /// Determines if events should be removed from the queue when this state is entered.
        /// </summary>
        public bool RemoveEvents = true;


        public DCS_StateType Type;

        public string Comments { get; set; }


        public AS_State()
        {
            _Stages = new List<AS_Stage>();
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of this state.</param>
        public AS_State(string name)
        {
            Name = name;
            _Stages = new List<AS_Stage>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of this state.</param>
        /// <param name="stateType">Type of the state.</param>
        public AS_State(string name, DCS_StateType stateType)
        {
            Name = name;
            _Stages = new List<AS_Stage>();
            Type = stateType;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of this state.</param>
        /// <param name="stageList">List of all stages in this state.</param>
        public AS_State(string name, List<AS_Stage> stageList)
        {
            Name = name;

            _Stages = stageList;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of this state.</param>
        /// <param name="stageList">List of all stages in this state.</param>
        /// <param name="stateType">Type of the state</param>
        public AS_State(string name, List<AS_Stage> stageList, DCS_StateType stateType)
        {
            Name = name;

            _Stages = stageList;
            Type = stateType;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of this state.</param>
        /// <param name="removeEvents">Determines if events should be removed from the queue when this state is entered.</param>
        public AS_State(string name, bool removeEvents)
        {
            Name = name;
            RemoveEvents = removeEvents;
            _Stages = new List<AS_Stage>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of this state.</param>
        /// <param name="removeEvents">Determines if events should be removed from the queue when this state is entered.</param>
        /// <param name="stateType">Type of the state</param>
        public AS_State(string name, bool removeEvents, DCS_StateType stateType)
        {
            Name = name;
            RemoveEvents = removeEvents;
            _Stages = new List<AS_Stage>();
            Type = stateType;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of this state.</param>
        /// <param name="removeEvents">Determines if events should be removed from the queue when this state is entered.</param>
        /// <param name="stageList">List of all stages in this state.</param>
        public AS_State(string name, bool removeEvents, List<AS_Stage> stageList)
        {
            Name = name;
            RemoveEvents = removeEvents;
            _Stages = stageList;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">Name of this state.</param>
        /// <param name="removeEvents">Determines if events should be removed from the queue when this state is entered.</param>
        /// <param name="stageList">List of all stages in this state.</param>
        /// <param name="stateType">Type of the state.</param>
        public AS_State(string name, bool removeEvents, List<AS_Stage> stageList, DCS_StateType stateType)
        {
            Name = name;
            RemoveEvents = removeEvents;

            _Stages = stageList;
            Type = stateType;
        }

        /// <summary>
        /// Getter to retrieve the list of stages.
        /// </summary>
        public List<AS_Stage> StageList
        {
            get { return _Stages; }
        }


        public void Reset()
        {
            foreach (AS_Stage stage in _Stages)
            {
                if (stage.Type == DCS_StageType.TRANSITION)
                {
                    AS_TransitionStage stg = (AS_TransitionStage)stage;

                    foreach (AS_Transition tran in stg.TransitionList)
                    {
                        foreach (AS_Trigger trigger in tran.triggerList)
                        {
                            DCS_TriggerType type = trigger.TriggerType;

                            if (type == DCS_TriggerType.EVENT)
                            {
                                AS_EventTrigger evtTrigger = (AS_EventTrigger)trigger;

                                evtTrigger.Complete = false;
                            }
                        }
                    }
                }
            }
        }

        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            XmlNode childNode = null;
            XmlAttribute attribute = null;
            bool foundName = false;
            bool foundID = false;
            string idstr = "";
            string value = "";
            AS_Stage stage = null;

            if (node.Name != "StartupState" && node.Name != "ExitState" && node.Name != "BackgroundState" && node.Name != "State")
            {
                errdesc = "(AS_State) Invalid node type : " + node.Name;
                return false;
            }

            if (node.Name == "StartupState")
            {
                Type = DCS_StateType.STARTUP;
            }
            if (node.Name == "ExitState")
            {
                Type = DCS_StateType.EXIT;
            }
            if (node.Name == "BackgroundState")
            {
                Type = DCS_StateType.BACKGROUND;
            }
            if (node.Name == "State")
            {
                Type = DCS_StateType.NORMAL;
            }

            // check and process attributes
            if (node.Attributes == null)
            {
                errdesc = "(AS_State) No attributes defined : " + node.Name;
                return false;
            }
            if (node.Attributes.Count < 1)
            {
                errdesc = "(AS_State) No attributes defined : " + node.Name;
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

                if (attribute.Name == "RemoveEvents")
                {
                    RemoveEvents = ImportExportHelper.ConvertToBool(attribute.Value);
                }


                //Comments - Optional Attribute
                if (attribute.Name == "Comments")
                {
                    Comments = attribute.Value;
                }
            }
            if (!foundID)
            {
                errdesc = "(AS_State) Id attribute not found : " + node.Name;
                return false;
            }
            // convert to GUID
            if (!System.Guid.TryParse(idstr, out db_ID))
            {
                errdesc = "(AS_State) Bad / invalid value for Id : " + node.Name;
                return false;
            }


            if (!foundName)
            {
                errdesc = "(AS_State) Name attribute not found : " + node.Name;
                return false;
            }

            if (value.Trim() == "")
            {
                errdesc = "(AS_State) Bad / invalid name for state : " + node.Name;
                return false;
            }

            Name = value;

            // check for child elements
            if (node.ChildNodes == null)
            {
                // might not have any additional elements in the state element
                return true;
            }
            if (node.ChildNodes.Count < 1)
            {
                return true;
            }

            childNode = node.ChildNodes[0];
            while (childNode != null)
            {
                // Stage is next
                stage = ImportExportHelper.CreateStageObject(childNode, ref errdesc);
                if (stage == null)
                {
                    //failed to import
                    return false;
                }

                if (_Stages == null)
                {
                    _Stages = new List<AS_Stage>();
                }
                _Stages.Add(stage);

                // repeat for all child nodes
                childNode = childNode.NextSibling;
            }

            return true;
        }

        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlAttribute attrib = null;
            XmlNode subNode = null;
            XmlNode retrnNode = null;

            switch (Type)
            {
                case DCS_StateType.BACKGROUND:
                    retrnNode = doc.CreateElement("BackgroundState");
                    break;
                case DCS_StateType.EXIT:
                    retrnNode = doc.CreateElement("ExitState");
                    break;
                case DCS_StateType.STARTUP:
                    retrnNode = doc.CreateElement("StartupState");
                    break;
                default:
                    retrnNode = doc.CreateElement("State");
                    break;
            }
            attrib = doc.CreateAttribute("Name");
            attrib.Value = Name;
            retrnNode.Attributes.Append(attrib);

            attrib = doc.CreateAttribute("Id");
            attrib.Value = ImportExportHelper.FormatGuid(db_ID);
            retrnNode.Attributes.Append(attrib);

            //RemoveEvents Attribute to State XML
            attrib = doc.CreateAttribute("RemoveEvents");
            attrib.Value = ImportExportHelper.FormatBoolean(RemoveEvents);
            retrnNode.Attributes.Append(attrib);

            //Comments Attribute to State XML
            attrib = doc.CreateAttribute("Comments");
            attrib.Value = Comments;
            retrnNode.Attributes.Append(attrib);

            // create child elements to represent each stage, in the order they were added
            if (_Stages != null)
            {
                if (_Stages.Count > 0)
                {
                    for (int x = 0; x < _Stages.Count; x++)
                    {
                        subNode = _Stages[x].ExportXML(doc);
                        retrnNode.AppendChild(subNode);
                    }
                }
            }

            return retrnNode;
        }
    }
}
