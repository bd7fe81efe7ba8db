/*
 * Discovers routers over SSDP by driving a TR-064 device object through Init, a router search,
 * per-index reads of SSDP headers and service lists, and Cleanup. It collects one SSDPDataCnt for
 * each index that yields a service list. FindSSDP and FindSSDPEx pick a 32-bit or 64-bit device
 * implementation from the process pointer size, fall back from 32 to 64 when the first fails to
 * load, and log each outcome. The chosen device is kept in m_device so Break can interrupt it and
 * Cleanup can release it. Results build up in m_ssdpDataList across calls and are read through
 * GetSSDPDataCntList, and Dispose runs Break then Cleanup.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using App.Discovery;

namespace Fendavel.RtrAgent
{
	using EmbeddedResources = App.Discovery.EmbeddedResources;
	//----------------------------------------------------------------------------
	//--- Router discovery over SSDP through the TR-064 proxy devices.
	//----------------------------------------------------------------------------
	public sealed class SSDPDiscover : IDisposable
	{
		#region Class Definitions.

		/// <summary>
		/// Collected SSDPDataCnt entries; created on the first discovery run, and each later run
		/// appends to it without clearing it first.
		/// </summary>
		private ArrayList m_ssdpDataList;
		/// <summary>
		/// Device used by the most recent FindSSDP or FindSSDPEx call; null before the first call
		/// and after Cleanup.
		/// </summary>
		private ITOTR64Device m_device = null;

		#endregion

		#region Constructors.

		public SSDPDiscover() 
		{
			m_ssdpDataList = null;
		}

		#endregion

		#region Public Methods.

		/// <summary>
		/// Returns the live list itself, and null until a discovery method has run.
		/// </summary>
		public ArrayList GetSSDPDataCntList()
		{
			return m_ssdpDataList;
		}


		/// <summary>
		/// Asks the current device, if any, to stop its work; returns true whether or not a device
		/// is set.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Break()
		{
			if (null != m_device)
			{
				m_device.Break();
			}

			return true;
		}

		/// <summary>
		/// Releases the device, then disposes every collected entry that implements IDisposable;
		/// always returns true, and m_ssdpDataList still refers to the list afterwards.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Cleanup()
		{
			ITOTR64Device device = m_device;
			if (null != device)
			{
				ITOTR64Device deviceToClean = device;
				// m_device is cleared before the device's own Cleanup runs, so later Break or
				// Cleanup calls no longer reach that device, even if its cleanup throws.
				m_device = null;
				deviceToClean.Cleanup();
			}

			ArrayList ArrayListToClean = m_ssdpDataList;
			if(ArrayListToClean != null )
			{
				int i = 0;
				int j = ArrayListToClean.Count;
				// An empty list skips the entry loop and goes straight to the list-level dispose
				// check.
				if( i != j )
				{
					int z = 0;
					int x = m_ssdpDataList.Count;
					if( z < x )
					{
						for (int ai = 0; ai < m_ssdpDataList.Count; ai++)
						{
							// Items are cast to SSDPDataCnt, so a non-null item of another type
							// would throw InvalidCastException here.
							SSDPDataCnt entryToClean = (SSDPDataCnt)m_ssdpDataList[ai];
							if (null != entryToClean)
							{
								IDisposable FPObject = entryToClean as IDisposable;
								if (null != FPObject )
								{
									FPObject.Dispose();
								}
							}
						}
					}
					
				}

				IDisposable ajObject = ArrayListToClean as IDisposable;
				if (null != ajObject )
				{
					ajObject.Dispose();
				}
			}

			return true;
		}

		/// <summary>
		/// Runs one discovery for gatewayIP and picks the device build by process bitness:
		/// IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one. Exceptions are logged and
		/// swallowed, so the caller sees only true (at least one service list collected) or false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool FindSSDP(string gatewayIP, int duration, [MarshalAs(UnmanagedType.U1)] bool traceOn)
		{
			bool retValue = false;
			if (IntPtr.Size < 8)
			{
				try
				{
					var nativeAgent = new TOTR64Device32();
					// Stored before the query starts so Break can reach the device during the
					// query and Cleanup can release it afterwards.
					m_device = nativeAgent;
					retValue = this.IsTR064SSDPGetServiceList(nativeAgent, gatewayIP, duration, traceOn );
					string getPass;
					if( retValue) {
						// The status text is chosen by retValue; the same two resource entries are
						// used in every branch of both Find methods.
						getPass = EmbeddedResources.ao(23734);
					} else {
						getPass = EmbeddedResources.ao(23741);
					}
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23748) + gatewayIP + EmbeddedResources.ao(23843) + getPass , new object[0]) );
				}
				catch (BadImageFormatException BadImageFormatExceptionLog)
				{
					// BadImageFormatException is raised when an image of the wrong format is
					// loaded into the process; the code then retries once with TOTR64Device64,
					// which replaces m_device.
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23850)+ BadImageFormatExceptionLog.Message.ToString() , new object[0]));

					try
					{
						// The fallback path writes no pass/fail line when it succeeds; only its
						// failures are logged.
						var managedAgent = new TOTR64Device64();
						m_device = managedAgent;
						retValue = this.IsTR064SSDPGetServiceList(managedAgent, gatewayIP, duration, traceOn);
					}
					catch (BadImageFormatException BadImageFormatExceptionLog2)
					{
						Ouput.WriteLine(String.Format(EmbeddedResources.ao(23875) + BadImageFormatExceptionLog2.Message.ToString(), new object[0]));
					}
					catch (Exception exceptionLog)
					{
						Ouput.WriteLine( String.Format(EmbeddedResources.ao(23900) + gatewayIP + EmbeddedResources.ao(23957) + exceptionLog.Message.ToString() , new object[0]) );
					}
				}
				catch (Exception exceptionLog2)
				{
					// Other exceptions from the 32-bit attempt are logged with the gateway address
					// and no fallback is tried.
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23900) + gatewayIP + EmbeddedResources.ao(23964) + exceptionLog2.Message.ToString(), new object[0]));
				}
			}
			else
			{
				// In a 64-bit process only TOTR64Device64 is tried; a load failure is logged and
				// false is returned.
				try
				{
					var managedAgent2 = new TOTR64Device64();
					m_device = managedAgent2;
					retValue = this.IsTR064SSDPGetServiceList(managedAgent2, gatewayIP, duration, traceOn);
					string Pass;
					if(retValue) {
						Pass = EmbeddedResources.ao(23734);
					}
					else {
						Pass = EmbeddedResources.ao(23741);
					}
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23971) + gatewayIP + EmbeddedResources.ao(23843) + Pass, new object[0]));
				
				}
				catch (BadImageFormatException BadImageFormatExceptionLog3)
				{
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(24076)+ BadImageFormatExceptionLog3.Message.ToString(), new object[0]));
				}
				catch (Exception exceptionLog3)
				{
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23900) + gatewayIP + EmbeddedResources.ao(24101) + exceptionLog3.Message.ToString(), new object[0]));
				}
			}
			return retValue;
		}

		/// <summary>
		/// Same selection, fallback and logging as FindSSDP, but it also passes strAdapterIP
		/// through IsTR064SSDPGetServiceListEx to FindRouterExEx.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool FindSSDPEx(string gatewayIP, string strAdapterIP, int duration, [MarshalAs(UnmanagedType.U1)]bool traceOn)
		{
			bool ek = false;
			if (IntPtr.Size < 8)
			{
				try
				{
					var nativeAgent = new TOTR64Device32();
					m_device = nativeAgent;
					ek = this.IsTR064SSDPGetServiceListEx(nativeAgent, gatewayIP, strAdapterIP, duration, traceOn);
					string text;
					if(ek)
					{
						text = EmbeddedResources.ao(23734);
					}
					else
					{
						text = EmbeddedResources.ao(23741);
					}
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23748) + gatewayIP + EmbeddedResources.ao(23843) + text, new object[0]));
				}
				catch (BadImageFormatException BadImageFormatExceptionLog)
				{
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23850) + BadImageFormatExceptionLog.Message.ToString(), new object[0]));
					try
					{
						var managedAgent = new TOTR64Device64();
						m_device = managedAgent;
						ek = this.IsTR064SSDPGetServiceListEx(managedAgent, gatewayIP, strAdapterIP, duration, traceOn);
					}
					catch (BadImageFormatException BadImageFormatExceptionLog2)
					{
						Ouput.WriteLine(String.Format(EmbeddedResources.ao(23875) + BadImageFormatExceptionLog2.Message.ToString(), new object[0]));
					}
					catch (Exception exceptionLog)
					{
						Ouput.WriteLine(String.Format(EmbeddedResources.ao(23900) + gatewayIP + EmbeddedResources.ao(23957) + exceptionLog.Message.ToString(), new object[0]));

					}
				}
				catch (Exception exceptionLog2)
				{
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23900) + gatewayIP + EmbeddedResources.ao(23964) + exceptionLog2.Message.ToString(), new object[0]));

				}
			}
			else
			{
				try
				{
					var managedAgent2 = new TOTR64Device64();
					m_device = managedAgent2;
					ek = this.IsTR064SSDPGetServiceListEx(managedAgent2, gatewayIP, strAdapterIP, duration, traceOn);
					string text2;
					if(ek)
					{
						text2 = EmbeddedResources.ao(23734);
					}
					else
					{
						text2 = EmbeddedResources.ao(23741);
					}
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23971) + gatewayIP + EmbeddedResources.ao(23843) + text2, new object[0]));
				}
				catch (BadImageFormatException BadImageFormatExceptionLog3)
				{
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(24076) +BadImageFormatExceptionLog3.Message.ToString(), new object[0]));
				}
				catch (Exception exceptionLog3)
				{
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(23900) + gatewayIP + EmbeddedResources.ao(24101) + exceptionLog3.Message.ToString(), new object[0]));

				}
			}
			return ek;
		}

	    /// <summary>
	    /// Drives one device through Init, FindRouterEx and up to 10 result indices, and each
	    /// result branch ends with the device's Cleanup. Returns true once any index yields a
	    /// non-empty service list, and that entry is appended to m_ssdpDataList.
	    /// </summary>
	    [return: MarshalAs(UnmanagedType.U1)]
	    public bool IsTR064SSDPGetServiceList(ITOTR64Device pITOTR64Device, string gatewayIP, int duration, [MarshalAs(UnmanagedType.U1)] bool traceOn)
		{
			bool retValue = false;
			string st1 = null;   // USN
			string st2 = null;   // ST
			string st3 = null;   // Server
			string st4 = null;   // service list
			string st5 = null;   // root description

			// Created lazily and shared by both variants, so results from several runs collect in
			// one list.
			if(null == m_ssdpDataList)
			{
				m_ssdpDataList = new ArrayList();
			}
			
			int dwINIT = pITOTR64Device.Init(traceOn);
			if (pITOTR64Device.ERROR_SUCCESS() == dwINIT)
			{
				Ouput.WriteLine(String.Format(EmbeddedResources.ao(24108) + gatewayIP + EmbeddedResources.ao(24258) + duration, new object[0]) );
				
				int resultSSDP = pITOTR64Device.FindRouterEx(gatewayIP, duration);
				// ERROR_FILE_NOT_FOUND from the search counts as a quiet no-result case: Cleanup
				// runs without logging and the method returns false.
				if(pITOTR64Device.ERROR_FILE_NOT_FOUND() == resultSSDP)
				{
					int tmpCL = pITOTR64Device.Cleanup();
				}
				else if (pITOTR64Device.ERROR_SUCCESS() == resultSSDP)
				{
					// Indices 0 to 9 are read; the loop stops early when GetServiceList reports
					// ERROR_INVALID_INDEX, so at most 10 entries are added per run.
					for (int aR = 0; aR < 10; aR++)
					{
						// pdwLen starts at 300 for each index and is passed by reference, so for
						// types 5 and 6 it holds whatever the previous GetSSDPData call left in
						// it.
						int pdwLen = 300;
						IntPtr pv = default(IntPtr);
						pv = IntPtr.Zero;

						// An ERROR_INVALID_INDEX from GetSSDPData leaves only this inner loop;
						// GetServiceList is still called for the same index.
						for (int type = 4; type <= 6; type++) // ST, USN, Server
						{
							try
							{
								int getSSDPData =  pITOTR64Device.GetSSDPData(aR, type, ref pv, ref pdwLen);
								if( getSSDPData == pITOTR64Device.ERROR_INVALID_INDEX()) {
									break;
								}
								// A header is read only when a buffer came back with a positive
								// length; PtrToStringAnsi reads exactly pdwLen characters, for
								// example 300 if the callee left the length unchanged.
								if ((IntPtr.Zero != pv) && (0 < pdwLen))
								{
									string valType = Marshal.PtrToStringAnsi(pv, pdwLen);
									if (4 == type)
									{
										st2 = valType;
										string tmpSt = EmbeddedResources.ao(24305);
										Ouput.WriteLine(String.Format(EmbeddedResources.ao(24280) + tmpSt + valType, new object[0]) );
									}
									else if (5 == type)
									{
										st1 = valType;
										string tmpSt = EmbeddedResources.ao(24267);
										Ouput.WriteLine(String.Format(EmbeddedResources.ao(24280) + tmpSt + valType, new object[0]) );
									}
									else if (6 == type)
									{
										st3 = valType;
									}

								}
							}
							finally
							{
								// Each returned buffer is freed here with FreeHGlobal, even when
								// reading throws; resetting pv keeps the next type from freeing it
								// twice or reusing a stale pointer.
								if (IntPtr.Zero != pv)
								{
									Marshal.FreeHGlobal(pv);
								}
								pv = IntPtr.Zero;
							}
						}

						IntPtr pServiceList = default(IntPtr);
						int iServiceListBufferLen = 0;
						IntPtr pSSDPData = default(IntPtr);
						int iSSDPDataBufferlen = 0;

						pServiceList = IntPtr.Zero;
						pSSDPData = IntPtr.Zero;

						try
						{
							// The first buffer/length pair becomes the service list (st4) and the
							// second becomes the root description (st5).
							int getServiceList = pITOTR64Device.GetServiceList(aR, ref pServiceList, ref iServiceListBufferLen,
								ref pSSDPData, ref iSSDPDataBufferlen);
							if (pITOTR64Device.ERROR_SUCCESS() == getServiceList)
							{
								// The root description is logged when present, but it does not
								// decide whether an entry is added.
								if (0 != iSSDPDataBufferlen)
								{
									st5 = Marshal.PtrToStringAnsi(pSSDPData, iSSDPDataBufferlen);
									Ouput.WriteLine(String.Format(EmbeddedResources.ao(24318) +st5, new object[0]) );
								}
								if (0 == iServiceListBufferLen)
								{
									Ouput.WriteLine(String.Format(EmbeddedResources.ao(24363) , new object[0]) );
								}
								else
								{
									// st1 and st5 are declared outside the index loop, so an index
									// that returns no USN or root description reuses the value
									// from an earlier index.
									st4 = Marshal.PtrToStringAnsi(pServiceList, iServiceListBufferLen);

									// Entry arguments in order: service list, root description,
									// empty string, USN from type 5, and null.
									SSDPDataCnt entry = new SSDPDataCnt(st4, st5, string.Empty, st1, null);
									m_ssdpDataList.Add(entry);

									retValue = true;
								}
							}
							else if ( getServiceList == pITOTR64Device.ERROR_INVALID_INDEX() )
							{
								// ERROR_INVALID_INDEX here means there is no result at aR, so the
								// whole index loop stops.
								Ouput.WriteLine(String.Format(EmbeddedResources.ao(24458) + "", new object[0]) );
								break;
							}
							else
							{
								int dwError = getServiceList;
								// Other error codes are logged, and the next index is still tried.
								Ouput.WriteLine(String.Format(EmbeddedResources.ao(24559) + dwError, new object[0]) );
							}
						}
						finally
						{
							// Both buffers are freed whether or not the call succeeded, and the
							// pointers are reset so they are never freed twice.
							if (IntPtr.Zero != pSSDPData)
							{
								Marshal.FreeHGlobal(pSSDPData);
							}
							pSSDPData = IntPtr.Zero;
							if (IntPtr.Zero != pServiceList)
							{
								Marshal.FreeHGlobal(pServiceList);
							}
							pServiceList = IntPtr.Zero;
						}
					}

					// A failed Cleanup is only logged and does not change retValue.
					int tmpCL = pITOTR64Device.Cleanup();
					if (pITOTR64Device.ERROR_SUCCESS() != tmpCL)
					{
						int num = tmpCL;
						Ouput.WriteLine(String.Format(EmbeddedResources.ao(24644) + num, new object[0]) );
					}
				}
				else
				{
					int getSSDPData = resultSSDP;
					// Any other search result is logged as an error code, and Cleanup follows.
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(24715) + getSSDPData, new object[0]) );

					int tmpCL = pITOTR64Device.Cleanup();
					if (pITOTR64Device.ERROR_SUCCESS() != tmpCL)
					{
						int num = tmpCL;
						Ouput.WriteLine(String.Format(EmbeddedResources.ao(24644) + num, new object[0]) );
					}
				}
			}
			else
			{
				int dwInit = dwINIT;
				// Cleanup still runs after a failed Init, and its own failure is logged too.
				Ouput.WriteLine(String.Format(EmbeddedResources.ao(24796) + dwInit, new object[0]) );

				int num = pITOTR64Device.Cleanup();
				if (pITOTR64Device.ERROR_SUCCESS() != num)
				{
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(24644) + num, new object[0]) );
				}
			}
			

			return retValue;
		
		}

	    /// <summary>
	    /// Follows the same sequence as IsTR064SSDPGetServiceList but calls FindRouterExEx with
	    /// strAdapterIP. Here st5 holds ST and st4 holds USN. GetServiceList's first pair feeds
	    /// pSSDPData/st1 and its second feeds pServiceList/st2. An entry (st2, st1, empty, st4,
	    /// null) is added only when the first pair's length is non-zero.
	    /// </summary>
	    [return: MarshalAs(UnmanagedType.U1)]
		public bool IsTR064SSDPGetServiceListEx(ITOTR64Device pITOTR64Device, string gatewayIP, string strAdapterIP, int duration, [MarshalAs(UnmanagedType.U1)] bool traceOn)
		{
			bool retValue = false;
			string st1 = null;   // service list
			string st2 = null;   // root description
			string st3 = null;   // Server
			string st4 = null;   // USN
			string st5 = null;   // ST

			if(null == m_ssdpDataList)
			{
				m_ssdpDataList = new ArrayList();
			}
			
			int dwINIT = pITOTR64Device.Init(traceOn);
			if (pITOTR64Device.ERROR_SUCCESS() == dwINIT)
			{
				// The start message adds the adapter address between the gateway address and the
				// duration.
				string[] array = new string[6];
				array[0] = EmbeddedResources.ao(24108);
				array[1] = gatewayIP;
				array[2] = EmbeddedResources.ao(24861);
				array[3] = strAdapterIP;
				array[4] = EmbeddedResources.ao(24880);
				array[5] = duration.ToString();
				Ouput.WriteLine(String.Format(string.Concat(array), new object[0]));
				

				int resultSSDP = pITOTR64Device.FindRouterExEx(gatewayIP, strAdapterIP, duration);
				// A search that returns ERROR_FILE_NOT_FOUND is cleaned up silently and yields
				// false.
				if(pITOTR64Device.ERROR_FILE_NOT_FOUND() == resultSSDP ) {
					int tmpCL = pITOTR64Device.Cleanup();
				}else if (resultSSDP == pITOTR64Device.ERROR_SUCCESS())
				{
					for (int aR = 0; aR < 10; aR++)
					{
						// As in the non-Ex method, the length carries over by reference between
						// the three header reads of one index.
						int pdwLen = 300;
						IntPtr pv = default(IntPtr);
						pv = IntPtr.Zero;

						for (int type = 4; type <= 6; type++) // ST, USN, Server
						{
							try
							{
								int getSSDPData = pITOTR64Device.GetSSDPData(aR, type, ref pv, ref pdwLen);
								if (getSSDPData == pITOTR64Device.ERROR_INVALID_INDEX()) {
									break;
								}
								if ((IntPtr.Zero != pv) && (0 < pdwLen))
								{
									string valType = Marshal.PtrToStringAnsi(pv, pdwLen);

									if (4 == type)
									{
										st5 = valType;
										string tmpSt = EmbeddedResources.ao(24305);
										Ouput.WriteLine(String.Format(EmbeddedResources.ao(24280) + tmpSt + valType, new object[0]));
									}
									else if (5 == type)
									{
										st4 = valType;
										string tmpSt = EmbeddedResources.ao(24267);
										Ouput.WriteLine(String.Format(EmbeddedResources.ao(24280) + tmpSt + valType, new object[0]));
									}
									else if (6 == type)
									{
										st3 = valType;
									}

								}
							}
							finally
							{
								if (IntPtr.Zero != pv)
								{
									Marshal.FreeHGlobal(pv);
								}
								pv = IntPtr.Zero;
							}
						}

						IntPtr pSSDPData = default(IntPtr);
						int iSSDPDataBufferlen = 0;
						IntPtr pServiceList = default(IntPtr);
						int iServiceListBufferLen = 0;

						pSSDPData = IntPtr.Zero;
						pServiceList = IntPtr.Zero;

						try
						{
							// Argument positions match the non-Ex call; only the local names
							// differ.
							int getServiceList = pITOTR64Device.GetServiceList(aR, ref pSSDPData, ref iSSDPDataBufferlen,
								ref pServiceList, ref iServiceListBufferLen);
							if (pITOTR64Device.ERROR_SUCCESS() == getServiceList)
							{
								// The second pair (pServiceList) is logged as the root
								// description, and the first pair's length decides whether an
								// entry is added.
								if (0 != iServiceListBufferLen)
								{
									st2 = Marshal.PtrToStringAnsi(pServiceList, iServiceListBufferLen);
									Ouput.WriteLine(String.Format(EmbeddedResources.ao(24318) + st2, new object[0]) );
								}
								if (0 == iSSDPDataBufferlen)
								{
									Ouput.WriteLine(String.Format(EmbeddedResources.ao(24363), new object[0]) );
								}
								else
								{
									st1 = Marshal.PtrToStringAnsi(pSSDPData, iSSDPDataBufferlen);

									SSDPDataCnt entry = new SSDPDataCnt(st2, st1, string.Empty, st4, null);
									m_ssdpDataList.Add(entry);

									retValue = true;
								}
							}
							else if (pITOTR64Device.ERROR_INVALID_INDEX() == getServiceList)
							{
								Ouput.WriteLine(String.Format(EmbeddedResources.ao(24458) + "", new object[0]) );
								// No result at aR ends the index loop.
								break;
							}
							else
							{
								int nErrorNum = getServiceList;
								Ouput.WriteLine(String.Format(EmbeddedResources.ao(24559) + nErrorNum, new object[0]) );
							}
						}
						finally
						{
							// Both buffers are freed and reset after every call, including on
							// failure.
							if (IntPtr.Zero != pServiceList)
							{
								Marshal.FreeHGlobal(pServiceList);
							}
							pServiceList = IntPtr.Zero;
							if (IntPtr.Zero != pSSDPData)
							{
								Marshal.FreeHGlobal(pSSDPData);
							}
							pSSDPData = IntPtr.Zero;
						}
					}

					int tmpCL = pITOTR64Device.Cleanup();
					if (pITOTR64Device.ERROR_SUCCESS() != tmpCL)
					{
						int num = tmpCL;
						Ouput.WriteLine(String.Format(EmbeddedResources.ao(24644) + num, new object[0]) );
					}
				}
				else
				{
					int getSSDPData = resultSSDP;
					// An unexpected search result is logged, then Cleanup runs and its failure is
					// logged.
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(24715) + getSSDPData, new object[0]) );

					int tmpCL = pITOTR64Device.Cleanup();

					if (pITOTR64Device.ERROR_SUCCESS() != tmpCL)
					{
						int num = tmpCL;
						Ouput.WriteLine(String.Format(EmbeddedResources.ao(24644) + num, new object[0]) );
					}
				}
			}
			else
			{
				int dwInit = dwINIT;
				// The Init error is logged and Cleanup still runs.
				Ouput.WriteLine(String.Format(EmbeddedResources.ao(24796) + dwInit, new object[0]) );

				int num = pITOTR64Device.Cleanup();
				if (pITOTR64Device.ERROR_SUCCESS() != num)
				{
					Ouput.WriteLine(String.Format(EmbeddedResources.ao(24644) + num, new object[0]) );
				}
			}
			

			return retValue;
		
		}
		#endregion

		#region Protected Methods

		/// <summary>
		/// Break runs before Cleanup, so the device is asked to stop before it is released; with
		/// disposing false nothing happens.
		/// </summary>
		protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				bool r = this.Break();
				bool s = this.Cleanup();
			}
		}

		public void Dispose()
		{
			// SuppressFinalize tells the runtime not to run a finalizer for this object once it
			// has been disposed.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion

	}
}
