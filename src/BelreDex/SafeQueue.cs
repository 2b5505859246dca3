namespace BelreDex
{
	// SheetSafeQueue's ring buffer for socket messages: one thread pushes, another pops
	public class SafeQueue : SheetSafeQueue
	{
		public SafeQueue(int size) : base(size)
		{
		}

		public bool Push(BitMemStream obj)
		{
			return base.Push(obj);
		}

		public bool Pop(ref BitMemStream obj)
		{
			MemStream stream = null;
			if (!base.Pop(ref stream))
			{
				return false;
			}
			obj = (BitMemStream)stream;
			return true;
		}
	}
}
