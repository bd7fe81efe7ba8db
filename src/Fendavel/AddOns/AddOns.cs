namespace AddOns
{
	internal sealed class AddOnHelper
	{
	  public AddOnHelper()
	  {
	  }
	}

	/// <summary>
	/// Holds the default buffer size of 1024 bytes as a public, writable static.
	/// </summary>
	internal sealed class AddOnBuffer
	{
	  public static int BUFFER_SIZE = 1024;
    public AddOnBuffer()
	  {
	  }
	}
}
