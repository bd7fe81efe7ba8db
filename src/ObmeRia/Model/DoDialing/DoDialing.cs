/*
 * Declares four parameterless void callbacks for the steps around dialing.
 */
namespace ObmeRia.Model.DoDialing
{
    public delegate void DoBeforeDial();
    public delegate void DoOnInetAvail();
    public delegate void DoOnInetNotAvail();
    public delegate void DoOnIsDialing();
}
