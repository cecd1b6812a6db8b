namespace CYLETOR.Ants.App.Model {
    
    
    public enum OperationType {
        
        /// <summary>
        /// 增
        /// </summary>
        Add = 0,
        
        /// <summary>
        /// 改
        /// </summary>
        Modify = 1,
        
        /// <summary>
        /// 删
        /// </summary>
        Delete = 2,
    }
}
