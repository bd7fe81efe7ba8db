namespace BELVOLIA.Shared.Model
{
    using Fendavel.MInfraIS2;
    using Fendavel.MSystemHlp;
    using Fendavel.MSystemHlp.Ras;
    using System;


    /// <summary>
    /// Class for sending informations of configuration changed event to subscribers
    /// </summary>
    public class ConfigurationChangedEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Carries a single changed value; the setter lets a handler replace it after construction.
        /// </summary>
        public ConfigurationChangedEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }

    /// <summary>
    /// Class for sending informations of configuration changed event to subscribers
    /// </summary>
    public class ConfigurationChangedEventArgs<T,R> : EventArgs
    {
        /// <summary>
        /// Carries two changed values of independent types; both remain settable by handlers.
        /// </summary>
        public ConfigurationChangedEventArgs(T value, R rval)
        {
            Value1 = value;
            Value2 = rval;
        }

        public T Value1 { get; set; }
        public R Value2 { get; set; }
    }
}
