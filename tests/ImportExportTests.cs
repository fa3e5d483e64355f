/*
 * Tests for whole-machine import and export through ImportExportHelper, using a sample.xml file
 * that has to be in the test run's working directory. They check the parsed shape of the sample
 * and that export, import and a second export give identical text. They also check that
 * UpdateAllElements links each transition to the state it names, and that failures return null
 * with a message. Machines built in code with default or full constructors are round-tripped to
 * see which properties the XML keeps, and the example Main is run end to end.
 */
using System.Collections.Generic;
using System.IO;
using AS_DynamicCellSUpervisorData;
using Xunit;

namespace AS_DynamicCellSUpervisorData.Tests
{
    public class ImportExportTests
    {
        [Fact]
        public void LoadsSampleFromFileAndFromString()
        {
            string errdesc = "";
            // A relative path, so sample.xml is resolved against the current directory of the test
            // run.
            AS_StateMachine sm = ImportExportHelper.ImportXmlFromFile("sample.xml", ref errdesc);
            Assert.Equal("", errdesc);
            Assert.Equal("PackingCell", sm.Name);
            Assert.Equal("CELL01", sm.CellID);
            // States keep document order; the first is STARTUP and the last is EXIT.
            Assert.Equal(new[] { "Startup", "Running", "Shutdown" }, sm.StateList.ConvertAll(s => s.Name));
            Assert.Equal(DCS_StateType.STARTUP, sm.StateList[0].Type);
            Assert.Equal(DCS_StateType.EXIT, sm.StateList[2].Type);

            // These indexes tie the test to the sample's layout: stage 1 of the first two states
            // is the transition stage, and stage 2 of Running is its exit stage.
            AS_TransitionStage stg = Assert.IsType<AS_TransitionStage>(sm.StateList[0].StageList[1]);
            AS_Transition tran = stg.TransitionList[0];
            Assert.Equal("Running", tran.destinationName);
            Assert.Equal("PLC", Assert.IsType<AS_ConnectionTrigger>(tran.triggerList[0]).ConnectionName);
            Assert.Equal("StartRequest", Assert.IsType<AS_EventTrigger>(tran.triggerList[1]).EventName);
            // Triggers and actions keep document order within a transition, and the first action
            // comes back as an AS_DynamicData.
            Assert.Equal(DCS_DataAction.ASSIGN, Assert.IsType<AS_DynamicData>(tran.actionList[0]).Action);

            AS_ExitStage exit = Assert.IsType<AS_ExitStage>(sm.StateList[1].StageList[2]);
            Assert.False(exit.ActionList[0].BoolData);
            AS_Transition stop = ((AS_TransitionStage)sm.StateList[1].StageList[1]).TransitionList[0];
            // The first trigger of Running's stop transition holds 100 as its source value.
            Assert.Equal(100, stop.triggerList[0].SrcData.IntData);

            AS_StateMachine fromString = ImportExportHelper.ImportXmlFromString(File.ReadAllText("sample.xml"), ref errdesc);
            // Loading from text and loading from a file must give machines whose exports are the
            // same string.
            Assert.Equal(ImportExportHelper.ExportXmlAsString(sm), ImportExportHelper.ExportXmlAsString(fromString));
        }

        [Fact]
        public void UpdateAllElementsLinksTransitionsToTheirStates()
        {
            string errdesc = "";
            AS_StateMachine sm = ImportExportHelper.ImportXmlFromFile("sample.xml", ref errdesc);
            // After linking, destinationState is the very object in StateList, not a copy.
            Assert.True(sm.UpdateAllElements());
            AS_Transition tran = ((AS_TransitionStage)sm.StateList[0].StageList[1]).TransitionList[0];
            Assert.Same(sm.StateList[1], tran.destinationState);

            // Naming a missing state makes UpdateAllElements return false and sets that link to
            // null, while the other transitions still resolve.
            tran.destinationName = "Nowhere";
            Assert.False(sm.UpdateAllElements());
            Assert.Null(tran.destinationState);
            Assert.Same(sm.StateList[2], ((AS_TransitionStage)sm.StateList[1].StageList[1]).TransitionList[0].destinationState);
        }

