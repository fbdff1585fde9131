/*
 * Wraps an int used as a set of bit flags; Add and Remove set or clear the given bits.
 */
using UnityEngine;

namespace Client.Framework.Core
{
	public class BitFlag
	{
		private int flag;

		public int Get()
		{
			return flag;
		}

		public void Set(int _flag)
		{
			flag = _flag;
		}

		public void Add(int _flag)
		{
			flag |= _flag;
		}	

		public void Remove(int _flag)
		{
			flag &= ~_flag;
		}

		public bool IsContain(int _flag)
		{
			// True when any bit of _flag is set, not necessarily all of them.
			return ( ( flag & _flag ) != 0 ) ? true : false;
		}

		public bool IsEqual(int _flag)
		{
			return ( flag == _flag ) ? true : false;
		}

		public override string ToString()
		{
			string result = string.Empty;
			// Prints 32 digits from the highest bit down, so a flag of 5 ends in "101".
			for (int i = 31; i >= 0 ; --i) {
				int n = ( flag >> i ) & 1;
				result += n.ToString();
			}
			return result;
		}

	}
}
