/*
 * Declares the callback type that receives a Loader on completion.
 */
namespace IxneLix.Common.Load
{
    public delegate void LoaderComplete(Loader loader);
}
