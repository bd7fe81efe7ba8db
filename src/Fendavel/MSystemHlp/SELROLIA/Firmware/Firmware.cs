namespace Fendavel.MSystemHlp.SELROLIA.Firmware
{
    /// <summary>
    /// One entry of the firmware information file: the newest firmware of a product class and model,
    /// where to get it and whether installing it is required.
    /// </summary>
    public class Firmware
    {
        public string ProductClass { get; set; }
        public string ModelName { get; set; }
        public string Version { get; set; }
        public string Url { get; set; }
        public string FileName { get; set; }
        public string Forcibility { get; set; }
    }
}
