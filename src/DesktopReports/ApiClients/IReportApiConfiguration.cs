/*
 * Exposes the base address that report API calls are made against.
 */
using System;

namespace Desktop.Reports.ApiClients
{
    public interface IReportApiConfiguration
    {
        Uri Address { get; }
    }
}
