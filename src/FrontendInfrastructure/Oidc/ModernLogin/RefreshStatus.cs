namespace Frontend.Infrastructure.Oidc.ModernLogin
{
    internal enum RefreshStatus
    {
        Success,
        RecoverableError,
        UnrecoverableError
    }
}
