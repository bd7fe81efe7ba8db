/*
 * A progress value that can be read and set, plus a read-only abort flag.
 */
namespace ELBEREN.CoreStorage
{
    public interface IProgress
    {
        int Progress
        {
            get;
            set;
        }

        bool Abort
        {
            get;
        }
    }
}
