namespace ObmeRia.MView.BaseClasses
{
	/// <summary>
	/// View model with typed access to its VML and to the wizard parameter that VML holds.
	/// </summary>
	public class VMPageBaseEx<VML, PARAM> : VMPageBase
		where VML : VMLPageBase
		where PARAM : ParameterBase
	{
		public VML vml
		{
			get { return GetVML<VML>(); }
		}

		/// <summary>
		/// Null while no VML is linked.
		/// </summary>
		public PARAM param
		{
			get
			{
				VML v = vml;
				return v != null ? v.GetParam<PARAM>() : null;
			}
		}
	}
}
