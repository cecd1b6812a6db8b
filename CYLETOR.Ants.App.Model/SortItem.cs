namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 排序条件
    /// </summary>
    public class SortItem
    {
        /// <summary>
        /// 字段
        /// </summary>
        public string Field { get; set; }
        /// <summary>
        /// 值
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// 方向
        /// </summary>
        public SortDirection Direction { get; set; }
    }
}
