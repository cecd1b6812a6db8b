namespace CYLETOR.Ants.App.Model {
    
    
    /// <summary>
    /// 排序方式
    /// </summary>
    public enum SortDirection {
        
        /// <summary>
        /// 升序
        /// </summary>
        Asc = 0,
        
        /// <summary>
        /// 降序
        /// </summary>
        Desc = 1,
    }
}
