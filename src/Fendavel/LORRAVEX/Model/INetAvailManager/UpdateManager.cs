/*
 * Turns the result of a program update check into user dialogs and system actions. An error is
 * shown to the user. A result without an update shows an info message and schedules the next
 * check. An available update asks the user, schedules the next check and, if the user accepts,
 * starts the update. System actions go through the ISystemInteraction given at creation, while the
 * IUserInteraction is passed per call, so each caller supplies its own dialogs. The returned
 * ActionResult tells the caller whether to continue or to end its sequence.
 */
namespace LORRAVEX.Model.INetAvailManager
{
    using System;

    using Fendavel.MSystemHlp.NMUpdate;
    using Fendavel.MSystemHlp.OS;

    using Fendavel.CommonUtils;

    public class UpdateManager
    {
        private ITrace _tracer;
        private ISystemInteraction _system;
       
        /// <summary>
        /// Both dependencies are checked through ParameterTester; the tracer is obtained once and
        /// reused for all later calls.
        /// </summary>
        private UpdateManager(ITraceFactory tFactory, ISystemInteraction system)
        {
            ParameterTester.TestObjectArgumentsOnNull(tFactory, system);

            _tracer = tFactory.GetDebugTracer();
            _system = system;
        }

        public static UpdateManager Create(ITraceFactory tFactory, ISystemInteraction system)
        {
            return new UpdateManager(tFactory, system);
        }

        public enum UserAnswer
        {
            DO_UPDATE,
            NOT_DO_UPDATE,
            ERROR
        }

        /// <summary>
        /// SUCCESS is fixed at 0, and the remaining values follow as 1, 2 and 3.
        /// </summary>
        public enum ActionResult
        {
            SUCCESS = 0,
            SUCCESS_KILL_SEQUENCE,
            NO_SUCCESS,
            NO_SUCCESS_BUT_DO_REMOVE
        }

        public interface ISystemInteraction
        {
            void StartUpdate(UpdatesIni iniContainer);
            void SetLasobleNorUpdateCheck(DateTime dateTime);
            void SetNextLoadWaitInterval(uint p);
        }

        public interface IUserInteraction
        {
            void ShowUpdateFailedMessageToUser(SystemErrorCodes ErrorCode);
            void ShowNoUpdateMessageToUser();

            UpdateManager.UserAnswer UpdateAvailAskUserWhatToDo(UpdatesIni iniContainer);   
        }

        /// <summary>
        /// iniContainer is dereferenced only on NO_ERROR, so it may be null for errors.
        /// SUCCESS_KILL_SEQUENCE is returned only when the update was started; every other handled
        /// path returns SUCCESS.
        /// </summary>
        public ActionResult ProcessUpdateResult(SystemErrorCodes errorCode, UpdatesIni iniContainer, IUserInteraction user)
        {
            ActionResult result = ActionResult.SUCCESS;
            UserAnswer answer = UserAnswer.ERROR;

            if (errorCode == SystemErrorCodes.NO_ERROR)
            {
                _tracer.Writeline("CheckForUpdate with UpdateAvailable == {0}", iniContainer.UpdateAvailable);

                if (iniContainer.UpdateAvailable == false)
                {
                    _tracer.Writeline("Informing user that no update is available.");
                    user.ShowNoUpdateMessageToUser();
                    SetNextLoad(iniContainer);
                    return ActionResult.SUCCESS;
                }

                answer = user.UpdateAvailAskUserWhatToDo(iniContainer);
                // The next check is scheduled before the answer is acted on, so a declined or
                // unclear answer still records the check.
                SetNextLoad(iniContainer);
                            
                switch (answer)
                {
                    case UserAnswer.DO_UPDATE:
                        _tracer.Writeline("User requested to do update.");
                        _system.StartUpdate(iniContainer);
                        result = ActionResult.SUCCESS_KILL_SEQUENCE;
                        break;
                    case UserAnswer.ERROR:
                        _tracer.Writeline("undefined user result!");
                        result = ActionResult.SUCCESS;
                        break;
                    case UserAnswer.NOT_DO_UPDATE:
                        _tracer.Writeline("user declined to do update!");
                        result = ActionResult.SUCCESS;
                        break;
                    default:
                        // Reached only for an enum value outside the declared members, such as an
                        // integer cast.
                        throw new ApplicationException();
                }
            }
            else
            {
                _tracer.Writeline("CheckForUpdate with error == {0}", errorCode);
                // The error path does not call SetNextLoad, so the stored last-check time and
                // interval stay as they were.
                user.ShowUpdateFailedMessageToUser(errorCode);
                result = ActionResult.SUCCESS;
            }
            return result;
        }

        /// <summary>
        /// Stores the current time and the container's NextLoad as given, with no range check here.
        /// </summary>
        private void SetNextLoad(UpdatesIni iniContainer)
        {
            _system.SetLasobleNorUpdateCheck(DateTime.Now);
            _system.SetNextLoadWaitInterval(iniContainer.NextLoad);
        }
    }
}
