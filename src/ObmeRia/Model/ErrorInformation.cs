using System;

namespace ObmeRia.Model
{
    /// <summary>
    /// One entry of a persistent error list: when the error was found, its code and its message.
    /// </summary>
    [Serializable]
    public class ErrorInformation<T>
    {
        public DateTime timeStamp;
        public T errorCode;
        public string errorMessage;

        public ErrorInformation(DateTime timeStamp, T errorCode, string errorMessage)
        {
            this.timeStamp = timeStamp;
            this.errorCode = errorCode;
            this.errorMessage = errorMessage;
        }
    }
}
