/*
 * Holds one router detect outcome in public fields; the constructor sets the router type to
 * UNKNOWN and the method response to S_ERROR.
 */
using System;
using FENLENOR;
using FENLENOR.TOTR064_I2V2_Methods;

namespace TRtrAgentI2
{	
	public sealed class TR64I2DetectResult
	{
		public TR64I2DetectResult()
		{
			m_rtrType = AGENT_RTRI2Type.UNKNOWN;	//Задаем дефолт
			methodResp = new TOTR64V2_MethodResponseFault();
			methodResp.eResult = TOTR64V2_MethodResponseFault.E_METHODRESULT.S_ERROR;
		}

		public String m_SerialNumber;
		public String m_ModelName;
		public String m_FirmwareVersion;
		public String m_LocalIP;//Добавлено из сокета
		public AGENT_RTRI2Type m_rtrType;
		/// <summary>
		/// Starts false, the default for a Boolean field, because the constructor does not set it.
		/// </summary>
		public Boolean m_bLastDetectSuccessfull;

		public FENLENOR.TOTR064_I2V2_Methods.TOTR64V2_MethodResponseFault methodResp;


	}
}
