namespace WizFWUpdateNS.Shared.MView
{
	/// <summary>
	/// Overall wizard result; ErrorMessageBoxShown marks an error already shown to the user;
	/// Canceled: the wizard was not started, as no device could be updated.
	/// </summary>
	public enum WizFWUpdateResult
	{
		undefined,
		Ok,
		Error,
    ErrorMessageBoxShown,
		Canceled
	}
}
