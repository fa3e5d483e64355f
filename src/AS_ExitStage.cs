/*
 * Defines the exit stage, an action stage constructed with DCS_StageType.EXIT, and reads and
 * writes its AS_Data actions as XML. ImportXmlExtension turns each child of an ActionList element
 * into an AS_Data with ImportExportHelper.CreateDataObject and adds it to ActionList.
 * ExportXmlExtension writes ActionList back as a single ActionList element holding each item's
 * ExportXML output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public class AS_ExitStage : AS_ActionStage
    {
        public AS_ExitStage()
                        : base(DCS_StageType.EXIT)
        {
        }

        /// <summary>
        /// The list argument is kept by reference as ActionList, so the caller and the stage share
        /// it.
        /// </summary>
        public AS_ExitStage(List<AS_Data> list)
                        : base(DCS_StageType.EXIT, list)
        {
        }

        protected override string GetObjectTypeName()
        {
            return "AS_ExitStage";
        }

        protected override bool ImportXmlExtension(XmlNode node,
                                                     ref string errdesc)
        {
            XmlNode mainNode = null;
            XmlNode elementNode = null;
            AS_Data tmpObj = null;

            // Validate node
            if (node.ChildNodes == null)
            {
                // Having no child elements is not an error here; ActionList is left as
                // constructed.
                return true;
            }

            if (node.ChildNodes.Count < 1)
            {
                return true;
            }

            // Iterate through child nodes
            mainNode = node.ChildNodes[0];

            // Children not named ActionList are ignored, and several ActionList elements all feed
            // the same list.
            while (mainNode != null)
            {
                // Action List
                if (mainNode.Name == "ActionList")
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
                    elementNode = mainNode.ChildNodes[0];

                    // Items are appended in document order to any list already present; nothing is
                    // cleared first.
                    while (elementNode != null)
                    {
                        tmpObj = ImportExportHelper.CreateDataObject(elementNode, ref errdesc);
                        if (tmpObj == null)
                        {
                            // errdesc carries CreateDataObject's message; items added earlier in
                            // this ActionList stay in the list after the failure.
                            return false;
                        }

                        // ActionList can be null after the public setter or the list constructor
                        // was given null, so a list is created on first use.
                        if (ActionList == null)
                        {
                            ActionList = new List<AS_Data>();
                        }

                        ActionList.Add(tmpObj);
                        elementNode = elementNode.NextSibling;
                    }
                }

                mainNode = mainNode.NextSibling;
            }

            // Success
            return true;
        }

        protected override void ExportXmlExtension(XmlDocument doc,
                                                     XmlNode node)
        {
            XmlNode mainNode = null;
            XmlNode elementNode = null;

            // Action List
            if (ActionList != null)
            {
                // An empty list still produces an empty ActionList element; a null list produces
                // none.
                mainNode = doc.CreateElement("ActionList");
                node.AppendChild(mainNode);

                for (int i = 0; i < ActionList.Count; i++)
                {
                    elementNode = ActionList[i].ExportXML(doc);
                    // Null results from an item's ExportXML are skipped rather than appended.
                    if (elementNode != null)
                    {
                        mainNode.AppendChild(elementNode);
                    }
                }
            }
        }
    }
}
