using CYLETOR.Ants.App.Helper;

namespace CYLETOR.Ants.App.Model
{
    /// <summary>
    /// 查询条件
    /// </summary>
    public class Condition
    {
        #region 属性
        /// <summary>
        /// 查询条件所在的列
        /// </summary>
        public string Field { get; set; }
        /// <summary>
        /// 查询条件
        /// </summary>
        public object Value { get; set; }
        /// <summary>
        /// 查询条件类型
        /// </summary>
        public QueryCompareType CompareType { get; set; }
        #endregion
    }
}
