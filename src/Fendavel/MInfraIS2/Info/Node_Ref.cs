namespace Fendavel.MInfraIS2.Info
{
}
