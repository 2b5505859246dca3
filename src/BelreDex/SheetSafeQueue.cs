/*
 * Fixed-size ring buffer of MemStream references: Push writes at _Tail, Pop and PopAll read from
 * _Head, and both indexes wrap to 0 at _Size. Equal indexes mean empty, and one slot always stays
 * unused so that a full buffer differs from an empty one.
 */
namespace BelreDex
{
	public class SheetSafeQueue
	{
		private int _Size;
		private int _Head;
		private int _Tail;
		private MemStream[] _ObjectArray;

		public SheetSafeQueue(int size)
		{
			_Size = size;
			_ObjectArray = new MemStream[size];
		}

		public bool Push(MemStream obj)
		{
			int head = _Head;
			// Full test: with size 4, head 0 and tail 3 gives 3 >= 3, and head 2 with tail 1 gives
			// a difference of 1; either way at most size - 1 items fit.
			if (head - _Tail == 1 || _Tail - head >= _Size - 1)
			{
				return false;
			}
			_ObjectArray[_Tail] = obj;
			if (_Tail + 1 == _Size)
			{
				_Tail = 0;
			}
			else
			{
				_Tail++;
			}
			return true;
		}

		public bool Pop(ref MemStream obj)
		{
			if (_Head == _Tail)
			{
				return false;
			}
			obj = _ObjectArray[_Head];
			if (_Head + 1 == _Size)
			{
				_Head = 0;
			}
			else
			{
				_Head++;
			}
			return true;
		}

		public bool PopAll(out MemStream[] objs)
		{
			int tail = _Tail;
			int count = tail - _Head;
			if (count < 0)
			{
				count += _Size;
			}
			else if (count == 0)
			{
				objs = null;
				return false;
			}
			objs = new MemStream[count];
			count = 0;
			while (_Head != tail)
			{
				objs[count] = _ObjectArray[_Head];
				if (_Head + 1 == _Size)
				{
					_Head = 0;
				}
				else
				{
					_Head++;
				}
				count++;
			}
			return true;
		}

		public int Count()
		{
			int num = _Tail - _Head;
			return (num < 0) ? (num + _Size) : num;
		}
	}
}
