/*
 * Mirrors the void catch wrappers for code that produces a value. Handlers are functions from the
 * exception to a TResult, and the delegate from Create returns either the action's result or the
 * result of the first matching handler. The same build-time checks apply, and cases passed per
 * call are tried before the built-in ones.
 */
using System;
using System.Collections.Generic;

namespace Fendavel.CommonUtils
{
    public delegate TResult DoWithLambdaCatch<TResult>(Func<TResult> act, params ExceptionCaseWithReturn<TResult>[] moreCases);

    public class ExceptionCaseWithReturn<TResult>
    {
        public bool IsDefault { get; set; }

        public Type Target { get; set; }

        public Func<Exception, TResult> Action { get; set; }

        /// <summary>
        /// For example, Case&lt;FileNotFoundException&gt;(ex =&gt; -1) makes that type and its
        /// subclasses yield -1.
        /// </summary>
        public static ExceptionCaseWithReturn<TResult> Case<T>(Func<T, TResult> action) where T : Exception
        {
            return new ExceptionCaseWithReturn<TResult>
            {
                Action = ((Exception x) => action((T)x)),
                Target = typeof(T)
            };
        }

        public static ExceptionCaseWithReturn<TResult> Default(Func<Exception, TResult> action)
        {
            return new ExceptionCaseWithReturn<TResult>
            {
                Action = ((Exception x) => action(x)),
                Target = typeof(Exception),
                IsDefault = true
            };
        }
    }

    internal static class ExceptionTypeSwitchWithReturn<TResult>
    {
        public static TResult Do(Exception source, params ExceptionCaseWithReturn<TResult>[] exceptionCases)
        {
            ParameterTester.TestObjectArgumentsOnNull(exceptionCases);

            Type type = source.GetType();

            foreach (ExceptionCaseWithReturn<TResult> exceptionCase in exceptionCases)
            {
                if (exceptionCase.IsDefault || exceptionCase.Target.IsAssignableFrom(type))
                {
                    return exceptionCase.Action(source);
                }
            }

            // Reached only when no case matches. A list from Create cannot get here because it
            // holds a default, but a direct call then returns null or zero.
            return default(TResult);
        }
    }

    public static class LambdaCatchCreatorWithReturn<TResult>
    {
        public static DoWithLambdaCatch<TResult> Create(params ExceptionCaseWithReturn<TResult>[] exceptionCases)
        {
            // Validated once at build time; per-call cases bypass both checks.
            CheckForDefault(exceptionCases);
            CheckForInheritance(exceptionCases);
            return (Func<TResult> act, ExceptionCaseWithReturn<TResult>[] dynCases) =>
            {
                try
                {
                    return act();
                }
                catch (Exception e)
                {
                    // A handler's value becomes the delegate's result, so the caller receives it
                    // just like a normal return from act.
                    return DoExceptionSwitch(e, exceptionCases, dynCases);
                }
            };
        }

        static TResult DoExceptionSwitch(Exception e, ExceptionCaseWithReturn<TResult>[] createdCases, ExceptionCaseWithReturn<TResult>[] dynCases)
        {
            var list = new List<ExceptionCaseWithReturn<TResult>>();

            // With no per-call cases params supplies an empty array, so null appears only when
            // passed explicitly; in both cases the built-in cases are tried last.
            if (dynCases != null)
            {
                list.AddRange(dynCases);
                list.AddRange(createdCases);
            }
            else
            {
                list.AddRange(createdCases);
            }

            return ExceptionTypeSwitchWithReturn<TResult>.Do(e, list.ToArray());
        }

        static void CheckForInheritance(ExceptionCaseWithReturn<TResult>[] exceptionCases)
        {
            // Each case is compared with every later one, so two defaults, which both target
            // Exception, or a repeated type are rejected here.
            for (int i = 0; i < exceptionCases.Length; i++)
            {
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

        static void CheckForDefault(ExceptionCaseWithReturn<TResult>[] exceptionCases)
        {
            // A default ensures every thrown exception maps to some TResult.
            foreach (ExceptionCaseWithReturn<TResult> exception in exceptionCases)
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
