public sealed class ExportSettings
{
}
