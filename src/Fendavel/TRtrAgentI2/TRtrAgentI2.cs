using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Net.Sockets;
using System.Threading;
using DeviceInterop;

namespace TRtrAgentI2
{
	/// <summary>
	/// Facade over TRtrAgentTR64I2. Every router method except DoTR64Detect forwards to
	/// TOTR64I2DataCon.m_TRtrAgentTR64I2, so DoTR64Detect must run on the container first;
	/// otherwise these calls throw NullReferenceException.
	/// </summary>
	public sealed class TRtrAgentI2 : IRouterDetector
	{
		#region Детект роутера для TR064i2
		/// <summary>
		/// Метод производит детект роутера по указанному УРЛ.
		/// </summary>
		/// <param name="TOTR64I2DataCon">Контейнер данных, который будет заполнен в ходе выполнения запросов.</param>
		/// <param name="detectres">Содержит результат детекта роутера.</param>
        /// <returns>Возвращает признак успешного детекта роутера.</returns>
        public Boolean DoTR64Detect(ref TOTR64I2DataContainer TOTR64I2DataCon, ref TR64I2DetectResult detectres, ManualResetEvent breakEvent)
		{
			// The agent is created once per container and reused by later detects and by every
			// forwarding method below.
			if (TOTR64I2DataCon.m_TRtrAgentTR64I2 == null)
			{
				TOTR64I2DataCon.m_TRtrAgentTR64I2 = new TRtrAgentTR64I2();
			}
			// The container goes in without ref here, but the agent can still change its fields
			// because it is a reference type.
			return TOTR64I2DataCon.m_TRtrAgentTR64I2.DoTR64Detect(TOTR64I2DataCon, ref detectres, breakEvent);
		}

		/// <summary>
		/// Метод производит получение сведений о состоянии роутера c TR064i2.
		/// Возвращает True в случае успешного получения информации.
		/// <param name="TOTR64I2DataCon">Контейнер с данными.</param>
		///<param name="resultStatus">Результат запроса статусной информации.</param>
		/// </summary>
		public Boolean DoGetStatus(ref TOTR64I2DataContainer TOTR64I2DataCon, ref TR64I2StatusResult resultStatus, ManualResetEvent breakEvent)
		{
			// Needs m_TRtrAgentTR64I2 already set by DoTR64Detect.
			return TOTR64I2DataCon.m_TRtrAgentTR64I2.DoGetStatus(TOTR64I2DataCon, ref resultStatus, breakEvent);
		}

		#region Дополнительные данные по роутеру
		/// <summary>
		/// Метод позволяет получить дополнительную информацию при детекте которая не сохраняется в контейнере, 
		/// по причине сложности создания множественных вложенных свойств.
		/// </summary>
		/// <param name="TOTR64I2DataCon">Контейнер с данными.</param>
		/// <param name="resultExtra">Данные, дополняющие контейнер по данным роутера.</param>
		public Boolean DoGetExtraData(ref TOTR64I2DataContainer TOTR64I2DataCon, ref TR64I2ExtraData resultExtra, ManualResetEvent breakEvent)
		{
			return (TOTR64I2DataCon.m_TRtrAgentTR64I2.DoGetExtraData(ref TOTR64I2DataCon, ref resultExtra, breakEvent));
		}
		#endregion

		#region Управление роутером
		/// <summary>
		/// Метод отсылает запрос на роутер о проверках пароля пользователя.
		/// <param name="TOTR64I2DataCon">Контейнер с данными.</param>
		/// <param name="resultSetParam">Результат проверки пароля.</param>
		/// </summary>
		public bool DoCheckRouterPWD(ref TOTR64I2DataContainer TOTR64I2DataCon, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
			return TOTR64I2DataCon.m_TRtrAgentTR64I2.DoCheckRouterPWD(ref TOTR64I2DataCon, ref resultSetParam, breakEvent);
		}
		/// <summary>
		/// Метод отсылает запрос на роутер о сбросе подключения PPP в случае успеха возвращает True. В случае неудачи возвращает False.
		/// <param name="TOTR64I2DataCon">Контейнер с данными.</param>
		/// <param name="resultSetParam">Признак успешного сброса подключения.</param>
		/// </summary>
		public Boolean DoResetPPPConnection(ref TOTR64I2DataContainer TOTR64I2DataCon, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
			return TOTR64I2DataCon.m_TRtrAgentTR64I2.DoResetPPPConnection(ref TOTR64I2DataCon, ref resultSetParam, breakEvent);
		}

