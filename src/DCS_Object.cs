using System;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public abstract class DCS_Object
    {
        /// <summary>
        /// Unique ID for each class object. Enables data store to track different event triggers and action data.
        /// </summary>
        public Guid db_ID = System.Guid.NewGuid();
    }

    public abstract class DCS_Object_XML : IXmlPresistStorage
    {
        /// <summary>
        /// Unique ID for each class object. Enables data store to track different event triggers and action data.
        /// </summary>
        public Guid db_ID = System.Guid.NewGuid();

        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            errdesc = "";
            return true;
        }

        public XmlNode ExportXML(XmlDocument doc)
        {
            return null;
        }
    }
}