        /// <summary>
        /// Each row supplies either a file name or XML text, with the other set to null, plus a
        /// fragment that must appear somewhere in the message. An error deep in the tree, such as a
        /// trigger without Condition, makes the whole import return null. A root other than
        /// StateMachine is reported by AS_StateMachine, and a Stage directly under the machine is
        /// reported by AS_State.
        /// </summary>
        [Theory]
        [InlineData(" ", null, "invalid file specification")]
        [InlineData("missing.xml", null, "load file")]
        [InlineData(null, " ", "noting to parse")]
        [InlineData(null, "<StateMachine", "Unable to parse XML : ")]
        [InlineData(null, "<StateMachine Id='0123456789abcdef0123456789abcdef' CellId='C1' />", "(AS_StateMachine) Name attribute not found")]
        [InlineData(null, "<StateMachine Id='0123456789abcdef0123456789abcdef' Name='M' Description='D' />", "(AS_StateMachine) CellId attribute not found")]
        [InlineData(null, "<StateMachine Id='0123456789abcdef0123456789abcdef' Name='M' CellId='C1'><State Id='0123456789abcdef0123456789abcdef' Name='S'><TransitionStage Id='0123456789abcdef0123456789abcdef'><TransitionList><Transition Id='0123456789abcdef0123456789abcdef'><TriggerList><ConnectionTrigger Id='0123456789abcdef0123456789abcdef' ConnectionName='P' RequiredState='CONNECTED' /></TriggerList></Transition></TransitionList></TransitionStage></State></StateMachine>", "(AS_ConnectionTrigger) Condition attribute not found")]
        [InlineData(null, "<Machine Id='0123456789abcdef0123456789abcdef' />", "(AS_StateMachine) Invalid node type")]
        [InlineData(null, "<StateMachine Id='0123456789abcdef0123456789abcdef' Name='M' CellId='C1'><Stage Id='0123456789abcdef0123456789abcdef' /></StateMachine>", "(AS_State) Invalid node type")]
        public void ImportErrorsAreReported(string file, string xml, string expected)
        {
            string errdesc = "";
            AS_StateMachine sm = file != null
                ? ImportExportHelper.ImportXmlFromFile(file, ref errdesc)
                : ImportExportHelper.ImportXmlFromString(xml, ref errdesc);
            Assert.Null(sm);
            Assert.Contains(expected, errdesc);
        }

        [Fact]
        public void ExportToStringAndFileLoadsBack()
        {
            string errdesc = "";
            AS_StateMachine sm = ImportExportHelper.ImportXmlFromFile("sample.xml", ref errdesc);
            string xml = ImportExportHelper.ExportXmlAsString(sm);

            AS_StateMachine again = ImportExportHelper.ImportXmlFromString(xml, ref errdesc);
            Assert.Equal(xml, ImportExportHelper.ExportXmlAsString(again));
            // db_ID survives the round trip along with the text.
            Assert.Equal(sm.db_ID, again.db_ID);

            // A random name in the temp folder; the file is deleted right after it is read, before
            // any assert on its content.
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Assert.True(ImportExportHelper.ExportXmlAsFile(sm, file));
            AS_StateMachine fromFile = ImportExportHelper.ImportXmlFromFile(file, ref errdesc);
            File.Delete(file);
            Assert.Equal(xml, ImportExportHelper.ExportXmlAsString(fromFile));
            // A path beneath an existing file cannot be created, so the export returns false.
            Assert.False(ImportExportHelper.ExportXmlAsFile(sm, Path.Combine(file, "no", "dir.xml")));
        }

        [Fact]
        public void ExampleLoadsPrintsAndWritesTheMachine()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // Main returns 0 once it has written the file, and 1 when the input file is missing.
            Assert.Equal(0, Example.Program.Main(new[] { "sample.xml", file }));
            string errdesc = "";
            AS_StateMachine written = ImportExportHelper.ImportXmlFromFile(file, ref errdesc);
            File.Delete(file);
            Assert.Equal("PackingCell", written.Name);
            Assert.Equal(1, Example.Program.Main(new[] { "missing.xml", file }));
        }

        [Fact]
        public void MachineBuiltWithDefaultConstructorsRoundTrips()
        {
            // Default constructors leave triggerList and StageList ready for Add without being
            // assigned.
            AS_Transition tran = new AS_Transition { destinationName = "Only" };
            tran.triggerList.Add(new AS_ConnectionTrigger { ConnectionName = "PLC" });
            tran.triggerList.Add(new AS_EventTrigger { Event = new AS_Event("Go") });
            AS_State state = new AS_State { Name = "Only" };
            state.StageList.Add(new AS_TransitionStage(new List<AS_Transition> { tran }));
            // The three-argument constructor starts with an empty StateList, so the added states
            // take indexes 0 and 1.
            AS_StateMachine sm = new AS_StateMachine("M", "C1", "");
            sm.StateList.Add(state);
            // A state with no stages must survive export and import, and Reset on it leaves
            // StageList empty.
            sm.StateList.Add(new AS_State { Name = "Empty" });

            string errdesc = "";
            AS_StateMachine back = ImportExportHelper.ImportXmlFromString(ImportExportHelper.ExportXmlAsString(sm), ref errdesc);
            Assert.Equal("", errdesc);
            List<AS_Trigger> triggers = ((AS_TransitionStage)back.StateList[0].StageList[0]).TransitionList[0].triggerList;
            Assert.Equal("PLC", Assert.IsType<AS_ConnectionTrigger>(triggers[0]).ConnectionName);
            Assert.Equal("Go", Assert.IsType<AS_EventTrigger>(triggers[1]).EventName);
            back.StateList[1].Reset();
            Assert.Empty(back.StateList[1].StageList);
        }

