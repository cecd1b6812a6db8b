/*
 * Describes a nested query filter as a tree: each group joins its own conditions and its child
 * groups under one RelationType, and child groups can nest further.
 */
using System.Collections.Generic;
using CYLETOR.Ants.App.Model;

namespace CYLETOR.Ants.App.Model
{
    public class ConditionGroup
    {
        public QueryRelationType RelationType
        {
            get;
            set;
        }

        private List<Condition> conditions;

        /// <summary>
        /// Created on first read and never null. There is no setter, so callers fill the returned
        /// list in place.
        /// </summary>
        public List<Condition> Conditions
        {
            get
            {
                if (conditions == null)
                {
                    conditions = new List<Condition>();
                }
                return conditions;
            }
        }

        private List<ConditionGroup> conditionGroups;

        public List<ConditionGroup> ConditionGroups
        {
            get
            {
                if (conditionGroups == null)
                {
                    conditionGroups = new List<ConditionGroup>();
                }
                return conditionGroups;
            }
        }
    }
}
