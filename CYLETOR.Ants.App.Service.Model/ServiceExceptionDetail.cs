/*
 * Turns a live Exception into a data-contract object that can cross the service boundary. The
 * constructor copies the type name, message, help link and stack trace. It recurses into inner
 * exceptions to build a chain of this same class, and reads an optional Number property by
 * reflection into ErrorNumber. Every property is a data member, so the whole chain serializes.
 * ToString walks the chain back into one text block.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using System.Reflection;

namespace CYLETOR.Ants.App.Service.Model
{
    [DataContractAttribute()]
    public class ServiceExceptionDetail
    {
        /// <summary>
        /// Stays at the enum default when the source exception has no usable Number value.
        /// </summary>
        private ExceptionNumber errorNumber;
        private string helpLink;
        private string message;
        private string stackTrace;
        private string type;
        private ServiceExceptionDetail innerException;
        /// <summary>
        /// Lets a serializer or a caller build an empty instance and fill the properties
        /// afterwards.
        /// </summary>
        public ServiceExceptionDetail()
        { }

        /// <summary>
        /// 通过异常初始化对象
        /// </summary>
        /// <param name="error">发生的异常</param>
        public ServiceExceptionDetail(Exception error) 
        {
            //注意, 因为各种层次已经加载了相应的异常类型, 所以这里不进行类型进行处理了
            this.Type = error.GetType().AssemblyQualifiedName;
            this.HelpLink = error.HelpLink;
            this.StackTrace = error.StackTrace;            
            this.Message = error.Message;
            if (error.InnerException != null)
            {
                // The recursion copies the whole inner chain, so an exception with two nested
                // inner exceptions yields three linked objects.
                this.InnerException = new ServiceExceptionDetail(error.InnerException);
            }

            //检查是否有错误代码值
            Type eType = error.GetType();
            // Any exception type with a public Number property is read here, for example
            // CustomException. The value, an ExceptionNumber or an int, is kept only if it is a
            // defined ExceptionNumber member; otherwise ErrorNumber keeps its default.
            PropertyInfo number=eType.GetProperty("Number");
            if (number != null)
            {
                object obj = number.GetValue(error, null);
                if ((obj is ExceptionNumber || obj is int) && Enum.IsDefined(typeof(ExceptionNumber), obj))
                {
                    this.ErrorNumber = (ExceptionNumber)obj;
                }
            }
        }

        [DataMemberAttribute()]
        public ExceptionNumber ErrorNumber
        {
            get
            {
                return errorNumber;
            }
            set
            {
                errorNumber = value;
            }
        }

        [DataMemberAttribute()]
        public string HelpLink
        {
            get
            {
                return helpLink;
            }
            set
            {
                helpLink = value;
            }
        }

        [DataMemberAttribute()]
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }
        }

        [DataMemberAttribute()]
        public string StackTrace
        {
            get
            {
                return stackTrace;
            }
            set
            {
                stackTrace = value;
            }
        }

        [DataMemberAttribute()]
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// Null marks the innermost exception, and ToString stops recursing there.
        /// </summary>
        [DataMemberAttribute()]
        public ServiceExceptionDetail InnerException
        {
            get
            {
                return innerException;
            }
            set
            {
                innerException = value;
            }
        }

        public override string ToString()
        {
            StringBuilder aStringBuilder = new StringBuilder();
            // Each level writes its message, type, error number and stack trace, then the inner
            // level follows after an arrow line, so the outermost exception appears first.
            aStringBuilder.AppendFormat("CYLETOR.Ants.App.Service.Model.ServiceExceptionDetail:{0}", Message);
            aStringBuilder.AppendLine();
            aStringBuilder.AppendFormat("Type:{0}", Type);
            aStringBuilder.AppendLine();
            aStringBuilder.AppendFormat("ErrorNumber:{0}", ErrorNumber);
            aStringBuilder.AppendLine(StackTrace);

            if (InnerException != null)
            {
                aStringBuilder.AppendLine("--->");
                aStringBuilder.Append(InnerException.ToString());
            }

            return aStringBuilder.ToString();
        }        
    }
}
