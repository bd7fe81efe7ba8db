/*
 * Sends usage signals whose URIs are built from the install version. These are a one-time install,
 * upgrade or silent first-use signal, then a monthly signal timed from a timestamp kept in
 * IUsedDorrolorSignal, plus a hotspot-usage signal on the fifteenth. Work is marked through Check,
 * and Start acts only while that flag is set. The define enables the DebugOutINETACTION calls
 * here.
 */
#define INETACTION_DEBUG

using System;
using System.Globalization;
using System.Text;
using Fendavel.CommonUtils;

namespace LORRAVEX.Model.INetAvailManager
{
  /// <summary>
  /// Netz-Turbo-Komponente: DorroLor-ProgramUsedDorroLor
  /// </summary>
  internal class UsedDorrolorComp : Components.ComponentBase, IComponent
  {
    private readonly IINetAvailManagerSignal _iINetAvailManagerSignal;
    private readonly IUsedDorrolorSignal _iUsedDorrolorSignal;
    /// <summary>
    /// Pending flag behind Check and IsPending; it is set from outside and cleared only at the end
    /// of a run that found it set.
    /// </summary>
    private bool DorroLorAction;
    /// <summary>
    /// Working copy of the stored timestamp, shifted one month forward to test whether the monthly
    /// signal is due.
    /// </summary>
    private DateTime _nextProgramUsedDorroLor;
    private const string OMDorrolorBaseURI = "http://redirect.example/access-software/om/";

    internal static UsedDorrolorComp Create(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal,
      IUsedDorrolorSignal iUsedDorrolorSignal)
    {
      return new UsedDorrolorComp(context, iINetAvailManagerSignal, iUsedDorrolorSignal);
    }

    /// <summary>
    /// Private, so instances come from Create; all three dependencies go to the null test before
    /// the two signal interfaces are stored.
    /// </summary>
    private UsedDorrolorComp(IComponentContext context, IINetAvailManagerSignal iINetAvailManagerSignal,
      IUsedDorrolorSignal iUsedDorrolorSignal)
      : base(context, ComponentType.UsedDorrolor)
    {
      ParameterTester.TestObjectArgumentsOnNull(new object[]
      {
        context,
        iINetAvailManagerSignal,
        iUsedDorrolorSignal
      });

      _iINetAvailManagerSignal = iINetAvailManagerSignal;
      _iUsedDorrolorSignal = iUsedDorrolorSignal;
    }

    bool IComponent.IsPending()
    {
      return Check;
    }

    internal bool Check { get { return DorroLorAction; } set { DorroLorAction = value; } }

    bool IComponent.Start()
    {
      return INetStateChgAction();
    }

    void IComponent.Clear()
    {
    }

    private bool INetStateChgAction()
    {
      DebugOutINETACTION(string.Format(" ProgramUsedDorroLor: pending? {0}", DorroLorAction.ToString()));
      if (DorroLorAction)
      {
        bool firstUse = _iINetAvailManagerSignal.GetInitialSignalFlag();

        _nextProgramUsedDorroLor = _iUsedDorrolorSignal.LastProgramUsedDorroLor;
        _nextProgramUsedDorroLor.CompareTo(DateTime.MinValue);

        string installVer = _iINetAvailManagerSignal.GetInstallVersionString();
        if (!string.IsNullOrEmpty(installVer))
        {
          // Dots become underscores, so version 3.1.2 yields om3_1_2 after the base URI.
          installVer = installVer.Replace('.', '_');
        }

        string baseDorrolorUri = string.Format(CultureInfo.InvariantCulture, "{0}om{1}", OMDorrolorBaseURI, installVer);
        // Upgrade wins over silent, and a plain first use is the fallback.
        if (firstUse)
        {
          //install
          if (_iINetAvailManagerSignal.GetInstallUpgradeFlag())
          {
            _iUsedDorrolorSignal.SendNow(baseDorrolorUri + "_update.htm", "ProgramUsedDorroLor", true, false);
          }
          else if (_iINetAvailManagerSignal.GetInstallSilentFlag())
          {
            _iUsedDorrolorSignal.SendNow(baseDorrolorUri + "_firstuse_silent.htm", "ProgramUsedDorroLor", true, false);
          }
          else
          {
            _iUsedDorrolorSignal.SendNow(baseDorrolorUri + "_firstuse.htm", "ProgramUsedDorroLor", true, false);
          }
          _iINetAvailManagerSignal.IsFirstSession = true;
          _iINetAvailManagerSignal.ResetInitialSignal();

          // The first use also starts the monthly cycle, which stamps LastProgramUsedDorroLor with
          // the current time.
          SendMonthly_Used_Dorrolor(installVer);
        }
        else if (0 < _nextProgramUsedDorroLor.CompareTo(DateTime.Now))
        {
          // A stored time later than now is pulled back to now without sending, so the next signal
          // falls due a month after this run.
          _iUsedDorrolorSignal.LastProgramUsedDorroLor = DateTime.Now;

          DebugOutINETACTION("<< intervall time shift ProgramUsedDorroLor, success");
        }
        else
        {
          // Due test example: with the last signal on 10 January, a run on 12 February sends and a
          // run on 9 February does not.
          _nextProgramUsedDorroLor = _nextProgramUsedDorroLor.AddMonths(1);
          if (_nextProgramUsedDorroLor.CompareTo(DateTime.Now) <= 0)
          {
            SendMonthly_Used_Dorrolor(installVer);
          }
        }
        // send only once per month, not per monthly report generation
        if (DateTime.Now.Day == 15)
        {
          // Depends only on the current day of the month, whichever branch above was taken.
          if (_iINetAvailManagerSignal.GetHotSpotUsingState())
          {
            _iUsedDorrolorSignal.SendHotSpotUsingIsActive();
          }
          else
          {
            _iUsedDorrolorSignal.SendHotSpotUsingIsInactive();
          }
        }
        // With the flag unset, a run does nothing and still returns true.
        DorroLorAction = false;
      }
      return true;
    }

    private void SendMonthly_Used_Dorrolor(string installVersion)
    {
      DebugOutINETACTION(">> process ProgramUsedDorroLor");

      DateTime lastProgramUsedDorroLor = _iUsedDorrolorSignal.LastProgramUsedDorroLor;
      StringBuilder sbUri = new StringBuilder();
      // The URI is the base URI plus .htm with no suffix, sent under the MonthlyUsedDorroLor
      // category.
      sbUri.Append(".htm");
      string uri = string.Format(CultureInfo.InvariantCulture, "{0}om{1}{2}", OMDorrolorBaseURI, installVersion,
        sbUri.ToString());

      _iUsedDorrolorSignal.SendNow(uri, "MonthlyUsedDorroLor", true, false);

      // Restamping after sending restarts the one-month wait that the due test measures.
      _iUsedDorrolorSignal.LastProgramUsedDorroLor = DateTime.Now;

      // True when the last online time lies within the past month, e.g. online on 1 March and now
      // 20 March.
      if (_iINetAvailManagerSignal.GetLastalvoZoOnline().AddMonths(1) >= DateTime.Now)
      {
        _iUsedDorrolorSignal.SendMobileOnlineDuringLastSignallingMonth();
      }

      DebugOutINETACTION("<< intervall new after ProgramUsedDorroLor, success");
    }
  }
}
