/*
 * Holds two static Hashtables, both created empty when the type initializes; no member of this
 * class reads or fills them.
 */
using System.Collections;
using System.Security.Cryptography;
using Fendavel.MSystemHlp;

namespace OnlineManager.Uninstall
{
  internal class LookupTables
  {
    public LookupTables ()
    {
    }

    private static readonly Hashtable primaryTable = new Hashtable ();

    private static readonly Hashtable secondaryTable = new Hashtable ();
  }
}
