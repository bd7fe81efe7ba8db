namespace Fendavel.Deskband
    {
        /// <summary>
        /// Interface for deskband commands
        /// </summary>
        public interface IDeskbandCommands
        {
                /// <summary>
                /// Open OM22 application
                /// </summary>
                void OpenOM22();

                /// <summary>
                /// Show traffic statistics
                /// </summary>
                void ShowStatistics();

                /// <summary>
                /// Show info box with information about OM22
                /// </summary>
                void ShowInfo();

                /// <summary>
                /// Close OM22 application
                /// </summary>
                void CloseOM22();
	}
}
