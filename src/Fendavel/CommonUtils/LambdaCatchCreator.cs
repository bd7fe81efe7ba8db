/*
 * Builds reusable try/catch wrappers from case objects that each pair an exception type with an
 * action. Create checks the case list once and returns a delegate that runs an action and sends
 * any exception to the first matching case. Cases passed at call time are tried before those given
 * to Create. Create requires a default case and rejects any list in which an earlier type is a
 * base of a later one, as a C# catch would make the later clause unreachable.
 */
using System;
using System.Collections.Generic;

namespace Fendavel.CommonUtils
{
    public delegate void DoWithLambdaCatch(Action act, params ExceptionInfo[] moreCases);

    public class ExceptionInfo
    {
        public bool IsDefault { get; set; }

        public Type Target { get; set; }

        public Action<Exception> Action { get; set; }

        public static ExceptionInfo Case<T>(Action<T> action) where T : Exception
        {
            // The cast back to T holds because the switch calls this wrapper only when T is
            // assignable from the thrown type.
            return new ExceptionInfo
            {
                Action = ((Exception x) => action((T)x)),
                Target = typeof(T)
            };
        }

        public static ExceptionInfo Default(Action<Exception> action)
        {
            return new ExceptionInfo
            {
                Action = ((Exception x) => action(x)),
                Target = typeof(Exception),
                IsDefault = true
            };
        }
    }

    static class ExceptionTypeSwitch
    {
        public static void Do(Exception source, params ExceptionInfo[] exceptionCases)
        {
            // The array binds to the params object[] overload, so each case is checked for null,
            // not just the array.
            ParameterTester.TestObjectArgumentsOnNull(exceptionCases);

            Type type = source.GetType();

            foreach (ExceptionInfo exceptionCase in exceptionCases)
            {
                // The first match wins and the loop stops; if nothing matches, the exception is
                // dropped and no handler runs.
                if (exceptionCase.IsDefault || exceptionCase.Target.IsAssignableFrom(type))
                {
                    exceptionCase.Action(source);
                    return;
                }
            }
        }
    }

    public class WrongCatchHandlerOrder : ApplicationException
    {
        /// <summary>
        /// The message is formatted once here with the given arguments.
        /// </summary>
        public WrongCatchHandlerOrder(string FormattedMessage, params object[] args)
            : base(string.Format(FormattedMessage, args))
        {
        }
    }

    public static class LambdaCatchCreator
    {
        public static DoWithLambdaCatch Create(params ExceptionInfo[] exceptionCases)
        {
            // Both checks run once, when the wrapper is built; cases passed later to the returned
            // delegate are never checked.
            CheckForDefault(exceptionCases);
            CheckForInheritance(exceptionCases);
            return (Action act, ExceptionInfo[] dynCases) =>
            {
                try
                {
                    act();
                }
                catch (Exception e)
                {
                    // An exception thrown by a matching handler leaves the delegate and reaches
                    // its caller.
                    DoExceptionSwitch(e, exceptionCases, dynCases);
                }
            };
        }

        /// <summary>
        /// This catcher only trace the exceptions out not handled!
        /// </summary>
        public static DoWithLambdaCatch CreateTraceCatcher(ITrace _tracer)
        {
            // The default case traces and returns, so the exception stops here.
            return LambdaCatchCreator.Create(ExceptionInfo.Default(e => { _tracer.TraceException(e); }));
        }

        public static DoWithLambdaCatch CreateTraceCatcherWithRethrow(ITrace _tracer)
        {
            return LambdaCatchCreator.Create(ExceptionInfo.Default((e) =>
            {
                _tracer.TraceException(e);
                // The original exception becomes the InnerException, so callers still get it after
                // it has been traced.
                throw new Exception("Catched exception in LambdaCatchHandler", e);
            }));
        }

        static void DoExceptionSwitch(Exception e, ExceptionInfo[] createdCases, ExceptionInfo[] dynCases)
        {
            var list = new List<ExceptionInfo>();

            // Per-call cases go first so a call can override the cases fixed at Create. A call
            // that passes none still gets an empty params array, so the else branch runs only when
            // null is passed explicitly.
            if (dynCases != null)
            {
                list.AddRange(dynCases);
                list.AddRange(createdCases);
            }
            else
            {
                list.AddRange(createdCases);
            }

            ExceptionTypeSwitch.Do(e, list.ToArray());
        }

        static void CheckForInheritance(ExceptionInfo[] exceptionCases)
        {
            for (int i = 0; i < exceptionCases.Length; i++)
            {
                // Case<IOException> followed by Case<FileNotFoundException> throws, while the
                // reverse order passes. Since a default targets Exception, at most one default is
                // allowed and it must come last; a type listed twice is also rejected.
                for (int j = i + 1; j < exceptionCases.Length; j++)
                {
                    // is the derived type derived from the base type i.e. can be the derived type be assigned to the base type i.e. the first exception handler will catch all exceptions the second one will?
                    if (exceptionCases[i].Target.IsAssignableFrom(exceptionCases[j].Target))
                    {
                        throw new WrongCatchHandlerOrder("Wrong order of catch clauses. {1} is derived from (can be assigned to) {0}. The catch clause associated with {1} could never be reached.", exceptionCases[i].Target.Name, exceptionCases[j].Target.Name);
                    }
                }
            }
        }

        static void CheckForDefault(ExceptionInfo[] exceptionCases)
        {
            // Without a default, an exception could match no case and be lost.
            foreach (ExceptionInfo exception in exceptionCases)
            {
                if (exception.IsDefault)
                {
                    return;
                }
            }

            throw new ArgumentException("No default case was specified!");
        }
    }
}
