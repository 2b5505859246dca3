namespace IxneLix.Common.Game
{
    /// <summary>Base of the level objects built from one config record: keeps that record as Data.</summary>
    public class PBDataHandler<T>
    {
        public PBDataHandler(T data)
        {
            Data = data;
        }

        public T Data { get; private set; }
    }
}
