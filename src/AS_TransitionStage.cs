/*
 * Defines the transition stage, which holds AS_Transition objects instead of AS_Data actions and
 * passes DCS_StageType.TRANSITION to AS_Stage. Import builds a new AS_Transition for each child of
 * a TransitionList element and lets it read itself with ImportXML, appending each success to
 * TransitionList. Export writes the list as one TransitionList element holding each transition's
 * ExportXML output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public class AS_TransitionStage : AS_Stage
    {
        private List<AS_Transition> _List;
        /// <summary>
        /// Public and null by default; neither XML method here reads or writes it, so its value
        /// does not survive an export and re-import.
        /// </summary>
        public AS_State destinationState = null;

        public AS_TransitionStage()
                            : base(DCS_StageType.TRANSITION)
        {
            _List = new List<AS_Transition>();
        }

        /// <summary>
        /// Stores the caller's list by reference; passing null leaves TransitionList null until
        /// import creates one.
        /// </summary>
        public AS_TransitionStage(List<AS_Transition> list)
                            : base(DCS_StageType.TRANSITION)
        {
            _List = list;
        }

        public List<AS_Transition> TransitionList
        {
            get { return _List; }
            set { _List = value; }
        }


        protected override string GetObjectTypeName()
        {
            return "AS_TransitionStage";
        }

        protected override bool ImportXmlExtension(XmlNode node,
                                                     ref string errdesc)
        {
            XmlNode mainNode = null;
            XmlNode elementNode = null;
            AS_Transition tmpObj = null;

            // Validate node
            if (node.ChildNodes == null)
            {
                // A stage element without children imports as success with the list unchanged.
                return true;
            }

            if (node.ChildNodes.Count < 1)
            {
                return true;
            }

            // Iterate through child nodes
            mainNode = node.ChildNodes[0];

            // Only TransitionList children are read; other names are skipped, and repeated
            // TransitionList elements add to the same list.
            while (mainNode != null)
            {
                // Transition List
                if (mainNode.Name == "TransitionList")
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

                    while (elementNode != null)
                    {
                        // Each child element gets a fresh AS_Transition, and that object's own
                        // ImportXML decides whether the element is valid.
                        tmpObj = new AS_Transition();
                        if (!tmpObj.ImportXML(elementNode, ref errdesc))
                        {
                            // The first transition that fails stops the import with its errdesc,
                            // leaving earlier transitions in the list.
                            return false;
                        }

                        // Recreates the list if it is null, as after the null-list constructor or
                        // the setter.
                        if (TransitionList == null)
                        {
                            TransitionList = new List<AS_Transition>();
                        }

                        TransitionList.Add(tmpObj);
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

            // transition List
            if (TransitionList != null)
            {
                // An empty non-null list still writes an empty TransitionList element, which
                // import later skips; a null list writes nothing.
                mainNode = doc.CreateElement("TransitionList");
                node.AppendChild(mainNode);

                for (int i = 0; i < TransitionList.Count; i++)
                {
                    elementNode = TransitionList[i].ExportXML(doc);
                    if (elementNode != null)
                    {
                        mainNode.AppendChild(elementNode);
                    }
                }
            }
        }
    }
}
