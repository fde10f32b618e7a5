/*
 * Signature for an Internet status callback: handle, context, status code, and a status-info
 * pointer with its length.
 */
#pragma warning disable 1591, 9193
namespace VO
{
    public unsafe delegate void __INTStatusCallback_Delegate(
            void* hInternet,
            uint dwContext,
            uint dwInternetStatus,
            void* pStatusInformation,
            uint dwStatusInfoLength);
}
