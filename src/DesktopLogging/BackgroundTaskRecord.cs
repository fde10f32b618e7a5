using System;
using System.Collections.Generic;
namespace Desktop.Logging;

/// <summary>User-visible activity row of a background task.</summary>
public sealed record BackgroundTaskActivity(
    DateTimeOffset Timestamp,
    string Action,
    string Details);

/// <summary>Immutable snapshot of a background operation.</summary>
public sealed record BackgroundTaskSnapshot(
    Guid Id,
    string Name,
    string Purpose,
    string Category,
    BackgroundTaskStatus Status,
    DateTimeOffset CreatedUtc,
    DateTimeOffset? StartedUtc,
    DateTimeOffset? CompletedUtc,
    string? CurrentAction,
    string? Error,
    string? ParentTaskName,
    IReadOnlyList<BackgroundTaskActivity> Activity);
