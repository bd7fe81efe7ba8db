/*
 * Creates one Configuration on the first read of the Configuration property and returns that same
 * instance on every later read.
 */
namespace BELVOLIA.Shared.Model
{
    public static class Factory
    {
        private static Configuration _Configuration;

        static Factory()
        {
        }

        public static Configuration Configuration
        {
            get
            {
                if (_Configuration != null)
                    return _Configuration;

                _Configuration = new Configuration();
                return _Configuration;
            }
        }
    }
}
