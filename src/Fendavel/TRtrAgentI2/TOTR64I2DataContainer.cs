using System;
using System.Collections.Generic;

using System.Xml.Schema;

using FENLENOR.TOTR064_I2V2_Methods;
using FENLENOR;

namespace TRtrAgentI2
{
	/// <summary>
	/// Контейнер для хранения данных, получаемых из SOAP-запросов на роутер с TR064i2.
	/// </summary>
	public sealed class TOTR64I2DataContainer
	{
		/// <summary>
		/// Конструктор контейнера данных.
		/// </summary>
		public TOTR64I2DataContainer(SSDP_Data s)
		{
			// m_SSDPData keeps the SSDP answer this container was built for, stored as given
			// without checks.
			m_SSDPData = s;
			// m_Dict_WAN_InterfaceObjects is not created here and stays null until assigned.
			// m_TRtrAgentTR64I2 stays null until TRtrAgentI2.DoTR64Detect sets it.
			m_InterfaceStack = new Dictionary<String, List<String>>();
			m_TR64I2ExtraDataWLAN = new List<TR64I2ExtraDataWLAN>(); 
		}

		//TR64I2 Proxy----------------------------------------------
		/// <summary>Urn устройства поддержки AVM TR64i2 (роутера).</summary>
		public String m_strBase;					
		public CRouterProxy m_Routerproxy;		/// <summary>Прокси роутера (класс)</summary>
		public CRPCMethods m_CRPCMethods;		/// <summary>Методы роутера (класс)</summary>

		//User Interface--------------------------------------------
		/// <summary>Родительский объект агента</summary>
        public TRtrAgentTR64I2 m_TRtrAgentTR64I2;
        /// <summary>Данные об актуальном роутере из ранее пройденного SSDP</summary>
		public SSDP_Data m_SSDPData;
		/// <summary>Подробности WLAN (при детекте)</summary>
		public List<TR64I2ExtraDataWLAN> m_TR64I2ExtraDataWLAN;
		/// <summary>Тип подключенич WAN (DSL | GPON | Ethernet)</summary>
		public String m_WANAccessType;
		/// <summary>URN подключения WAN (DSL | GPON | Ethernet)</summary>
		public String m_WANAccessIPInterface;
		/// <summary>Все доступные интерфейсы (при детекте)</summary>
		public Dictionary<String, List<String>> m_InterfaceStack;
		/// <summary>LTE-компонент роутера DataContainer</summary>
		public Boolean LTE_Exists;//Taken from InterfaceStack.
		/// <summary>Bonding-компонент роутера DataContainer</summary>
		public Boolean Bonding_Exists;//Taken from InterfaceStack.
		/// <summary>Получает число имеющихся точек доступа</summary>
		public UInt32 m_AccessPointNumberOfEntries;
		/// <summary>Получает число имеющихся SSID</summary>
		public UInt32 m_SSIDNumberOfEntries;
		/// <summary>Получает число имеющихся радиосоединений</summary>
		public UInt32 m_RadioNumberOfEntries;
		/// <summary>Хранит подключения WAN с признаком типа доступа (DSL | GPON | Ethernet)</summary>
		public Dictionary<String, String> m_Dict_WAN_InterfaceObjects;
		public UInt32 m_VoiceServiceNumberOfEntries;
	
	}
}
