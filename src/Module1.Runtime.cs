using System;
using System.Runtime.InteropServices;

/// <summary>
/// The C runtime calls and the allocator that Module1 leans on. The plain C functions come from
/// the machine's glibc; the rest is written here.
/// </summary>
internal unsafe partial class Module1
{
	/// <summary>
	/// The next address at which allocate asks for a block. Blocks lie below 2 GiB, because the
	/// vector keeps its pointers in 4-byte slots.
	/// </summary>
	private static long nextBlockAddress = 0x10000000L;

	[DllImport("libc")]
	internal static extern int isspace(int c);

	[DllImport("libc")]
	internal static extern int toupper(int c);

	[DllImport("libc")]
	internal static extern void* memmove(void* dest, void* src, nuint count);

	[DllImport("libc")]
	private static extern void* mmap(void* addr, nuint length, int prot, int flags, int fd, nint offset);

	[DllImport("libc")]
	private static extern int munmap(void* addr, nuint length);

	/// <summary>
	/// The checked memmove: a null pointer, or a count larger than the destination, is reported
	/// through _invalid_parameter_noinfo and nothing is copied.
	/// </summary>
	internal static int memmove_s(void* dest, uint destSize, void* src, uint count)
	{
		if (count == 0)
		{
			return 0;
		}
		if (dest == null || src == null || destSize < count)
		{
			_invalid_parameter_noinfo();
		}
		memmove(dest, src, count);
		return 0;
	}

	/// <summary>
	/// Reports a bad argument. The C runtime does not return from it; here it throws.
	/// </summary>
	internal static void _invalid_parameter_noinfo()
	{
		throw new ArgumentException("invalid parameter");
	}

	/// <summary>
	/// The vector's "too long" error, for a capacity over 1073741823.
	/// </summary>
	internal static void _Xlen()
	{
		throw new ArgumentOutOfRangeException("_Capacity", "vector<T> too long");
	}

	/// <summary>
	/// Allocates count 4-byte slots below 2 GiB. Each block is mapped at the next free address from
	/// 0x10000000 up, and the mapped length is kept in the 8 bytes in front of the block.
	/// </summary>
	internal static void* allocate(TrivialNativeRecord* allocator, uint count)
	{
		long page = Environment.SystemPageSize;
		long length = ((long)count * 4L + 8L + page - 1L) / page * page;
		bool wrapped = false;
		long address = nextBlockAddress;
		while (true)
		{
			if (address + length > 0x80000000L)
			{
				// Freed blocks leave room lower down, so the search starts over once.
				if (wrapped)
				{
					throw new OutOfMemoryException();
				}
				wrapped = true;
				address = 0x10000000L;
				continue;
			}
			// PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE.
			void* block = mmap((void*)address, (nuint)length, 3, 0x100022, -1, 0);
			if ((long)block == address)
			{
				nextBlockAddress = address + length;
				*(long*)block = length;
				return (void*)((long)block + 8L);
			}
			if ((long)block != -1L)
			{
				munmap(block, (nuint)length);
			}
			address += length;
		}
	}

	/// <summary>
	/// Unmaps a block from allocate.
	/// </summary>
	internal static void delete(void* block)
	{
		if (block == null)
		{
			return;
		}
		void* mapped = (void*)((long)block - 8L);
		munmap(mapped, (nuint)(*(long*)mapped));
	}

	internal static void delete(uint block)
	{
		delete((void*)block);
	}

	/// <summary>
	/// The C runtime's strchr, which Module1.strchr hands on to. It stands apart because a member
	/// of Module1 already has that name and signature.
	/// </summary>
	private static class Libc
	{
		[DllImport("libc")]
		internal static extern sbyte* strchr(sbyte* _Str, int _Ch);
	}
}
