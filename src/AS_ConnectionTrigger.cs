using System;
using System.Linq;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public class AS_ConnectionTrigger : AS_Trigger
    {
        public DCS_ConnectionState RequiredState { get; set; }
        public bool Complete { get; set; }
        public string ConnectionName { get; set; }


        public override bool Evaluate()
        {
            return Complete;
        }

        protected override string GetObjectTypeName()
        {
            return "AS_ConnectionTrigger";
        }

        /// <summary>
        /// Creates an empty object.
        /// </summary>
        public AS_ConnectionTrigger()
        {
            TriggerType = DCS_TriggerType.CONNECTION;
            RequiredState = DCS_ConnectionState.CONNECTED;
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_ConnectionTrigger(string name)
        {
            TriggerType = DCS_TriggerType.CONNECTION;
            ConnectionName = name;
            Complete = false;
            RequiredState = DCS_ConnectionState.CONNECTED;
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="name">Value to assign</param>
        public AS_ConnectionTrigger(string name, DCS_ConnectionState state)
        {
            TriggerType = DCS_TriggerType.CONNECTION;
            ConnectionName = name;
            Complete = false;
            RequiredState = state;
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
            XmlAttribute attN = null;
            bool attCN = false;
            bool attRS = false;
            string tmpReqState = "";
            DCS_ConnectionState enumResult;

            // Extract the attribute values
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                attN = node.Attributes[i];

                if (attN.Name == "Complete")
                {
                    // This is set to false by default by the constructor.
                    Complete = ImportExportHelper.ConvertToBool(attN.Value);
                }

                if (attN.Name == "ConnectionName")
                {
                    // This is a required item.
                    if (attN.Value.Trim() == "")
                    {
                        errdesc = "(" + GetObjectTypeName() + ") " +
                                  "Bad / invalid value for ConnectionName : " +
                                  node.Name;
                        return false;
                    }

                    attCN = true;
                    ConnectionName = attN.Value.Trim();
                }


                if (attN.Name == "RequiredState")
                {
                    // This is a required item.
                    if (attN.Value.Trim() == "")
                    {
                        errdesc = "(" + GetObjectTypeName() + ") " +
                                  "Bad / invalid value for RequiredState : " +
                                  node.Name;
                        return false;
                    }

                    attRS = true;
                    tmpReqState = attN.Value.Trim();
                }
            }

            // Validate values
            if (!attCN)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "A ConnectionName value is requured : " + node.Name;
                return false;
            }

            if (!attRS)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "A RequiredState value is requured : " + node.Name;
                return false;
            }

            // Convert state to enum
            // Prefer the enum value, but accept the mapped string value.
            if (!Enum.TryParse(tmpReqState, out enumResult))
            {
                // N.B. Accept either keyword or mapped string
                if (tmpReqState.ToUpper() == "ALIVE")
                {
                    enumResult = DCS_ConnectionState.CONNECTED;
                }
                else
                {
                    enumResult = DCS_ConnectionState.UNKNOWN;
                }
            }

            RequiredState = enumResult;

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
            XmlAttribute attrib = null;

            // Create Complete attribute
            attrib = doc.CreateAttribute("Complete");
            attrib.Value = ImportExportHelper.FormatBoolean(Complete);
            node.Attributes.Append(attrib);

            // ConnectionName
            attrib = doc.CreateAttribute("ConnectionName");
            attrib.Value = ConnectionName;
            node.Attributes.Append(attrib);

            // RequiredState
            attrib = doc.CreateAttribute("RequiredState");
            attrib.Value = RequiredState.ToString();
            node.Attributes.Append(attrib);
        }
    }
}
