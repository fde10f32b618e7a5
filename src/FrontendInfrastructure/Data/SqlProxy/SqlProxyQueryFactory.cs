/*
 * Builds the request DTO sent to the SQL proxy for one command, combining the configured
 * application name, the command text and its parameters, the read-only flag and any extra
 * parameters from the current SQL context.
 */
using System.Collections.Generic;
using System.Linq;
using Frontend.Infrastructure.Data.SqlProxy.Dtos;
using Infrastructure.Data;

namespace Frontend.Infrastructure.Data.SqlProxy;

public sealed class SqlProxyQueryFactory
{
    private readonly ISqlProxyExecutorOptions proxyOptions;
    private readonly ISqlContextAccessor contextAccessor;

    public SqlProxyQueryFactory(ISqlProxyExecutorOptions proxyOptions, ISqlContextAccessor contextAccessor)
    {
        this.proxyOptions = proxyOptions;
        this.contextAccessor = contextAccessor;
    }

    public SqlProxyQueryDto CreateQueryDto(SqlExecuteMode mode, string command, IParamDictionary? parameters,
        bool readOnly)
    {
        var additionalParameters = contextAccessor.Current?.AdditionalParameters;
        // The context's dictionary is copied so later changes to it do not alter a DTO already
        // built; no context or no extra parameters gives null.
        var additionalParametersCopy = additionalParameters == null
            ? null
            : new Dictionary<string, object>(additionalParameters);
        return new SqlProxyQueryDto
        {
            ApplicationName = proxyOptions.ApplicationName,
            Mode = mode,
            Command = command,
            Parameters = ToDtoParams(parameters),
            ReadOnly = TrueOrNull(readOnly),
            AdditionalParameters = additionalParametersCopy
        };
    }

    private static SqlExecuteParameterDto? CreateParam(object? value)
    {
        // Each value is sent with the full name of its runtime type, e.g. "System.Int32" for 5; a
        // null value gets a null type name.
        return new SqlExecuteParameterDto
        {
            Type = value?.GetType().FullName,
            Value = value
        };
    }

    private static bool? TrueOrNull(bool value)
    {
        // false becomes null instead of false, so only read-only requests carry the flag.
        return value ? true : null;
    }

    private Dictionary<string, SqlExecuteParameterDto>? ToDtoParams(IParamDictionary? parameters)
    {
        if (parameters == null!)
        {
            return null;
        }

        // Keys are kept as given; a null dictionary yields null rather than an empty map.
        return parameters.ToDictionary(key => key.Key, value => CreateParam(value.Value));
    }
}
