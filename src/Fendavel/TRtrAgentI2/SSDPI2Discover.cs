/*
 * Finds routers through the native device layer and turns the results into SSDP_Data entries. A
 * wrapper that matches the process bitness is created for each call. FindRouters opens a native
 * instance, runs discovery for the given duration, and then asks for router 0, 1, 2 and so on
 * until the native side answers ERROR_INVALID_INDEX. It copies each router's location and MAC out
 * of native buffers, which are freed after each read, and cleans up the instance in a finally
 * block. Failures are returned as the native code or as ReturnCodes values.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace TRtrAgentI2
{
    class SSDPI2Discover
    {
        public static int InitThread([MarshalAs(UnmanagedType.U1)] bool traceOn)
        {
            int ret = ReturnCodes.ERROR_SUCCESS;

            try
            {
                DeviceInterop.INativeDevice dev = CreateSELDEREN64Inst();
                if (dev == null)
                {
                    Debug.WriteLine("InitThread: error, could not create an instance of SELDEREN64Device");
                    // When no wrapper could be created (see CreateSELDEREN64Inst), this is
                    // reported as ERROR_NOT_ENOUGH_MEMORY, which is 8.
                    ret = ReturnCodes.ERROR_NOT_ENOUGH_MEMORY;
                    return ret;
                }

                ret = dev.InitThread(traceOn);
                if (ReturnCodes.ERROR_SUCCESS != ret)
                {
                    // With two string arguments, Debug.WriteLine writes the second one as a
                    // category ahead of the message, so the code appears before the text.
                    Debug.WriteLine("InitThread: error, SELDEREN64Device->InitThread failed with ", ret.ToString());
                    return ret;
                }
            }
            catch (Exception e)
            {
                Debug.WriteLine("FindRouters: exception ", e.Message.ToString());
                ret = ReturnCodes.ERROR_INVALID_FUNCTION;
            }

            return ret;
        }


        /// <summary>
        /// pList is appended to, not cleared. Example: with two routers found, indexes 0 and 1
        /// succeed and are added, and index 2 returns 1413, which ends the loop. An index that
        /// fails with any other code is logged and skipped, and the loop goes on.
        /// </summary>
        public static int FindRouters(string adapterIP, int duration, List<SSDP_Data> pList)
        {
            int ret = ReturnCodes.ERROR_SUCCESS;
            DeviceInterop.INativeDevice dev = null;
            IntPtr hInst = IntPtr.Zero;

            try
            {
                dev = CreateSELDEREN64Inst();
                if (dev == null)
                {
                    Debug.WriteLine("FindRouters: error, could not create an instance of SELDEREN64Device");
                    ret = ReturnCodes.ERROR_NOT_ENOUGH_MEMORY;
                    return ret;
                }

                // Cleanup in the finally block runs only once hInst is non-zero, so the early
                // returns below still release the instance.
                ret = dev.Init(ref hInst);
                if (ReturnCodes.ERROR_SUCCESS != ret)
                {
                    Debug.WriteLine("FindRouters: error, SELDEREN64Device->Init failed with ", ret.ToString());
                    return ret;
                }

                ret = dev.FindRouters(hInst, adapterIP, duration);
                if (ReturnCodes.ERROR_SUCCESS != ret)
                {
                    Debug.WriteLine("FindRouters: error, SELDEREN64Device->FindRouters failed with ", ret.ToString());
                    return ret;
                }

                int iRtrNo = 0;
                int result;
                do
                {
                    SSDP_Data Data = new SSDP_Data();

                    result = GetSSDPData(hInst, dev, iRtrNo, Data);

                    if (ReturnCodes.ERROR_INVALID_INDEX == result)
                    {
                        break;
                    }
                    else if (ReturnCodes.ERROR_SUCCESS != result)
                    {
                        Debug.WriteLine("FindRouters: error, SELDEREN64Device->GetSSDPData failed with ", result.ToString());
                    }
                    else
                    {
                        // GetSSDPData can also succeed when a field came back empty, so an added
                        // entry may lack its location or MAC.
                        pList.Add(Data); 
                    }

                    ++iRtrNo;

                } while (true);
            }

            catch (Exception e)
            {
                Debug.WriteLine("FindRouters: exception ", e.Message.ToString());
                ret = ReturnCodes.ERROR_INVALID_FUNCTION;
            }
            finally
            {
                if(null != dev && IntPtr.Zero != hInst)
                {
                    int clpRet = dev.Cleanup(hInst);
                    if (0 != clpRet)
                    {
                        Debug.WriteLine("FindRouters: error, SELDEREN64Device->Cleanup failed with ", clpRet.ToString());
                        // A failed Cleanup replaces ret, even when discovery succeeded.
                        ret = clpRet;
                    }
                }
            }
            return ret;
        }

        private static DeviceInterop.INativeDevice CreateSELDEREN64Inst()
        {
            DeviceInterop.INativeDevice retDev = null;
            if (IntPtr.Size < 8)
            {
                try
                {
                    retDev = new SELDEREN64Device32();
                }
                catch (BadImageFormatException e)
                {
                    Debug.WriteLine("SSDPI2Discover: bad image ", e.Message.ToString());
                }
                catch (Exception e)
                {
                    Debug.WriteLine("SSDPI2Discover: exception  ", e.Message.ToString());
                }
            }
            else
            {
                try
                {
                    retDev = new SELDEREN64Device64();
                }
                catch(BadImageFormatException e)
                {
                    Debug.WriteLine("SSDPI2Discover: bad image ", e.Message.ToString());
                }
                catch(Exception e)
                {
                    Debug.WriteLine("SSDPI2Discover: exception  ", e.Message.ToString());
                }
            }

            // Returns null after any exception, and both public callers turn that into
            // ERROR_NOT_ENOUGH_MEMORY.
            return retDev;
        }

        /// <summary>
        /// Fills data with one native call per SSDPDataType value and returns the code of the last
        /// call made. A failing call stops the loop, so 1413 on the first type passes straight back
        /// and ends the loop in FindRouters. An exception sets ERROR_INVALID_FUNCTION, but the next
        /// type's call overwrites it.
        /// </summary>
        private static int GetSSDPData(IntPtr hInst, DeviceInterop.INativeDevice dev, int index, SSDP_Data data)
        {
            int ret = 0;
            IntPtr addr;

            // Unboxing each value to int requires SSDPDataType to have int as its underlying type;
            // otherwise an InvalidCastException is thrown outside the try.
            foreach (int itr in Enum.GetValues(typeof(SSDPDataType)))
            {
                SSDPDataType iType = (SSDPDataType)itr;
                UInt32 size;
                size = 0;
                addr = IntPtr.Zero;

                try
                {
                    ret = dev.GetSSDPData(hInst, index, (SSDPDataType)itr, ref addr, ref size);
                    if (ReturnCodes.ERROR_SUCCESS != ret)
                    {
                        if (ReturnCodes.ERROR_INVALID_INDEX != ret)
                        {
                            Debug.WriteLine("GetSSDPData: error ", ret.ToString());
                        }
                        break;
                    }

                    if ((IntPtr.Zero == addr) || (0 == size))
                    {
                        Debug.WriteLine("GetSSDPData: error, SUCCESS is returned but data is null");
                        continue;
                    }

                    String sValue;
                    // The explicit length copies exactly size bytes, so a terminating zero counted
                    // in size stays in the string.
                    sValue = Marshal.PtrToStringAnsi(addr, (int)size);

                    if (iType == SSDPDataType.Location)
                    {
                        data.m_SSDP_Location = sValue;
                    }
                    else if (iType == SSDPDataType.RemoteMACAddress)
                    {
                        // A malformed address makes Parse throw, and the catch below logs it and
                        // leaves mac unset.
                        data.mac = PhysicalAddress.Parse(sValue.ToUpper());
                    }
                }
                catch (Exception e)
                {
                    Debug.WriteLine("GetSSDPData: exception ", e.Message.ToString());
                    ret = ReturnCodes.ERROR_INVALID_FUNCTION;
                    continue;
                }
                finally
                {
                    // Runs on every path, including break and continue, so each returned buffer is
                    // freed once. This relies on the native side allocating the buffer in a way
                    // FreeHGlobal can release.
                    if (IntPtr.Zero != addr)
                    {
                        Marshal.FreeHGlobal(addr);
                    }
                    addr = IntPtr.Zero;
                }
            }
            return ret;
        }

    }
}
