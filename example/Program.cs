//--------------------------------------------------------------------------------
//      Program.cs - Example for the DCS State Machine data library
//
//      Usage: dotnet run --project example -- <input.xml> <output.xml>
//--------------------------------------------------------------------------------
using System;
using AS_DynamicCellSUpervisorData;

namespace AS_DynamicCellSUpervisorData.Example
{
    public class Program
    {
        /// <summary>
        /// Returns the process exit code: 1 when an argument is missing, the import yields null or
        /// the export reports failure, and 0 only after the file has been written.
        /// </summary>
        public static int Main(string[] args)
        {
            // Passed by ref to the import, which fills it with the message printed when no machine
            // is returned.
            string errdesc = "";

            // Both an input and an output path are required; any arguments after the second are
            // ignored.
            if (args.Length < 2)
            {
                Console.Error.WriteLine("Usage: example <input.xml> <output.xml>");
                return 1;
            }

            // Load the state machine and link each transition to its destination state
            AS_StateMachine sm = ImportExportHelper.ImportXmlFromFile(args[0], ref errdesc);
            if (sm == null)
            {
                Console.Error.WriteLine(errdesc);
                return 1;
            }
            // A false result is only reported, so the listing and the export still run on a
            // machine with unresolved links.
            if (!sm.UpdateAllElements())
            {
                Console.WriteLine("Warning: a transition names a state that is not in the machine");
            }

            Console.WriteLine("State machine: " + sm.Name);
            foreach (AS_State state in sm.StateList)
            {
                Console.WriteLine("  " + state.Type + " state: " + state.Name);
                foreach (AS_Stage stage in state.StageList)
                {
                    // Only transition stages carry transitions; any other kind of stage is
                    // skipped.
                    AS_TransitionStage stg = stage as AS_TransitionStage;
                    if (stg == null)
                    {
                        continue;
                    }
                    foreach (AS_Transition tran in stg.TransitionList)
                    {
                        Console.WriteLine("    -> " + tran.destinationName);
                        foreach (AS_Trigger trigger in tran.triggerList)
                        {
                            Console.WriteLine("       " + trigger.TriggerType + " trigger, condition " + trigger.Condition);
                        }
                    }
                }
            }

            // Write the machine back out
            if (!ImportExportHelper.ExportXmlAsFile(sm, args[1]))
            {
                // The listing has already been printed when the export fails, so the output may
                // show a full machine and still end with exit code 1.
                Console.Error.WriteLine("Unable to write " + args[1]);
                return 1;
            }
            Console.WriteLine("Written to " + args[1]);
            return 0;
        }
    }
}
