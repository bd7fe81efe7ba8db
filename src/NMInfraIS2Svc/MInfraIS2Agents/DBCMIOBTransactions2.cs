namespace MInfraIS2Agents
{
  using System;
  using System.Collections.Generic;
  using System.Threading;

  /// <summary>
  /// Per-entry locks of the agents' write transactions on the object database: LockTable holds
  /// the lock of one entry (of the object type T, by its key) until the returned object is
  /// disposed, so two agents do not change the same entry at once.
  /// </summary>
  public static class DBCMIOBTransactions2<T>
  {
    static readonly Dictionary<string, object> locks = new Dictionary<string, object>();

    public static IDisposable LockTable(string key, string label)
    {
      object entryLock;
      lock (locks)
      {
        if (!locks.TryGetValue(key, out entryLock))
        {
          entryLock = new object();
          locks.Add(key, entryLock);
        }
      }
      return new Holder(entryLock);
    }

    sealed class Holder : IDisposable
    {
      object held;

      public Holder(object entryLock)
      {
        Monitor.Enter(entryLock);
        held = entryLock;
      }

      public void Dispose()
      {
        object entryLock = Interlocked.Exchange(ref held, null);
        if (entryLock != null)
          Monitor.Exit(entryLock);
      }
    }
  }
}
