/*
 * Declares the callback type that receives a finished LoaderBatch.
 */
namespace IxneLix.Common.Load
{
    public delegate void BatchComplete(LoaderBatch batch);
}
