//--------------------------------------------------------------------------------
//      ImportExportHelper.cs - Common assembly for DCS State Machine Builder
//
//      Created for WCF solution to migrate DCS Supervisor to SOA
//--------------------------------------------------------------------------------
using System;
using System.Xml;
using System.IO;


namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// Helper class to provvide help functions related to import / export
    /// </summary>
    public class ImportExportHelper
    {
        /// <summary>
        /// Utility to extract AS_Data object from an XML node
        /// </summary>
        /// <param name="node">Object data node</param>
        /// <param name="errdesc">Parsing error information if any</param>
        /// <returns></returns>
        public static AS_Data CreateDataObject(XmlNode node,
                                               ref string errdesc)
        {
            // Initialize values
            AS_SystemData sysData = null;
            AS_Data dataObj = null;
            errdesc = "";

            // Verify custom sub-class node types first
            if (node.Name == "SystemData")
            {
                // Extract configuration information from node 
                sysData = new AS_SystemData();
                if (sysData.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created System Data object
                return sysData;
            }

            // Verify node data types
            if (node.Name == "Data")
            {
                // Extract configuration information from node 
                dataObj = new AS_Data();
                if (dataObj.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created Data object
                return dataObj;
            }
            if (node.Name == "Event")
            {
                // Extract configuration information from node 
                dataObj = new AS_Event();
                if (dataObj.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created Event object
                return dataObj;
            }
            if (node.Name == "ActionData")
            {
                // Extract configuration information from node 
                dataObj = new AS_DynamicData();
                if (dataObj.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created Action Data object
                return dataObj;
            }

            // Return default data data object
            return dataObj;
        }

        /// <summary>
        /// Utility to extract AS_Data object from an XML node
        /// </summary>
        /// <param name="node">Object data node</param>
        /// <param name="errdesc">Parsing error information if any</param>
        /// <returns></returns>
        public static AS_Data CreateReferenceDataObject(XmlNode node,
                                                        ref string errdesc)
        {
            // Initialize values
            XmlAttribute attr = null;
            bool FoundId = false;
            bool FoundName = false;
            string valueString = "";
            string idString = "";
            Guid tempId = Guid.Empty;
            AS_Data tempData= null;

            // Import attribute information from Xml node
            // Verify we have attributes defined for node
            if (node.Attributes == null)
            {
                // Signal error
                errdesc = "(refobj) No attributes defined : " + node.Name;
                return null;
            }
            if (node.Attributes.Count < 1)
            {
                // Signal error
                errdesc = "(refobj) No attributes defined : " + node.Name;
                return null;
            }

            // Loop through attributes and update associated 
            // data in state machine object
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                // Assign tempoary reference 
                attr = node.Attributes[i];

                // Update associated data
                if (attr.Name == "Name")
                {
                    FoundName = true;
                    valueString = attr.Value;
                }
                if (attr.Name == "Id")
                {
                    FoundId = true;
                    idString = attr.Value;
                }
            }

            // Verify attribute - Name - was found
            if (FoundName == false)
            {
                // Signal error
                errdesc = "(refobj) Name attribute not found : " + node.Name;
                return null;
            }
            if (valueString == "")
            {
                // Signal error
                errdesc = "(refobj) Invalid value for Name : " + node.Name;
                return null;
            }

            // Verify attribute - Id - was found
            if (FoundId == false)
            {
                // Signal error
                errdesc = "(refobj) Id attribute not found : " + node.Name + " / " + valueString;
                return null;
            }

            // Translate Id string to GUID type
            if (Guid.TryParse(idString, out tempId) == false)
            {
                // Signal error
                errdesc = "(refobj) Bad / invalid value for Id : " + node.Name + " / " + valueString;
                return null;
            }

            // Create new data object 
            tempData = new AS_Data();

            // Initialize values
            tempData.Name = valueString;
            tempData.db_ID = tempId;
         
            // Return created data object
            return tempData;
        }

        /// <summary>
        /// Utility to extract AS_Trigger object from an XML node
        /// </summary>
        /// <param name="node">Object trigger node</param>
        /// <param name="errdesc">Parsing error information if any</param>
        /// <returns></returns>
        public static AS_Trigger CreateTriggerObject(XmlNode node,
                                                 ref string errdesc)
        {
            // Initialize values
            AS_EventTrigger eventTriger = null;
            AS_ConnectionTrigger connectTriger = null;
            AS_DataTrigger dataTrigger = null;

            // Verify custom sub-class node types
            if (node.Name == "ConnectionTrigger")
            {
                // Extract configuration information from node 
                connectTriger = new AS_ConnectionTrigger();
                if (connectTriger.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created trigger object
                return connectTriger;
            }
            if (node.Name == "EventTrigger")
            {
                // Extract configuration information from node 
                eventTriger = new AS_EventTrigger();
                if (eventTriger.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created trigger object
                return eventTriger;
            }
            if (node.Name == "DataTrigger")
            {
                // Extract configuration information from node 
                dataTrigger = new AS_DataTrigger();
                if (dataTrigger.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created trigger object
                return dataTrigger;
            }

            // Signal unknown trigger type
            errdesc = "(AS_Trigger) Undefined / unspecified Trigger found in import file : " + node.Name;
            return null;
        }

        /// <summary>
        /// Utility to extract AS_Stage object from an XML node
        /// </summary>
        /// <param name="node"></param>
        /// <param name="errdesc"></param>
        /// <returns></returns>
        public static AS_Stage CreateStageObject(XmlNode node,
                                                 ref string errdesc)
        {
            // Initialize values
            AS_ExitStage exitStage = null;
            AS_EntryStage entryStage = null;
            AS_TransitionStage transitionStage = null;

            // Verify custom sub-class node types
            if (node.Name == "ExitStage")
            {
                // Extract configuration information from node 
                exitStage = new AS_ExitStage();
                if (exitStage.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created stage object
                return exitStage;
            }
            if (node.Name == "EntryStage")
            {
                // Extract configuration information from node 
                entryStage = new AS_EntryStage();
                if (entryStage.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created stage object
                return entryStage;
            }
            if (node.Name == "TransitionStage")
            {
                // Extract configuration information from node 
                transitionStage = new AS_TransitionStage();
                if (transitionStage.ImportXML(node, ref errdesc) == false)
                {
                    return null;
                }

                // Return the created stage object
                return transitionStage;
            }

            // Signal unknown stage type
            errdesc = "(AS_Stage) Undefined / unspecified Stage found in import file : " + node.Name;
            return null;
        }


        /// <summary>
        /// Utility to extract XmlNode from a data object
        /// </summary>
        /// <param name="doc">Xml document to use to export information</param>
        /// <param name="data">Data object to extract node from</param>
        /// <returns></returns>
        public static XmlNode ExtractDataObject(XmlDocument doc,
                                                object data)
        {
            // Ininitialize values
            System.Type dataType = null;

            // Return the correct export Xml object 
            dataType = data.GetType();
            if (dataType == typeof(AS_SystemData))
            {
                return ((AS_SystemData)data).ExportXML(doc);
            }
            if (dataType == typeof(AS_DynamicData))
            {
                return ((AS_DynamicData)data).ExportXML(doc);
            }
            if (dataType == typeof(AS_Event))
            {
                return ((AS_Event)data).ExportXML(doc);
            }
            return ((AS_Data)data).ExportXML(doc);
        }

        /// <summary>
        /// Utility to extract XmlNode from a trigger object
        /// </summary>
        /// <param name="doc">Xml document to use to export information</param>
        /// <param name="data">Trigger object to extract node from</param>
        /// <returns></returns>
        public static XmlNode ExtractTriggerObject(XmlDocument doc,
                                                   object data)
        {
            // Ininitialize values
            System.Type triggerType = null;

            // Return the correct export Xml object 
            triggerType = data.GetType();
            if (triggerType == typeof(AS_DataTrigger))
            {
                return ((AS_DataTrigger)data).ExportXML(doc);
            }
            if (triggerType == typeof(AS_ConnectionTrigger))
            {
                return ((AS_ConnectionTrigger)data).ExportXML(doc);
            }
            if (triggerType == typeof(AS_EventTrigger))
            {
                return ((AS_EventTrigger)data).ExportXML(doc);
            }
            return ((AS_Data)data).ExportXML(doc);
        }

        /// <summary>
        /// Simple helper method to format data to database string 
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string FormatGuid(Guid value)
        {
            return value.ToString("N");
        }

        /// <summary>
        /// Simple helper method to format data to db string
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string FormatBoolean(bool value)
        {
            if (value) { return "True"; }
            return "False";
        }

        /// <summary>
        /// Simple helper method to format db string to bool value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static bool ConvertToBool(string value)
        {
            if (value.Trim().ToLower() == "true") { return true; }
            return false;
        }

        /// <summary>
        /// Method to import XML from text file
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static AS_StateMachine ImportXmlFromFile(string filename,
                                                        ref string errdesc)
        {
            // Initialize values
            string xmlData = "";
            StreamReader sr = null;
            errdesc = "";

            // Verify file info
            if (filename == null)
            {
                errdesc = "Unable to parse XML : invalid file specification";
                return null;
            }
            if (filename.Trim() == "")
            {
                errdesc = "Unable to parse XML : invalid file specification";
                return null;
            }

            // Load file into string buffer
            try
            {
                sr = new StreamReader(filename);
                xmlData = sr.ReadToEnd();
            }
            catch
            {
                // Unable to open file to read
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
                errdesc = "Unable to parse XML : unable to0 load file";
                return null;
            }

            // Cleanup file objects
            sr.Close();
            sr.Dispose();

            // Return the XML conversion
            return ImportXmlFromString(xmlData, ref errdesc);
        }

        /// <summary>
        /// Convert XML in text file to internal format
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static AS_StateMachine ImportXmlFromString(string str,
                                                          ref string errdesc)
        {
            // Initialize values
            AS_StateMachine sm = new AS_StateMachine();
            XmlDocument doc = new XmlDocument();
            XmlNode docNode = null;
            errdesc = "";

            // Do not resolve external entities
            doc.XmlResolver = null;

            // Verify information to parse
            if (str == null)
            {
                errdesc = "Unable to parse XML : noting to parse";
                return null;
            }
            if (str.Trim() == "")
            {
                errdesc = "Unable to parse XML : noting to parse";
                return null;
            }

            // Load / parse XML information
            try
            {
                doc.LoadXml(str);
            }
            catch (Exception ex)
            {
                errdesc = "Unable to parse XML : " + ex.Message;
                return null;
            }

            // Process XML information 
            docNode = doc.DocumentElement;
            if (docNode == null)
            {
                errdesc = "Unable to parse XML : no information loaded";
                return null;
            }

            // Convert nodes to data objects
            if (sm.ImportXML(docNode, ref errdesc) == false)
            {
                return null;
            }
  
            // Return loaded settings elements 
            return sm;
        }

        /// <summary>
        /// Export XML information as a single string
        /// </summary>
        /// <param name="sm"></param>
        /// <returns></returns>
        public static string ExportXmlAsString(AS_StateMachine sm)
        {
            // Initialize values
            XmlDocument doc = new XmlDocument();
            XmlNode basenode = null;

            // Get state machine as xmlnode 
            basenode = sm.ExportXML(doc);

            // Attach base node to doocument
            doc.AppendChild(basenode);

            // Return XML document as string 
            return doc.OuterXml;
        }

        /// <summary>
        /// Output XML information to text file
        /// </summary>
        /// <param name="sm"></param>
        public static bool ExportXmlAsFile(AS_StateMachine sm,
                                           string filename)
        {
            // Initialize values
            XmlDocument doc = new XmlDocument();
            XmlNode basenode = null;

            // Get state machine as xmlnode 
            basenode = sm.ExportXML(doc);

            // Attach base node to doocument
            doc.AppendChild(basenode);

            // Write XML document to file
            try
            {
                doc.Save(filename);
            }
            catch
            {
                // Unable to write to file
                return false;
            }

            // Signal success
            return true;
        }
    }
}
