/*
 * Adds no data of its own, so it serializes only what the salary base contributes.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
	[Serializable]
	[DataContract]
	public class LexwareExportDto : SalaryExportDto
	{
	}
}
