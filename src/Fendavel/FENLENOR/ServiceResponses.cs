/*
 * Defines small, independent response and entry classes, each holding a few private fields exposed
 * through plain get/set properties with no logic between them. A caller builds an instance with
 * the parameterless constructor, assigns values through the setters, and readers get back exactly
 * what was stored. The classes share no state, and the only call order that matters is inside
 * Dispose. Category and DefaultValue attributes on each property are read only by
 * property-browsing and serialization tools. On the bool properties, MarshalAs attributes fix how
 * the value crosses an unmanaged boundary.
 */
using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.Versioning;
using System.Resources;

// ===========================================================
namespace FENLENOR
{
   namespace InternetGatewayDevice
   {
      namespace Layer3Forwarding
      {
         /// <summary>
         /// Holds four address strings for one forwarding entry: destination address and mask, and
         /// source address and mask. Each value is stored as separate text exactly as given. The
         /// class does not parse addresses or check that an address matches its mask, so code that
         /// combines them must do its own checking.
         /// </summary>
         public sealed class CForwardingEntry : IDisposable
         {
            /// <summary>
            /// Starts as null because the constructor assigns nothing. The getter returns null
            /// until the setter runs, even though the property declares DefaultValue "".
            /// </summary>
            private string destIPAddress;
            
            private string destSubnetMask;
            
            private string sourceIPAddress;
            
            private string sourceSubnetMask;
            
            /// <summary>
            /// Empty constructor, so every field keeps its language default: null for strings here,
            /// false for bool fields and 0 for uint fields in the other classes.
            /// </summary>
            public CForwardingEntry()
            {
            }
            
            private void initProps()
            {
            }
            
            /// <summary>
            /// Category places the property under a heading in a property grid. DefaultValue tells
            /// designers and serializers which value counts as the default. Neither attribute
            /// changes what the getter or setter does.
            /// </summary>
            [Category("NewForwardingEntry")]
            [DefaultValue("")]
            public string NewDestIPAddress
            {
               get
               {
                  return destIPAddress;
               }
               // Stores the value as given, with no validation. Null, empty or malformed text is
               // accepted, and the getter later returns it unchanged.
               set
               {
                  destIPAddress = value;
               }
            }
            
            [DefaultValue("")]
            [Category("NewForwardingEntry")]
            public string NewDestSubnetMask
            {
               get
               {
                  return destSubnetMask;
               }
               set
               {
                  // Independent of the destination address. Setting one never changes the other,
                  // so a half-filled entry is possible.
                  destSubnetMask = value;
               }
            }
            
            [DefaultValue("")]
            [Category("NewForwardingEntry")]
            public string NewSourceIPAddress
            {
               get
               {
                  return sourceIPAddress;
               }
               set
               {
                  sourceIPAddress = value;
               }
            }
            
            [Category("NewForwardingEntry")]
            [DefaultValue("")]
            public string NewSourceSubnetMask
            {
               get
               {
                  return sourceSubnetMask;
               }
               set
               {
                  sourceSubnetMask = value;
               }
            }
            
