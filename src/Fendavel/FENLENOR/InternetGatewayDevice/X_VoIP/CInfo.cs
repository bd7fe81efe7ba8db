/*
 * Holds length limits and allowed-character strings for three inputs: an email value, a VoIP
 * number and an email password. Each input has a minimum count, a maximum count and an
 * allowed-characters string. The class only stores what callers set and checks none of it.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace FENLENOR.InternetGatewayDevice.X_VoIP
{
   /// <summary>
   /// Each property reads and writes its backing field directly, so a value set by a caller comes
   /// back unchanged.
   /// </summary>
   public sealed class CInfo : IDisposable
   {
      /// <summary>
      /// Counts are unsigned, so a limit cannot be negative; nothing here requires a minimum to be
      /// at most its maximum.
      /// </summary>
      uint _NewEmailMinChars;
      uint _NewEmailMaxChars;
      /// <summary>
      /// The allowed-character strings stay null until set, because the DefaultValue attributes
      /// only describe defaults to designers and do not assign them.
      /// </summary>
      String _NewEmailAllowedChars;
      uint _NewVoIPNumberMinChars;
      uint _NewVoIPNumberMaxChars;
      String _NewVoIPNumberAllowedChars;
      uint _NewEmailPasswordMinChars;
      uint _NewEmailPasswordMaxChars;
      String _NewEmailPasswordAllowedChars;

      [Category("X_VoIP")]
      [DefaultValue("")]
      public uint NewEmailMinChars
      {
         get { return _NewEmailMinChars; }
         set { _NewEmailMinChars = value; }
      }

      [Category("X_VoIP")]
      [DefaultValue("")]
      public uint NewEmailMaxChars
      {
         get { return _NewEmailMaxChars; }
         set { _NewEmailMaxChars = value; }
      }
      
      [Category("X_VoIP")]
      [DefaultValue("")]
      public String NewEmailAllowedChars
      {
         get { return _NewEmailAllowedChars; }
         set { _NewEmailAllowedChars = value; }
      }
      
      [Category("X_VoIP")]
      [DefaultValue("")]
      public uint NewVoIPNumberMinChars
      {
         get { return _NewVoIPNumberMinChars; }
         set { _NewVoIPNumberMinChars = value; }
      }
      
      [Category("X_VoIP")]
      [DefaultValue("")]
      public uint NewVoIPNumberMaxChars
      {
         get { return _NewVoIPNumberMaxChars; }
         set { _NewVoIPNumberMaxChars = value; }
      }
      
      [Category("X_VoIP")]
      [DefaultValue("")]
      public String NewVoIPNumberAllowedChars
      {
         get { return _NewVoIPNumberAllowedChars; }
         set { _NewVoIPNumberAllowedChars = value; }
      }
      
      [Category("X_VoIP")]
      [DefaultValue("")]
      public uint NewEmailPasswordMinChars
      {
         get { return _NewEmailPasswordMinChars; }
         set { _NewEmailPasswordMinChars = value; }
      }

      [Category("X_VoIP")]
      [DefaultValue("")]
      public uint NewEmailPasswordMaxChars
      {
         get { return _NewEmailPasswordMaxChars; }
         set { _NewEmailPasswordMaxChars = value; }
      }
      
      [Category("X_VoIP")]
      [DefaultValue("")]
      public String NewEmailPasswordAllowedChars
      {
         get { return _NewEmailPasswordAllowedChars; }
         set { _NewEmailPasswordAllowedChars = value; }
      }

      #region IDisposable Members

      /// <summary>
      /// Only reached with true, from Dispose(); the branch contains no work.
      /// </summary>
      protected void Dispose( [MarshalAs(UnmanagedType.U1)] bool A_0 )
      {
         if (A_0)
         {
            // free managed/unmanaged resources
         }
      }
      /// <summary>
      /// Calls Dispose(true) first, then suppresses finalization, following the standard dispose
      /// pattern.
      /// </summary>
      public void Dispose()
      {
         Dispose(true);
         GC.SuppressFinalize(this);
      }
      #endregion
   }
}
