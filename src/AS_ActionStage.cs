/*
 * Abstract base for stages that carry a list of AS_Data actions: it passes the stage type up to
 * AS_Stage and holds the list that subclasses fill on import and write on export.
 */
using System.Collections.Generic;

namespace AS_DynamicCellSUpervisorData
{
    public abstract class AS_ActionStage : AS_Stage 
    {
        private List<AS_Data> _List;

        protected AS_ActionStage(DCS_StageType type)
                             : base(type)
        {
            _List = new List<AS_Data>();
        }

        protected AS_ActionStage(DCS_StageType type,
                                 List<AS_Data> list)
                             : base(type)
        {
            // The caller's list is stored by reference, not copied, so later changes to it show in
            // ActionList.
            _List = list;
        }

        public List<AS_Data> ActionList
        {
            get { return _List; }
            set { _List = value; }
        }
    }
}
