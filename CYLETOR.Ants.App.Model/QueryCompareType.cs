namespace CYLETOR.Ants.App.Model {
    
    
    /// <summary>
    /// 条件的比较类型
    /// </summary>
    public enum QueryCompareType {
        
        /// <summary>
        /// 等于
        /// </summary>
        Equals = 0,
        
        /// <summary>
        /// 不等于
        /// </summary>
        Not_Equals = 1,
        
        /// <summary>
        /// 大于
        /// </summary>
        GreaterThan = 2,
        
        /// <summary>
        /// 小于
        /// </summary>
        LessThan = 3,
        
        /// <summary>
        /// 大于等于
        /// </summary>
        GreaterThanOrEquals = 4,
        
        /// <summary>
        /// 小于等于
        /// </summary>
        LessThanOrEquals = 5,
        
        /// <summary>
        /// 模糊查询
        /// </summary>
        Like = 6,
        
        /// <summary>
        /// 为空
        /// </summary>
        IsNull = 7,
        
        /// <summary>
        /// 不为空
        /// </summary>
        IsNotNull = 8,
    }
}
