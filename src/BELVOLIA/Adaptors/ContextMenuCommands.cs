using System;
using Fendavel.Deskband;
using Fendavel.CommonUtils;

namespace BELVOLIA.Adaptors
{
    /// <summary>
    /// Wraps each tray menu action in the supplied catcher so an exception in an action does not
    /// escape into the deskband.
    /// </summary>
    public class ContextMenuCommands : IDeskbandCommands
    {
        private Action _OpenOM22;
        private Action _ShowStatistics;
        private Action _CloseOM22;
        private Action _ShowInfo;
        private DoWithLambdaCatch __catch;

        private ContextMenuCommands(
            DoWithLambdaCatch catcher,
            Action open,
            Action CloseOM22,
            Action ShowInfo,
            Action statist)
        {
            // statist is left out of the null test, so ShowStatistics fails inside the catcher
            // when it was given as null.
            ParameterTester.TestObjectArgumentsOnNull(open,
                CloseOM22,
                ShowInfo,
                catcher);

            _OpenOM22 = open;
            _ShowStatistics = statist;
            _CloseOM22 = CloseOM22;
            _ShowInfo = ShowInfo;
            __catch = catcher;
        }


        /// <summary>
        /// Callers get only the interface; the constructor is private.
        /// </summary>
        public static IDeskbandCommands Create(
            DoWithLambdaCatch catcher,
            Action open,
            Action CloseOM22,
            Action ShowInfo,
            Action statist)
        {
            return new ContextMenuCommands(
            catcher,
            open,
            CloseOM22,
            ShowInfo,
            statist);
        }

        public void OpenOM22()
        {
            __catch.Invoke(()=>
                {
                    _OpenOM22();
                });
        }

        public void ShowStatistics()
        {
            __catch.Invoke(()=>
                {
                    _ShowStatistics();
                });
        }

        public void ShowInfo()
        {
            __catch.Invoke(()=>
                {
                    _ShowInfo();
                });
        }

        public void CloseOM22()
        {
            __catch.Invoke(()=>
                {
                    _CloseOM22();
                });
        }
    }
}
