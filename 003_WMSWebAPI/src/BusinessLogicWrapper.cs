/*
 * Defines a generic callback that takes a request context and untyped arguments and returns a T.
 */
namespace WMSWebAPI
{
    using BLServicesBaseInterfaces;

    public delegate T DelegateWitRequestContext<T>(BLRequestContext conn, object[] parameters);
}