            /// <summary>
            /// The body is empty, so disposing releases nothing and does not clear the stored
            /// strings. MarshalAs U1 on the parameter matters only if the method is called across
            /// an unmanaged boundary, where the bool then travels as one byte.
            /// </summary>
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            /// <summary>
            /// Calls Dispose(true) first and GC.SuppressFinalize second, which tells the runtime to
            /// skip any finalizer for this object. The property values stay readable afterwards,
            /// and a second call just repeats the same steps.
            /// </summary>
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace LANHostConfigManagement
      {
         public sealed class GetAddressRangeResponse : IDisposable
         {
            private string minAddress;
            
            private string maxAddress;
            
            public GetAddressRangeResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [Category("LANHostConfigManagement")]
            [DefaultValue("")]
            public string NewMinAddress
            {
               get
               {
                  return minAddress;
               }
               set
               {
                  // Plain assignment, so the value is not compared with the current maximum. The
                  // order in which the two setters run makes no difference.
                  minAddress = value;
               }
            }
            
            [DefaultValue("")]
            [Category("LANHostConfigManagement")]
            public string NewMaxAddress
            {
               get
               {
                  return maxAddress;
               }
               set
               {
                  maxAddress = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            /// <summary>
            /// Same pattern as the other classes: Dispose(true), then SuppressFinalize. Neither
            /// step resets the address fields.
            /// </summary>
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace LANHostConfigManagement
      {
         /// <summary>
         /// One string holds the whole set of allowed addresses. The class does not split or count
         /// the entries, so any separator format is handled only by the code that fills and reads
         /// the value.
         /// </summary>
         public sealed class GetAllowedMACAddressesResponse : IDisposable
         {
            private string allowedMACAddresses;
            
            public GetAllowedMACAddressesResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [Category("LANHostConfigManagement")]
            [DefaultValue("")]
            public string NewAllowedMACAddresses
            {
               get
               {
                  return allowedMACAddresses;
               }
               set
               {
                  // Replaces the whole string. There is no append, so adding one address means
                  // reading, editing and writing back the full value.
                  allowedMACAddresses = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace WANDevice
   {
      namespace WANConnectionDevice
      {
         namespace WANDSLLinkConfig
         {
            /// <summary>
            /// Wraps a single bool flag. A new instance reports false until the setter is called.
            /// </summary>
            public sealed class GetAutoConfigResponse : IDisposable
            {
               private bool autoConfig;
               
               public GetAutoConfigResponse()
               {
               }
               
               private void getResponseProps()
               {
               }
               
               [Category("NewIPInterface")]
               [DefaultValue("")]
               public bool NewAutoConfig
               {
                  // Makes the getter's bool result marshal as a single byte (0 or 1) when the
                  // accessor is exposed to unmanaged code, instead of the default four-byte Win32
                  // BOOL. Managed callers see an ordinary bool either way.
                  [return: MarshalAs(UnmanagedType.U1)]
                  get
                  {
                     return autoConfig;
                  }
                  // Gives the incoming value the same one-byte form, so the setter and getter
                  // agree on size across an unmanaged boundary.
                  [param: MarshalAs(UnmanagedType.U1)]
                  set
                  {
                     autoConfig = value;
                  }
               }
               
               protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
               {
               }
               
               public void Dispose()
               {
                  Dispose(true);
                  GC.SuppressFinalize(this);
               }
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace WLANConfiguration
      {
         /// <summary>
         /// Holds one bool for the fallback mode. Like the other flag classes, it is false until
         /// set, so an unset instance cannot be told apart from one set to false.
         /// </summary>
         public sealed class GetAutoRateFallBackModeResponse : IDisposable
         {
            private bool autoRateFallBackEnabled;
            
            public GetAutoRateFallBackModeResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [Category("WLANConfiguration")]
            [DefaultValue("")]
            public bool NewAutoRateFallBackEnabled
            {
               // Gives the returned bool the same one-byte marshaling as the other flag getters in
               // this file.
               [return: MarshalAs(UnmanagedType.U1)]
               get
               {
                  return autoRateFallBackEnabled;
               }
               [param: MarshalAs(UnmanagedType.U1)]
               set
               {
                  // Stores true or false directly. There is no third state to mark a value that
                  // was never reported.
                  autoRateFallBackEnabled = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace WLANConfiguration
      {
         /// <summary>
         /// Stores the encryption-modes text and the authentication-mode text independently. The
         /// class does not check that the two form a consistent combination, or that the plural
         /// field holds more than one mode.
         /// </summary>
         public sealed class GetBasBeaconSecurityPropertiesResponse : IDisposable
         {
            private string basicEncryptionModes;
            
            private string basicAuthenticationMode;
            
            public GetBasBeaconSecurityPropertiesResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [DefaultValue("")]
            [Category("NewPortMappingEntry")]
            public string NewBasicEncryptionModes
            {
               get
               {
                  return basicEncryptionModes;
               }
               set
               {
                  // Any text is accepted, and no separator or case rules are applied.
                  basicEncryptionModes = value;
               }
            }
            
            [DefaultValue("")]
            [Category("NewPortMappingEntry")]
            public string NewBasicAuthenticationMode
            {
               get
               {
                  return basicAuthenticationMode;
               }
               set
               {
                  basicAuthenticationMode = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace WLANConfiguration
      {
         /// <summary>
         /// Carries one bool. Because there is no separate "unknown" state, it reads false both
         /// before assignment and after an explicit false.
         /// </summary>
         public sealed class GetBeaconAdvertisementResponse : IDisposable
         {
            private bool beaconAdvertisementEnabled;
            
            public GetBeaconAdvertisementResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [Category("WLANConfiguration")]
            [DefaultValue("")]
            public bool NewBeaconAdvertisementEnabled
            {
               // One-byte marshaling for the returned bool, matching the setter's parameter
               // attribute below.
               [return: MarshalAs(UnmanagedType.U1)]
               get
               {
                  return beaconAdvertisementEnabled;
               }
               [param: MarshalAs(UnmanagedType.U1)]
               set
               {
                  beaconAdvertisementEnabled = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace WLANConfiguration
      {
         /// <summary>
         /// Holds one identifier string. Its format is not checked and its case is not normalized,
         /// so two values that differ only in letter case stay different.
         /// </summary>
         public sealed class GetBSSIDResponse : IDisposable
         {
            private string bssid;
            
            public GetBSSIDResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [DefaultValue("")]
            [Category("WLANConfiguration")]
            public string NewBSSID
            {
               get
               {
                  return bssid;
               }
               set
               {
                  // Null is accepted, and after it the getter returns null again.
                  bssid = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace WLANConfiguration
      {
         /// <summary>
         /// Pairs the current channel as a uint with the list of possible channels as text. Nothing
         /// checks that the current channel appears in the list. With a list of "1-11", channel 6
         /// and channel 200 are stored the same way.
         /// </summary>
         public sealed class GetChannelInfoResponse : IDisposable
         {
            /// <summary>
            /// Starts at 0 and accepts any value from 0 to 4,294,967,295. A value of 0 can mean
            /// either unset or an explicit zero.
            /// </summary>
            private uint channel;
            
            private string possibleChannels;
            
            public GetChannelInfoResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [Category("Hosts")]
            [DefaultValue("")]
            public uint NewChannel
            {
               get
               {
                  return channel;
               }
               set
               {
                  channel = value;
               }
            }
            
            [DefaultValue("")]
            [Category("WANPPPConnection")]
            public string NewPossibleChannels
            {
               get
               {
                  return possibleChannels;
               }
               set
               {
                  // The list stays one undivided string. Parsing ranges or commas is up to whoever
                  // reads it.
                  possibleChannels = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace WANDevice
   {
      namespace WANCommonInterfaceConfig
      {
         /// <summary>
         /// Groups four link properties: two text values (access type and physical status) and two
         /// uint bit-rate limits. Each is stored independently, and none is checked against the
         /// others.
         /// </summary>
         public sealed class GetCommonLinkPropertiesResponse : IDisposable
         {
            private string wanAccessType;
            /// <summary>
            /// A uint can hold up to 4,294,967,295. A larger long has to be cast to fit, and in an
            /// unchecked context it wraps: (uint)5000000000L gives 705032704.
            /// </summary>
            private uint layer1UpstreamMaxBitRate;
            /// <summary>
            /// Same range and wrapping as the upstream field. The two rates are not compared, so
            /// downstream may be lower, equal or higher.
            /// </summary>
            private uint layer1DownstreamMaxBitRate;
            /// <summary>
            /// Free text. The class defines no fixed set of statuses, so comparisons against
            /// particular values happen in the calling code.
            /// </summary>
            private string physicalLinkStatus;
            
            public GetCommonLinkPropertiesResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [DefaultValue("")]
            [Category("WANCommonInterfaceConfig")]
            public string NewWANAccessType
            {
               get
               {
                  return wanAccessType;
               }
               set
               {
                  wanAccessType = value;
               }
            }
            
            [DefaultValue("")]
            [Category("WANCommonInterfaceConfig")]
            public uint NewLayer1UpstreamMaxBitRate
            {
               get
               {
                  return layer1UpstreamMaxBitRate;
               }
               set
               {
                  // Stores the value as is. There is no range check beyond what the uint type
                  // itself allows.
                  layer1UpstreamMaxBitRate = value;
               }
            }
            
            [Category("WANCommonInterfaceConfig")]
            [DefaultValue("")]
            public uint NewLayer1DownstreamMaxBitRate
            {
               get
               {
                  return layer1DownstreamMaxBitRate;
               }
               set
               {
                  layer1DownstreamMaxBitRate = value;
               }
            }
            
            [Category("WANCommonInterfaceConfig")]
            [DefaultValue("")]
            public string NewPhysicalLinkStatus
            {
               get
               {
                  return physicalLinkStatus;
               }
               set
               {
                  physicalLinkStatus = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace WANDevice
   {
      namespace WANConnectionDevice
      {
         namespace WANPPPConnection
         {
            /// <summary>
            /// Holds the current connection type and the possible types as two strings. It does not
            /// check that the current type is among the possible ones.
            /// </summary>
            public sealed class GetConnectionTypeInfoResponse : IDisposable
            {
               private string connectionType;
               
               private string possibleConnectionTypes;
               
               public GetConnectionTypeInfoResponse()
               {
               }
               
               private void getResponseProps()
               {
               }
               
               [Category("WANDSLLinkConfig")]
               [DefaultValue("")]
               public string NewConnectionType
               {
                  get
                  {
                     return connectionType;
                  }
                  set
                  {
                     connectionType = value;
                  }
               }
               
               [DefaultValue("")]
               [Category("WANDSLLinkConfig")]
               public string NewPossibleConnectionTypes
               {
                  get
                  {
                     return possibleConnectionTypes;
                  }
                  set
                  {
                     // Replaces the whole list at once, as with the other list-valued strings in
                     // this file.
                     possibleConnectionTypes = value;
                  }
               }
               
               protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
               {
               }
               
               public void Dispose()
               {
                  Dispose(true);
                  GC.SuppressFinalize(this);
               }
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace WLANConfiguration
      {
         /// <summary>
         /// Keeps three rate lists as separate strings: basic, operational and possible. The class
         /// enforces no subset relation among them, so an operational rate missing from the
         /// possible list is stored without complaint.
         /// </summary>
         public sealed class GetDataTransmitRateInfoResponse : IDisposable
         {
            private string basicDataTransmitRates;
            
            private string operationalDataTransmitRates;
            
            private string possibleDataTransmitRates;
            
            public GetDataTransmitRateInfoResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [Category("WANPPPConnection")]
            [DefaultValue("")]
            public string NewBasicDataTransmitRates
            {
               get
               {
                  return basicDataTransmitRates;
               }
               set
               {
                  // Each of the three setters writes only its own field. Updating one list leaves
                  // the other two as they were.
                  basicDataTransmitRates = value;
               }
            }
            
            [DefaultValue("")]
            [Category("WANPPPConnection")]
            public string NewOperationalDataTransmitRates
            {
               get
               {
                  return operationalDataTransmitRates;
               }
               set
               {
                  operationalDataTransmitRates = value;
               }
            }
            
            [Category("WANPPPConnection")]
            [DefaultValue("")]
            public string NewPossibleDataTransmitRates
            {
               get
               {
                  return possibleDataTransmitRates;
               }
               set
               {
                  possibleDataTransmitRates = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace InternetGatewayDevice
   {
      namespace Layer3Forwarding
      {
         /// <summary>
         /// Wraps a single string for the default connection service. It is null until assigned.
         /// </summary>
         public sealed class GetDefaultConnectionServiceResponse : IDisposable
         {
            private string defaultConnectionService;
            
            public GetDefaultConnectionServiceResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [DefaultValue("")]
            [Category("Layer3Forwarding")]
            public string NewDefaultConnectionService
            {
               get
               {
                  return defaultConnectionService;
               }
               set
               {
                  // Plain store, so the value's format is not parsed or checked.
                  defaultConnectionService = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace WLANConfiguration
      {
         /// <summary>
         /// Holds a key index as a uint, starting at 0. No range check is made, so 0, 4 or
         /// 4,000,000 are all stored the same way.
         /// </summary>
         public sealed class GetDefaultWEPKeyIndexResponse : IDisposable
         {
            private uint defaultWEPKeyIndex;
            
            public GetDefaultWEPKeyIndexResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [DefaultValue("")]
            [Category("NewPortMappingEntry")]
            public uint NewDefaultWEPKeyIndex
            {
               get
               {
                  return defaultWEPKeyIndex;
               }
               set
               {
                  // Because the type is uint, a negative int cannot be assigned without an
                  // explicit cast. In an unchecked context, (uint)(-1) wraps to 4,294,967,295.
                  defaultWEPKeyIndex = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace WANDevice
   {
      namespace WANConnectionDevice
      {
         namespace WANDSLLinkConfig
         {
            /// <summary>
            /// Holds one destination address as text. Nothing checks its format, and it is null
            /// until set.
            /// </summary>
            public sealed class GetDestinationAddressResponse : IDisposable
            {
               private string destinationAddress;
               
               public GetDestinationAddressResponse()
               {
               }
               
               private void getResponseProps()
               {
               }
               
               [DefaultValue("")]
               [Category("WANDSLLinkConfig")]
               public string NewDestinationAddress
               {
                  get
                  {
                     return destinationAddress;
                  }
                  set
                  {
                     destinationAddress = value;
                  }
               }
               
               protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
               {
               }
               
               public void Dispose()
               {
                  Dispose(true);
                  GC.SuppressFinalize(this);
               }
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace LANHostConfigManagement
      {
         /// <summary>
         /// One bool relay flag, false on a new instance.
         /// </summary>
         public sealed class GetDHCPRelayResponse : IDisposable
         {
            private bool dhcpRelay;
            
            public GetDHCPRelayResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [DefaultValue("")]
            [Category("LANHostConfigManagement")]
            public bool NewDHCPRelay
            {
               // The getter returns the bool as one byte under unmanaged marshaling, like the
               // other flag properties.
               [return: MarshalAs(UnmanagedType.U1)]
               get
               {
                  return dhcpRelay;
               }
               [param: MarshalAs(UnmanagedType.U1)]
               set
               {
                  dhcpRelay = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace LANDevice
   {
      namespace LANHostConfigManagement
      {
         /// <summary>
         /// One bool telling whether the server can be configured. It reads false until the setter
         /// runs, which makes an unset instance look like one reporting false.
         /// </summary>
         public sealed class GetDHCPServerConfigurableResponse : IDisposable
         {
            private bool dhcpServerConfigurable;
            
            public GetDHCPServerConfigurableResponse()
            {
            }
            
            private void getResponseProps()
            {
            }
            
            [Category("LANHostConfigManagement")]
            [DefaultValue("")]
            public bool NewDHCPServerConfigurable
            {
               // Same single-byte marshaling for the returned bool.
               [return: MarshalAs(UnmanagedType.U1)]
               get
               {
                  return dhcpServerConfigurable;
               }
               [param: MarshalAs(UnmanagedType.U1)]
               set
               {
                  dhcpServerConfigurable = value;
               }
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace WANDevice
   {
      namespace WANConnectionDevice
      {
         namespace WANDSLLinkConfig
         {
            /// <summary>
            /// Holds the link type as a single string and does not restrict its values.
            /// </summary>
            public sealed class GetDSLLinkInfoResponse : IDisposable
            {
               private string dslLinkType;
               
               public GetDSLLinkInfoResponse()
               {
               }
               
               private void getResponseProps()
               {
               }
               
               [Category("WANDSLLinkConfig")]
               [DefaultValue("")]
               public string NewDSLLinkType
               {
                  get
                  {
                     return dslLinkType;
                  }
                  set
                  {
                     // Accepts null or any text, and the getter returns it unchanged.
                     dslLinkType = value;
                  }
               }
               
               protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
               {
               }
               
               public void Dispose()
               {
                  Dispose(true);
                  GC.SuppressFinalize(this);
               }
            }
         }
      }
   }
}


// ===========================================================
namespace FENLENOR
{
   namespace WANDevice
   {
      namespace WANCommonInterfaceConfig
      {
         /// <summary>
         /// Wraps one bool, false until set. Placing the property before the helper method has no
         /// effect on behavior.
         /// </summary>
         public sealed class GetEnabledForInternetResponse : IDisposable
         {
            private bool enabledForInternet;
            
            public GetEnabledForInternetResponse()
            {
            }
            
            [Category("WANCommonInterfaceConfig")]
            [DefaultValue("")]
            public bool NewEnabledForInternet
            {
               // One-byte marshaling for the returned bool, matching the setter's parameter
               // attribute.
               [return: MarshalAs(UnmanagedType.U1)]
               get
               {
                  return enabledForInternet;
               }
               [param: MarshalAs(UnmanagedType.U1)]
               set
               {
                  enabledForInternet = value;
               }
            }
            
            private void getResponseProps()
            {
            }
            
            protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
            {
            }
            
            /// <summary>
            /// Runs Dispose(true), then GC.SuppressFinalize. The flag keeps its value and can still
            /// be read after disposal.
            /// </summary>
            public void Dispose()
            {
               Dispose(true);
               GC.SuppressFinalize(this);
            }
         }
      }
   }
}
