/*
 * Base class for the trigger kinds, holding the condition, operand slots, comment text and
 * disabled flag they share, and implementing IXmlPresistStorage. ImportXML checks the element
 * name, sets TriggerType from it, and reads the Condition, Id, Comments and IsDisabled attributes.
 * Only then does it call ImportXmlExtension, so a subclass can read its own attributes and
 * children. ExportXML mirrors this: it picks the element name from TriggerType, writes the four
 * shared attributes, then hands the node to ExportXmlExtension. Evaluate returns false here; the
 * connection, data and event triggers override it.
 */
using System;
using System.Linq;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public abstract class AS_Trigger : DCS_Object, IXmlPresistStorage
    {
        /// <summary>
        /// Defaults to UNKNOWN; ImportXML replaces it and fails the import when the Condition
        /// attribute does not parse.
        /// </summary>
        public DCS_TriggerCondition Condition = DCS_TriggerCondition.UNKNOWN;
        /// <summary>
        /// Chooses the XML element name in ExportXML; ImportXML overwrites it from the element
        /// name, whatever the constructor set.
        /// </summary>
        public DCS_TriggerType TriggerType = DCS_TriggerType.UNKNOWN;
        /// <summary>
        /// Protected so subclass constructors can assign the operands directly, as AS_DataTrigger
        /// does.
        /// </summary>
        protected AS_Data _DestData = null;
        protected AS_Data _SrcData = null;


        /// <summary>
        /// The base result is false, so a trigger kind that does not override this never fires.
        /// </summary>
        public virtual bool Evaluate()
        {
            return false;
        }

        public AS_Data DestData
        {
            get
            {
                return _DestData;
            }

            set
            {
                _DestData = value;
            }
        }

        public AS_Data SrcData
        {
            get
            {
                return _SrcData;
            }

            set
            {
                _SrcData = value;
            }
        }

        public string Comments { get; set; }

        public bool IsDisabled { get; set; }

        /// <summary>
        /// Comments starts empty rather than null, so ExportXML writes an empty attribute value for
        /// a new trigger.
        /// </summary>
        public AS_Trigger()
        {
            IsDisabled = false;
            Comments = string.Empty;
        }

        /// <summary>
        /// Used as the prefix of the error messages built below; the subclasses shown return their
        /// own class name.
        /// </summary>
        protected virtual string GetObjectTypeName()
        {
            return "AS_Trigger";
        }


        /// <summary>
        /// Child data types can override this method to perform additional
        /// import functionality, if needed.
        /// </summary>
        /// <param name="node">XML node containing data to import</param>
        /// <param name="errdesc">Error details</param>
        /// <returns>True if import is sucessful. False otherwise</returns>
        protected virtual bool ImportXmlExtension(XmlNode node,
                                                    ref string errdesc)
        {
            // Base class has no additional XML to import
            return true;
        }


        /// <summary>
        /// Child data types can override this method to perform additional
        /// export functionality, if needed.
        /// </summary>
        /// <param name="doc">XML document to export to</param>
        /// <param name="node">XML node to export to</param>
        protected virtual void ExportXmlExtension(XmlDocument doc,
                                                    XmlNode node)
        {
            // Base class has no additional XML to export
        }


        /// <summary>
        /// Returns false with errdesc set on the first problem; fields read before the failure keep
        /// their new values, for example a bad Id after a Comments attribute still leaves Comments
        /// changed.
        /// </summary>
        public bool ImportXML(XmlNode node,
                                 ref string errdesc)
        {
            XmlAttribute attN = null;
            bool attCon = false;
            bool attId = false;
            string tmpCondition = "";
            string tmpId = "";
            string tmpIsDisabled = "";

            // Initialize
            errdesc = "";

            // Validate node
            if (node.Name != "Trigger" &&
                node.Name != "ConnectionTrigger" &&
                node.Name != "EventTrigger" &&
                node.Name != "DataTrigger")
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "Invalid node type : " + node.Name;
                return false;
            }

            // The element name decides TriggerType, so a DataTrigger element read into any trigger
            // object sets DATA even if that object's class differs.
            if (node.Name == "Trigger")
            {
                TriggerType = DCS_TriggerType.UNKNOWN;
            }

            if (node.Name == "ConnectionTrigger")
            {
                TriggerType = DCS_TriggerType.CONNECTION;
            }

            if (node.Name == "EventTrigger")
            {
                TriggerType = DCS_TriggerType.EVENT;
            }

            if (node.Name == "DataTrigger")
            {
                TriggerType = DCS_TriggerType.DATA;
            }

            if (node.Attributes == null)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "No attributes defined : " + node.Name;
                return false;
            }

            // At least one attribute is required, and the checks below further demand both
            // Condition and Id.
            if (node.Attributes.Count < 1)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "No attributes defined : " + node.Name;
                return false;
            }

            // Extract the attribute values
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                // Attribute names are compared case-sensitively, unknown attributes are ignored,
                // and a repeated name keeps the last value.
                attN = node.Attributes[i];

                if (attN.Name == "Condition")
                {
                    attCon = true;
                    tmpCondition = attN.Value;
                }

                if (attN.Name == "Id")
                {
                    attId = true;
                    tmpId = attN.Value;
                }

                if (attN.Name == "Comments")
                {
                    Comments = attN.Value;
                }

                if (attN.Name == "IsDisabled")
                {
                    tmpIsDisabled = attN.Value;
                }
            }

            // Validate values
            if (!attCon)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "Condition attribute not found : " + node.Name;
                return false;
            }

            if (!attId)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "Id attribute not found : " + node.Name;
                return false;
            }

            // Id must parse as a Guid; the parsed value goes straight into the db_ID field.
            if (!Guid.TryParse(tmpId, out db_ID))
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "Bad / invalid value for Id : " + node.Name;
                return false;
            }

            // Enum.TryParse here is case-sensitive and matches names such as GTE; it also accepts
            // numeric strings.
            if (!Enum.TryParse(tmpCondition, out Condition))
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "Bad / invalid value for Condition : " + node.Name;
                return false;
            }

            // A missing or empty IsDisabled attribute means enabled.
            if (string.IsNullOrEmpty(tmpIsDisabled))
            {
                IsDisabled = false;
            }
            else
            {
                IsDisabled = ImportExportHelper.ConvertToBool(tmpIsDisabled);
            }

            // Now allow child types to perform additional action
            if (!ImportXmlExtension(node, ref errdesc))
            {
                // The subclass extension runs last, after all shared attributes have passed, and
                // its failure fails the whole import.
                return false;
            }

            // Success
            return true;
        }


        /// <summary>
        /// Returns the new element without appending it to doc; the caller attaches it where it
        /// belongs.
        /// </summary>
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlNode mainNode = null;
            XmlAttribute attrib = null;
            
            // Create name node
            if (TriggerType == DCS_TriggerType.UNKNOWN)
            {
                // Exactly one of these four checks matches any declared TriggerType value, so
                // mainNode is set before the attributes are added.
                mainNode = doc.CreateElement("Trigger");
            }

            if (TriggerType == DCS_TriggerType.CONNECTION)
            {
                mainNode = doc.CreateElement("ConnectionTrigger");
            }

            if (TriggerType == DCS_TriggerType.DATA)
            {
                mainNode = doc.CreateElement("DataTrigger");
            }

            if (TriggerType == DCS_TriggerType.EVENT)
            {
                mainNode = doc.CreateElement("EventTrigger");
            }

            // Create Condition attribute
            attrib = doc.CreateAttribute("Condition");
            // The enum name is written, which ImportXML's Enum.TryParse reads back.
            attrib.Value = Condition.ToString();
            mainNode.Attributes.Append(attrib);

            // Create Id attribute
            attrib = doc.CreateAttribute("Id");
            attrib.Value = ImportExportHelper.FormatGuid(db_ID);
            mainNode.Attributes.Append(attrib);

            // Create Comments attribute
            attrib = doc.CreateAttribute("Comments");
            // Comments is written on every export, even when empty.
            attrib.Value = Comments;
            mainNode.Attributes.Append(attrib);

            // Create IsDisabled attribute
            attrib = doc.CreateAttribute("IsDisabled");
            // ImportExportHelper formats the boolean here, and ConvertToBool parses it again on
            // import.
            attrib.Value = ImportExportHelper.FormatBoolean(IsDisabled);
            mainNode.Attributes.Append(attrib);

            // Call the child extension to create additional XML
            ExportXmlExtension(doc, mainNode);

            return mainNode;
        }
    }
}
