/*
 * Exception whose public Number property ServiceExceptionDetail reads by reflection to fill
 * ErrorNumber.
 */
using System;

namespace CYLETOR.Ants.App.Service.Model
{
    /// <summary>
    /// 可以携带异常代号的异常
    /// </summary>
    public class CustomException : Exception
    {
        public ExceptionNumber Number { get; set; }

        public CustomException(ExceptionNumber number, string message)
            : base(message)
        {
            Number = number;
        }
    }
}
