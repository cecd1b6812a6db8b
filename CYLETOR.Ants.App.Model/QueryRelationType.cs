namespace CYLETOR.Ants.App.Model {
    
    
    /// <summary>
    /// 查询条件中各条件之间的关系
    /// </summary>
    public enum QueryRelationType {
        
        /// <summary>
        /// 条件之间的关系"与"
        /// </summary>
        AND = 0,
        
        /// <summary>
        /// 条件之间的关系"或"
        /// </summary>
        OR = 1,
        
        /// <summary>
        /// 条件之间的关系"非或"
        /// </summary>
        NOT_AND = 2,
        
        /// <summary>
        /// 条件之间的关系"非与"
        /// </summary>
        NOT_OR = 3,
    }
}
