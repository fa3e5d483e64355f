/*
 * Declares the enums shared by the stage, trigger and data classes, and the IXmlPresistStorage
 * contract they use for XML persistence.
 */
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    public enum AS_SystemDataType
    {
        DATE,
        TIME,
        DATETIME,
        GUID
    }

    public enum DCS_ConnectionState
    {
        UNKNOWN,
        CONNECTED,
        INITIALIZED,
        ERROR
    }

    public enum DCS_DataAction
    {
        UNKNOWN,
        ASSIGN,
        PLUS_EQ,
        MINUS_EQ,
        INCREMENT,
        DECREMENT
    }

    public enum DCS_DataObjectType
    {
        UNKNOWN,
        EVENT,
        CONFIG,
        PLC,
        LITERAL,
        SYSTEM
    }

    public enum DCS_DataType
    {
        UNKNOWN,
        BOOLEAN,
        CHAR,
        DOUBLE,
        INTEGER,
        STRING,
        LIST
    }

    public enum DCS_StageType
    {
        UNKNOWN,
        ENTRY,
        TRANSITION,
        EXIT
    }

    public enum DCS_StateType
    {
        NORMAL,
        STARTUP,
        EXIT,
        BACKGROUND
    }

    /// <summary>
    /// Member names are the stored text of the Condition attribute via ToString and Enum.TryParse,
    /// so renaming one changes the XML format.
    /// </summary>
    public enum DCS_TriggerCondition
    {
        UNKNOWN,
        EQ,
        NOT_EQ,
        GT,
        LT,
        GTE,
        LTE
    }

    /// <summary>
    /// Each member maps to an element name in AS_Trigger.ExportXML; UNKNOWN writes a plain Trigger
    /// element.
    /// </summary>
    public enum DCS_TriggerType
    {
        UNKNOWN,
        EVENT,
        DATA,
        CONNECTION
    }

    /// <summary>
    /// Has no access modifier, so it is internal to its assembly.
    /// </summary>
    interface IActionable
    {
        bool Active { get; set; }
        void Start();
        void End();
        bool IsComplete();
    }

    /// <summary>
    /// ImportXML reports failure by returning false and setting errdesc.
    /// </summary>
    public interface IXmlPresistStorage
    {
        bool ImportXML(XmlNode node, ref string errdesc);

        XmlNode ExportXML(XmlDocument doc);
    }
}
