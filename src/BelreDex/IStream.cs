namespace BelreDex
{
	// 双向序列化: a stream whose Serial writes or reads by its direction (see BitMemStream)
	public interface IStream
	{
		void Serial(ref uint value);
	}
}
