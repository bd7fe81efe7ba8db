// STAND-IN: the missing partial half with the converter's texts;
// like the decoders of 053 it decodes nothing, each text reads "#" + its name. The README names it.
namespace BELVOLIA.Shared.View.ValueConverter
{
    public partial class ConverterNetworkShareCategory2Name
    {
        private static readonly string NameHomePlug = R.S("NameHomePlug");
    }
}
