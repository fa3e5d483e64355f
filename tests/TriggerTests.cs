/*
 * Tests for trigger evaluation. AS_DataTrigger compares its destination with its source under a
 * condition, event and connection triggers follow their Complete flag, a transition is complete
 * only when all its triggers are, and AS_State.Reset clears event triggers but not connection
 * triggers.
 */
using System.Collections.Generic;
using AS_DynamicCellSUpervisorData;
using Xunit;

namespace AS_DynamicCellSUpervisorData.Tests
{
    public class TriggerTests
    {
        /// <summary>
        /// Rows give destination, source, condition and result: 6 &gt; 5 is true and 6 &lt;= 5 is
        /// false. UNKNOWN is false, and a null source makes every condition false.
        /// </summary>
        [Theory]
        [InlineData(5, 5, DCS_TriggerCondition.EQ, true)]
        [InlineData(5, 5, DCS_TriggerCondition.NOT_EQ, false)]
        [InlineData(6, 5, DCS_TriggerCondition.GT, true)]
        [InlineData(6, 5, DCS_TriggerCondition.LT, false)]
        [InlineData(5, 5, DCS_TriggerCondition.GTE, true)]
        [InlineData(6, 5, DCS_TriggerCondition.LTE, false)]
        [InlineData(5, 5, DCS_TriggerCondition.UNKNOWN, false)]
        public void DataTriggerEvaluatesItsCondition(long dest, long src, DCS_TriggerCondition condition, bool expected)
        {
            Assert.Equal(expected, new AS_DataTrigger(new AS_Data(dest), new AS_Data(src), condition).Evaluate());
            Assert.False(new AS_DataTrigger(new AS_Data(dest), null, condition).Evaluate());
        }

        [Fact]
        public void EventAndConnectionTriggersFollowComplete()
        {
            AS_DataTrigger flag = new AS_DataTrigger(new AS_Data(true), new AS_Data(true), DCS_TriggerCondition.EQ);
            AS_EventTrigger evt = new AS_EventTrigger("Go", flag);
            // An event trigger with data is true only once Complete is set and its data trigger
            // holds. When the data check fails, Evaluate also clears Complete.
            Assert.False(evt.Evaluate());
            evt.Complete = true;
            Assert.True(evt.Evaluate());
            flag.SrcData = new AS_Data(false);
            Assert.False(evt.Evaluate());
            Assert.False(evt.Complete);

            AS_ConnectionTrigger conn = new AS_ConnectionTrigger("PLC");
            // A connection trigger is false until Complete is set, and true afterwards.
            Assert.False(conn.Evaluate());
            conn.Complete = true;
            Assert.True(conn.Evaluate());
        }

        [Fact]
        public void TransitionIsCompleteWhenEveryTriggerIs()
        {
            AS_ConnectionTrigger conn = new AS_ConnectionTrigger("PLC") { Complete = true };
            AS_EventTrigger evt = new AS_EventTrigger("Go");
            AS_Transition tran = new AS_Transition("Next", new List<AS_Trigger> { conn, evt });
            // One incomplete trigger keeps the transition incomplete, and a transition with no
            // triggers counts as complete.
            Assert.False(tran.IsComplete());
            evt.Complete = true;
            Assert.True(tran.IsComplete());
            Assert.True(new AS_Transition().IsComplete());
        }

        [Fact]
        public void ResetClearsEventTriggersOnly()
        {
            AS_EventTrigger evt = new AS_EventTrigger("Go") { Complete = true };
            AS_ConnectionTrigger conn = new AS_ConnectionTrigger("PLC") { Complete = true };
            AS_State state = new AS_State("S");
            state.StageList.Add(new AS_EntryStage());
            state.StageList.Add(new AS_TransitionStage(new List<AS_Transition> { new AS_Transition("T", new List<AS_Trigger> { evt, conn }) }));
            // Reset walks past the entry stage into the transition stage, clearing Complete on the
            // event trigger and leaving the connection trigger set.
            state.Reset();
            Assert.False(evt.Complete);
            Assert.True(conn.Complete);
        }
    }
}
