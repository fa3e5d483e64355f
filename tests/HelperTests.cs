/*
 * Tests for the ImportExportHelper factories that build data, trigger and stage objects from one
 * XmlNode and report problems through a ref string, and for the Extract methods that write the
 * objects back. The element name picks the class, so the tests export one object of each kind,
 * read it back and compare type and db_ID. Error theories feed malformed nodes and require a null
 * result plus a message that starts with the class tag and the failing attribute. The final test
 * fixes the value rules: case handling, trimming, CHAR truncation, nested lists, state mapping and
 * number separators.
 */
using System;
using System.Xml;
using AS_DynamicCellSUpervisorData;
using Xunit;

namespace AS_DynamicCellSUpervisorData.Tests
{
    public class HelperTests
    {
        /// <summary>
        /// One Id that Guid.Parse accepts, shared by every node, so a failure can come only from
        /// the attribute a row changes.
        /// </summary>
        const string Id = "0123456789abcdef0123456789abcdef";

        /// <summary>
        /// Parses a fragment and returns its root element, which hands each factory a single node
        /// as it would meet it inside a full document.
        /// </summary>
        static XmlNode Node(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        [Fact]
        public void CreateReferenceDataObjectTakesNameAndId()
        {
            string errdesc = "";
            // Unknown attributes such as Other are ignored; only Name and Id are read.
            AS_Data data = ImportExportHelper.CreateReferenceDataObject(Node("<Ref Name='Speed' Id='" + Id + "' Other='x' />"), ref errdesc);
            Assert.Equal("Speed", data.Name);
            Assert.Equal(Guid.Parse(Id), data.db_ID);
        }

        /// <summary>
        /// Each row removes or spoils one attribute (all attributes, Name, an empty Name, Id, or an
        /// Id that is not a Guid), so exactly one message applies.
        /// </summary>
        [Theory]
        [InlineData("<Ref />", "(refobj) No attributes defined")]
        [InlineData("<Ref Id='" + Id + "' />", "(refobj) Name attribute not found")]
        [InlineData("<Ref Name='' Id='" + Id + "' />", "(refobj) Invalid value for Name")]
        [InlineData("<Ref Name='A' />", "(refobj) Id attribute not found")]
        [InlineData("<Ref Name='A' Id='zz' />", "(refobj) Bad / invalid value for Id")]
        public void CreateReferenceDataObjectErrors(string xml, string expected)
        {
            string errdesc = "";
            // A failed reference gives null, and errdesc holds a message beginning with the
            // "(refobj)" tag.
            Assert.Null(ImportExportHelper.CreateReferenceDataObject(Node(xml), ref errdesc));
            Assert.StartsWith(expected, errdesc);
        }

        [Fact]
        public void FactoriesAndExtractorsPickTheClassByElement()
        {
            XmlDocument doc = new XmlDocument();
            // The array order matches the expected element names: plain AS_Data writes Data,
            // AS_SystemData writes SystemData, AS_Event writes Event and AS_DynamicData writes
            // ActionData.
            AS_Data[] data = { new AS_Data("D", 3L, DCS_DataObjectType.CONFIG), new AS_SystemData(AS_SystemDataType.DATE), new AS_Event("E", new AS_Data("F", "v")), new AS_DynamicData(new AS_Data("A", 1L, DCS_DataObjectType.PLC), DCS_DataAction.INCREMENT) };
            string[] names = { "Data", "SystemData", "Event", "ActionData" };
            for (int i = 0; i < data.Length; i++)
            {
                string errdesc = "";
                XmlNode node = ImportExportHelper.ExtractDataObject(doc, data[i]);
                Assert.Equal(names[i], node.Name);
                AS_Data back = ImportExportHelper.CreateDataObject(node, ref errdesc);
                // Reading back must give the same runtime class, not just the base AS_Data, and
                // the same db_ID.
                Assert.IsType(data[i].GetType(), back);
                Assert.Equal(data[i].db_ID, back.db_ID);
            }
            string err = "";
            // An event's payload items come back in EventDataList, and an element name no factory
            // knows, such as Other, gives null.
            Assert.Equal("F", ((AS_Event)ImportExportHelper.CreateDataObject(ImportExportHelper.ExtractDataObject(doc, data[2]), ref err)).EventDataList[0].Name);
            Assert.Null(ImportExportHelper.CreateDataObject(Node("<Other />"), ref err));

            // One trigger of each class, each exported and required to come back as the same
            // class.
            AS_Trigger[] triggers = { new AS_DataTrigger(new AS_Data(1L), new AS_Data(2L), DCS_TriggerCondition.LT), new AS_ConnectionTrigger("PLC"), new AS_EventTrigger("Go") };
            foreach (AS_Trigger trigger in triggers)
            {
                XmlNode node = ImportExportHelper.ExtractTriggerObject(doc, trigger);
                Assert.IsType(trigger.GetType(), ImportExportHelper.CreateTriggerObject(node, ref err));
            }

            AS_Stage[] stages = { new AS_EntryStage(), new AS_ExitStage(), new AS_TransitionStage() };
            foreach (AS_Stage stage in stages)
            {
                // Stages are written by their own ExportXML method and read back through
                // CreateStageObject.
                Assert.IsType(stage.GetType(), ImportExportHelper.CreateStageObject(stage.ExportXML(doc), ref err));
            }
        }

        /// <summary>
        /// Each row gives malformed XML and the start of the expected error. Errors inside nested
        /// elements carry the inner class's tag: a bad Data inside a LIST reports (AS_Data), and a
        /// bad Transition inside a TransitionStage reports (AS_Transition). ObjType Event is
        /// rejected for Data but accepted for ActionData, which in turn rejects System.
        /// </summary>
        [Theory]
        [InlineData("<Data Id='" + Id + "' Type='STRING' />", "(AS_Data) ObjType attribute not found")]
        [InlineData("<Data ObjType='Event' Id='" + Id + "' Type='STRING' />", "(AS_Data) Invalid value for ObjType")]
        [InlineData("<Data ObjType='Plc' Id='" + Id + "' />", "(AS_Data) Type attribute not found")]
        [InlineData("<Data ObjType='Plc' Type='STRING' />", "(AS_Data) Id attribute not found")]
        [InlineData("<Data ObjType='Plc' Id='x' Type='STRING' />", "(AS_Data) Bad / invalid value for Id")]
        [InlineData("<Data ObjType='Plc' Id='" + Id + "' Type='NUMBER' />", "(AS_Data) Bad / invalid value for Type")]
        [InlineData("<Data ObjType='Plc' Id='" + Id + "' Type='CHAR' Value='' />", "(AS_Data) Bad / invalid data value")]
        [InlineData("<Data ObjType='Plc' Id='" + Id + "' Type='INTEGER' Value='1.5' />", "(AS_Data) Bad / invalid data value")]
        [InlineData("<Data ObjType='Plc' Id='" + Id + "' Type='LIST'><Data Id='" + Id + "' /></Data>", "(AS_Data) ObjType attribute not found")]
        [InlineData("<Event Id='" + Id + "' />", "(AS_Data) Name attribute not found")]
        [InlineData("<Event Name='' Id='" + Id + "' />", "(AS_Data) Invalid value for Name")]
        [InlineData("<SystemData Id='" + Id + "' />", "(AS_SystemData) SystemType attribute not found")]
        [InlineData("<SystemData Id='" + Id + "' SystemType='YEAR' />", "(AS_SystemData) Bad / invalid value for SystemType")]
        [InlineData("<ActionData Name='A' ObjType='Plc' Id='" + Id + "' Type='INTEGER' />", "(AS_ActionData) Action attribute not found")]
        [InlineData("<ActionData Name='A' ObjType='Plc' Action='SET' Id='" + Id + "' Type='INTEGER' />", "(AS_ActionData) Bad / invalid value for Action")]
        [InlineData("<ActionData Name='A' ObjType='System' Action='ASSIGN' Id='" + Id + "' Type='INTEGER' />", "(AS_ActionData) Invalid value for ObjType")]
        [InlineData("<ConnectionTrigger Condition='EQ' Id='" + Id + "' RequiredState='CONNECTED' />", "(AS_ConnectionTrigger) A ConnectionName value is requured")]
        [InlineData("<ConnectionTrigger Condition='EQ' Id='" + Id + "' ConnectionName=' ' RequiredState='CONNECTED' />", "(AS_ConnectionTrigger) Bad / invalid value for ConnectionName")]
        [InlineData("<ConnectionTrigger Condition='BIG' Id='" + Id + "' ConnectionName='P' RequiredState='CONNECTED' />", "(AS_ConnectionTrigger) Bad / invalid value for Condition")]
        [InlineData("<DataTrigger Condition='EQ' Id='" + Id + "' />", "(AS_DataTrigger) Data is required")]
        [InlineData("<DataTrigger Condition='EQ' Id='" + Id + "'><Source /></DataTrigger>", "(AS_DataTrigger) No data was defined")]
        [InlineData("<EventTrigger Condition='EQ' Id='" + Id + "'><EventData /></EventTrigger>", "(AS_EventTrigger) No event information")]
        [InlineData("<EventTrigger Condition='EQ'><Event /></EventTrigger>", "(AS_EventTrigger) Id attribute not found")]
        [InlineData("<Trigger Condition='EQ' Id='" + Id + "' />", "(AS_Trigger) Undefined / unspecified Trigger")]
        [InlineData("<EntryStage />", "(AS_EntryStage) No attributes defined")]
        [InlineData("<ExitStage Id='x' />", "(AS_ExitStage) Bad / invalid value for Id")]
        [InlineData("<TransitionStage Id='" + Id + "'><TransitionList><Transition /></TransitionList></TransitionStage>", "(AS_Transition) No attributes defined")]
        [InlineData("<Stage Id='" + Id + "' />", "(AS_Stage) Undefined / unspecified Stage")]
        public void ElementImportErrorsNameTheFault(string xml, string expected)
        {
            string errdesc = "";
            XmlNode node = Node(xml);
            // Element names ending in Trigger or Stage go to those factories. Data, Event,
            // SystemData and ActionData all go to CreateDataObject.
            object result = node.Name.EndsWith("Trigger") ? ImportExportHelper.CreateTriggerObject(node, ref errdesc)
                          : node.Name.EndsWith("Stage") ? ImportExportHelper.CreateStageObject(node, ref errdesc)
                          : ImportExportHelper.CreateDataObject(node, ref errdesc);
            Assert.Null(result);
            Assert.StartsWith(expected, errdesc);
        }

        [Fact]
        public void ImportRulesForValues()
        {
            string errdesc = "";
            // ObjType matches regardless of case ("pLC" is PLC), a BOOLEAN value is trimmed before
            // parsing (" TRUE " is true), and IsEditable is read.
            AS_Data b = ImportExportHelper.CreateDataObject(Node("<Data ObjType='pLC' Id='" + Id + "' Type='BOOLEAN' Value=' TRUE ' IsEditable='true' />"), ref errdesc);
            Assert.True(b.BoolData);
            Assert.True(b.IsEditable);
            Assert.Equal(DCS_DataObjectType.PLC, b.ObjectType);
            // CHAR keeps only the first character ("AB" gives 'A'), while STRING keeps leading and
            // trailing spaces.
            Assert.Equal('A', ImportExportHelper.CreateDataObject(Node("<Data ObjType='Config' Id='" + Id + "' Type='CHAR' Value='AB' />"), ref errdesc).CharData);
            Assert.Equal(" keep ", ImportExportHelper.CreateDataObject(Node("<Data ObjType='Literal' Id='" + Id + "' Type='STRING' Value=' keep ' />"), ref errdesc).StrData);

            // LIST elements nest Data children into DataList; here two levels deep, and the outer
            // list's export reads back to the same inner value.
            AS_Data list = ImportExportHelper.CreateDataObject(Node("<Data ObjType='Literal' Id='" + Id + "' Type='LIST'><Data ObjType='Literal' Id='" + Id + "' Type='LIST'><Data ObjType='Literal' Id='" + Id + "' Type='INTEGER' Value='4' /></Data></Data>"), ref errdesc);
            Assert.Equal(4, list.DataList[0].DataList[0].IntData);
            Assert.Equal(list.DataList[0].DataList[0].StrData, ImportExportHelper.CreateDataObject(list.ExportXML(new XmlDocument()), ref errdesc).DataList[0].DataList[0].StrData);

            // ConnectionName is trimmed. RequiredState "alive" maps to CONNECTED, and unrecognised
            // text such as "gone" becomes UNKNOWN rather than an error.
            AS_ConnectionTrigger alive = (AS_ConnectionTrigger)ImportExportHelper.CreateTriggerObject(Node("<ConnectionTrigger Condition='EQ' Id='" + Id + "' ConnectionName=' P ' RequiredState='alive' Complete='True' />"), ref errdesc);
            Assert.Equal(DCS_ConnectionState.CONNECTED, alive.RequiredState);
            Assert.Equal("P", alive.ConnectionName);
            Assert.True(alive.Complete);
            AS_ConnectionTrigger other = (AS_ConnectionTrigger)ImportExportHelper.CreateTriggerObject(Node("<ConnectionTrigger Condition='EQ' Id='" + Id + "' ConnectionName='P' RequiredState='gone' />"), ref errdesc);
            Assert.Equal(DCS_ConnectionState.UNKNOWN, other.RequiredState);

            // ActionData accepts ObjType Event, reads "1,234.5" as 1234.5 with the comma as a
            // group separator, and takes a child SystemData as its sourceData.
            AS_DynamicData dyn = (AS_DynamicData)ImportExportHelper.CreateDataObject(Node("<ActionData Name='A' ObjType='Event' Action='ASSIGN' Id='" + Id + "' Type='DOUBLE' Value='1,234.5'><SystemData Id='" + Id + "' SystemType='GUID' Format='N' /></ActionData>"), ref errdesc);
            Assert.Equal(1234.5, dyn.DoubleData);
            Assert.Equal(DCS_DataObjectType.EVENT, dyn.ObjectType);
            Assert.Equal(AS_SystemDataType.GUID, Assert.IsType<AS_SystemData>(dyn.sourceData).SystemType);
            Assert.Equal("Auto", ImportExportHelper.CreateDataObject(Node("<ActionData Name='M' ObjType='Plc' Action='ASSIGN' Id='" + Id + "' Type='STRING' Value='Auto' />"), ref errdesc).StrData);
            // 3000000000 parses as a long even though it exceeds Int32.MaxValue.
            Assert.Equal(3000000000L, ImportExportHelper.CreateDataObject(Node("<ActionData Name='T' ObjType='Plc' Action='ASSIGN' Id='" + Id + "' Type='INTEGER' Value='3000000000' />"), ref errdesc).IntData);
        }
    }
}