        [Fact]
        public void MachineBuiltInCodeRoundTrips()
        {
            // Exercises the constructor overloads and less common properties: Comments,
            // RemoveEvents, IsDisabled, event triggers carrying a data trigger, connection states
            // and the SystemData format.
            AS_State idle = new AS_State("Idle", false, DCS_StateType.STARTUP);
            idle.Comments = "first";
            AS_DataTrigger dataTrigger = new AS_DataTrigger(new AS_Data("Count", 5L, DCS_DataObjectType.PLC), new AS_Data(5L), DCS_TriggerCondition.EQ);
            AS_EventTrigger evtTrigger = new AS_EventTrigger("Go", "HMI", false, new AS_DataTrigger(new AS_Data("Flag", true, DCS_DataObjectType.PLC), new AS_Data(true), DCS_TriggerCondition.EQ));
            // Ready is given only the BOOLEAN type and no value; after the round trip it reads
            // false.
            List<AS_Data> actions = new List<AS_Data> { new AS_DynamicData(new AS_Data("Count", 0L, DCS_DataObjectType.PLC), new AS_Data(2L), DCS_DataAction.PLUS_EQ), new AS_DynamicData(new AS_Data("Ready", DCS_DataType.BOOLEAN, DCS_DataObjectType.PLC), DCS_DataAction.ASSIGN) };
            AS_Transition tran = new AS_Transition("Busy", new List<AS_Trigger> { dataTrigger, evtTrigger, new AS_ConnectionTrigger("PLC", DCS_ConnectionState.INITIALIZED) }, actions);
            tran.IsDisabled = true;
            idle.StageList.Add(new AS_EntryStage(new List<AS_Data> { new AS_Data("Letter", 'q', DCS_DataObjectType.CONFIG), new AS_SystemData(AS_SystemDataType.TIME, "HHmm"), new AS_Data("Ready", DCS_DataType.BOOLEAN, DCS_DataObjectType.PLC) }));
            idle.StageList.Add(new AS_TransitionStage(new List<AS_Transition> { tran }));
            AS_StateMachine sm = new AS_StateMachine("Built", "C7", "in code", new List<AS_State> { idle, new AS_State("Busy", DCS_StateType.BACKGROUND) });

            string errdesc = "";
            AS_StateMachine back = ImportExportHelper.ImportXmlFromString(ImportExportHelper.ExportXmlAsString(sm), ref errdesc);
            Assert.Equal("", errdesc);
            Assert.Equal("in code", back.Description);
            AS_State state = back.StateList[0];
            // RemoveEvents, passed as false to the constructor, comes back false.
            Assert.False(state.RemoveEvents);
            Assert.Equal("first", state.Comments);
            Assert.Equal(DCS_StateType.BACKGROUND, back.StateList[1].Type);

            AS_EntryStage entry = Assert.IsType<AS_EntryStage>(state.StageList[0]);
            Assert.Equal('q', entry.ActionList[0].CharData);
            Assert.Equal(DCS_DataObjectType.CONFIG, entry.ActionList[0].ObjectType);
            Assert.Equal("HHmm", Assert.IsType<AS_SystemData>(entry.ActionList[1]).Format);
            Assert.False(entry.ActionList[2].BoolData);

            AS_Transition t = ((AS_TransitionStage)state.StageList[1]).TransitionList[0];
            Assert.True(t.IsDisabled);
            AS_DataTrigger d = Assert.IsType<AS_DataTrigger>(t.triggerList[0]);
            Assert.Equal(DCS_TriggerCondition.EQ, d.Condition);
            Assert.Equal("Count", d.DestData.Name);
            AS_EventTrigger e = Assert.IsType<AS_EventTrigger>(t.triggerList[1]);
            Assert.False(e.RemoveFromQueue);
            // The data trigger given to the event trigger comes back as the first item of its
            // DataList.
            Assert.Equal("Flag", e.DataList[0].DestData.Name);
            Assert.Equal(DCS_ConnectionState.INITIALIZED, Assert.IsType<AS_ConnectionTrigger>(t.triggerList[2]).RequiredState);
            AS_DynamicData action = Assert.IsType<AS_DynamicData>(t.actionList[0]);
            Assert.Equal(DCS_DataAction.PLUS_EQ, action.Action);
            Assert.Equal(2, action.sourceData.IntData);
            Assert.False(t.actionList[1].BoolData);
        }
    }
}
