namespace WizFWUpdateNS.Shared.MView
{
	/// <summary>
	/// Overall wizard result; ErrorMessageBoxShown marks an error already shown to the user.
	/// </summary>
	public enum WizFWUpdateResult
	{
		undefined,
		Ok,
		Error,
    ErrorMessageBoxShown
	}
}