		/// <summary>
		/// Метод отсылает запрос на перезагрузку роутера устройства. В случае успеха возвращает True. В случае неудачи возвращает False.
		/// <param name="TOTR64I2DataCon">Контейнер с данными.</param>
		///<param name="resultSetParam">Признак получения с роутера заранее запрошенных данных.</param>
		/// </summary>
		public Boolean DoRequestReboot(ref TOTR64I2DataContainer TOTR64I2DataCon, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
			return (TOTR64I2DataCon.m_TRtrAgentTR64I2.DoRequestReboot(ref TOTR64I2DataCon, ref resultSetParam, breakEvent));
		}
		#endregion

		#region WLAN
		/// <summary>
		/// Метод отсылает запрос на роутер для установления новых значений параметров WLAN
		/// <param name="TOTR64I2DataCon">Контейнер с данными.</param>
		///<param name="resultSetParam">Признак получения с роутера заранее запрошенных данных.</param>
		/// </summary>
		public Boolean DoSetWLAN_Data(ref TOTR64I2DataContainer TOTR64I2DataCon, String oldSSID, TR64I2ExtraDataWLAN setParamValues, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
            return (TOTR64I2DataCon.m_TRtrAgentTR64I2.DoSetWLAN_Data(ref TOTR64I2DataCon, oldSSID, setParamValues, ref resultSetParam, breakEvent));
		} 
		#endregion

		#region Hosts
		/// <summary>
		/// Forwards like the others; the agent writes the host list into
		/// resultTR64I2GetHostEntryList.
		/// </summary>
		public Boolean DoGetHostEntries(ref TOTR64I2DataContainer TOTR64I2DataCon, ref TR64I2GetHostEntryList resultTR64I2GetHostEntryList, ManualResetEvent breakEvent)
		{
			return (TOTR64I2DataCon.m_TRtrAgentTR64I2.DoGetHostEntries(ref TOTR64I2DataCon, ref resultTR64I2GetHostEntryList, breakEvent));
		}
		#endregion

		#region наш сервер облачных сервисов
		/// <summary>
		/// MarshalAs U1 makes the flag cross interop as a single byte, matching the other bool
		/// parameters in this class.
		/// </summary>
		public bool DoSetEasySupportState(ref TOTR64I2DataContainer TOTR64I2DataCon, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bEnableEasySupportState, ref TR64I2SetParamValueResult resultSetParam, ManualResetEvent breakEvent)
		{
			return (TOTR64I2DataCon.m_TRtrAgentTR64I2.DoSetEasySupportState(ref TOTR64I2DataCon, bEnableEasySupportState, ref resultSetParam, breakEvent));
		} 
		#endregion
		/// <summary>
		/// Reads the current state only; DoSetEasySupportState changes it.
		/// </summary>
		public bool GetEnableEasySupportState(ref TOTR64I2DataContainer TOTR64I2DataCon, ref TR64I2GetEasySupportState resultEasySupportState, ManualResetEvent breakEvent)
		{
			return (TOTR64I2DataCon.m_TRtrAgentTR64I2.GetEnableEasySupportState(ref TOTR64I2DataCon, ref resultEasySupportState, breakEvent));
		}
		#endregion

		#region Common Code (for TR064 i1 and i1)
		/// <summary>
		/// Метод активирует SSDPMessageThread поток и делает его активным для приема сообщений.
		/// <param name="traceOn">Признак помещения сообщений в окно трассы.</param>
		/// </summary>
		public int InitSSDPThread([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool traceOn)
		{
			return SSDPI2Discover.InitThread(traceOn);
		}

		/// <summary>
		/// Метод запрашивает список роутеров в сети и возвращает локальный сокет, который следует использовать при обработке M-SEARCH запросов и ответов.
		/// </summary>
		/// <param name="AdapterIP">Строка IP-адреса локального агента.</param>
		/// <param name="duration">Продолжительность ожидания ответов в миллисекундах.</param>
		/// <param name="pList">Содержит результат поиска.</param>
		public int FindRouters(String AdapterIP, int duration, ref List<SSDP_Data> pList)
		{
			int funcRes;
			// A fresh list replaces pList before the search, so results from an earlier call are
			// never merged. The caller gets this list even when SsdpClient reports failure, so it
			// may be partial or empty.
			List<SSDP_Data> lstTmp = new List<SSDP_Data>();
			pList = lstTmp;//Так как параметр не out, то необходимо явно занулить, если необходимо.

			// SsdpClient fills lstTmp in place; pList already refers to the same object, so
			// nothing is copied back.
			funcRes = SSDPI2Discover.FindRouters(AdapterIP, duration, lstTmp);

			return funcRes;
		}
		#endregion
	}
}
