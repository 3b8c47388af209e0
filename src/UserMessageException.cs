using System;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Exception whose Message returns exactly the text given to the constructor, kept in a field
    /// that derived classes can read.
    /// </summary>
    class UserMessageException : Exception
    {
        protected string _message;

        public UserMessageException(string message, Exception innerException = null)
            : base(message, innerException)
        {
            this._message = message;
        }

        public override string Message
        {
            get
            {
                return this._message;
            }
        }
    }
}
