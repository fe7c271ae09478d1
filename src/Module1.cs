/*
 * Holds low-level helpers over raw memory: copy, move and fill routines for ranges of 4-byte
 * elements (SFlagWord* pointers or uint values), a vector whose first, last and end pointers sit
 * at offsets 4, 8 and 12, iterators that pair an owning vector pointer with an element pointer,
 * and small string and record helpers. Copies go through memmove_s with a byte count of four times
 * the element count, so overlapping ranges are allowed; forward copies return the end of the
 * written range and backward ones return its start. AllocateVectorStorage gives a vector its
 * block, which the size, capacity and iterator helpers then read, and ReleaseVectorStorage or
 * FreeVectorStorage return the block with delete and reset all three pointers to zero. The string
 * helpers edit NUL-terminated byte buffers in place, and the download, engine and crawler helpers
 * read or write fields at fixed byte offsets.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	/// <summary>
	/// Does nothing: the elements are plain 4-byte values with no per-element teardown, and none of
	/// the arguments are read.
	/// </summary>
	internal static void DestroyRange(SFlagWord** _First, SFlagWord** _Last, TrivialNativeValue* _Al)
	{
	}

	/// <summary>
	/// Copies [_First, _Last) to _Ptr and returns the end of the copied range; the container
	/// argument is not read. For example, 3 elements give count 3 and byteCount 12, so the result
	/// is _Ptr + 12. An empty range skips memmove_s and returns _Ptr.
	/// </summary>
	internal static SFlagWord** MoveRangeToEnd(ContainerProxy* container, SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Ptr)
	{
		int byteCount;
		// The byte distance divided by 4 gives the element count, so _Last must not lie below
		// _First.
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Ptr;
		if (count > 0u)
		{
			// byteCount is passed as both the destination size and the copy size, so the copy
			// exactly fills the target, and memmove_s handles overlap between source and target.
			memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
		}
		return (SFlagWord**)end;
	}

	/// <summary>
	/// Writes the 4-byte value at _Val into every slot from _First up to but not including _Last;
	/// _First == _Last writes nothing. The loop tests for equality, so _Last must be reachable from
	/// _First in 4-byte steps.
	/// </summary>
	internal static void AssignValueToRange(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Val)
	{
		SFlagWord** current = _First;
		while (current != _Last)
		{
			*(int*)current = *(int*)_Val;
			// Each step advances one element of 4 bytes, matching the 4-byte int copied into the
			// slot.
			current = (SFlagWord**)((long)current + 4L);
		}
	}

	/// <summary>
	/// Copies [_First, _Last) so that it ends right before _Dest and returns the new start: with 3
	/// elements, start is _Dest - 12 and the block lands in [_Dest - 12, _Dest). Because memmove_s
	/// handles overlap, this can shift a range toward higher addresses within one buffer.
	/// </summary>
	internal static SFlagWord** MoveRangeBackward(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Dest)
	{
		int byteCount;
		SFlagWord** start;
		int count = (int)(((long)_Last - (long)_First) / 4L);
		byteCount = count * 4;
		start = (SFlagWord**)((long)_Dest - byteCount);
		if (count > 0)
		{
			memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
		}
		return start;
	}

	/// <summary>
	/// Returns the pointer stored in the iterator slot, with no checks.
	/// </summary>
	internal static SFlagWord** UnwrapIterator(SFlagWord*** _It)
	{
		return *_It;
	}

	/// <summary>
	/// Returns the tag pointer unchanged; the iterator arguments are not read.
	/// </summary>
	internal static std.random_access_iterator_tag* SelectRandomAccessTag(std.random_access_iterator_tag* tag, SFlagWord*** first, SFlagWord*** last)
	{
		return tag;
	}

	/// <summary>
	/// Returns an empty tag value; neither argument is read.
	/// </summary>
	internal static std._Scalar_ptr_iterator_tag SelectScalarPtrTag(SFlagWord*** first, SFlagWord*** last)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Same forward copy as MoveRangeToEnd, returning _Dest plus the copied byte count; the three
	/// tag parameters are not read.
	/// </summary>
	internal static SFlagWord** CopyRangeBackwardTagged(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		int count = (int)(((long)_Last - (long)_First) / 4L);
		byteCount = count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (SFlagWord**)end;
	}

	/// <summary>
	/// Writes *_Val into _Count consecutive 4-byte slots starting at _First; a count of 0 writes
	/// nothing, and the allocator and tag arguments are unused.
	/// </summary>
	internal static void FillNElementsAllocated(SFlagWord** _First, uint _Count, SFlagWord** _Val, TrivialNativeValue* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		uint remaining = _Count;
		for (SFlagWord** current = _First; remaining > 0; remaining--)
		{
			*(int*)current = *(int*)_Val;
			current = (SFlagWord**)((long)current + 4L);
		}
	}

	/// <summary>
	/// No-op like DestroyRange; none of the arguments are read.
	/// </summary>
	internal static void DestroyRangeScalar(SFlagWord** _First, SFlagWord** _Last, TrivialNativeValue* _Al, std._Scalar_ptr_iterator_tag pointerCategory)
	{
	}

	/// <summary>
	/// Forward copy returning _Dest + 4 * count; the allocator argument is not read.
	/// </summary>
	internal static SFlagWord** CopyRangeAllocated(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Dest, TrivialNativeValue* _Al)
	{
		int byteCount;
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (SFlagWord**)end;
	}

	/// <summary>
	/// Same fill as AssignValueToRange, but it advances _First itself instead of a local cursor.
	/// </summary>
	internal static void FillRangeInPlace(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Val)
	{
		while (_First != _Last)
		{
			*(int*)_First = *(int*)_Val;
			_First = (SFlagWord**)((long)_First + 4L);
		}
	}

	/// <summary>
	/// Returns an empty move tag; the argument is not read.
	/// </summary>
	internal static std._Undefined_move_tag SelectUndefinedMoveTag(SFlagWord*** first)
	{
		return default(std._Undefined_move_tag);
	}

	/// <summary>
	/// Backward copy identical to MoveRangeBackward: returns _Dest minus the copied bytes, and the
	/// tag arguments are unused.
	/// </summary>
	internal static SFlagWord** MoveRangeBackwardUndefined(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Dest, std.random_access_iterator_tag _First_dest_cat, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		SFlagWord** start;
		int count = (int)(((long)_Last - (long)_First) / 4L);
		byteCount = count * 4;
		start = (SFlagWord**)((long)_Dest - byteCount);
		if (count > 0)
		{
			memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
		}
		return start;
	}

	/// <summary>
	/// Dereferences the iterator slot like UnwrapIterator; the tag argument is ignored.
	/// </summary>
	internal static SFlagWord** UnwrapIteratorUnchanged(SFlagWord*** _It, std._Unchanged_checked_iterator_base_type_tag baseTypeTag)
	{
		return *_It;
	}

	/// <summary>
	/// Counted fill of _Count slots with *_Val, taking no allocator or tags.
	/// </summary>
	internal static void FillNElementsInPlace(SFlagWord** _First, uint _Count, SFlagWord** _Val)
	{
		uint remaining = _Count;
		for (SFlagWord** current = _First; remaining > 0; remaining--)
		{
			*(int*)current = *(int*)_Val;
			current = (SFlagWord**)((long)current + 4L);
		}
	}

	/// <summary>
	/// Forward copy to _Dest returning the end of the written range; the allocator and tags are
	/// unused.
	/// </summary>
	internal static SFlagWord** CopyRangeUndefinedMove(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Dest, TrivialNativeValue* _Al, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (SFlagWord**)end;
	}

	/// <summary>
	/// Backward copy returning the new start, _Dest - 4 * count.
	/// </summary>
	internal static SFlagWord** MoveRangeBackwardScalar(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		SFlagWord** start;
		int count = (int)(((long)_Last - (long)_First) / 4L);
		byteCount = count * 4;
		start = (SFlagWord**)((long)_Dest - byteCount);
		if (count > 0)
		{
			memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
		}
		return start;
	}

	/// <summary>
	/// Returns the given tag pointer; first is not read.
	/// </summary>
	internal static std.random_access_iterator_tag* SelectRandomAccessOnly(std.random_access_iterator_tag* tag, SFlagWord*** first)
	{
		return tag;
	}

	/// <summary>
	/// Counted fill, the same as FillNElementsInPlace; the tags are unused.
	/// </summary>
	internal static void FillNElementsTagged(SFlagWord** _First, uint _Count, SFlagWord** _Val, std.random_access_iterator_tag iteratorCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		uint remaining = _Count;
		for (SFlagWord** current = _First; remaining > 0; remaining--)
		{
			*(int*)current = *(int*)_Val;
			current = (SFlagWord**)((long)current + 4L);
		}
	}

	/// <summary>
	/// Forward copy to _Dest, returning _Dest + 4 * count.
	/// </summary>
	internal static SFlagWord** CopyRangeAllocator(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Dest, TrivialNativeValue* _Al)
	{
		int byteCount;
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (SFlagWord**)end;
	}

	/// <summary>
	/// Counted fill that decrements _Count and advances _First directly; a _Count of 0 leaves
	/// memory untouched.
	/// </summary>
	internal static void FillNElementsChecked(SFlagWord** _First, uint _Count, SFlagWord** _Val, std._Range_checked_iterator_tag checkedCategory)
	{
		while (_Count > 0)
		{
			*(int*)_First = *(int*)_Val;
			_Count--;
			_First = (SFlagWord**)((long)_First + 4L);
		}
	}

	/// <summary>
	/// Forward copy; returns the end of the written range.
	/// </summary>
	internal static SFlagWord** CopyRangeChecked(SFlagWord** _First, SFlagWord** _Last, SFlagWord** _Dest, TrivialNativeValue* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (SFlagWord**)end;
	}

	/// <summary>
	/// Returns the element count of the vector embedded at offset 4 of the hash, the same one
	/// ClearHashTable releases: its first pointer is at hash + 8 and its last at hash + 12. A null
	/// first pointer gives 0; otherwise, for example, first = 0x1000 and last = 0x1010 give 16 / 4
	/// = 4.
	/// </summary>
	internal static uint CountHashBuckets(CHash* hash)
	{
		uint first = *(uint*)((long)hash + 8L);
		int count = ((first != 0) ? (*(int*)((long)hash + 12L) - (int)first) / 4 : 0);
		return (uint)count;
	}

	/// <summary>
	/// Frees the embedded vector's block and resets its three pointers, so CountHashBuckets returns
	/// 0 afterwards.
	/// </summary>
	internal static void ClearHashTable(CHash* hash)
	{
		ReleaseVectorStorage((VectorBase*)((long)hash + 4));
	}

	/// <summary>
	/// Hashes a NUL-terminated byte string into four accumulators: sum adds every byte, while low,
	/// middle and high add only some positions in a repeating cycle of six. The result packs them
	/// as high, middle, low and sum, each shifted by 8 bits, with uint overflow wrapping. An empty
	/// string returns 0.
	/// </summary>
	internal static uint HashStringBytes(sbyte* inElement)
	{
		sbyte current = *inElement;
		if (current == 0)
		{
			return 0u;
		}
		uint sum = 0u;
		uint low = 0u;
		uint middle = 0u;
		uint high = 0u;
		uint value;
		// Each pass handles six bytes: position 0 goes to sum only, 1 to low, 2 to middle, 3 to
		// low, 4 to high, and 5 to low and middle, and every position also goes to sum. The first
		// NUL ends the hash wherever it falls in the cycle.
		while (true)
		{
			// A byte of 128 or more is negative as an sbyte and sign-extends when cast to uint, so
			// it adds a value near 2^32 that wraps.
			sum += (uint)current;
			inElement = (sbyte*)((long)inElement + 1L);
			current = *inElement;
			if (current == 0)
			{
				break;
			}
			value = (uint)current;
			sum += value;
			low += value;
			inElement = (sbyte*)((long)inElement + 1L);
			current = *inElement;
			if (current == 0)
			{
				break;
			}
			value = (uint)current;
			sum += value;
			middle += value;
			inElement = (sbyte*)((long)inElement + 1L);
			current = *inElement;
			if (current == 0)
			{
				break;
			}
			value = (uint)current;
			sum += value;
			low += value;
			inElement = (sbyte*)((long)inElement + 1L);
			current = *inElement;
			if (current == 0)
			{
				break;
			}
			value = (uint)current;
			sum += value;
			high += value;
			inElement = (sbyte*)((long)inElement + 1L);
			current = *inElement;
			if (current == 0)
			{
				break;
			}
			value = (uint)current;
			sum += value;
			low += value;
			middle += value;
			inElement = (sbyte*)((long)inElement + 1L);
			current = *inElement;
			if (current == 0)
			{
				break;
			}
		}
		// Worked example for "ab": sum = 97 + 98 = 195 and low = 98, so the result is 98 * 256 +
		// 195 = 25283. An accumulator above 255 spills into the next field, because the packing
		// adds rather than masks.
		return ((high * 256u + middle) * 256u + low) * 256u + sum;
	}

	/// <summary>
	/// Zeroes the first, last and end pointers at offsets 4, 8 and 12, so size and capacity read 0;
	/// the word at offset 0 is left as it is.
	/// </summary>
	internal static VectorBase* InitVectorBase(VectorBase* vector)
	{
		*(int*)((long)vector + 4L) = 0;
		*(int*)((long)vector + 8L) = 0;
		*(int*)((long)vector + 12L) = 0;
		return vector;
	}

	/// <summary>
	/// Deletes the block if first is non-null, then zeroes all three pointers, leaving the vector
	/// empty and reusable; a second call on an emptied vector skips delete.
	/// </summary>
	internal static void ReleaseVectorStorage(VectorBase* vector)
	{
		uint storage = *(uint*)((long)vector + 4L);
		if (storage != 0)
		{
			delete(storage);
		}
		*(int*)((long)vector + 4L) = 0;
		*(int*)((long)vector + 8L) = 0;
		*(int*)((long)vector + 12L) = 0;
	}

	/// <summary>
	/// Builds an iterator laid out as a 4-byte owner pointer followed by a 4-byte element pointer,
	/// here set to first. The owner slot is cleared before the check, and if first lies above last
	/// (compared as unsigned), _invalid_parameter_noinfo is called before the owner and pointer are
	/// stored.
	/// </summary>
	internal static Iterator* BeginIterator(VectorBase* vector, Iterator* iterator)
	{
		uint* first = (uint*)(*(int*)((long)vector + 4L));
		*(int*)iterator = 0;
		if ((uint)first > (uint)(*(int*)((long)vector + 8L)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)vector;
		*(int*)((long)iterator + 4L) = (int)first;
		return iterator;
	}

	/// <summary>
	/// Same as BeginIterator, but points the iterator at last, the one-past-end position.
	/// </summary>
	internal static Iterator* EndIterator(VectorBase* vector, Iterator* iterator)
	{
		uint* last = (uint*)(*(int*)((long)vector + 8L));
		*(int*)iterator = 0;
		if ((uint)(*(int*)((long)vector + 4L)) > (uint)last)
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)vector;
		*(int*)((long)iterator + 4L) = (int)last;
		return iterator;
	}

	/// <summary>
	/// The element count is (last - first) / 4, and 0 when first is null; for example, 5 stored
	/// values span 20 bytes.
	/// </summary>
	internal static uint VectorSize(VectorBase* vector)
	{
		uint first = *(uint*)((long)vector + 4L);
		int count = ((first != 0) ? (*(int*)((long)vector + 8L) - (int)first) / 4 : 0);
		return (uint)count;
	}

	/// <summary>
	/// Iterators from different vectors, or one with a null owner, make it call
	/// _invalid_parameter_noinfo before comparing; otherwise it compares only the element pointers
	/// at offset 4.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IteratorNotEqual(ConstIterator* iterator, ConstIterator* _Right)
	{
		uint container = *(uint*)iterator;
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((long)iterator + 4L) != *(int*)((long)_Right + 4L);
	}

	/// <summary>
	/// Like VectorSize, but measures up to end at offset 12, so capacity is at least size whenever
	/// first &lt;= last &lt;= end.
	/// </summary>
	internal static uint VectorCapacity(VectorBase* vector)
	{
		uint first = *(uint*)((long)vector + 4L);
		int count = ((first != 0) ? (*(int*)((long)vector + 12L) - (int)first) / 4 : 0);
		return (uint)count;
	}

	/// <summary>
	/// Resets the vector, then for a non-zero _Capacity allocates room for that many 4-byte values,
	/// leaving first = last = block start and end = start + 4 * _Capacity. For 10 values at block
	/// S, last is S and end is S + 40. Zero capacity returns false with all pointers null, and a
	/// count over the limit goes to _Xlen.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AllocateVectorStorage(VectorBase* vector, uint _Capacity)
	{
		*(int*)((long)vector + 4L) = 0;
		*(int*)((long)vector + 8L) = 0;
		*(int*)((long)vector + 12L) = 0;
		if (_Capacity == 0)
		{
			return false;
		}
		// MaxVectorSize, 2^30 - 1, is the largest element count for which count * 4 bytes still
		// fits in 32 bits.
		if (_Capacity > MaxVectorSize(vector))
		{
			_Xlen();
		}
		// The allocator receives the element count, not the byte size.
		uint* storage = (uint*)allocate((TrivialNativeRecord*)vector, _Capacity);
		*(int*)((long)vector + 4L) = (int)storage;
		*(int*)((long)vector + 8L) = (int)storage;
		*(int*)((long)vector + 12L) = (int)((int)_Capacity * 4 + (long)storage);
		return true;
	}

	/// <summary>
	/// Same as ReleaseVectorStorage: deletes the block when present and zeroes first, last and end.
	/// </summary>
	internal static void FreeVectorStorage(VectorBase* vector)
	{
		uint storage = *(uint*)((long)vector + 4L);
		if (storage != 0)
		{
			delete(storage);
		}
		*(int*)((long)vector + 4L) = 0;
		*(int*)((long)vector + 8L) = 0;
		*(int*)((long)vector + 12L) = 0;
	}

	/// <summary>
	/// Writes *_Val into _Count slots from _Ptr and returns _Ptr + 4 * _Count, the first slot after
	/// the fill; the vector argument is not read. For _Count 3 the result is _Ptr + 12.
	/// </summary>
	internal static uint* FillUIntElements(VectorBase* vector, uint* _Ptr, uint _Count, uint* _Val)
	{
		uint remaining = _Count;
		for (uint* current = _Ptr; remaining > 0; remaining--)
		{
			*current = *_Val;
			current = (uint*)((long)current + 4L);
		}
		return (uint*)((int)(_Count * 4u) + (long)_Ptr);
	}

	/// <summary>
	/// Returns proxy unchanged; _Al is not read.
	/// </summary>
	internal static AllocatorProxy* CopyAllocatorProxy(AllocatorProxy* proxy, TrivialNativeRecord* _Al)
	{
		return proxy;
	}

	/// <summary>
	/// Returns the allocator unchanged.
	/// </summary>
	internal static TrivialNativeRecord* InitAllocator(TrivialNativeRecord* allocator)
	{
		return allocator;
	}

	/// <summary>
	/// Returns the left-hand allocator without reading other.
	/// </summary>
	[SpecialName]
	internal static TrivialNativeRecord* AssignAllocator(TrivialNativeRecord* allocator, TrivialNativeRecord* other)
	{
		return allocator;
	}

	/// <summary>
	/// Equality counterpart of IteratorNotEqual, with the same owner check.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IteratorEqual(ConstIterator* iterator, ConstIterator* _Right)
	{
		uint container = *(uint*)iterator;
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return *(int*)((long)iterator + 4L) == *(int*)((long)_Right + 4L);
	}

	/// <summary>
	/// Builds an iterator for _Ptr in _Pvector. _Ptr must lie between the vector's first and last,
	/// last itself allowed, and a null vector or an out-of-range pointer calls
	/// _invalid_parameter_noinfo. The owner slot is zeroed first, so it holds zero while the check
	/// runs.
	/// </summary>
	internal static Iterator* MakeIterator(Iterator* iterator, uint* _Ptr, std._Container_base* _Pvector)
	{
		*(int*)iterator = 0;
		if (_Pvector == null || (uint)(*(int*)((long)_Pvector + 4L)) > (uint)_Ptr || (uint)_Ptr > (uint)(*(int*)((long)_Pvector + 8L)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)_Pvector;
		*(int*)((long)iterator + 4L) = (int)_Ptr;
		return iterator;
	}

	/// <summary>
	/// Fixed limit of 1073741823 elements, independent of the vector.
	/// </summary>
	internal static uint MaxVectorSize(VectorBase* vector)
	{
		return 1073741823u;
	}

	/// <summary>
	/// No-op: clearing a range of uint values needs no work.
	/// </summary>
	internal static void ClearRangeNoOp(VectorBase* vector, uint* _First, uint* _Last)
	{
	}

	/// <summary>
	/// Releases the block with delete; the allocator and count are not read.
	/// </summary>
	internal static void DeallocateBlock(TrivialNativeRecord* allocator, uint* _Ptr, uint count)
	{
		delete(_Ptr);
	}

	/// <summary>
	/// Const variant of MakeIterator, with identical bounds checks.
	/// </summary>
	internal static ConstIterator* MakeConstIterator(ConstIterator* iterator, uint* _Ptr, std._Container_base* _Pvector)
	{
		*(int*)iterator = 0;
		if (_Pvector == null || (uint)(*(int*)((long)_Pvector + 4L)) > (uint)_Ptr || (uint)_Ptr > (uint)(*(int*)((long)_Pvector + 8L)))
		{
			_invalid_parameter_noinfo();
		}
		*(int*)iterator = (int)_Pvector;
		*(int*)((long)iterator + 4L) = (int)_Ptr;
		return iterator;
	}

	/// <summary>
	/// Distance in elements between two iterators of the same vector. The byte difference is
	/// shifted right by 2, an arithmetic shift on int, so a negative distance stays negative: -8
	/// bytes gives -2.
	/// </summary>
	internal static int IteratorDistance(Iterator* iterator, ConstIterator* _Right)
	{
		uint container = *(uint*)iterator;
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return (*(int*)((long)iterator + 4L) - *(int*)((long)_Right + 4L)) >> 2;
	}

	/// <summary>
	/// Zeroes the 4-byte handle and returns it.
	/// </summary>
	internal static ZeroHandle* ZeroHandle(ZeroHandle* handle)
	{
		*(int*)handle = 0;
		return handle;
	}

	/// <summary>
	/// Same element limit as MaxVectorSize.
	/// </summary>
	internal static uint MaxAllocatorSize(TrivialNativeRecord* allocator)
	{
		return 1073741823u;
	}

	/// <summary>
	/// Const-iterator version of IteratorDistance, with the same owner check.
	/// </summary>
	internal static int ConstIteratorDistance(ConstIterator* iterator, ConstIterator* _Right)
	{
		uint container = *(uint*)iterator;
		if (container == 0 || (int)container != *(int*)_Right)
		{
			_invalid_parameter_noinfo();
		}
		return (*(int*)((long)iterator + 4L) - *(int*)((long)_Right + 4L)) >> 2;
	}

	/// <summary>
	/// Forward copy of uint values returning _Dest + 4 * count; for example, 4 values end at _Dest
	/// + 16.
	/// </summary>
	internal static uint* CopyUIntRangeForward(uint* _First, uint* _Last, uint* _Dest)
	{
		int byteCount;
		int count = (int)(((long)_Last - (long)_First) / 4L);
		byteCount = count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (uint*)end;
	}

	/// <summary>
	/// Counted fill of uint slots; the allocator is unused.
	/// </summary>
	internal static void FillUIntNElementsAllocated(uint* _First, uint _Count, uint* _Val, TrivialNativeRecord* _Al)
	{
		uint remaining = _Count;
		for (uint* current = _First; remaining > 0; remaining--)
		{
			*current = *_Val;
			current = (uint*)((long)current + 4L);
		}
	}

	/// <summary>
	/// No-op: uint elements need no teardown.
	/// </summary>
	internal static void DestroyUIntRange(uint* _First, uint* _Last, TrivialNativeRecord* _Al)
	{
	}

	/// <summary>
	/// Copies [_First, _Last) to _Ptr and returns the end of the copy; the vector argument is not
	/// read.
	/// </summary>
	internal static uint* MoveUIntRangeToEnd(VectorBase* vector, uint* _First, uint* _Last, uint* _Ptr)
	{
		int byteCount;
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Ptr;
		if (count > 0)
		{
			memmove_s(_Ptr, (uint)byteCount, _First, (uint)byteCount);
		}
		return (uint*)end;
	}

	/// <summary>
	/// Writes *_Val into each uint slot in [_First, _Last).
	/// </summary>
	internal static void AssignUIntValueToRange(uint* _First, uint* _Last, uint* _Val)
	{
		uint* current = _First;
		while (current != _Last)
		{
			*current = *_Val;
			current = (uint*)((long)current + 4L);
		}
	}

	/// <summary>
	/// Copies the range so that it ends at _Dest and returns its start, _Dest - 4 * count.
	/// </summary>
	internal static uint* MoveUIntRangeBackward(uint* _First, uint* _Last, uint* _Dest)
	{
		int byteCount;
		uint* start;
		int count = (int)(((long)_Last - (long)_First) / 4L);
		byteCount = count * 4;
		start = (uint*)((long)_Dest - byteCount);
		if (count > 0)
		{
			memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
		}
		return start;
	}

	/// <summary>
	/// Returns the stored uint pointer, with no checks.
	/// </summary>
	internal static uint* UnwrapUIntIterator(uint** _It)
	{
		return *_It;
	}

	/// <summary>
	/// Returns the tag pointer unchanged; first and last are not read.
	/// </summary>
	internal static std.random_access_iterator_tag* SelectUIntRandomAccessTag(std.random_access_iterator_tag* tag, uint** first, uint** last)
	{
		return tag;
	}

	/// <summary>
	/// Returns an empty tag; neither argument is read.
	/// </summary>
	internal static std._Scalar_ptr_iterator_tag SelectUIntScalarPtrTag(uint** first, uint** last)
	{
		return default(std._Scalar_ptr_iterator_tag);
	}

	/// <summary>
	/// Forward copy returning _Dest + 4 * count; the tags are unused.
	/// </summary>
	internal static uint* CopyUIntRangeTagged(uint* _First, uint* _Last, uint* _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		int count = (int)(((long)_Last - (long)_First) / 4L);
		byteCount = count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (uint*)end;
	}

	/// <summary>
	/// Counted fill; the allocator and tags are unused.
	/// </summary>
	internal static void FillUIntNElementsTagged(uint* _First, uint _Count, uint* _Val, TrivialNativeRecord* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		uint remaining = _Count;
		for (uint* current = _First; remaining > 0; remaining--)
		{
			*current = *_Val;
			current = (uint*)((long)current + 4L);
		}
	}

	/// <summary>
	/// No-op; the arguments are not read.
	/// </summary>
	internal static void DestroyUIntRangeScalar(uint* _First, uint* _Last, TrivialNativeRecord* _Al, std._Scalar_ptr_iterator_tag pointerCategory)
	{
	}

	/// <summary>
	/// Forward copy; the allocator is unused.
	/// </summary>
	internal static uint* CopyUIntRangeAllocated(uint* _First, uint* _Last, uint* _Dest, TrivialNativeRecord* _Al)
	{
		int byteCount;
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (uint*)end;
	}

	/// <summary>
	/// Fills [_First, _Last) with *_Val, advancing _First itself.
	/// </summary>
	internal static void FillUIntRangeInPlace(uint* _First, uint* _Last, uint* _Val)
	{
		while (_First != _Last)
		{
			*_First = *_Val;
			_First = (uint*)((long)_First + 4L);
		}
	}

	/// <summary>
	/// Returns an empty move tag.
	/// </summary>
	internal static std._Undefined_move_tag SelectUIntUndefinedMoveTag(uint** first)
	{
		return default(std._Undefined_move_tag);
	}

	/// <summary>
	/// Backward copy returning _Dest - 4 * count.
	/// </summary>
	internal static uint* MoveUIntRangeBackwardUndefined(uint* _First, uint* _Last, uint* _Dest, std.random_access_iterator_tag _First_dest_cat, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		uint* start;
		int count = (int)(((long)_Last - (long)_First) / 4L);
		byteCount = count * 4;
		start = (uint*)((long)_Dest - byteCount);
		if (count > 0)
		{
			memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
		}
		return start;
	}

	/// <summary>
	/// Returns the stored pointer; the tag is ignored.
	/// </summary>
	internal static uint* UnwrapUIntIteratorUnchanged(uint** _It, std._Unchanged_checked_iterator_base_type_tag baseTypeTag)
	{
		return *_It;
	}

	/// <summary>
	/// Counted fill of _Count slots.
	/// </summary>
	internal static void FillUIntNElementsInPlace(uint* _First, uint _Count, uint* _Val)
	{
		uint remaining = _Count;
		for (uint* current = _First; remaining > 0; remaining--)
		{
			*current = *_Val;
			current = (uint*)((long)current + 4L);
		}
	}

	/// <summary>
	/// Forward copy returning the end of the written range.
	/// </summary>
	internal static uint* CopyUIntRangeUndefinedMove(uint* _First, uint* _Last, uint* _Dest, TrivialNativeRecord* _Al, std._Undefined_move_tag moveCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (uint*)end;
	}

	/// <summary>
	/// Backward copy; for 2 values the result is _Dest - 8.
	/// </summary>
	internal static uint* MoveUIntRangeBackwardScalar(uint* _First, uint* _Last, uint* _Dest, std.random_access_iterator_tag iteratorCategory, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		uint* start;
		int count = (int)(((long)_Last - (long)_First) / 4L);
		byteCount = count * 4;
		start = (uint*)((long)_Dest - byteCount);
		if (count > 0)
		{
			memmove_s(start, (uint)byteCount, _First, (uint)byteCount);
		}
		return start;
	}

	/// <summary>
	/// Returns tag unchanged.
	/// </summary>
	internal static std.random_access_iterator_tag* SelectUIntRandomAccessOnly(std.random_access_iterator_tag* tag, uint** first)
	{
		return tag;
	}

	/// <summary>
	/// Counted fill; the tags are unused.
	/// </summary>
	internal static void FillUIntNElementsRandom(uint* _First, uint _Count, uint* _Val, std.random_access_iterator_tag iteratorCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		uint remaining = _Count;
		for (uint* current = _First; remaining > 0; remaining--)
		{
			*current = *_Val;
			current = (uint*)((long)current + 4L);
		}
	}

	/// <summary>
	/// Forward copy; the allocator is unused.
	/// </summary>
	internal static uint* CopyUIntRangeAllocator(uint* _First, uint* _Last, uint* _Dest, TrivialNativeRecord* _Al)
	{
		int byteCount;
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (uint*)end;
	}

	/// <summary>
	/// Counted fill that uses up _Count itself.
	/// </summary>
	internal static void FillUIntNElementsChecked(uint* _First, uint _Count, uint* _Val, std._Range_checked_iterator_tag checkedCategory)
	{
		while (_Count > 0)
		{
			*_First = *_Val;
			_Count--;
			_First = (uint*)((long)_First + 4L);
		}
	}

	/// <summary>
	/// Forward copy; the allocator and tags are unused.
	/// </summary>
	internal static uint* CopyUIntRangeScalarTagged(uint* _First, uint* _Last, uint* _Dest, TrivialNativeRecord* allocator, std._Scalar_ptr_iterator_tag pointerCategory, std._Range_checked_iterator_tag checkedCategory)
	{
		int byteCount;
		uint count = (uint)(((long)_Last - (long)_First) / 4L);
		byteCount = (int)count * 4;
		long end = byteCount + (long)_Dest;
		if (count > 0)
		{
			memmove_s(_Dest, (uint)byteCount, _First, (uint)byteCount);
		}
		return (uint*)end;
	}

	/// <summary>
	/// True only when both the int at offset 12 and the int at offset 16, the value
	/// GetDownloadStatusCode returns, are non-zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDownloadActive(CDownload* download)
	{
		return *(int*)((long)download + 12L) != 0 && *(int*)((long)download + 16L) != 0;
	}

	/// <summary>
	/// Returns the int at offset 16 as stored.
	/// </summary>
	internal static int GetDownloadStatusCode(CDownload* download)
	{
		return *(int*)((long)download + 16L);
	}

	/// <summary>
	/// Each of these flag readers tests one byte of the download record, at offset 4, 5, 6 or 9,
	/// and treats any non-zero byte as true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDownloadFlagAt4(CDownload* download)
	{
		return *(byte*)((long)download + 4L) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDownloadFlagAt5(CDownload* download)
	{
		return *(byte*)((long)download + 5L) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDownloadFlagAt6(CDownload* download)
	{
		return *(byte*)((long)download + 6L) != 0;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsDownloadFlagAt9(CDownload* download)
	{
		return *(byte*)((long)download + 9L) != 0;
	}

	/// <summary>
	/// Forwards to the C library strchr, which returns the first _Ch in _Str, the terminator
	/// included, or null.
	/// </summary>
	internal static sbyte* strchr(sbyte* _Str, int _Ch)
	{
		return Libc.strchr(_Str, _Ch);
	}

	/// <summary>
	/// Ready only when the value at offset 80 is non-zero and the value at offset 44 equals it; a
	/// zero at offset 80 gives false even if offset 44 is also zero.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsEngineReady(CSynapseEngine* engine)
	{
		uint expected = *(uint*)((long)engine + 80L);
		if (expected != 0 && *(uint*)((long)engine + 44L) == expected)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Edits a NUL-terminated path or URL in place. Byte 47 is '/' and 46 is '.'; a slash clears
	/// the dot flag, so the flag tells whether a dot appears after the last slash. Without such a
	/// dot, a '/' is appended unless one already ends the string; with one and more than two
	/// slashes, the string is cut after its last slash.
	/// </summary>
	internal static void EnsureTrailingSlash(sbyte* p)
	{
		sbyte* end = p;
		while (*end != 0)
		{
			end = (sbyte*)((long)end + 1L);
		}
		int length = (int)((long)end - (long)p);
		bool lastSegmentHasDot = false;
		int slashCount = 0;
		for (int index = 0; index < length; index++)
		{
			switch (*(sbyte*)(index + (long)p))
			{
			case 47:
				lastSegmentHasDot = false;
				slashCount++;
				break;
			case 46:
				lastSegmentHasDot = true;
				break;
			}
		}
		if (!lastSegmentHasDot)
		{
			if (*(sbyte*)((long)p + length - 1) != 47)
			{
				*(sbyte*)((long)p + length) = 47;
				*(sbyte*)((long)p + length + 1) = 0;
			}
			return;
		}
		if (slashCount > 2)
		{
			// The scan stops before index 0, so a slash at index 0 is not found here.
			for (int index = length - 1; index != 0; index--)
			{
				if (*(sbyte*)(index + (long)p) == 47)
				{
					*(sbyte*)((long)p + index + 1) = 0;
					return;
				}
			}
		}
	}

	/// <summary>
	/// Trims whitespace in place, as judged by isspace, from a buffer of *l bytes. A null buffer or
	/// zero length returns at once. A leading run is cut by shifting the rest forward and reducing
	/// *l by its length; if the whole buffer was whitespace, *l becomes 0 and byte 0 becomes the
	/// terminator.
	/// </summary>
	internal static void TrimWhitespace(sbyte* p, int* l)
	{
		if (p == null || *l == 0)
		{
			return;
		}
		int leading = 0;
		// Leading whitespace is removed by shifting the remaining bytes to the front. The memmove
		// copies *l bytes without the old terminator, so a terminator is written at the new *l.
		if (isspace(*p) != 0 && 0 < *l)
		{
			while (isspace(*(sbyte*)(leading + (long)p)) != 0)
			{
				leading++;
				// The bound stops the scan at *l when every byte is whitespace.
				if (leading >= *l)
				{
					break;
				}
			}
			if (leading != 0)
			{
				*l -= leading;
				if (*l != 0)
				{
					memmove(p, (void*)(leading + (long)p), (uint)*l);
				}
				*(sbyte*)((long)p + *l) = 0;
			}
		}
		if (*l == 0)
		{
			return;
		}
		// Example: "  ab " with *l = 5 becomes "ab " with *l = 3 after the leading cut, then last
		// moves from 2 to 1, and a terminator at index 2 leaves "ab".
		int last = *l - 1;
		// After the leading cut byte 0 is never whitespace, so the scan stops at index 0 at the
		// latest, and the terminator then goes right after byte 0.
		if (isspace(*(sbyte*)(last + (long)p)) == 0 || last == 0)
		{
			return;
		}
		while (isspace(*(sbyte*)(last + (long)p)) != 0)
		{
			last--;
		}
		*(sbyte*)((long)p + last + 1) = 0;
	}

	/// <summary>
	/// Matches case-insensitively only one way: it compares from the end, and each name byte must
	/// equal the extension byte or its toupper form. So extension ".txt" matches name "A.TXT",
	/// while ".TXT" does not match "a.txt". An empty name or empty extension gives false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool HasExtension(sbyte* inName, sbyte* inExtension)
	{
		sbyte* nameEnd = inName;
		while (*nameEnd != 0)
		{
			nameEnd = (sbyte*)((long)nameEnd + 1L);
		}
		int nameLength = (int)((long)nameEnd - (long)inName);
		sbyte* extensionEnd = inExtension;
		while (*extensionEnd != 0)
		{
			extensionEnd = (sbyte*)((long)extensionEnd + 1L);
		}
		int extensionLength = (int)((long)extensionEnd - (long)inExtension);
		if (nameLength == 0)
		{
			return false;
		}
		while (true)
		{
			if (extensionLength == 0)
			{
				return false;
			}
			sbyte value = *(sbyte*)(extensionLength - 1 + (long)inExtension);
			sbyte nameChar = *(sbyte*)(nameLength - 1 + (long)inName);
			if (nameChar != value && nameChar != toupper(value))
			{
				return false;
			}
			extensionLength--;
			// Every extension byte has matched, so the result is true even when the name is
			// exactly the extension, as with "txt" and "txt".
			if (extensionLength == 0)
			{
				return true;
			}
			nameLength--;
			// The name ran out before the extension did: "xt" against "txt" ends here with false.
			if (nameLength == 0)
			{
				return false;
			}
		}
	}

	/// <summary>
	/// Sets up crawl settings in fixed fields: bytes 1108 and 1127 become 1, the int at 1112
	/// becomes 0, the ints at 1116 and 1120 take inDepth and inCount, and bytes 1124 and 1125 take
	/// inRoot and inDomain as 1 or 0.
	/// </summary>
	internal static void InitializeCrawler(CHTMLCrawler* crawler, int inDepth, int inCount, [MarshalAs(UnmanagedType.U1)] bool inRoot, [MarshalAs(UnmanagedType.U1)] bool inDomain)
	{
		*(sbyte*)((long)crawler + 1108L) = 1;
		*(int*)((long)crawler + 1112L) = 0;
		*(int*)((long)crawler + 1116L) = inDepth;
		*(int*)((long)crawler + 1120L) = inCount;
		*(sbyte*)((long)crawler + 1124L) = (sbyte)(inRoot ? 1 : 0);
		*(sbyte*)((long)crawler + 1125L) = (sbyte)(inDomain ? 1 : 0);
		*(sbyte*)((long)crawler + 1127L) = 1;
	}

	/// <summary>
	/// Clears the same fields that InitializeCrawler sets, keeping only inCount at offset 1120.
	/// </summary>
	internal static void ResetCrawler(CHTMLCrawler* crawler, int inCount)
	{
		*(sbyte*)((long)crawler + 1108L) = 0;
		*(int*)((long)crawler + 1112L) = 0;
		*(int*)((long)crawler + 1116L) = 0;
		*(int*)((long)crawler + 1120L) = inCount;
		*(sbyte*)((long)crawler + 1124L) = 0;
		*(sbyte*)((long)crawler + 1125L) = 0;
		*(sbyte*)((long)crawler + 1127L) = 0;
	}

	/// <summary>
	/// Sets byte 1126 to 1; neither InitializeCrawler nor ResetCrawler writes this byte, so it
	/// stays set through both.
	/// </summary>
	internal static void SetCrawlerStopped(CHTMLCrawler* crawler)
	{
		*(sbyte*)((long)crawler + 1126L) = 1;
	}
}
