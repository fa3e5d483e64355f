/*
 * Holds a comparison between two AS_Data values and persists it as XML. Evaluate applies the
 * inherited Condition with DestData on the left and SrcData on the right. Import runs after
 * AS_Trigger.ImportXML has read the shared attributes and cleared errdesc. It scans child elements
 * named Destination and Source and builds each value from that element's first child through
 * ImportExportHelper.CreateDataObject. Export writes Source before Destination, which import
 * accepts because it matches children by name, not by position.
 */
using System;
using System.Linq;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public class AS_DataTrigger : AS_Trigger
    {
        /// <summary>
        /// The parameterless form leaves both operands null, so Evaluate returns false until they
        /// are set or imported.
        /// </summary>
        public AS_DataTrigger() : base()
        {
            TriggerType = DCS_TriggerType.DATA;
        }


        /// <summary>
        /// Creates an object with a predefined setting
        /// </summary>
        /// <param name="destData">Destination data</param>
        /// <param name="srcData">Source data</param>
        /// <param name="condition">Condition to evaluate</param>
        public AS_DataTrigger(AS_Data destData,
                              AS_Data srcData,
                              DCS_TriggerCondition condition)
        {
            TriggerType = DCS_TriggerType.DATA;
            // The protected backing fields are set directly; the arguments are stored by reference
            // and may be null.
            this._DestData = destData;
            this._SrcData = srcData;
            this.Condition = condition;
        }

        /// <summary>
        /// Returns false when either operand is null or Condition is UNKNOWN; otherwise the result
        /// comes from the AS_Data operators, for example GT evaluates DestData &gt; SrcData, so
        /// operand order matters for GT, GTE, LT and LTE.
        /// </summary>
        public override bool Evaluate()
        {
            bool result = false;

            if (DestData != null && SrcData != null)
            { 
                switch (Condition)
                {
                    case DCS_TriggerCondition.EQ:
                        result = (DestData == SrcData);
                        break;
                    case DCS_TriggerCondition.GT:
                        result = (DestData > SrcData);
                        break;
                    case DCS_TriggerCondition.GTE:
                        result = (DestData >= SrcData);
                        break;
                    case DCS_TriggerCondition.LT:
                        result = (DestData < SrcData);
                        break;
                    case DCS_TriggerCondition.LTE:
                        result = (DestData <= SrcData);
                        break;
                    case DCS_TriggerCondition.NOT_EQ:
                        result = (DestData != SrcData);
                        break;
                    // UNKNOWN lands here and keeps result false.
                    default:
                        break;
                }
            }

            return result;
        }


        protected override string GetObjectTypeName()
        {
            return "AS_DataTrigger";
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
            bool attDstImported = false;
            AS_Data tmpObj = null;

            // Validate node
            if (node.ChildNodes == null)
            {
                // Both child checks fail the import when the trigger node has no children, since a
                // Destination child is required.
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "Data is required for this trigger : " +
                          node.Name;
                return false;
            }

            if (node.ChildNodes.Count < 1)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "Data is required for this trigger : " +
                          node.Name;
                return false;
            }

            // Iterate through child nodes
            mainNode = node.ChildNodes[0];

            // Children other than Destination and Source are skipped; when a name appears twice,
            // the later element overwrites the earlier value.
            while (mainNode != null)
            {
                if (mainNode.Name == "Destination")
                {
                    // Validate node
                    if (mainNode.ChildNodes == null)
                    {
                        errdesc = "(" + GetObjectTypeName() + ") " +
                                  "Data is required for this trigger : " +
                                  node.Name;
                        return false;
                    }

                    if (mainNode.ChildNodes.Count < 1)
                    {
                        errdesc = "(" + GetObjectTypeName() + ") " +
                                  "Data is required for this trigger : " +
                                  node.Name;
                        return false;
                    }

                    // Iterate through child nodes
                    valueNode = mainNode.ChildNodes[0];
                    // Only the first child of Destination is read; any further children are
                    // ignored.
                    tmpObj = ImportExportHelper.CreateDataObject(valueNode,
                                                                 ref errdesc);

                    if (tmpObj == null)
                    {
                        // errdesc was cleared by ImportXML, so an empty string here means
                        // CreateDataObject gave no message and a generic one is supplied.
                        if (errdesc == "")
                        {
                            errdesc = "(" + GetObjectTypeName() + ") " +
                                      "Data is required for the Destination attribute : " +
                                      node.Name;
                        }
                        return false;
                    }

                    DestData = tmpObj;
                    attDstImported = true;
                }

                // Source is optional: a Source element with no children is skipped instead of
                // failing, leaving SrcData as it was.
                if (mainNode.Name == "Source")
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
                    // As with Destination, a Source child that CreateDataObject cannot build fails
                    // the whole import.
                    tmpObj = ImportExportHelper.CreateDataObject(valueNode,
                                                                 ref errdesc);

                    if (tmpObj == null)
                    {
                        if (errdesc == "")
                        {
                            errdesc = "(" + GetObjectTypeName() + ") " +
                                      "Data is required for the Source attribute : " +
                                      node.Name;
                        }
                        return false;
                    }

                    SrcData = tmpObj;
                }

                mainNode = mainNode.NextSibling;
            }

            // Import fails without a Destination even when a Source was read; a missing Source is
            // allowed.
            if (!attDstImported)
            {
                errdesc = "(" + GetObjectTypeName() + ") " +
                          "No data was defined for this trigger : " +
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

            // Create source node
            if (SrcData != null)
            {
                // An element is written only for a non-null operand, and the Source element is
                // appended before Destination.
                mainNode = doc.CreateElement("Source");
                node.AppendChild(mainNode);
                // The source value is serialized through ImportExportHelper.ExtractDataObject; a
                // null result leaves an empty Source element, which import later skips.
                childNode = ImportExportHelper.ExtractDataObject(doc, SrcData);
                if (childNode != null)
                {
                    mainNode.AppendChild(childNode);
                }
            }

            // Create destination node
            if (DestData != null)
            {
                mainNode = doc.CreateElement("Destination");
                node.AppendChild(mainNode);
                // The destination value serializes itself; if ExportXML returns null, the
                // Destination element stays empty, and re-importing that output fails the
                // Destination child checks.
                childNode = DestData.ExportXML(doc);
                if (childNode != null)
                {
                    mainNode.AppendChild(childNode);
                }
            }
        }
    }
}
