using System;
using Aspose.Email.Clients.Exchange;

public sealed class ExportSettings
{
	public ExchangeFolderInfo Folder;

	public string OutputPath;

	/// <summary>
	/// Null unless the date filter is ticked, like EndDate.
	/// </summary>
	public DateTime? StartDate;

	public DateTime? EndDate;
}
