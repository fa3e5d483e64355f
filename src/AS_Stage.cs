//--------------------------------------------------------------------------------
//      AS_Stage.cs - Common assembly for DCS State Machine Builder
//
//      Created for WCF solution to migrate DCS Supervisor to SOA
//--------------------------------------------------------------------------------
using System;
using System.Xml;


namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// Abstract class for state machine stage data 
    /// </summary>
    public abstract class AS_Stage : DCS_Object, IXmlPresistStorage
    {
        /// <summary>
        /// Defines Type of stage being stored 
        /// </summary>
        protected DCS_StageType _Type;

        /// <summary>
        /// Default object construction
        /// Creates an empty object
        /// </summary>
        private AS_Stage()
        {
        }

        /// <summary>
        /// Construction method
        /// Creates a stage object of the provided type
        /// </summary>
        /// <param name="type">Type of stage</param>
        public AS_Stage(DCS_StageType type)
        {
            // Assign type of stage being stored 
            _Type = type;
        }

        /// <summary>
        /// Method to access object type stored in object
        /// </summary>
        public DCS_StageType Type { get { return _Type; } }

        /// <summary>
        /// PROTECTED METHOD - Returns object name for debugging purposes
        /// </summary>
        /// <returns></returns>
        protected virtual string GetObjectTypeName()
        {
            // Return string name of current object
            return "AS_Stage";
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
        protected virtual bool ImportXmlExtension(XmlNode node, ref string errdesc)
        {
            return true;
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
        protected virtual void ExportXmlExtension(XmlDocument doc, XmlNode node)
        {
        }

        /////
        /////
        ///// IXmlPresistStorage Method Handling
        /////
        /////

        /// <summary>
        /// Method to import information from Xml node
        /// Updates values in state machine object
        /// </summary>
        /// <param name="node"></param>
        /// <param name="errdesc"></param>
        /// <returns></returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            // Initialize values
            XmlAttribute attr = null;
            bool FoundId = false;
            string idString = "";
            errdesc = "";

            // Verify node is valid before processing 
            if ((node.Name != "Stage") &&
                (node.Name != "ExitStage") &&
                (node.Name != "EntryStage") &&
                (node.Name != "TransitionStage"))
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Invalid node type : " + node.Name;
                return false;
            }
            if (node.Name == "Stage")
            {
                _Type = DCS_StageType.UNKNOWN;
            }
            if (node.Name == "EntryStage")
            {
                _Type = DCS_StageType.ENTRY;
            }
            if (node.Name == "ExitStage")
            {
                _Type = DCS_StageType.EXIT;
            }
            if (node.Name == "TransitionStage")
            {
                _Type = DCS_StageType.TRANSITION;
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
                // Assign tempoary reference for easier readability
                attr = node.Attributes[i];

                // Update associated data
                if (attr.Name == "Id")
                {
                    FoundId = true;
                    idString = attr.Value;
                }
            }

            // Verify attribute - Id - was found
            if (FoundId == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Id attribute not found : " + node.Name;
                return false;
            }

            // Translate Id string to GUID type
            if (Guid.TryParse(idString, out db_ID) == false)
            {
                // Signal error
                errdesc = "(" + GetObjectTypeName() + ") Bad / invalid value for Id : " + node.Name;
                return false;
            }
            
            // Import extended attribute information from Xml node
            if (ImportXmlExtension(node, ref errdesc) == false)
            {
                return false;
            }

            // Finish - Return processed data 
            return true;
        }

        /// <summary>
        /// Method to export info to XmlNode
        /// (Write to XML file)
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            // Initialize values
            XmlNode node = null;
            XmlAttribute attr = null;

            // Create base node type 
            if (Type == DCS_StageType.UNKNOWN) { node = doc.CreateElement("Stage"); }
            if (Type == DCS_StageType.ENTRY) { node = doc.CreateElement("EntryStage"); }
            if (Type == DCS_StageType.EXIT) { node = doc.CreateElement("ExitStage"); }
            if (Type == DCS_StageType.TRANSITION) { node = doc.CreateElement("TransitionStage"); }

            // Create attribute for Id
            attr = doc.CreateAttribute("Id");
            attr.Value = ImportExportHelper.FormatGuid(db_ID);
            node.Attributes.Append(attr);

            // Export extended information for stage
            ExportXmlExtension(doc, node);

            // Return created XML node
            return node;
        }
    }
}
