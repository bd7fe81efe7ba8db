/*
 * Holds a connection-change sink and a trace factory; instances come only from the static Create
 * factory, which forwards to the private constructor that rejects null arguments.
 */
using Fendavel.CommonUtils;

namespace Fendavel.Transferrate {
  public class ConnectionManagement {
    IConnectionChanged _sink;
    ITraceFactory _tFactory;

    ConnectionManagement(IConnectionChanged sinkToNotify, ITraceFactory tFactory) {
      ParameterTester.TestObjectArgumentsOnNull(sinkToNotify, tFactory);
      _sink = sinkToNotify;
      _tFactory = tFactory;
    }   


    #region static
    public static ConnectionManagement Create(IConnectionChanged sinkToNotify, ITraceFactory tFactory) {
      return new ConnectionManagement(sinkToNotify, tFactory);
    }


    #endregion

  }
}
